using System;

namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Exception for Dex.DeviceInterface.Settings.
    /// Thrown when the number of settings is not as expected.
    /// </summary>
    #region Public class SettingCountException
    public class SettingCountException : Exception {
        /// <summary>
        /// Create the SettingCountException
        /// </summary>
        #region Public method SettingCountException
        public SettingCountException() {
        }
        #endregion Public method SettingCountException

        /// <summary>
        /// Create the SettingCountException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method SettingCountException
        public SettingCountException(string message)
          : base(message) {
        }
        #endregion Public method SettingCountException

        /// <summary>
        /// Create the SettingCountException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method SettingCountException
        public SettingCountException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method SettingCountException
    }
    #endregion Public class SettingCountException
}
