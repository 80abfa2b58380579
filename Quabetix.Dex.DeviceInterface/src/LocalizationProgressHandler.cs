namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Reports the progress of writing a language file.
    /// </summary>
    /// <param name="sender">The localization interface</param>
    /// <param name="percentage">Progress in percent</param>
    #region Public delegate LocalizationProgressHandler
    public delegate void LocalizationProgressHandler(object sender, double percentage);
    #endregion Public delegate LocalizationProgressHandler
}
