using System;

namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Exception for Dex.DeviceInterface.Settings.
    /// Thrown when a read-only setting is written.
    /// </summary>
    #region Public class SettingReadOnlyException
    public class SettingReadOnlyException : Exception {
        /// <summary>
        /// Create the SettingReadOnlyException
        /// </summary>
        #region Public method SettingReadOnlyException
        public SettingReadOnlyException() {
        }
        #endregion Public method SettingReadOnlyException

        /// <summary>
        /// Create the SettingReadOnlyException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method SettingReadOnlyException
        public SettingReadOnlyException(string message)
          : base(message) {
        }
        #endregion Public method SettingReadOnlyException

        /// <summary>
        /// Create the SettingReadOnlyException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method SettingReadOnlyException
        public SettingReadOnlyException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method SettingReadOnlyException
    }
    #endregion Public class SettingReadOnlyException
}
