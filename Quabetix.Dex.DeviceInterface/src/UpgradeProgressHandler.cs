namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Reports the upgrade progress.
    /// </summary>
    /// <param name="sender">The upgrade interface</param>
    /// <param name="percentage">Progress in percent</param>
    #region Public delegate UpgradeProgressHandler
    public delegate void UpgradeProgressHandler(object sender, double percentage);
    #endregion Public delegate UpgradeProgressHandler
}
