namespace Quabetix.Dex.Example
{
    using System;
    using Ts3DeviceInterface;

    /// <summary>
    /// The TS3's radio tests: Whci's HCI test commands on the ProtocolSys the host holds, over the
    /// BLE link in ts3-ble mode (after connect). In ts3 mode DeviceTs3 keeps its link to itself, so
    /// the host opens a USB link of its own (LincolnUsbDriver) for each command, while the plug-in
    /// is disconnected: two links on one device would take each other's answers.
    /// </summary>
    internal static partial class Host
    {
        private static T Radio<T>(Func<Whci, T> test)
        {
            if (m_device == null)
            {
                return test(new Whci(Protocol));
            }
            if (m_device.IsConnected())
            {
                throw new InvalidOperationException("the plug-in holds the TS3: disconnect first");
            }
            var usb = new LincolnUsbDriver(0x0120, m_protocol);
            if (!usb.Open())
            {
                throw new InvalidOperationException("no TS3 on USB");
            }
            try
            {
                return test(new Whci(m_protocol));
            }
            finally
            {
                usb.Close();
                usb.Dispose();
            }
        }

        [Command("radio-rx", "<channel>", Kinds = "ts3 ts3-ble")]
        private static void RadioRx(string[] args)
        {
            Console.WriteLine("receiver test, channel {0}: {1}", args[0], Radio(radio => radio.ReceiverTestCmd(byte.Parse(args[0]))));
        }

        [Command("radio-tx", "<channel> <payload length> <payload type>", Kinds = "ts3 ts3-ble")]
        private static void RadioTx(string[] args)
        {
            bool started = Radio(radio => radio.TransmitterTestCmd(byte.Parse(args[0]), byte.Parse(args[1]), byte.Parse(args[2])));
            Console.WriteLine("transmitter test, channel {0}, {1}-byte payloads of type {2}: {3}", args[0], args[1], args[2], started);
        }

        [Command("radio-end", "", Kinds = "ts3 ts3-ble")]
        private static void RadioEnd(string[] args)
        {
            Console.WriteLine("test ended, packets received: " + Radio(radio => radio.EndTestCmd()));
        }

        [Command("radio-count", "", Kinds = "ts3 ts3-ble")]
        private static void RadioCount(string[] args)
        {
            Console.WriteLine("test packet counter: " + Radio(radio => radio.ReadTestPacketCounterCmd()));
        }

        [Command("radio-reset", "", Kinds = "ts3 ts3-ble")]
        private static void RadioReset(string[] args)
        {
            Console.WriteLine("radio reset: " + Radio(radio => radio.ResetTestCmd()));
        }
    }
}
