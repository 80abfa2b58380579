namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Access to a setting, in the order of the protocols' permission codes 0 and 1
    /// </summary>
    #region Public enum EPermission
    public enum EPermission {
        READ_ONLY,
        READ_WRITE
    }
    #endregion Public enum EPermission
}
