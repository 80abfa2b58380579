namespace Quabetix.Dex.DeviceInterface.Monitor {
    /// <summary>
    /// Update interval of a monitor value, in the order of the device's interval codes 0 to 5
    /// </summary>
    #region Public enum EInterval
    public enum EInterval {
        Unknown,
        Event,
        OneSecond,
        Hours24,
        AutoSelect,
        PerHour
    }
    #endregion Public enum EInterval
}
