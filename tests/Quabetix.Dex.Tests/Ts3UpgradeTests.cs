/*
 * Runs TS3 firmware upgrades against Ts3Model instances and checks the final status, the model's
 * flash contents, the reported firmware version and the logged apply step. Images come from
 * Ts3Image, which varies only the board name and the size. The class joins a collection that runs
 * one test at a time, because one test sets the static Discovery.DeviceList.
 */
namespace Quabetix.Dex.Tests
{
    using System.Linq;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.Ts3.Plugin;
    using Quabetix.Dex.UsbGenericHid;
    using Xunit;

    [Collection("stand-in devices")]
    public class Ts3UpgradeTests
    {
        /// <summary>
        /// A TS3 whose UPGRADE_STATUS answer lacks the percentage byte.
        /// </summary>
        private class ShortStatusModel : Ts3Model
        {
            public ShortStatusModel()
            {
                // Replaces the model's handler for 0x0310 so that its whole answer is the single
                // byte 0.
                On(0x0310, request => Answer((byte)0));
            }
        }

        /// <summary>
        /// Fills size bytes with i*7 truncated to a byte (i = 40 gives 280, stored as 24) and
        /// passes them as firmware block "app" to Helpers.BoardImage for the given board name.
        /// </summary>
        private static byte[] Ts3Image(string board, int size)
        {
            byte[] data = Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray();
            return Helpers.BoardImage(board, Helpers.Firmware("app", 0, data));
        }

        [Fact]
        public void UpgradeWritesTheImageAndTheDeviceRunsItsVersion()
        {
            var model = new Ts3Model();
            DeviceTs3 device = Helpers.Connect(model);
            // 70000 is past 65535, so this image's length does not fit in 16 bits.
            byte[] image = Ts3Image("ts3-hw4", 70000);

            DeviceInterfaceUpgradeStatusArgs final = Helpers.Upgrade(device.GetUpgradeInterface(), image);

            Assert.Equal(EUpgradeStatus.SUCCESS, final.Status);
            // Only the first image.Length bytes of the flash are compared; the rest of the model's
            // flash is not checked.
            Assert.Equal(image, model.Flash.Take(image.Length));
            // 1.2.3 is what the model reports after a successful apply, while the refused apply
            // below leaves 3.2.1.
            Assert.Equal("1.2.3", device.GetFirmwareVersion().ToString());
            // The model's first log holds exactly one entry, the apply step.
            Assert.StartsWith("APPLY: ", model.Logs[0].Entries.Single().Text);
            device.Disconnect();
        }

        [Fact]
        public void AfterTryConnectTheUpgradeVerifiesAnImage()
        {
            // Sets the device list directly and connects through TryConnect, not Helpers.Connect,
            // to show that VerifyImage works after that connect path too.
            Discovery.DeviceList = new StandInDeviceList(new Ts3Model());
            var device = new DeviceTs3();
            Assert.True(device.TryConnect(2000));

            Assert.True(device.GetUpgradeInterface().VerifyImage(Ts3Image("ts3-hw4", 1000)));
            device.Disconnect();
        }

        [Fact]
        public void AnImageForAnotherBoardIsRefused()
        {
            var model = new Ts3Model();
            DeviceTs3 device = Helpers.Connect(model);
            byte[] image = Ts3Image("ag5-hw7", 1000);

            Assert.False(device.GetUpgradeInterface().VerifyImage(image));
            Assert.False(device.GetUpgradeInterface().Upgrade(image));
            // The flash still holds only 0xFF bytes, so the refused image wrote nothing.
            Assert.True(model.Flash.All(b => b == 0xFF));
            device.Disconnect();
        }

        [Fact]
        public void ADeviceRefusingToApplyTheImageEndsInFailed()
        {
            var model = new Ts3Model();
            DeviceTs3 device = Helpers.Connect(model);
            byte[] image = Ts3Image("ts3-hw4", 1000);
            // Flipping the low bit of the last byte changes the built image, so the device refuses
            // to apply it.
            image[image.Length - 1] ^= 1;

            Assert.Equal(EUpgradeStatus.FAILED, Helpers.Upgrade(device.GetUpgradeInterface(), image).Status);
            // The version stays 3.2.1, the model's version before any upgrade.
            Assert.Equal("3.2.1", device.GetFirmwareVersion().ToString());
            device.Disconnect();
        }

        [Fact]
        public void AShortAnswerDuringTheUpgradeEndsInFailed()
        {
            DeviceTs3 device = Helpers.Connect(new ShortStatusModel());
            Assert.Equal(EUpgradeStatus.FAILED, Helpers.Upgrade(device.GetUpgradeInterface(), Ts3Image("ts3-hw4", 1000)).Status);
            device.Disconnect();
        }
    }
}
