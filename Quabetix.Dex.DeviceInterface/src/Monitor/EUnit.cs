namespace Quabetix.Dex.DeviceInterface.Monitor {
    /// <summary>
    /// Unit of a monitor value, in the order of the device's unit codes 0 to 21
    /// </summary>
    #region Public enum EUnit
    public enum EUnit {
        None,
        Alphanumeric,
        Ascii,
        Bitmask,
        Boolean,
        Counter,
        Date,
        Datetime,
        Day,
        Decibel,
        DecibelSPL,
        Flagfield,
        Hertz,
        Millisecond,
        Percent,
        Sample,
        Second,
        Specialread,
        Text,
        Time,
        Voltage,
        Year
    }
    #endregion Public enum EUnit
}
