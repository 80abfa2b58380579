using System;

namespace Quabetix.Dex.AudiodongleProtocol
{
    /// <summary>
    /// Carried by UsbDriverException so that callers can branch on the kind of failure rather than
    /// on the message text.
    /// </summary>
    public enum UsbDriverErrorCode
    {
        DriverNotOpened,
        DriverBusy,

        DeviceNotFound,                 // No matching hid device enumerated (connect)
        DeviceNotAttached,              // No connect to hid device
        HudsonNotConnected,             // No connect to hudson 

        DriverReadError,                // Unexpected read failure
        DriverWriteError,               // Unexpected write failure

        MultipleDevicesFound,           // Multiple matching hid devices enumerated.

    }
    
    /// <summary>
    /// Thrown when an exception occor while interfacing with the driver.
    /// </summary>
    public class UsbDriverException : Exception
    {
        public UsbDriverErrorCode ErrorCode { get; set; }
        /// <summary>
        /// This overload leaves Message at the default text of the base Exception.
        /// </summary>
        public UsbDriverException(UsbDriverErrorCode errorCode)
        {
            this.ErrorCode = errorCode;
        }

        public UsbDriverException(UsbDriverErrorCode errorCode, string message)
            : base(message)
        {
            this.ErrorCode = errorCode;
        }

        public UsbDriverException(UsbDriverErrorCode errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            this.ErrorCode = errorCode;
        }
    }
}
