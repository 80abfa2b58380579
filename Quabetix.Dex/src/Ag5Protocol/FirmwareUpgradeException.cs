using System;

namespace Quabetix.Dex.Ag5Protocol
{
    /// <summary>
    /// A step of the firmware upgrade failed; the message says which.
    /// </summary>
    public class FirmwareUpgradeException : Exception
    {
        public FirmwareUpgradeException(string message) : base(message)
        {
        }
    }
}
