namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// How ISettings prints setting values.
    /// </summary>
    #region Public class FormatStyle
    public class FormatStyle {
        /// <summary>
        /// "hex", "compacthex", "hexnoprefix", "decimal" or "default"; other text makes the
        /// settings throw SettingFormatStyleException
        /// </summary>
        public string Style { get; set; } = "default";

        /// <summary>
        /// Put string values between apostrophes
        /// </summary>
        public bool StringApostrophe { get; set; }
    }
    #endregion Public class FormatStyle
}
