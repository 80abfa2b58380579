using System;
using System.Collections.Generic;
using Quabetix.Dex.AudiodongleProtocol;
using Quabetix.Dex.DeviceInterface;

namespace Quabetix.Dex.Audiodongle.Plugin
{
    public partial class DeviceAudiodongle : IDevice
    {
        // The protocol, not null after connect
        Protocol m_protocol;

        // The developer class, not null after connect
        DeveloperAudiodongle m_developer;

        /// <summary>
        /// Only set by Connect when the device reports mode 1, so it can stay null while connected.
        /// </summary>
        DeveloperSettings m_settings;

        // The upgrade class, not null after connect
        IUpgrade m_upgrade;

        // The device is connected
        bool m_bConnected;

        /// <summary>
        /// Event to notify if the device is detached.
        /// </summary>
        public event DisconnectedHandler DisconnectedEvent;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceAudiodongle()
        {
            // Allocate the protocol
            m_protocol = new Protocol();
        }

        /// <summary>
        /// Report that the device is detached
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="args">Unused</param>
        internal void DeviceDetachedHandler(object sender, EventArgs args)
        {
            // Handlers get null event data and must not rely on it. The connected flag is not
            // cleared here, so IsConnected stays true until Disconnect is called.
            DisconnectedEvent?.Invoke(this, null);
        }

        /// <summary>
        /// Check if the device is attached
        /// </summary>
        /// <returns>Are the device attached</returns>
        public bool IsAttached()
        {
            // Reflects the connection flag, not the hardware, so it stays true after a detach
            // until Disconnect runs.
            return IsConnected();
        }

        /// <summary>
        /// Open the device.
        /// </summary>
        /// <returns>True if connect succeeds</returns>
        public bool Connect()
        {
            // Already connected ?
            if (IsConnected())
            {
                // RESULT: Success
                return true;
            }

            // Try to open the device
            try
            {
                // Only AudiodongleException is turned into a false result; any other exception
                // from Open propagates. Nothing is registered or allocated unless Open succeeds,
                // so a failed attempt leaves the fields as they were.
                m_protocol.Open();
            }
            catch (AudiodongleException)
            {
                // RESULT: Failure
                return false;
            }

            // Register for device detached event
            m_protocol.AudiodongleDetached += DeviceDetachedHandler;

            // Allocate the upgrade class
            m_upgrade = new UpgradeAudiodongle(m_protocol);

            // Allocate the developer class
            m_developer = new DeveloperAudiodongle(m_protocol);

            // Settings access depends on the mode read from the device after Open; in any other
            // mode GetSettingsInterface returns null even though the connection succeeded.
            if (m_protocol.info.Mode == (byte)ProtocolSysDef.EGenericVersionMode.APPLICATION)
            {
                // Allocate the settings class
                m_settings = new DeveloperSettings(m_protocol);
            }

            // Store the device status
            m_bConnected = true;

            // RESULT: Success
            return true;
        }

        /// <summary>
        /// Connect to a device. If the parameter is not null, connect to the selected device
        /// </summary>
        /// <param name="parameter">Optional parameter</param>
        /// <returns>True if connect succeeds</returns>
        public bool Connect(string parameter)
        {
            // Audiodongle doesn't support parameter on connect
            throw new NotSupportedException("Audiodongle does not support parameter on connect");
        }

        /// <summary>
        /// Try to connect with a timeout (ms)
        /// </summary>
        /// <param name="timeoutMs">Timeout in ms</param>
        /// <returns>True if connected</returns>
        /// <exception cref="Quabetix.Dex.DeviceInterface.DexException"/>
        public bool TryConnect(uint timeoutMs)
        {
            // Throws instead of returning false, so callers wanting a connection must use
            // Connect().
            throw new DexException("TryConnect unsupported");
        }

        /// <summary>
        /// Disconnect from the device
        /// </summary>
        public void Disconnect()
        {
            // Not connected ?
            if (!IsConnected())
            {
                // Calling this before Connect, or a second time, does nothing.
                return;
            }

            // Not connected
            m_bConnected = false;

            // Dispose of the developer
            m_developer?.Dispose();
            // Cleared so GetDeveloperInterface returns null and a later Dispose does not dispose
            // it again.
            m_developer = null;

            // Dispose of the upgrade
            m_upgrade?.Dispose();
            // Cleared so GetUpgradeInterface returns null and a later Dispose does not dispose it
            // again.
            m_upgrade = null;

            // Dispose of the settings
            m_settings?.Dispose();
            // The protocol object is closed but kept, so Connect can open it again later.
            m_settings = null;

            // Close the protocol
            m_protocol.Close();

            // Unregister for device detached event
            m_protocol.AudiodongleDetached -= DeviceDetachedHandler;
        }

        /// <summary>
        /// Check if the device is connected
        /// </summary>
        /// <returns>True if the device is connected</returns>
        public bool IsConnected()
        {
            // Changes only through Connect and Disconnect, never through the detach event.
            return m_bConnected;
        }

        /// <summary>
        /// Perform a reset
        /// </summary>
        public void Reset()
        {
            // Request for a reset
            if (!m_protocol.GenericResetReq((byte)ProtocolSysDef.EGenericResetBootMode.APPLICATION))
            {
                // RESULT: Request failed
                throw new DexException("GenericResetReq");
            }

            // Wait for response
            if (!m_protocol.GenericResetResp())
            {
                // RESULT: Response failed
                throw new DexException("GenericResetResp");
            }
        }

        /// <summary>
        /// Get the device product name
        /// </summary>
        /// <returns>Product name</returns>
        public string GetProductName()
        {
            // Fixed name, available whether or not the device is connected.
            return "AUDIODONGLE";
        }

        /// <summary>
        /// Get the device firmware version
        /// </summary>
        /// <returns>Firmware version</returns>
        public Version GetFirmwareVersion()
        {
            // Read from the protocol's device info on every call; nothing is cached here.
            return m_protocol.info.Application;
        }

        /// <summary>
        /// Return the audiodongle hardware name
        /// </summary>
        /// <returns>The audiodongle hardware name</returns>
        public string GetHardwareName()
        {
            return m_protocol.info.Hardware;
        }

        /// <summary>
        /// Return the audiodongle mode name
        /// </summary>
        /// <returns>The audiodongle mode name</returns>
        public string GetDeviceMode()
        {
            return m_protocol.info.ModeName;
        }

        /// <summary>
        /// Return the audiodongle protocol version
        /// </summary>
        /// <returns>The audiodongle protocol version</returns>
        public ushort GetProtocolVersion()
        {
            return m_protocol.info.Protocol;
        }

        /// <summary>
        /// Get all connected dongles, Audiodongle does not have concept about this
        /// </summary>
        /// <param name="defaultText">out: default string to display</param>
        /// <returns>Empty list of devices</returns>
        public List<string> GetAvailableDevices(out string defaultText)
        {
            // A new empty list every call, since this device has no selectable instances.
            defaultText = string.Empty;
            return new List<string>();
        }

        /// <summary>
        /// Returns an Upgrade Interface to upgrade the device
        /// </summary>
        /// <returns>An Upgrade Interface</returns>
        public IUpgrade GetUpgradeInterface()
        {
            // Null before Connect and after Disconnect.
            return m_upgrade;
        }

        /// <summary>
        /// Returns a DeveloperInterface
        /// </summary>
        /// <returns>IDeveloper</returns>
        public IDeveloper GetDeveloperInterface()
        {
            // Null before Connect and after Disconnect.
            return m_developer;
        }

        /// <summary>
        /// Returns a LocalizationInterface
        /// </summary>
        /// <returns>Always null, localization is not supported</returns>
        public ILocalization GetLocalizationInterface()
        {
            return null;
        }

        /// <summary>
        /// Returns a SettingsInterface
        /// </summary>
        /// <returns>ISettings</returns>
        public ISettings GetSettingsInterface()
        {
            // Null before Connect, after Disconnect, and whenever the device was not in mode 1 at
            // connect.
            return m_settings;
        }
    }
}
