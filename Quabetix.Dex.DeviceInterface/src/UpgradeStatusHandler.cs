namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Reports a change of the upgrade status.
    /// </summary>
    /// <param name="sender">The upgrade interface</param>
    /// <param name="args">Status, message and whether the upgrade has finished</param>
    #region Public delegate UpgradeStatusHandler
    public delegate void UpgradeStatusHandler(object sender, DeviceInterfaceUpgradeStatusArgs args);
    #endregion Public delegate UpgradeStatusHandler
}
