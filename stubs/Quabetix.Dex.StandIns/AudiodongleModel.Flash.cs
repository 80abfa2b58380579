// Stand-in: the simulated Audiodongle's bootloader side: the firmware updater commands over a flash
// of its own (erase fills 0xFF, a write can only clear bits), answered only in bootloader mode (0),
// and the bootloader version and signing level.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Quabetix.Dex.Utilities;

    public partial class AudiodongleModel
    {
        /// <summary>
        /// Where the host writes the manifest of an image.
        /// </summary>
        public const int ManifestAddress = 0xD3000;

        private const int FirmwareHeaderSize = 84;

        public byte[] Flash { get; } = Enumerable.Repeat((byte)0xFF, 0x100000).ToArray();

        public uint SectorSize { get; set; } = 0x1000;

        public ushort PageSize { get; set; } = 256;

        /// <summary>
        /// 0 none, 1 release, 2 developer.
        /// </summary>
        public byte Signing { get; set; } = 1;

        private void OnFirmwareUpdateCommands()
        {
            On(0x001C, request => Answer(BootloaderVersion));
            On(0x0024, request => Answer(Signing));
            InMode(0, 0x1208, request => Answer((uint)Flash.Length, SectorSize, PageSize));
            InMode(0, 0x120C, request =>
            {
                uint sector = Index32(request);
                if ((sector + 1L) * SectorSize > Flash.Length)
                {
                    return Answer((byte)1);
                }
                Array.Fill(Flash, (byte)0xFF, (int)(sector * SectorSize), (int)SectorSize);
                return Answer((byte)0);
            });
            InMode(0, 0x1210, request =>
            {
                uint sector = Index32(request), page = Index32(request);
                long address = (long)sector * SectorSize + page * PageSize;
                byte[] data;
                request.Get(out data, 512);
                if (page >= SectorSize / PageSize || address + PageSize > Flash.Length)
                {
                    return Answer((byte)1);
                }
                for (int i = 0; i < PageSize; i++)
                {
                    Flash[address + i] &= data[i];
                }
                return Answer((byte)0);
            });
            InMode(0, 0x1214, request => Answer((byte)(FlashHoldsAValidImage() ? 0 : 1)));
        }

        /// <summary>
        /// The manifest holds the image's magic block, each block (a firmware block only up to its
        /// data) and the image's CRC. With each firmware's data read back from the flash address
        /// its header gives, it must make up the whole image again, length and CRC right.
        /// </summary>
        private bool FlashHoldsAValidImage()
        {
            try
            {
                int position = ManifestAddress + 6;
                uint length = BitConverter.ToUInt32(Flash, ManifestAddress + 2);
                var image = new List<byte>(new ArraySegment<byte>(Flash, ManifestAddress, 6));
                while (image.Count < length - 4L)
                {
                    ushort id = BitConverter.ToUInt16(Flash, position);
                    int size = (int)BitConverter.ToUInt32(Flash, position + 2);
                    if (size < 6)
                    {
                        return false;
                    }
                    if (id != (ushort)DexImage.EBlockId.HeaderTypeFirmware)
                    {
                        image.AddRange(new ArraySegment<byte>(Flash, position, size));
                        position += size;
                        continue;
                    }
                    int address = (int)BitConverter.ToUInt32(Flash, position + 70);
                    image.AddRange(new ArraySegment<byte>(Flash, position, FirmwareHeaderSize));
                    image.AddRange(new ArraySegment<byte>(Flash, address, size - FirmwareHeaderSize));
                    position += FirmwareHeaderSize;
                }
                image.AddRange(new ArraySegment<byte>(Flash, position, 4));
                return new DexImage(image.ToArray()).VerifyImage();
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
