namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Value type of a setting, in the order of the device's type codes 0 to 7
    /// </summary>
    #region Public enum EType
    public enum EType {
        UINT8,
        UINT16,
        UINT32,
        INT8,
        INT16,
        INT32,
        STRING,
        FLOAT
    }
    #endregion Public enum EType
}
