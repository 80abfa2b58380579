namespace Quabetix.Dex.Example
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.BleDriver;
    using Quabetix.Dex.StandIns;
    using Ts3DeviceInterface;

    /// <summary>
    /// The ts3-ble mode: no plug-in; the host opens the TS3 over Bluetooth LE through a BLED112
    /// dongle itself, with LincolnBleDriver and a ProtocolSys of its own.
    /// Usage: ts3-ble --stand-in | ts3-ble --port &lt;serial port&gt; [--name &lt;device name&gt;]
    /// </summary>
    internal static partial class Host
    {
        private static readonly ProtocolSys m_protocol = new ProtocolSys();

        /// <summary>
        /// The link m_protocol runs on; null while there is none.
        /// </summary>
        private static ILincolnDriver m_link;

        private static string m_port;
        private static string m_name;

        private static ProtocolSys Protocol
        {
            // Null m_link means connect has not succeeded, so commands that go through Protocol
            // fail with "not connected" instead of talking to no device.
            get { return m_link != null ? m_protocol : throw new InvalidOperationException("not connected"); }
        }

        private static bool OpenBle(string kind, string[] args)
        {
            if (kind != "ts3-ble")
            {
                return false;
            }
            m_port = args.Contains("--stand-in") ? new Bled112Dongle(new Ts3Model()).PortName : Option(args, "--port");
            m_name = Option(args, "--name");
            return m_port != null;
        }

        private static string Option(string[] args, string name)
        {
            int index = Array.IndexOf(args, name);
            // An option given as the last word has no value and counts as absent. For example, {
            // "--port" } gives null.
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
        }

        private static void CloseLink()
        {
            // Close comes before Dispose. The field is cleared last, so Protocol reports "not
            // connected" afterwards.
            m_link?.Close();
            m_link?.Dispose();
            m_link = null;
        }

        [Command("scan", "", Kinds = "ts3-ble")]
        private static void Scan(string[] args)
        {
            // Scan builds its own driver on m_port, so it is refused while a link holds the port.
            if (m_link != null)
            {
                throw new InvalidOperationException("connected: disconnect first");
            }
            // the advertisement LincolnBleDriver connects to
            var filter = new Dictionary<byte, byte[]> { { 0xFF, new byte[] { 0xE0, 0x01, 0x00, 0xCB } } };
            // With a name given, the filter also requires key 0x09 to carry the name's ASCII
            // bytes.
            if (m_name != null)
            {
                filter.Add(0x09, Encoding.ASCII.GetBytes(m_name));
            }
            var driver = new BleDriver(m_port);
            driver.ScanResult += (sender, address, name, values) =>
                Console.WriteLine("found: {0} address {1}manufacturer data {2}", name, BleDriver.ByteArrayToHexString(address), BleDriver.ByteArrayToHexString(values[0xFF]));
            driver.ScanForDevices(filter, 5, 3, false);
            driver.Dispose();
            Console.WriteLine("scan done");
        }

        [Command("connect", "", Kinds = "ts3-ble")]
        private static void ConnectBle(string[] args)
        {
            // Connect on an existing link only reports. A driver that fails to open is disposed,
            // and m_link stays null.
            if (m_link == null)
            {
                var driver = new LincolnBleDriver(m_port, m_name, m_protocol, false);
                if (driver.Open())
                {
                    m_link = driver;
                }
                else
                {
                    driver.Dispose();
                }
            }
            Console.WriteLine("connected: " + (m_link != null));
        }

        [Command("info", "", Kinds = "ts3-ble")]
        private static void InfoBle(string[] args)
        {
            ushort[] version;
            byte[] board;
            byte mode;
            // Only the first request goes through Protocol. Once that connected check has passed,
            // the later requests use m_protocol directly.
            Console.WriteLine("firmware: " + (Protocol.GenericVersionReq() && m_protocol.GenericVersionResp(out version) ? string.Join(".", version) : "no answer"));
            Console.WriteLine("hardware: " + (m_protocol.GenericHardwareReq() && m_protocol.GenericHardwareResp(out board) ? Encoding.UTF8.GetString(board).Trim('\0') : "no answer"));
            // Mode 1 prints as application and 0 as bootloader. Any other value prints bare.
            Console.WriteLine("mode: " + (m_protocol.GenericModeReq() && m_protocol.GenericModeResp(out mode) ? mode + (mode == 1 ? " (application)" : mode == 0 ? " (bootloader)" : "") : "no answer"));
        }

        [Command("disconnect", "", Kinds = "ts3-ble")]
        private static void DisconnectBle(string[] args)
        {
            CloseLink();
            Console.WriteLine("connected: False");
        }
    }
}
