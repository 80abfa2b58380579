using System;

namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Exception for Dex.DeviceInterface.Settings.
    /// Used only internal to indicate unmet assertion
    /// </summary>
    #region Public class SettingInternalException
    public class SettingInternalException : Exception {
        /// <summary>
        /// Create the SettingInternalException
        /// </summary>
        #region Public method SettingInternalException
        public SettingInternalException() {
        }
        #endregion Public method SettingInternalException

        /// <summary>
        /// Create the SettingInternalException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method SettingInternalException
        public SettingInternalException(string message)
          : base(message) {
        }
        #endregion Public method SettingInternalException

        /// <summary>
        /// Create the SettingInternalException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method SettingInternalException
        public SettingInternalException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method SettingInternalException
    }
    #endregion Public class SettingInternalException
}
