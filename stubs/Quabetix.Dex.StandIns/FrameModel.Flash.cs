// Stand-in: the flash of the simulated devices that keep one (AG5, Audiodongle, TS3): sectors of
// pages, an erase fills a sector with 0xFF, a page write can only clear bits (as on NOR flash);
// the image written there and the firmware version it carries.
namespace Quabetix.Dex.StandIns
{
    using System;
    using Quabetix.Dex.Utilities;

    public abstract partial class FrameModel
    {
        /// <summary>
        /// A flash of size bytes, erased.
        /// </summary>
        protected static byte[] Erased(int size)
        {
            byte[] flash = new byte[size];
            Array.Fill(flash, (byte)0xFF);
            return flash;
        }

        /// <summary>
        /// Erases a sector: status 0, or 1 (nothing erased) for a sector not all in the flash.
        /// </summary>
        protected static byte EraseSector(byte[] flash, int sectorSize, uint sector)
        {
            if ((sector + 1L) * sectorSize > flash.Length)
            {
                return 1;
            }
            Array.Fill(flash, (byte)0xFF, (int)(sector * sectorSize), sectorSize);
            return 0;
        }

        /// <summary>
        /// Programs a page of a sector with data, a page of it at most: status 0, or 1 (nothing
        /// written) for a page not in the flash. Only bits are cleared: a page must be erased first.
        /// </summary>
        protected static byte WritePage(byte[] flash, int sectorSize, int pageSize, uint sector, uint page, byte[] data)
        {
            long address = (long)sector * sectorSize + (long)page * pageSize;
            if (page >= sectorSize / pageSize || address + pageSize > flash.Length)
            {
                return 1;
            }
            for (int i = 0; i < Math.Min(pageSize, data.Length); i++)
            {
                flash[address + i] &= data[i];
            }
            return 0;
        }

        /// <summary>
        /// The whole image for the board at the start of a flash, or null when there is none.
        /// </summary>
        protected static byte[] ImageInFlash(byte[] flash, string board)
        {
            uint length = BitConverter.ToUInt32(flash, 2);
            if (length > flash.Length)
            {
                return null;
            }
            byte[] image = flash.AsSpan(0, (int)length).ToArray();
            var dexImage = new DexImage(image);
            return dexImage.VerifyImage() && dexImage.Verify(board) ? image : null;
        }

        /// <summary>
        /// The version in the header of an image's first firmware block, or null when there is no
        /// image or it has none.
        /// </summary>
        protected static ushort[] FirmwareVersion(byte[] image)
        {
            uint offset;
            ushort[] version = null;
            if (image != null && new DexImage(image).ImageFindFirmware(image, 0, out offset))
            {
                new Typestream(image, (int)offset + 6 + 72).Get(out version, 3);
            }
            return version;
        }
    }
}
