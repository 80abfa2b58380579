using System;
using System.Collections.Generic;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.TvleaProtocol;

namespace Quabetix.Dex.Tvlea.Plugin {

    /// <summary>
    /// IDevice for one USB device type. Connecting with a parameter or a timeout is not supported.
    /// </summary>
    public class DeviceTvlea : IDevice, IDisposable {
        /** Tvlea device protocol interface. */
        private Protocol m_protocol;

        private DeveloperTvlea m_developer;
        private IUpgrade m_upgrade;
        private ISettings m_settings;
        private bool m_bConnected;

        #region IDevice implementation

        public event DisconnectedHandler DisconnectedEvent;

        /**
        * Constructor.
        */
        public DeviceTvlea() {
            // Instantiate objects
            m_protocol = new Protocol();
        }

        /**
        * Connected device removed handler.
        */
        internal void DeviceDetachedHandler(object sender, EventArgs args) {
            // Only raises the event; connection state and helpers are released only when
            // Disconnect is called.
            DisconnectedEvent?.Invoke(this, null);
        }

        /**
        * Check if device is attached to USB port and thus ready to connect.
        * @return True if attached.
        */
        public bool IsAttached() {
            // No separate attach check exists, so a device counts as attached only while this
            // instance is connected.
            return IsConnected();
        }

        /**
        * Connect USB device.
        * @return True if connected.
        */
        public bool Connect() {
            // A repeat call keeps the existing protocol session and helper objects instead of
            // reopening.
            if (IsConnected()) {
                return true;
            }

            // A failed open returns false before the detach handler is registered or any helper is
            // created, so the instance stays disconnected.
            try {
                m_protocol.Open(0);
            } catch (ProtocolException) {
                return false;
            }

            // Register events
            m_protocol.ProtocolDetached += DeviceDetachedHandler;

            m_developer = new DeveloperTvlea(m_protocol);
            m_upgrade = new UpgradeTvlea(m_protocol);
            // Settings exist only in mode 1, or in mode 0 when the protocol version is 4 or
            // higher. Otherwise m_settings stays null and GetSettingsInterface returns null.
            if (m_protocol.info.Mode == (byte)ProtocolSysDef.EGenericVersionMode.APPLICATION || (m_protocol.info.Mode == (byte)ProtocolSysDef.EGenericVersionMode.BOOTLOADER && m_protocol.info.Protocol >= 4))
                m_settings = new SettingsTvlea(m_protocol);
            m_bConnected = true;
            return true;
        }

        /**
        * Version of connect with specified port id.
        * This is not supported for USB, since there is no point specifying port USB-port for USB.
        * This however exists as a consequence of the IDevice implementation.
        * @param parameter USB port id.
        * @return True if connection established.
        */
        public bool Connect(string parameter) {
            throw new NotSupportedException("Tvlea does not support parameter on connect");
        }

        /**
        * Try to connect to a device within a timeout.
        * This does not apply for USB, where we simply check if device is attached and connect to it.
        * This is only implemented as a consequence of the IDevice implementation.
        * @param timeoutMs Timeout.
        * @return True if connection established within timeout.
        */
        public bool TryConnect(uint timeoutMs) {
            throw new DexException("TryConnect unsupported");
        }

        /**
        * Disconnect from USB device.
        */
        public void Disconnect() {
            // Check if not connected
            if (!IsConnected()) {
                return;
            }

            // Cleared before teardown so IsConnected reports false while the helpers and protocol
            // are being released.
            m_bConnected = false;

            // Dispose developer
            m_developer?.Dispose();
            m_developer = null;

            // Dispose upgrade
            m_upgrade?.Dispose();
            m_upgrade = null;

            m_settings?.Dispose();
            m_settings = null;

            // Disconnect protocol
            m_protocol.Close();
            // Removing the handler here stops the next Connect from registering it a second time.
            m_protocol.ProtocolDetached -= DeviceDetachedHandler;
        }

        /**
        * Check if we are connected to hearing aid.
        * @return True if connected.
        */
        public bool IsConnected() {
            return m_bConnected;
        }

        public void Reset() {
            try {
                m_protocol.GenericResetReq();
                m_protocol.GenericResetResp();
            } catch (ProtocolException) {
                // Callers see DexException for any protocol failure during reset.
                throw new DexException("GenericReset");
            }
        }

        /**
        * Get product name.
        * @return Product name as a string.
        */
        public string GetProductName() {
            return "TVLEA";
        }

        public Version GetFirmwareVersion() {
            return m_protocol.info.Application;
        }

        public string GetHardwareName() {
            return m_protocol.info.Hardware;
        }

        public string GetDeviceMode() {
            return m_protocol.info.ModeName;
        }

        public ushort GetProtocolVersion() {
            return m_protocol.info.Protocol;
        }

        public List<string> GetAvailableDevices(out string defaultText) {
            defaultText = string.Empty;
            // Device listing does not apply here, so this always returns an empty list and empty
            // default text.
            return new List<string>();
        }

        public IUpgrade GetUpgradeInterface() {
            return m_upgrade;
        }

        /**
        * Get interface of developer tools.
        * @return IDeveloper
        */
        public IDeveloper GetDeveloperInterface() {
            return m_developer;
        }

        public ILocalization GetLocalizationInterface() {
            return null;
        }

        public ISettings GetSettingsInterface() {
            return m_settings;
        }

        private bool disposed = false;

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing) {
            // Repeat calls do nothing.
            if (disposed) return;
            if (disposing) {
                // Free any other managed objects here.
                Disconnect();
                m_upgrade?.Dispose();
                m_upgrade = null;
                m_protocol?.Dispose();
                m_protocol = null;
            }
            disposed = true;
        }

        #endregion IDevice implementation
    }
}
