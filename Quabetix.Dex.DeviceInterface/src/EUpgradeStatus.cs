namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Status of a firmware upgrade, reported through IUpgrade.UpgradeStatus.
    /// </summary>
    #region Public enum EUpgradeStatus
    public enum EUpgradeStatus {
        ONGOING,
        SUCCESS,
        FAILED
    }
    #endregion Public enum EUpgradeStatus
}
