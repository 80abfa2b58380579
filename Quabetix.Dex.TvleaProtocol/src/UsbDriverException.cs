/*
 * Exception that carries a UsbDriverErrorCode alongside the usual message and inner exception.
 * Each constructor forwards to the matching Exception constructor and stores the code, which stays
 * settable afterwards.
 */
using System;

namespace Quabetix.Dex.TvleaProtocol
{
    public class UsbDriverException : Exception
    {
        public UsbDriverErrorCode ErrorCode { get; set; }

        public UsbDriverException(UsbDriverErrorCode errorCode)
            :base()
        {
            this.ErrorCode = errorCode;
        }

        public UsbDriverException(UsbDriverErrorCode errorCode, string message)
            :base(message)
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
