namespace Quabetix.Dex.Tests
{
    using System.Collections.Generic;
    using Bluegiga;
    using Bluegiga.BLE.Events.Connection;
    using Bluegiga.BLE.Events.GAP;
    using Xunit;

    public class BgapiTests
    {
        [Fact]
        public void ParserSplitsTwoPacketsThatArriveInOneRead()
        {
            byte[] read =
            {
                // gap scan_response: rssi -60, scan response, sender, public, no bond, "TS3" name
                0x80, 0x10, 0x06, 0x00, 0xC4, 0x04, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x00, 0xFF,
                0x05, 0x04, 0x09, 0x54, 0x53, 0x33,
                // connection status: connection 1, connected and completed, the same address
                0x80, 0x10, 0x03, 0x00, 0x01, 0x05, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x00, 0x20,
                0x00, 0x00, 0x01, 0x00, 0x00, 0xFF,
            };
            var bglib = new BGLib();
            var raised = new List<object>();
            bglib.BLEEventGAPScanResponse += (sender, e) => raised.Add(e);
            bglib.BLEEventConnectionStatus += (sender, e) => raised.Add(e);

            // as BleDriver's receive handler does
            foreach (byte b in read)
                bglib.Parse(b);

            Assert.Equal(2, raised.Count);
            var scan = Assert.IsType<ScanResponseEventArgs>(raised[0]);
            Assert.Equal(new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66 }, scan.sender);
            Assert.Equal(new byte[] { 0x04, 0x09, 0x54, 0x53, 0x33 }, scan.data);
            var status = Assert.IsType<StatusEventArgs>(raised[1]);
            Assert.Equal(1, status.connection);
            Assert.Equal(5, status.flags);
        }
    }
}
