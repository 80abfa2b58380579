/*
 * Lists the failure kinds a UsbDriverException can carry, and declares three sender/EventArgs
 * delegate types for attach, detach and protocol-detach events.
 */
using System;

namespace Quabetix.Dex.TvleaProtocol
{
    public enum UsbDriverErrorCode
    {
        DriverNotOpened,
        DriverBusy,
        DeviceNotFound,
        DeviceNotAttached,
        HudsonNotConnected,
        DriverReadError,
        DriverWriteError,
        MultipleDevicesFound
    }

    public delegate void UsbAttachedHandler(object sender, EventArgs args);
    public delegate void UsbDetachedHandler(object sender, EventArgs args);
    public delegate void ProtocolDetachedHandler(object sender, EventArgs args);
}
