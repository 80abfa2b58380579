namespace Quabetix.Dex.UsbGenericHid
{
    using System.Collections.Generic;
    using System.Linq;
    using HidSharp;

    /// <summary>
    /// Enumerates the HID devices attached to this machine through HidSharp.
    /// </summary>
    public static class Discovery
    {
        /// <summary>
        /// The list enumerated; null means HidSharp's list of this machine (DeviceList.Local).
        /// A host points it at another list, e.g. one of stand-in devices.
        /// </summary>
        public static DeviceList DeviceList { get; set; }

        public static IEnumerable<DiscoveryRecord> GetUsbDevices()
        {
            return (DeviceList ?? DeviceList.Local).GetHidDevices().Select(ToRecord).ToList();
        }

        internal static DiscoveryRecord ToRecord(HidSharp.HidDevice device)
        {
            string serial = Describe(device.GetSerialNumber);
            return new DiscoveryRecord
            {
                InstanceId = string.Format("HID\\VID_{0:X4}&PID_{1:X4}\\{2}", device.VendorID, device.ProductID, serial == "" ? device.DevicePath : serial),
                DeviceString = Describe(device.GetProductName),
                DeviceDescription = Describe(device.GetFriendlyName),
                LocationInfo = device.DevicePath,
                Device = device,
            };
        }

        /// <summary>
        /// A string the device can't give (no permission, no such descriptor) reads as empty.
        /// </summary>
        private static string Describe(System.Func<string> read)
        {
            try
            {
                return read() ?? "";
            }
            catch (System.Exception)
            {
                return "";
            }
        }
    }
}
