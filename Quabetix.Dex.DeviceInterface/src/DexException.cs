using System;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Basic exception class for Dex.DeviceInterface
    /// Other exceptions extend this class
    /// </summary>
    #region Public class DexException
    public class DexException : Exception {
        /// <summary>
        /// Create the DexException
        /// </summary>
        #region Public method DexException
        public DexException() {
        }
        #endregion Public method DexException

        /// <summary>
        /// Create the DexException with a Message
        /// </summary>
        /// <param name="message">Message</param>
        #region Public method DexException
        public DexException(string message)
          : base(message) {
        }
        #endregion Public method DexException

        /// <summary>
        /// Create the DexException with a Message and another Exception
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">inner exception</param>
        #region Public method DexException
        public DexException(string message, Exception innerException)
          : base(message, innerException) {
        }
        #endregion Public method DexException
    }
    #endregion Public class DexException
}
