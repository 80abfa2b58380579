using System;

namespace Quabetix.Dex.AudiodongleProtocol
{
    /// <summary>
    /// Represents the method that will handle the UsbAttached and UsbDetached events.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="args">Contains event data.</param>
    public delegate void UsbAttachedHandler(object sender, EventArgs args);

    /// <summary>
    /// Represents the method that will handle the UsbAttached and UsbDetached events.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="args">Contains event data.</param>
    public delegate void UsbDetachedHandler(object sender, EventArgs args);

    /// <summary>
    /// Represents the method that will handle the AudiodongleDetached event.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="args">Contains event data.</param>
    public delegate void AudiodongleDetachedHandler(object sender, EventArgs args);
}
