using System;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Event data of ILocalization.WriteStatus.
    /// </summary>
    #region Public class DeviceInterfaceLocalizationStatusArgs
    public class DeviceInterfaceLocalizationStatusArgs : EventArgs {
        /// <summary>
        /// Result of writing a language file
        /// </summary>
        public enum EWriteStatus {
            PROGRAMMING_SUCCESS,
            PROGRAMMING_FAILED
        }

        /// <summary>
        /// Create the DeviceInterfaceLocalizationStatusArgs
        /// </summary>
        /// <param name="status">Write status</param>
        /// <param name="message">Text for the user</param>
        /// <param name="success">Success flag as the plug-in reports it</param>
        #region Public method DeviceInterfaceLocalizationStatusArgs
        public DeviceInterfaceLocalizationStatusArgs(EWriteStatus status, string message, bool success) {
            Status = status;
            Message = message;
            Success = success;
        }
        #endregion Public method DeviceInterfaceLocalizationStatusArgs

        /// <summary>
        /// Write status
        /// </summary>
        public EWriteStatus Status { get; }

        /// <summary>
        /// Text for the user
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Success flag as the plug-in reports it
        /// </summary>
        public bool Success { get; }
    }
    #endregion Public class DeviceInterfaceLocalizationStatusArgs
}
