namespace Quabetix.Dex.UsbGenericHid
{
    /// <summary>
    /// One HID device as discovery sees it, with the names the drivers match on.
    /// </summary>
    public class DiscoveryRecord
    {
        /// <summary>
        /// Windows form, e.g. HID\VID_2E45&amp;PID_0150\0123: vendor and product id in four upper-case
        /// hex digits, then the serial number (or the device path where there is none).
        /// </summary>
        public string InstanceId { get; internal set; }

        /// <summary>
        /// The product string the device reports.
        /// </summary>
        public string DeviceString { get; internal set; }

        public string DeviceDescription { get; internal set; }

        /// <summary>
        /// Where the device is attached: the device path.
        /// </summary>
        public string LocationInfo { get; internal set; }

        internal HidSharp.HidDevice Device { get; set; }
    }
}
