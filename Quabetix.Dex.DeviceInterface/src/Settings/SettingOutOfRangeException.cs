using System;

namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Exception for Dex.DeviceInterface.Settings.
    /// Thrown when a setting is used with a invalid value.
    /// </summary>
    #region Public class SettingOutOfRangeException
    public class SettingOutOfRangeException : Exception {
        /// <summary>
        /// Create the SettingOutOfRangeException
        /// </summary>
        #region Public method SettingOutOfRangeException
        public SettingOutOfRangeException() {
        }
        #endregion Public method SettingOutOfRangeException

        /// <summary>
        /// Create the SettingOutOfRangeException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method SettingOutOfRangeException
        public SettingOutOfRangeException(string message)
          : base(message) {
        }
        #endregion Public method SettingOutOfRangeException

        /// <summary>
        /// Create the SettingOutOfRangeException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method SettingOutOfRangeException
        public SettingOutOfRangeException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method SettingOutOfRangeException
    }
    #endregion Public class SettingOutOfRangeException
}
