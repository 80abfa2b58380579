using System;

namespace Quabetix.Dex.TvleaProtocol
{
    /// <summary>
    /// The link to the device failed: no device, a write or read that failed, or a malformed answer.
    /// </summary>
    public class ProtocolException : Exception
    {
        public ProtocolException(string message) : base(message)
        {
        }
    }
}
