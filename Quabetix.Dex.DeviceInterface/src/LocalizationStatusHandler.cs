namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Reports the result of writing a language file.
    /// </summary>
    /// <param name="sender">The localization interface</param>
    /// <param name="args">Status, message and success flag</param>
    #region Public delegate LocalizationStatusHandler
    public delegate void LocalizationStatusHandler(object sender, DeviceInterfaceLocalizationStatusArgs args);
    #endregion Public delegate LocalizationStatusHandler
}
