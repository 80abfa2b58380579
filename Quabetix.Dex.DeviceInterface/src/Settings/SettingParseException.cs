using System;

namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Exception for Dex.DeviceInterface.Settings.
    /// Thrown when trying to parse settings.
    /// </summary>
    #region Public class SettingParseException
    public class SettingParseException : Exception {
        /// <summary>
        /// Create the SettingParseException
        /// </summary>
        #region Public method SettingParseException
        public SettingParseException() {
        }
        #endregion Public method SettingParseException

        /// <summary>
        /// Create the SettingParseException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method SettingParseException
        public SettingParseException(string message)
          : base(message) {
        }
        #endregion Public method SettingParseException

        /// <summary>
        /// Create the SettingParseException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method SettingParseException
        public SettingParseException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method SettingParseException
    }
    #endregion Public class SettingParseException
}
