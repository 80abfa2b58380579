/*
 * Checks that the DeviceTvlea upgrade refuses bad TVLEA images, each with its own status message.
 * The cases are a well-formed image whose signature the device rejects, an image for another
 * board, an image with one changed byte and an image with no signature. Image builds these images
 * through Helpers from a firmware block and an optional RSA-1024 block.
 */
namespace Quabetix.Dex.Tests
{
    using System.Linq;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.Tvlea.Plugin;
    using Quabetix.Dex.Utilities;
    using Xunit;

    [Collection("stand-in devices")]
    public class TvleaUpgradeTests
    {
        /// <summary>
        /// An image for the board with one firmware and, if signed, an RSA-1024 block whose bytes
        /// are no signature of the product's keys.
        /// </summary>
        private static byte[] Image(string board, bool signed = true)
        {
            // The signature block holds the bytes 0 to 127, the 128 bytes an RSA-1024 signature
            // takes.
            var signature = new Typestream();
            signature.Add(Enumerable.Range(0, 128).Select(i => (byte)i).ToArray());
            var blocks = new[]
            {
                Helpers.Firmware("app", 0x8000, new byte[3000]),
                Helpers.Block(DexImage.EBlockId.HeaderTypeRsa1024, signature),
            };
            // Unsigned images keep only the firmware block.
            return Helpers.BoardImage(board, signed ? blocks : blocks.Take(1).ToArray());
        }

        [Fact]
        public void AWellFormedImageIsRefusedAtTheSignatureAndTheWorkerLives()
        {
            var model = new TvleaModel();
            DeviceTvlea device = Helpers.Connect(model);
            IUpgrade upgrade = device.GetUpgradeInterface();
            byte[] image = Image("tvlea-hw6");
            // VerifyImage accepts this image, so the refusal below comes from the signature check.
            Assert.True(upgrade.VerifyImage(image));

            // Runs twice to show the upgrade worker still handles an upgrade after one has failed.
            for (int i = 0; i < 2; i++)
            {
                DeviceInterfaceUpgradeStatusArgs status = Helpers.Upgrade(upgrade, image);
                Assert.Equal(EUpgradeStatus.FAILED, status.Status);
                Assert.Equal("The device expects a firmware signed with a release signature", status.Message);
            }
            // No request with a code from 4612 up to 4639 reached the model; as elsewhere, the
            // code is read little-endian from bytes 2 and 3.
            Assert.DoesNotContain(model.Requests, r => (r[2] | (r[3] << 8)) >= 4612 && (r[2] | (r[3] << 8)) < 4640);
            device.Disconnect();
        }

        [Fact]
        public void ImagesForAnotherBoardWithABadCrcOrNoSignatureAreRefused()
        {
            DeviceTvlea device = Helpers.Connect(new TvleaModel());
            IUpgrade upgrade = device.GetUpgradeInterface();
            byte[] badCrc = Image("tvlea-hw6");
            // Flipping the low bit of the last byte makes the image fail its CRC or size check.
            badCrc[badCrc.Length - 1] ^= 1;

            // The board named in the image, tvlea-hw3, is checked against the model's board, which
            // the message names as tvlea-hw6.
            Assert.Equal("Firmware image for 'tvlea-hw3' is not compatible with attached board 'tvlea-hw6'", Helpers.Upgrade(upgrade, Image("tvlea-hw3")).Message);
            Assert.False(upgrade.VerifyImage(badCrc));
            Assert.Equal("Firmware image has bad CRC or size", Helpers.Upgrade(upgrade, badCrc).Message);
            Assert.Equal("Firmware image is missing signature", Helpers.Upgrade(upgrade, Image("tvlea-hw6", false)).Message);
            device.Disconnect();
        }
    }
}
