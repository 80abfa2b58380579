// Stand-in: the simulated Audiodongle's bootloader side: the firmware updater commands over a flash
// of its own (FrameModel's: erase fills 0xFF, a write can only clear bits), answered only in
// bootloader mode (0), and the bootloader version and signing level. The version of the firmware
// VALIDATE accepted is the application's after the next reset into it.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using Quabetix.Dex.Utilities;

    public partial class AudiodongleModel
    {
        /// <summary>
        /// Where the host writes the manifest of an image.
        /// </summary>
        public const int ManifestAddress = 0xD3000;

        private const int FirmwareHeaderSize = 84;

        private ushort[] m_validatedVersion;

        public byte[] Flash { get; } = Erased(0x100000);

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
            InMode(0, 0x120C, request => Answer(EraseSector(Flash, (int)SectorSize, Index32(request))));
            InMode(0, 0x1210, request =>
            {
                uint sector = Index32(request), page = Index32(request);
                byte[] data;
                request.Get(out data, 512);
                return Answer(WritePage(Flash, (int)SectorSize, PageSize, sector, page, data));
            });
            InMode(0, 0x1214, request =>
            {
                byte[] image = ImageInManifest();
                m_validatedVersion = FirmwareVersion(image);
                return Answer((byte)(image != null ? 0 : 1));
            });
        }

        /// <summary>
        /// The image the flash holds, or null. The manifest holds the image's magic block, each
        /// block (a firmware block only up to its data) and the image's CRC. With each firmware's
        /// data read back from the flash address its header gives, it must make up the whole image
        /// again, length and CRC right.
        /// </summary>
        private byte[] ImageInManifest()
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
                        return null;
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
                byte[] bytes = image.ToArray();
                return new DexImage(bytes).VerifyImage() ? bytes : null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
