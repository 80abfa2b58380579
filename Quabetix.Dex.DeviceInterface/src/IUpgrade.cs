using System;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Firmware upgrade of a device. Upgrade runs in the background and reports through the
    /// events.
    /// </summary>
    #region Public interface IUpgrade
    public interface IUpgrade : IDisposable {
        event UpgradeStatusHandler UpgradeStatus;
        event UpgradeProgressHandler UpgradeProgress;
        event UpgradeTimeEstimationHandler UpgradeTimeEstimation;

        bool VerifyImage(byte[] image);
        bool Upgrade(byte[] image);
        bool UpgradeAvailable();
        bool PowerSufficient();
        bool Cancel();
        bool CancelAvailable();
        Version GetMinimalFirmwareVersion();
        string GetSigningType();
    }
    #endregion Public interface IUpgrade
}
