/*
 * Declares handler signatures for device attach and detach notifications.
 */
namespace Quabetix.Dex.Driver.UsbDriver
{
    using System;
    
    public delegate void UsbAttachedHandler(Object sender, EventArgs args);
    public delegate void UsbDetachedHandler(Object sender, EventArgs args);
}
