/*
 * Builds the developer feature set for a device that is already connected, and shares one open USB
 * driver and one ProtocolSys instance with every feature object it creates. The constructor asks
 * the device for its firmware version, protocol revision and mode, and creates only the feature
 * objects those values allow. The getters return whatever the constructor built, so any of them
 * can be null and callers must check. Dispose releases the pins, diagnostics and indicators
 * objects.
 */
using System;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.Driver.UsbDriver;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class DeveloperAg5 : IDeveloper
    {
        ProtocolSys m_protocolSys;
        UsbDriver m_usbDriver;
        DeviceAg5 m_deviceAg5;

        DeveloperIndicators m_indicators;
        DeveloperComlog m_comlog;
        DeveloperMonitor m_monitor;
        DeveloperDiagnostics m_diagnostics;
        DeveloperPins m_pins;
        DeveloperLeds m_leds;
        DeveloperBluetooth m_bluetooth;

        public DeveloperAg5(UsbDriver usbDriver, ProtocolSys protocolSys, DeviceAg5 deviceAg5)
        {
            // Checked before any device query, so the version, revision and mode requests below
            // never run over a closed connection.
            if (!usbDriver.IsOpen())
            {
                throw new DexException("DeveloperAg5 constructor requires an open usb driver");
            }

            m_usbDriver = usbDriver;
            m_protocolSys = protocolSys;
            m_deviceAg5 = deviceAg5;

            Version firmwareVersion = m_deviceAg5.GetFirmwareVersion();
            int protocolRev = m_deviceAg5.GetProtocolRevision();

            // System.Version compares part by part, so 0.6.0 or 1.2.0 get diagnostics and 0.5.9
            // does not.
            Version requiredVersion = new Version(0, 6, 0);
            if (firmwareVersion >= requiredVersion)
            {
                m_diagnostics = new DeveloperDiagnostics(m_usbDriver, m_protocolSys);
            }

            string devicemode = m_deviceAg5.GetDeviceMode();
            // This is an exact, case-sensitive comparison, so in any other mode the only feature
            // that can be built is diagnostics.
            if (devicemode == "APPLICATION")
            {
                m_pins = new DeveloperPins(m_usbDriver, m_protocolSys);
                m_leds = new DeveloperLeds(m_usbDriver, m_protocolSys);
                m_indicators = new DeveloperIndicators(m_usbDriver, m_protocolSys);

                // The revision checks add up: revision 4 gets comlog and monitor, and revision 8
                // or higher also gets bluetooth.
                if (protocolRev >= 2)
                {
                    m_comlog = new DeveloperComlog(m_usbDriver, m_protocolSys);
                }

                if (protocolRev >= 4)
                {
                    m_monitor = new DeveloperMonitor(m_protocolSys);
                }

                if (protocolRev >= 8)
                {
                    m_bluetooth = new DeveloperBluetooth(m_protocolSys);
                }
            }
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

        public IIndicators GetIndicators()
        {
            return m_indicators;
        }

        public IComlog GetComlog()
        {
            return m_comlog;
        }

        public IDac GetDac()
        {
            // This class never builds a DAC object, so this getter returns null whatever the
            // device reports.
            return null;
        }

        public IBluetooth GetBluetooth()
        {
            return m_bluetooth;
        }
        #endregion

        #region IDispose implementation
        // Flag: Has Dispose already been called?
        bool disposed = false;

        /// <summary>
        /// Only pins, diagnostics and indicators are disposed and set to null, so their getters
        /// return null afterwards. Comlog, monitor, LEDs and bluetooth keep their references.
        /// Because of the flag, a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    m_pins?.Dispose();
                    m_pins = null;
                    m_diagnostics?.Dispose();
                    m_diagnostics = null;
                    m_indicators?.Dispose();
                    m_indicators = null;
                }

                // Note disposing has been done.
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
