/*
 * Exposes the developer-facing features of a connected device through IDeveloper, building each
 * feature object once in the constructor from the version info the Protocol reports. Which
 * features exist depends on the device's mode and protocol number, so callers of the getters must
 * handle null for any feature the device lacks.
 */
using System;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.TvleaProtocol;

namespace Quabetix.Dex.Tvlea.Plugin
{
    public class DeveloperTvlea : IDeveloper
    {
        private DeveloperLeds m_leds;
        private DeveloperComlog m_comlog;
        private Protocol m_protocol;
        private DeveloperPins m_pins;
        private DeveloperMonitor m_monitor;
        private DeveloperDiagnostics m_diagnostics;

        /// <summary>
        /// Feature gating: LEDs and monitor need APPLICATION mode, diagnostics need protocol 4 or
        /// later, and comlog needs both protocol 5 or later and APPLICATION mode; pins are always
        /// built. A device in another mode at protocol 5 therefore gets diagnostics and pins only.
        /// </summary>
        public DeveloperTvlea(Protocol protocol)
        {
            m_protocol = protocol;

            //setup pluginfunctions
            if (m_protocol.info.Mode == (byte)ProtocolSysDef.EGenericVersionMode.APPLICATION)
            {
                m_leds = new DeveloperLeds(m_protocol);
                m_monitor = new DeveloperMonitor(m_protocol);
            }

            if (m_protocol.info.Protocol >= 4)
            {
                m_diagnostics = new DeveloperDiagnostics(m_protocol);
            }

            if (m_protocol.info.Protocol >= 5 && m_protocol.info.Mode == (byte)ProtocolSysDef.EGenericVersionMode.APPLICATION)
            {
                m_comlog = new DeveloperComlog(m_protocol);
            }

            // These functions are dependent on protocol_info
            m_pins = new DeveloperPins(protocol);
        }

        #region IDeveloper Members

        public IDiagnostics GetDiagnostics()
        {
            return m_diagnostics;
        }

        public IMonitor GetMonitor()
        {
            return m_monitor;
        }

        public IPins GetPins()
        {
            return m_pins;
        }

        public ILeds GetLeds()
        {
            return m_leds;
        }

        /// <summary>
        /// Indicators, DAC and Bluetooth are never offered by this class; these three getters
        /// return null unconditionally.
        /// </summary>
        public IIndicators GetIndicators()
        {
            return null;
        }

        public IComlog GetComlog()
        {
            return m_comlog;
        }

        public IDac GetDac()
        {
            return null;
        }

        public IBluetooth GetBluetooth()
        {
            return null;
        }

        #endregion

        #region IDisposable

        private bool disposed = false;

        /// <summary>
        /// Releases the LED, pin and monitor objects and clears their fields, so those getters
        /// return null afterwards; the disposed flag turns repeated calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Free any other managed objects here.
                    m_leds?.Dispose();
                    m_leds = null;

                    m_pins?.Dispose();
                    m_pins = null;

                    m_monitor?.Dispose();
                    m_monitor = null;
                }

                // Free any unmanaged objects here.
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

    }
}
