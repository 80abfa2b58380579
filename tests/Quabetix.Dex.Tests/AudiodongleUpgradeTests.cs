/*
 * Runs the Audiodongle upgrade against three models: a normal one, one that never answers request
 * 0x0020, and one whose 0x120C request answers a zero byte without touching flash. Images carry an
 * app firmware block at 0x10000 and a radio block at 0x40000. The checks read the model's flash,
 * mode and recorded requests.
 */
namespace Quabetix.Dex.Tests
{
    using System;
    using System.Linq;
    using Quabetix.Dex.Audiodongle.Plugin;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.StandIns;
    using Xunit;

    [Collection("stand-in devices")]
    public class AudiodongleUpgradeTests
    {
        /// <summary>
        /// An Audiodongle that does not answer RESET.
        /// </summary>
        private class SilentResetModel : AudiodongleModel
        {
            public SilentResetModel()
            {
                // Registering a handler that returns null leaves request 0x0020 without an answer.
                On(0x0020, request => null);
            }
        }

        /// <summary>
        /// An Audiodongle whose sector erase reports OK but leaves the flash as it is.
        /// </summary>
        private class StuckFlashModel : AudiodongleModel
        {
            public StuckFlashModel()
            {
                // The handler answers with a single zero byte and changes no flash.
                On(0x120C, request => Answer((byte)0));
            }
        }

        private static readonly byte[] App = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
        private static readonly byte[] Radio = Enumerable.Range(0, 700).Select(i => (byte)(i * 13)).ToArray();

        private static byte[] Image(string board)
        {
            return Helpers.BoardImage(board, Helpers.Firmware("app", 0x10000, App), Helpers.Firmware("radio", 0x40000, Radio));
        }

        [Fact]
        public void AnUpgradeLeavesTheBlocksAndTheManifestInFlashAndEndsDone()
        {
            var model = new AudiodongleModel();
            DeviceAudiodongle device = Helpers.Connect(model);
            // The minimal version and the signing type come from the model's defaults.
            Assert.Equal(new Version(1, 1, 0), device.GetUpgradeInterface().GetMinimalFirmwareVersion());
            Assert.Equal("release", device.GetUpgradeInterface().GetSigningType());
            byte[] image = Image(model.Board);

            DeviceInterfaceUpgradeStatusArgs status = Helpers.Upgrade(device.GetUpgradeInterface(), image);

            Assert.Equal(EUpgradeStatus.SUCCESS, status.Status);
            // The model ends in Mode 0, which the other tests read as BOOTLOADER.
            Assert.Equal(0, model.Mode);
            Assert.Equal(App, model.Flash.Skip(0x10000).Take(App.Length));
            Assert.Equal(Radio, model.Flash.Skip(0x40000).Take(Radio.Length));
            // The manifest is the image with the firmware data cut out. It takes the 6-byte image
            // header, the 38-byte board block and the app's 84-byte firmware header. After
            // skipping App it takes the radio's 84-byte header, and then the 4-byte CRC. The 84
            // bytes are 6 + 32 + 32 + 4 + 4 + 6, as Helpers.Firmware builds them.
            byte[] manifest = image.Take(6 + 38 + 84).Concat(image.Skip(6 + 38 + 84 + App.Length).Take(84)).Concat(image.Skip(image.Length - 4)).ToArray();
            Assert.Equal(manifest, model.Flash.Skip(AudiodongleModel.ManifestAddress).Take(manifest.Length));
            device.Disconnect();
        }

        [Fact]
        public void AnUnansweredResetAndAnImageForAnotherBoardEndInErrorWithoutAWrite()
        {
            var model = new SilentResetModel();
            DeviceAudiodongle device = Helpers.Connect(model);

            DeviceInterfaceUpgradeStatusArgs status = Helpers.Upgrade(device.GetUpgradeInterface(), Image(model.Board));
            Assert.Equal(EUpgradeStatus.FAILED, status.Status);
            // The failure message names the missing reset answer.
            Assert.Equal("GenericResetResp", status.Message);

            // The model still leaves the reset unanswered, yet the board message wins, so the
            // board check comes before the reset.
            status = Helpers.Upgrade(device.GetUpgradeInterface(), Image("audiodongle-hw2"));
            Assert.Equal(EUpgradeStatus.FAILED, status.Status);
            Assert.Equal("Firmware image hardware does not match attached device", status.Message);
            // In neither run did a request go out with 0x12 in byte 3, the high byte of 0x120C.
            Assert.DoesNotContain(model.Requests, frame => frame[3] == 0x12);
            device.Disconnect();
        }

        [Fact]
        public void AFlashThatFailsValidationEndsInError()
        {
            var model = new StuckFlashModel();
            // The flash starts all zero, and the overridden request leaves it so.
            Array.Clear(model.Flash);
            DeviceAudiodongle device = Helpers.Connect(model);

            DeviceInterfaceUpgradeStatusArgs status = Helpers.Upgrade(device.GetUpgradeInterface(), Image(model.Board));

            Assert.Equal(EUpgradeStatus.FAILED, status.Status);
            Assert.Equal("EFwuValidateStatus", status.Message);
            device.Disconnect();
        }
    }
}
