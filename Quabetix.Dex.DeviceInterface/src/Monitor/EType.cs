namespace Quabetix.Dex.DeviceInterface.Monitor {
    /// <summary>
    /// Type of a monitor value, in the order of the device's type codes 0 to 7
    /// </summary>
    #region Public enum EType
    public enum EType {
        Uint8,
        Uint16,
        Uint32,
        Int8,
        Int16,
        Int32,
        Float,
        Boolean
    }
    #endregion Public enum EType
}
