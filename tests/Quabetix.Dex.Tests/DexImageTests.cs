/*
 * Builds an image through Helpers with a board block, two firmware blocks and a signature block,
 * then reads it back through DexImage. The reads cover the board check, the walk over the firmware
 * blocks, the signature lookup and the span the signature covers. Truncated and bit-flipped copies
 * must fail VerifyImage.
 */
namespace Quabetix.Dex.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;
    using Xunit;

    public class DexImageTests
    {
        [Fact]
        public void ReadsBoardFirmwareAndSignatureAndRejectsABrokenImage()
        {
            var signature = new Typestream();
            signature.Add(Enumerable.Repeat((byte)0xAB, 128).ToArray());
            byte[] image = Helpers.BoardImage("ag5-hw7",
                                              Helpers.Firmware("boot", 0x1000, new byte[] { 1, 2, 3 }),
                                              Helpers.Firmware("app", 0x8000, new byte[] { 4, 5 }),
                                              Helpers.Block(DexImage.EBlockId.HeaderTypeRsa1024, signature));
            var dexImage = new DexImage(image);

            Assert.True(dexImage.VerifyImage());
            Assert.Equal("ag5-hw7", dexImage.ReadBoard());
            Assert.True(dexImage.Verify("ag5-hw7"));
            Assert.False(dexImage.Verify("ag5-hw6"));

            // The firmware walk of the Audiodongle upgrade
            var found = new List<string>();
            uint offset = 0;
            // Each search starts at offset. Adding the found block's size moves past that block,
            // and the loop ends when no firmware block remains.
            while (dexImage.ImageFindFirmware(image, offset, out uint headerOffset))
            {
                DexImage.ImageHeaderFirmware firmware = dexImage.ReadImageHeaderFirmware(image, headerOffset);
                // Target and name are padded with zeros to 32 bytes, hence the Trim.
                found.Add(Encoding.UTF8.GetString(firmware.target).Trim('\0') + " " + Encoding.UTF8.GetString(firmware.name).Trim('\0') +
                          " " + firmware.address.ToString("X") + " " + string.Join(",", firmware.data));
                offset = headerOffset + dexImage.ReadImageHeaderBase(image, headerOffset).blockSize;
            }
            Assert.Equal(new[] { "main boot 1000 1,2,3", "main app 8000 4,5" }, found);

            Assert.True(dexImage.ImageFindRsa1024(image, 0, out uint rsaOffset));
            Assert.Equal(signature.ToBytes(), dexImage.ReadImageHeaderRsa1024(image, rsaOffset).signature);
            Assert.True(dexImage.GetImageToVerify(out byte[] signed));
            // The signed span is every byte before the signature block.
            Assert.Equal(image.Take((int)rsaOffset), signed);

            // A copy one byte short fails verification.
            Assert.False(new DexImage(image.Take(image.Length - 1).ToArray()).VerifyImage());
            // A single flipped bit near the start fails verification too.
            image[10] ^= 1;
            Assert.False(new DexImage(image).VerifyImage());
        }
    }
}
