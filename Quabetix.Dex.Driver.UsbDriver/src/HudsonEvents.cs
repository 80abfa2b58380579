/*
 * Defines a delegate and event-argument pair for each of three notifications: a connection,
 * received data and an error. Each pair is tagged with the endpoint byte it concerns.
 */
namespace Quabetix.Dex.Driver.UsbDriver
{
    using System;
    
    public delegate void HudsonConnectedHandler(object sender, HudsonConnectedEventArgs args);

    public class HudsonConnectedEventArgs : EventArgs
    {
        public Byte HudsonEndpoint { get; set; }
        
        public HudsonConnectedEventArgs(Byte hudsonEndpoint)
        {
            this.HudsonEndpoint = hudsonEndpoint;
        }
    }

    public delegate void HudsonDataReceivedHandler(object sender, HudsonDataReceivedEventArgs args);
    
    public class HudsonDataReceivedEventArgs : EventArgs
    {
        public Byte HudsonEndpoint { get; set; }
        /// <summary>
        /// Holds only how many bytes arrived, as a signed 32-bit count, and not the received data
        /// itself.
        /// </summary>
        public Int32 BytesReceived { get; set; }
        
        public HudsonDataReceivedEventArgs(Byte hudsonEndpoint, Int32 bytesReceived)
        {
            HudsonEndpoint = hudsonEndpoint;
            BytesReceived = bytesReceived;
        }
    }

    public delegate void HudsonErrorHandler(object sender, HudsonErrorEventArgs args);
    
    public class HudsonErrorEventArgs : EventArgs
    {
        public Byte HudsonEndpoint { get; set; }
        public UInt32 ErrorCode { get; set; }
        public String ErrorMessage { get; set; }
        
        /// <summary>
        /// Stores the numeric code and the message side by side exactly as given, without checking
        /// or linking them.
        /// </summary>
        public HudsonErrorEventArgs(Byte hudsonEndpoint, UInt32 code, String message)
        {
            this.HudsonEndpoint = hudsonEndpoint;
            this.ErrorCode = code;
            this.ErrorMessage = message;
        }
    }
}
