/*
 * Holds the USB identification values for this driver: one vendor ID, a 16-bit product ID per
 * device model, device mode values, and a table that maps each DeviceString value to a text
 * pattern.
 */
namespace Quabetix.Dex.Driver.UsbDriver {
    using System.Collections.Generic;
    
    public static class Constants {
        
        public const ushort QuabetixVid = 0x2E45;
        
        public enum QuabetixPid : ushort {
            
            QuabetixCfdUsb = 0x0100,
            
            QuabetixCfdDongle = 0x0110,
            
            QuabetixTs3Usb = 0x0120,
            
            QuabetixTs3Test = 0x0130,
            
            QuabetixSignerUsb = 0x0140,
            
            QuabetixAg5Usb = 0x0150,
        }
        
        public enum EDeviceMode {
            
            APPLICATION = 0x00,
            
            BOOTLOADER = 0x01,
            
            eBlueTooth = 0x02,
        }

        /// <summary>
        /// Readonly fixes only the field reference, so entries in this shared static dictionary can
        /// still be added or changed at runtime.
        /// </summary>
        public static readonly Dictionary<DeviceString, string> DeviceStringPatterns = new Dictionary<DeviceString, string>
        {
            { DeviceString.Na, ""},
            { DeviceString.ProLink, "PRO LINK"},
            { DeviceString.RemoteLink, "QUABETIX REMOTE LINK"},
        };
        
        public enum DeviceString
        {
            Na,
            ProLink,
            RemoteLink
        }
    }
}
