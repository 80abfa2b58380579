using System;

namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Exception for Dex.DeviceInterface.Settings.
    /// Thrown when a setting is not found in a settings class.
    /// </summary>
    #region Public class SettingNotFoundException
    public class SettingNotFoundException : Exception {
        /// <summary>
        /// Create the SettingNotFoundException
        /// </summary>
        #region Public method SettingNotFoundException
        public SettingNotFoundException() {
        }
        #endregion Public method SettingNotFoundException

        /// <summary>
        /// Create the SettingNotFoundException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method SettingNotFoundException
        public SettingNotFoundException(string message)
          : base(message) {
        }
        #endregion Public method SettingNotFoundException

        /// <summary>
        /// Create the SettingNotFoundException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method SettingNotFoundException
        public SettingNotFoundException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method SettingNotFoundException
    }
    #endregion Public class SettingNotFoundException
}
