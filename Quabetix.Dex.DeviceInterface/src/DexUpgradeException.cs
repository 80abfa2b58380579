using System;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Exception for Dex.DeviceInterface.
    /// Thrown when an upgrade fails.
    /// </summary>
    #region Public class DexUpgradeException
    public class DexUpgradeException : DexException {
        /// <summary>
        /// Create the DexUpgradeException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method DexUpgradeException
        public DexUpgradeException(string message)
          : base(message) {
        }
        #endregion Public method DexUpgradeException

        /// <summary>
        /// Create the DexUpgradeException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method DexUpgradeException
        public DexUpgradeException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method DexUpgradeException
    }
    #endregion Public class DexUpgradeException
}
