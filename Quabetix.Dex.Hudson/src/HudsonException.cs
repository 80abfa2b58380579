/*
 * An exception that can carry the raw datagram that caused the failure, and appends it as hex to
 * the standard exception text.
 */
using System;

namespace Quabetix.Dex.Hudson
{
    public class HudsonException : Exception
    {
        public byte[] FailingDatagram { get; set; }

        public HudsonException(string message)
          : base(message)
        { }

          public HudsonException(string message, byte[] failingDataGram)
          : base(message)
        {
            this.FailingDatagram = failingDataGram;
        }

        public HudsonException(string message, Exception ex)
          : base(message, ex)
        { }

        public override string ToString()
        {
            string hudsonExceptionAsString = base.ToString();

            if (this.FailingDatagram != null)
            {
                // BitConverter writes hyphen-joined hex pairs, so bytes 0x01 and 0xAB show as
                // "01-AB"; an empty array still adds the label.
                hudsonExceptionAsString = hudsonExceptionAsString + Environment.NewLine + "FailingDatagram: " + BitConverter.ToString(this.FailingDatagram);
            }

            return hudsonExceptionAsString;
        }
    }
}
