using System;

namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Exception for Dex.DeviceInterface.Settings.
    /// Thrown when trying to format settings.
    /// </summary>
    #region Public class SettingFormatStyleException
    public class SettingFormatStyleException : Exception {
        /// <summary>
        /// Create the SettingFormatStyleException
        /// </summary>
        #region Public method SettingFormatStyleException
        public SettingFormatStyleException() {
        }
        #endregion Public method SettingFormatStyleException

        /// <summary>
        /// Create the SettingFormatStyleException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method SettingFormatStyleException
        public SettingFormatStyleException(string message)
          : base(message) {
        }
        #endregion Public method SettingFormatStyleException

        /// <summary>
        /// Create the SettingFormatStyleException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method SettingFormatStyleException
        public SettingFormatStyleException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method SettingFormatStyleException
    }
    #endregion Public class SettingFormatStyleException
}
