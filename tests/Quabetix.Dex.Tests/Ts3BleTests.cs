/*
 * Drives the TS3 link over Bluetooth LE end to end. Each test builds a Ts3Model and wraps it in a
 * Bled112Dongle that exposes a port name, then points LincolnBleDriver or BleDriver at that port.
 * ProtocolSys and Whci requests go out through the opened driver, and their answers are checked
 * against the model's state. Calls that could block run through Within, so a hang fails the test
 * instead of stalling the run. The tests cover identification, a radio receiver test, scans that
 * find nothing, slice sequencing, oversize sends, and attribute calls with their failure results.
 */
namespace Quabetix.Dex.Tests
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Quabetix.Dex.BleDriver;
    using Quabetix.Dex.StandIns;
    using Ts3DeviceInterface;
    using Xunit;

    /// <summary>
    /// The TS3 over Bluetooth LE, each test with a stand-in BLED112 dongle of its own.
    /// </summary>
    public class Ts3BleTests
    {
        /// <summary>
        /// The scan filter handed to every ScanForDevices call here: a single entry keyed 0xFF with
        /// a four-byte value, shared unchanged by all tests.
        /// </summary>
        private static readonly Dictionary<byte, byte[]> Filter = new Dictionary<byte, byte[]> { { 0xFF, new byte[] { 0xE0, 0x01, 0x00, 0xCB } } };

        /// <summary>
        /// The call's result, which must come within 15 s.
        /// </summary>
        private static T Within<T>(System.Func<T> call)
        {
            Task<T> task = Task.Run(call);
            // Task.Wait returns false once the 15000 ms pass, and the assert then fails the test;
            // the task itself may keep running in the background.
            Assert.True(task.Wait(15000), "no answer");
            // Result rethrows any exception from the call wrapped in an AggregateException.
            return task.Result;
        }

        private static LincolnBleDriver Connected(Bled112Dongle dongle, ProtocolSys protocol)
        {
            // Binds the driver to the dongle's port and to the ProtocolSys the test sends through,
            // so Open must succeed before any request is made.
            var driver = new LincolnBleDriver(dongle.PortName, "TS3000042", protocol, false);
            Assert.True(driver.Open());
            return driver;
        }

        [Fact]
        public void ConnectsOverBleAndIdentifiesFromTheDevicesState()
        {
            // Version and Board are set so that the answers below can be compared with known
            // values.
            var model = new Ts3Model("TS3000042") { Version = new ushort[] { 4, 0, 12 }, Board = "ts3-hw2" };
            using var dongle = new Bled112Dongle(model);
            var protocol = new ProtocolSys();
            using LincolnBleDriver driver = Connected(dongle, protocol);
            ushort[] version;
            byte[] board;
            byte mode;

            // Each request is read back through its response before the next request goes out, so
            // the answers pair with the questions in order.
            protocol.GenericVersionReq();
            Assert.True(protocol.GenericVersionResp(out version));
            protocol.GenericHardwareReq();
            Assert.True(protocol.GenericHardwareResp(out board));
            protocol.GenericModeReq();
            Assert.True(protocol.GenericModeResp(out mode));

            Assert.Equal(new ushort[] { 4, 0, 12 }, version);
            // The board name comes back as raw bytes, which may carry zero padding, so it is
            // decoded as UTF-8 and trailing NULs are trimmed before comparing.
            Assert.Equal("ts3-hw2", System.Text.Encoding.UTF8.GetString(board).TrimEnd('\0'));
            // Mode 1 is the model's default, the byte that Ts3Tests maps to "APPLICATION".
            Assert.Equal(1, mode);
        }

        [Fact]
        public void AReceiverTestEndsWithThePacketsTheRadioCounted()
        {
            var model = new Ts3Model("TS3000042");
            using var dongle = new Bled112Dongle(model);
            var protocol = new ProtocolSys();
            using LincolnBleDriver driver = Connected(dongle, protocol);
            var radio = new Whci(protocol);

            // Starts the receiver test; the 100 ms sleep lets the model count packets before
            // EndTestCmd stops the test and returns the count.
            Assert.True(radio.ReceiverTestCmd(37));
            Thread.Sleep(100);
            int packets = radio.EndTestCmd();

            // At one packet per 625 µs, 100 ms gives 100 / 0.625 = 160, so at least 160 are
            // expected; >= allows for the sleep running long.
            Assert.True(packets >= 160, packets.ToString()); // one each 625 µs
            // The returned count must equal the model's own counter, and reading the counter
            // afterwards gives the same number, so ending the test leaves the count intact.
            Assert.Equal(model.RadioPackets, (uint)packets);
            Assert.Equal(packets, radio.ReadTestPacketCounterCmd());

            byte[] hciEvent;
            Assert.True(radio.ResetTest());
            // Only the first seven bytes of the raw HCI event read after ResetTest are compared;
            // anything after them is ignored.
            Assert.True(radio.GetReadCommand(out hciEvent, 8, 7, 1));
            Assert.Equal(new byte[] { 0x04, 0x0E, 0x04, 0x01, 0x03, 0x0C, 0x00 }, hciEvent.Take(7));
        }

        [Fact]
        public async Task AScanThatFindsNoDeviceEndsAtItsLimit()
        {
            // With advertising off nothing answers the scan, so it can only end at its limit.
            using var dongle = new Bled112Dongle(new Ts3Model()) { Advertising = false };
            var driver = new BleDriver(dongle.PortName);
            var found = new List<byte[]>();
            driver.ScanResult += (sender, address, name, values) => found.Add(address);
            var watch = Stopwatch.StartNew();

            // The scan runs on a worker task so the test can bound and measure how long it takes
            // to return.
            Task scan = Task.Run(() => driver.ScanForDevices(Filter, 5, 1, false));

            // WhenAny returns the scan only if it finishes inside 5 s; the 900 ms floor then shows
            // it did not return at once.
            Assert.Same(scan, await Task.WhenAny(scan, Task.Delay(5000)));
            Assert.InRange(watch.ElapsedMilliseconds, 900, 5000);
            Assert.Empty(found);
            driver.Dispose();
        }

        [Fact]
        public void ASliceOutOfSequenceIsNotDelivered()
        {
            using var dongle = new Bled112Dongle(new Ts3Model("TS3000042"));
            var protocol = new ProtocolSys();
            using LincolnBleDriver driver = Connected(dongle, protocol);
            // Both frames use the same first argument with different version payloads, so the
            // version that comes out shows which slice was delivered.
            byte[] stale = FrameModel.Frame(0x0001, new byte[] { 9, 0, 9, 0, 9, 0 });
            byte[] fresh = FrameModel.Frame(0x0001, new byte[] { 1, 0, 2, 0, 3, 0 });
            ushort[] version;

            // each a whole message in one slice marked last; the first numbered 1 with no 0 before
            dongle.Notify(new byte[] { (byte)stale.Length, 0x21 }.Concat(stale).ToArray());
            // Only this slice reaches ProtocolSys, so the response yields 1, 2, 3 and not the 9s
            // of the earlier one.
            dongle.Notify(new byte[] { (byte)fresh.Length, 0x20 }.Concat(fresh).ToArray());

            Assert.True(protocol.GenericVersionResp(out version));
            Assert.Equal(new ushort[] { 1, 2, 3 }, version);
        }

        [Fact]
        public void AMessageTooLongForItsSlicesIsRefused()
        {
            using var dongle = new Bled112Dongle(new Ts3Model("TS3000042"));
            var protocol = new ProtocolSys();
            using LincolnBleDriver driver = Connected(dongle, protocol);
            ushort[] version;

            // A 1900-byte echo cannot fit in the slices, so the send throws; the version exchange
            // after it shows the link still works.
            Assert.ThrowsAny<System.Exception>(() => protocol.GenericEchoReq(1, new byte[1900]));

            protocol.GenericVersionReq();
            Assert.True(protocol.GenericVersionResp(out version));
        }

        [Fact]
        public void AttributeCallsAnswerWithTheirOutcome()
        {
            using var dongle = new Bled112Dongle(new Ts3Model("TS3000042"));
            var driver = new BleDriver(dongle.PortName);
            byte[] device = null;
            driver.ScanResult += (sender, address, name, values) => device = address;
            // The attribute the model holds; the random Guid below is one it cannot have.
            var writeData2 = new System.Guid("b429d40a-a161-4b9e-88e1-0d2fafe41d69");
            var unknown = System.Guid.NewGuid();

            // a second scan on the same driver leaves it working
            driver.ScanForDevices(Filter, 1, 5, false);
            // The second scan is wrapped in Within, so a hang after repeating a scan fails within
            // 15 s rather than blocking.
            Within(() => { driver.ScanForDevices(Filter, 1, 1, false); return true; });
            // device is filled in by the ScanResult handler during the scans, and Open connects to
            // that address.
            Assert.True(Within(() => driver.Open(device)));

            Assert.True(Within(() => driver.WriteAttribute(writeData2, new byte[] { 1, 2, 3 })));
            // A successful read yields the bytes just written; a failed read maps to null, so the
            // comparison fails.
            Assert.Equal(new byte[] { 1, 2, 3 }, Within(() => driver.ReadAttribute(writeData2, out byte[] value) ? value : null));
            // Each call against the unknown Guid reports failure by returning false, not by
            // throwing.
            Assert.False(Within(() => driver.WriteAttribute(unknown, new byte[] { 1 })));
            Assert.False(Within(() => driver.ReadAttribute(unknown, out byte[] value)));
            Assert.False(Within(() => driver.AttributeSubscribeNotify(unknown, false)));
            driver.Dispose();
        }

        [Fact]
        public void AConnectionThatCannotBeMadeEndsInFalse()
        {
            // no serial port: the comm thread ends at the scan
            var missing = new BleDriver("/dev/no-such-port");
            // With the port missing, every later call must still return false; Dispose is wrapped
            // too, so a hang on shutdown fails the test.
            missing.ScanForDevices(Filter, 5, 1, false);
            Assert.False(Within(() => missing.Open(new byte[6])));
            Assert.False(Within(() => missing.WriteAttribute(System.Guid.NewGuid(), new byte[] { 1 })));
            Within(() => { missing.Dispose(); return true; });

            // the device out of range
            using var dongle = new Bled112Dongle(new Ts3Model()) { Advertising = false };
            var driver = new BleDriver(dongle.PortName);
            driver.ScanForDevices(Filter, 5, 1, false);
            // No device answers, so Open fails for this address.
            Assert.False(Within(() => driver.Open(new byte[6])));
            driver.Dispose();
        }
    }
}
