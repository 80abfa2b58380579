/*
 * Exposes an audio dongle's developer features over a protocol connection that must already be
 * open, or the constructor throws. Diagnostics and LED access are built only when the device
 * reports application mode, and both share that one connection. In any other mode those two
 * getters return null, and every other feature getter always returns null.
 */
using Quabetix.Dex.AudiodongleProtocol;
using Quabetix.Dex.DeviceInterface;

namespace Quabetix.Dex.Audiodongle.Plugin
{
    public class DeveloperAudiodongle : IDeveloper
    {
        private DeveloperLeds m_leds;
        private Protocol m_protocol;
        private DeveloperDiagnostics m_diagnostics;

        private bool disposed = false;

        public DeveloperAudiodongle(Protocol protocol)
        {
            if (!protocol.IsOpen())
            {
                throw new DexException("DeveloperAudiodongle constructor requires an open protocol");
            }

            m_protocol = protocol;

            if (m_protocol.info.Mode == (byte)ProtocolSysDef.EGenericVersionMode.APPLICATION)
            {
                m_diagnostics = new DeveloperDiagnostics(m_protocol);
                m_leds = new DeveloperLeds(m_protocol);
            }
        }

        public IDiagnostics GetDiagnostics()
        {
            return m_diagnostics;
        }

        public IMonitor GetMonitor()
        {
            return null;
        }

        public IPins GetPins()
        {
            return null;
        }

        public ILeds GetLeds()
        {
            return m_leds;
        }

        public IIndicators GetIndicators()
        {
            return null;
        }

        public IComlog GetComlog()
        {
            return null;
        }

        public IDac GetDac()
        {
            return null;
        }

        public IBluetooth GetBluetooth()
        {
            return null;
        }

        /// <summary>
        /// Only sets the flag: the shared protocol is neither closed nor released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
