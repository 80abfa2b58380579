/*
 * Defines the error codes the driver reports and an exception that carries one of them, with
 * constructors that mirror the message and inner-exception forms of System.Exception.
 */
namespace Quabetix.Dex.Driver.UsbDriver {
    using System;

    public enum UsbDriverErrorCode {
        DriverNotOpened = 0x00,
        DriverBusy = 0x01,
        DeviceNotFound = 0x02,
        DeviceNotAttached = 0x03,
        HudsonNotConnected = 0x04,
        DriverReadError = 0x05,
        DriverWriteError = 0x06,
        MultipleDevicesFound = 0x07,
    }

    public class UsbDriverException : System.Exception {

        /// <summary>
        /// Has a public setter, so the code can be changed after the exception is constructed.
        /// </summary>
        public UsbDriverErrorCode ErrorCode { get; set; }

        /// <summary>
        /// With no message, Message falls back to the base class's default text, but ErrorCode is
        /// still set.
        /// </summary>
        public UsbDriverException(UsbDriverErrorCode errorCode)
        {
            this.ErrorCode = errorCode;
        }

        public UsbDriverException(UsbDriverErrorCode errorCode, string message) : base(message)
        {
            this.ErrorCode = errorCode;
        }

        public UsbDriverException(UsbDriverErrorCode errorCode, string message, System.Exception innerException) : base(message, innerException)
        {
            this.ErrorCode = errorCode;
        }
    }
}
