/*
 * Checks DeviceTvlea against TvleaModel instances for identification, reset and reconnection,
 * listing, reading and writing settings, and the exception raised for each kind of refused write.
 * The last test uses Protocol directly to check how it handles an answer code that does not match
 * the request. Values set on the model are read back through the device interfaces, and values
 * written through ISettings are checked in the model's fields.
 */
namespace Quabetix.Dex.Tests
{
    using System.Linq;
    using System.Threading;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.DeviceInterface.Settings;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.Tvlea.Plugin;
    using Quabetix.Dex.TvleaProtocol;
    using Quabetix.Dex.UsbGenericHid;
    using Xunit;

    [Collection("stand-in devices")]
    public class TvleaTests
    {
        /// <summary>
        /// A TVLEA whose answers carry the id after the right one.
        /// </summary>
        private class WrongIdModel : TvleaModel
        {
            protected override void SendFrame(byte[] frame)
            {
                // Frames carry four bytes before the payload and two after it, so a 10-byte frame
                // yields payload bytes 4 to 7.
                byte[] payload = frame.Skip(4).Take(frame.Length - 6).ToArray();
                // Rebuilds the answer with the request's little-endian code plus one, so 5640
                // becomes 5641; the ushort cast wraps 65535 round to 0.
                base.SendFrame(Frame((ushort)(frame[2] + (frame[3] << 8) + 1), payload));
            }
        }

        [Fact]
        public void ConnectsAndIdentifiesFromTheDevicesState()
        {
            // Each field set here shows up in one identification value below; Signing 2 is
            // reported as "developer".
            var model = new TvleaModel { Application = new ushort[] { 3, 1, 7 }, Board = "tvlea-hw2", ProtocolVersion = 4, Signing = 2 };
            DeviceTvlea device = Helpers.Connect(model);
            Assert.Equal("TVLEA", device.GetProductName());
            Assert.Equal("3.1.7", device.GetFirmwareVersion().ToString());
            Assert.Equal("tvlea-hw2", device.GetHardwareName());
            Assert.Equal("APPLICATION", device.GetDeviceMode());
            Assert.Equal(4, device.GetProtocolVersion());
            Assert.Equal("developer", device.GetUpgradeInterface().GetSigningType());
            device.Disconnect();
        }

        [Fact]
        public void ResetRebootsTheDevice()
        {
            var model = new TvleaModel();
            DeviceTvlea device = Helpers.Connect(model);
            var detached = new ManualResetEventSlim();
            device.DisconnectedEvent += (sender, e) => detached.Set();

            device.Reset();

            // The reset makes the device detach, which raises DisconnectedEvent within two
            // seconds.
            Assert.True(detached.Wait(2000));
            // Waits out the model's reboot time plus 300 ms, so the setting is read from the
            // rebooted device.
            Thread.Sleep(model.RebootMs + 300);
            // 40 is the default volume; in hex style it reads 0x28, as ListsReadsAndWritesSettings
            // checks.
            Assert.Equal("40", device.GetSettingsInterface().GetSetting("audio.volume", new FormatStyle { Style = "default" }));
            device.Disconnect();
        }

        [Fact]
        public void ListsReadsAndWritesSettings()
        {
            var model = new TvleaModel();
            DeviceTvlea device = Helpers.Connect(model);
            ISettings settings = device.GetSettingsInterface();
            var hex = new FormatStyle { Style = "hex" };

            // Descriptor names come back in this order, grouped by their prefix.
            Assert.Equal(new[] { "audio.balance", "audio.equalizer", "audio.volume", "radio.channelmask", "radio.name", "radio.txpower" },
                         settings.GetDescriptors().Select(d => d.name));
            Assert.Equal(EPermission.READ_ONLY, settings.GetDescriptor("radio.name").ePermission);
            Assert.Equal("0x28", settings.GetSettings(hex).Single(s => s.Item1 == "audio.volume").Item2);

            // Array settings are written as comma-separated text with one value per element, here
            // five.
            settings.SetSetting("audio.equalizer", "-3,0,2,5,-12");
            settings.SetSetting("radio.txpower", 7.25);
            // model.Settings[2] holds the equalizer values as doubles.
            Assert.Equal(new double[] { -3, 0, 2, 5, -12 }, model.Settings[2].Values);
            // The hex style prints 7.25 unchanged, while it printed the volume 40 as 0x28.
            Assert.Equal("7.25", settings.GetSetting("radio.txpower", hex));
            device.Disconnect();
        }

        [Fact]
        public void SettingsInBootloaderModeOnlyFromProtocol4()
        {
            // Mode 0 is reported as BOOTLOADER. With protocol 3 it offers no settings interface;
            // with protocol 4 it offers one.
            DeviceTvlea device = Helpers.Connect(new TvleaModel { Mode = 0, ProtocolVersion = 3 });
            Assert.Equal("BOOTLOADER", device.GetDeviceMode());
            Assert.Null(device.GetSettingsInterface());
            device.Disconnect();

            device = Helpers.Connect(new TvleaModel { Mode = 0, ProtocolVersion = 4 });
            Assert.NotNull(device.GetSettingsInterface());
            device.Disconnect();
        }

        [Fact]
        public void ASetTheDeviceRefusesRaisesTheMatchingException()
        {
            DeviceTvlea device = Helpers.Connect(new TvleaModel());
            ISettings settings = device.GetSettingsInterface();
            // An unknown group and an unknown name in a known group both raise
            // SettingNotFoundException.
            Assert.Throws<SettingNotFoundException>(() => settings.SetSetting("video.volume", 1));
            Assert.Throws<SettingNotFoundException>(() => settings.SetSetting("audio.loudness", 1));
            // Two values for the five-element equalizer raise SettingCountException.
            Assert.Throws<SettingCountException>(() => settings.SetSetting("audio.equalizer", "1,2"));
            // 101 is out of range for the volume, while the fraction 7.5 raises
            // SettingInternalException instead.
            Assert.Throws<SettingOutOfRangeException>(() => settings.SetSetting("audio.volume", 101));
            Assert.Throws<SettingInternalException>(() => settings.SetSetting("audio.volume", 7.5));
            Assert.Throws<SettingReadOnlyException>(() => settings.SetSetting("radio.name", 1));
            device.Disconnect();
        }

        [Fact]
        public void AReplyWithTheWrongIdRaisesProtocolException()
        {
            Discovery.DeviceList = new StandInDeviceList(new WrongIdModel());
            var protocol = new Protocol();
            // Open fails on the first answer, because WrongIdModel raises every code by one; the
            // protocol is still disposed afterwards.
            var e = Assert.Throws<ProtocolException>(() => protocol.Open(0));
            Assert.StartsWith("Unexpected CODE field", e.Message);
            protocol.Dispose();
        }
    }
}
