using System;
using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// A device plug-in as the host program sees it. The other interfaces are handed out by
    /// the Get*Interface methods, or null where the device or its mode lacks them.
    /// </summary>
    #region Public interface IDevice
    public interface IDevice {
        /// <summary>
        /// Raised when the device is detached
        /// </summary>
        event DisconnectedHandler DisconnectedEvent;

        bool IsAttached();
        bool Connect();
        bool Connect(string match);
        bool TryConnect(uint timeoutMs);
        void Disconnect();
        bool IsConnected();
        void Reset();
        string GetProductName();
        Version GetFirmwareVersion();
        string GetHardwareName();
        string GetDeviceMode();
        List<string> GetAvailableDevices(out string defaultText);
        IUpgrade GetUpgradeInterface();
        IDeveloper GetDeveloperInterface();
        ILocalization GetLocalizationInterface();
        ISettings GetSettingsInterface();
    }
    #endregion Public interface IDevice
}
