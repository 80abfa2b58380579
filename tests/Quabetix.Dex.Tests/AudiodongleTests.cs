/*
 * Checks DeviceAudiodongle against AudiodongleModel: identification, reset, settings, LEDs, logs
 * and frame checking. Each test connects through Helpers.Connect, drives the device's interfaces
 * and compares the results with the model's fields. CorruptingModel spoils the last byte of
 * outgoing frames. This shows that the device refuses those frames and works again once they are
 * intact.
 */
namespace Quabetix.Dex.Tests
{
    using System.Linq;
    using System.Threading;
    using Quabetix.Dex.Audiodongle.Plugin;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.DeviceInterface.Settings;
    using Quabetix.Dex.StandIns;
    using Xunit;

    [Collection("stand-in devices")]
    public class AudiodongleTests
    {
        /// <summary>
        /// An Audiodongle whose answers go out with a broken CRC while Corrupt is set.
        /// </summary>
        private class CorruptingModel : AudiodongleModel
        {
            /// <summary>
            /// A plain field, set by the test thread and read when the model sends.
            /// </summary>
            public bool Corrupt;

            protected override void SendFrame(byte[] frame)
            {
                if (Corrupt)
                {
                    // XOR with 0xFF flips every bit, so the last byte always differs from the
                    // value the model computed.
                    frame[frame.Length - 1] ^= 0xFF;
                }
                base.SendFrame(frame);
            }
        }

        [Fact]
        public void ConnectsAndIdentifiesFromTheDevicesState()
        {
            // Each model field comes back unchanged through the matching device getter.
            var model = new AudiodongleModel { Version = new ushort[] { 3, 1, 4 }, Board = "ad-hw9", ProtocolVersion = 7 };
            DeviceAudiodongle device = Helpers.Connect(model);
            Assert.Equal("3.1.4", device.GetFirmwareVersion().ToString());
            Assert.Equal("ad-hw9", device.GetHardwareName());
            // The model's default mode reads as APPLICATION, while Mode 0 reads as BOOTLOADER, as
            // a later test shows.
            Assert.Equal("APPLICATION", device.GetDeviceMode());
            Assert.Equal(7, device.GetProtocolVersion());
            Assert.NotNull(device.GetSettingsInterface());
            device.Disconnect();
        }

        [Fact]
        public void ResetRebootsTheDeviceAndTheLinkKeepsWorking()
        {
            var model = new AudiodongleModel();
            DeviceAudiodongle device = Helpers.Connect(model);
            var detached = new ManualResetEventSlim();
            device.DisconnectedEvent += (sender, e) => detached.Set();

            // Reset must be followed by a disconnect within two seconds.
            device.Reset();

            Assert.True(detached.Wait(2000));
            // The pause gives the device time to come back; the LED count afterwards shows the
            // link answers again.
            Thread.Sleep(1000);
            // Mode is 1 after the reboot, not 0, which reads as BOOTLOADER.
            Assert.Equal(1, model.Mode);
            Assert.Equal(3u, device.GetDeveloperInterface().GetLeds().LedCount());
            device.Disconnect();
        }

        [Fact]
        public void SettingsAreDescribedReadAndWrittenUnderTheirListedNames()
        {
            var model = new AudiodongleModel();
            DeviceAudiodongle device = Helpers.Connect(model);
            ISettings settings = device.GetSettingsInterface();
            var style = new FormatStyle { Style = "default" };

            // Each name is the target's upper-case prefix, a dot and the setting name, in exactly
            // this order.
            Assert.Equal(new[] { "DONGLE.eq", "DONGLE.hwrev", "DONGLE.serial", "DONGLE.volume", "EU.gain", "EU.timeout" },
                         settings.GetDescriptors().Select(d => d.name));
            Assert.Equal(EType.INT16, settings.GetDescriptor("DONGLE.eq").eType);
            // The prefix filter takes the four DONGLE settings and none of the EU ones.
            Assert.Equal(4, settings.GetSettingsStartWith("DONGLE", style).Count);
            Assert.Equal("AD0000001", settings.GetSetting("DONGLE.serial", style));

            // "5" goes out as UINT8 and lands in the UINT32 setting
            settings.SetSetting("EU.timeout", "5");
            // The hex style prints a UINT32 as eight digits followed by a space.
            Assert.Equal("0x00000005 ", settings.GetSetting("EU.timeout", new FormatStyle { Style = "hex" }));
            settings.SetSetting("DONGLE.eq", "-3,0,3");
            // A comma list sets one model value per element, negatives included.
            Assert.Equal(new double[] { -3, 0, 3 }, model.Settings.Single(s => s.Name == "eq").Values);
            // 101 lies outside the volume's range, and the write throws.
            Assert.Throws<SettingOutOfRangeException>(() => settings.SetSetting("DONGLE.volume", "101"));
            // An unknown name throws on reading too.
            Assert.Throws<SettingNotFoundException>(() => settings.GetSetting("DONGLE.none", style));
            device.Disconnect();
        }

        [Fact]
        public void AReadOnlySettingIsDescribedAndRefusedAsReadOnly()
        {
            var model = new AudiodongleModel();
            DeviceAudiodongle device = Helpers.Connect(model);
            ISettings settings = device.GetSettingsInterface();

            Assert.Equal(EPermission.READ_ONLY, settings.GetDescriptor("DONGLE.hwrev").ePermission);
            Assert.Equal(EPermission.READ_WRITE, settings.GetDescriptor("DONGLE.volume").ePermission);
            // The refused write must also leave the model's value at 3.
            Assert.Throws<SettingReadOnlyException>(() => settings.SetSetting("DONGLE.hwrev", "4"));
            Assert.Equal(new double[] { 3 }, model.Settings.Single(s => s.Name == "hwrev").Values);
            device.Disconnect();
        }

        [Fact]
        public void SettingsAndDeveloperToolsExistOnlyInApplicationMode()
        {
            DeviceAudiodongle device = Helpers.Connect(new AudiodongleModel { Mode = 0 });
            Assert.Equal("BOOTLOADER", device.GetDeviceMode());
            // In bootloader mode these return null rather than throwing, so callers must test for
            // null.
            Assert.Null(device.GetSettingsInterface());
            Assert.Null(device.GetDeveloperInterface().GetLeds());
            Assert.Null(device.GetDeveloperInterface().GetDiagnostics());
            device.Disconnect();
        }

        [Fact]
        public void LogsAreListedAndReadAndAnEmptyLogHasNoEntries()
        {
            DeviceAudiodongle device = Helpers.Connect(new AudiodongleModel());
            IDiagnostics diagnostics = device.GetDeveloperInterface().GetDiagnostics();

            // Log names come in the device's order, index 0 first.
            Assert.Equal(new[] { "system", "radio" }, diagnostics.LogInfo().Values);
            // Each entry's items are joined by spaces here: a number, a level and the text.
            Assert.Equal(new[] { "10 INFO boot", "11 WARNING battery low", "12 ERROR link lost" },
                         diagnostics.LogReadAll(0).Select(e => string.Join(" ", e.Items)));
            // Log 1 gives an empty list, not null or an exception.
            Assert.Empty(diagnostics.LogReadAll(1));
            device.Disconnect();
        }

        [Fact]
        public void LedsAreDescribedSetAndRead()
        {
            var model = new AudiodongleModel();
            DeviceAudiodongle device = Helpers.Connect(model);
            ILeds leds = device.GetDeveloperInterface().GetLeds();

            // Entries are indexed by LED number.
            DeveloperLedEntry link = leds.Info()[1];
            Assert.Equal("LED[1] link", link.name);
            Assert.Equal(DeveloperLedEntry.EColor.eBlue, link.color);
            Assert.Equal(255u, link.max);
            leds.Set(1, 200);
            Assert.Equal(200u, model.Leds[1].Value);
            Assert.Equal(200u, leds.Get(1));
            // Setting a nonzero value also reports the LED as on.
            Assert.Equal(DeveloperLedEntry.EMode.eOn, leds.Info()[1].mode);
            device.Disconnect();
        }

        [Fact]
        public void AnAnswerWithABadCrcIsNotTaken()
        {
            var model = new CorruptingModel();
            DeviceAudiodongle device = Helpers.Connect(model);
            ILeds leds = device.GetDeveloperInterface().GetLeds();

            model.Corrupt = true;
            // The spoiled answer makes the request fail with DexException.
            Assert.Throws<DexException>(() => leds.LedCount());
            model.Corrupt = false;
            // Once frames are intact again the next request succeeds, so the refused answer left
            // no stale reply behind.
            Assert.Equal(3u, leds.LedCount());
            device.Disconnect();
        }
    }
}
