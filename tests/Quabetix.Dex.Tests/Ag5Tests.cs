namespace Quabetix.Dex.Tests
{
    using System.Threading;
    using Quabetix.Dex.Ag5.Plugin;
    using Quabetix.Dex.Ag5ProtocolUsb;
    using Quabetix.Dex.Driver.UsbDriver;
    using Quabetix.Dex.Hudson;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.UsbGenericHid;
    using Xunit;

    [Collection("stand-in devices")]
    public class Ag5Tests
    {
        /// <summary>
        /// A device on the AG5 product id that never answers.
        /// </summary>
        private class SilentModel : DeviceModel
        {
            /// <summary>
            /// Uses product id 0x0150, the one Driver opens, so the driver finds this model.
            /// </summary>
            public SilentModel() : base(0x0150, "SILENT", "SILENT")
            {
            }

            /// <summary>
            /// Drops every report without answering.
            /// </summary>
            protected override void HandleReport(byte[] report)
            {
            }
        }

        private static readonly HudsonChannelConfiguration Endpoint0 = new HudsonChannelConfiguration
        {
            hudsonEndpoint = 0, bSlip = false, bCrc8 = false, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10,
        };

        internal static UsbDriver Driver()
        {
            // Opens product 0x0150 in application mode with the single channel on endpoint 0. It
            // is internal so other test classes can open the same driver.
            return new UsbDriver(0x0150, Constants.DeviceString.Na, true, Constants.EDeviceMode.APPLICATION, new[] { Endpoint0 });
        }

        [Fact]
        public void ConnectsAndIdentifiesFromTheDevicesState()
        {
            var model = new Ag5Model { Version = new ushort[] { 2, 7, 9 }, Board = "ag5-hw3", ProtocolRevision = 4 };
            DeviceAg5 device = Helpers.Connect(model);
            Assert.Equal("2.7.9", device.GetFirmwareVersion().ToString());
            Assert.Equal("ag5-hw3", device.GetHardwareName());
            Assert.Equal("APPLICATION", device.GetDeviceMode());
            Assert.Equal(4, device.GetProtocolRevision());
            Assert.NotNull(device.GetSettingsInterface());
            // With these version, board and revision values, the test expects no localization
            // interface. The default model used in Ag5LocalizationTests gives one.
            Assert.Null(device.GetLocalizationInterface());
            device.Disconnect();
        }

        [Fact]
        public void ResetWaitsForTheRebootAndReopens()
        {
            Discovery.DeviceList = new StandInDeviceList(new Ag5Model());
            UsbDriver driver = Driver();
            driver.Open();
            int detached = 0;
            // Interlocked makes the count atomic in case the event is raised on another thread.
            driver.UsbDetached += (sender, e) => Interlocked.Increment(ref detached);
            var protocol = new ProtocolSys();
            protocol.Open(driver, 0);

            protocol.Reset();

            // Exactly one detach must already be counted when Reset returns, so Reset waits for
            // the reboot before returning.
            Assert.Equal(1, detached);
            ushort[] version;
            Assert.True(protocol.GenericVersionReq());
            Assert.True(protocol.GenericVersionResp(out version));
            // The protocol still answers after the reset, with the default model's version 1.4.2.
            Assert.Equal(new ushort[] { 1, 4, 2 }, version);
            protocol.Close();
            driver.Close();
        }

        [Fact]
        public void ConnectFailsWithoutOneMatchingDevice()
        {
            Discovery.DeviceList = new StandInDeviceList();
            // An empty device list gives false rather than an exception.
            Assert.False(new DeviceAg5().Connect());

            Discovery.DeviceList = new StandInDeviceList(new Ag5Model("A1"), new Ag5Model("A2"));
            // With two devices and bFailOnMultiple set, Connect must refuse. Without it, naming
            // serial A2 picks that one.
            Assert.False(new DeviceAg5(bFailOnMultiple: true).Connect());
            var device = new DeviceAg5();
            Assert.True(device.Connect("standin:A2"));
            device.Disconnect();
        }

        [Fact]
        public void OpenThrowsWhenHudsonNeverConnects()
        {
            Discovery.DeviceList = new StandInDeviceList(new SilentModel());
            // The silent model never answers, so Open throws with HudsonNotConnected rather than
            // returning.
            var e = Assert.Throws<UsbDriverException>(() => Driver().Open());
            Assert.Equal(UsbDriverErrorCode.HudsonNotConnected, e.ErrorCode);
        }
    }
}
