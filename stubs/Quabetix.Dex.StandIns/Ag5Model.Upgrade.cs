// Stand-in: the firmware upgrade side of the simulated AG5. A flash of its own (FrameModel's:
// sectors of pages, erase fills 0xFF, a write can only clear bits), the FWU commands over it
// (sector CRC-32 and SHA-256 computed from what is in it), and on the reboot after UPGRADE the
// firmware in flash: its version is read from the image's firmware block.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        public const uint SectorSize = 4096;

        public const ushort PageSize = 256;

        private bool m_upgradePending;

        /// <summary>
        /// The flash the upgrade and the rsync upload write, 64 sectors, erased at the start.
        /// </summary>
        public byte[] Flash { get; } = Erased(64 * (int)SectorSize);

        /// <summary>
        /// State byte of FWU STATUS: 0 NA, 1 ERROR, 2 TRANSFER, 3 UPGRADING, 4 SUCCESS, 5 WAIT.
        /// </summary>
        public byte FwuState { get; set; }

        public byte FwuPercent { get; set; }

        /// <summary>
        /// 1 release, 2 developer.
        /// </summary>
        public byte SigningType { get; set; } = 1;

        private void AddUpgrade()
        {
            On(4608, request => Answer(Version, (byte)ProtocolRevision, new byte[12], new byte[9], Fixed(Board, 32)));
            On(4612, request => Answer(FwuState, FwuPercent));
            On(4616, request => Answer((uint)Flash.Length, SectorSize, PageSize));
            On(4620, request =>
            {
                uint sector;
                request.Get(out sector);
                byte[] bytes = Sectors(sector, 1);
                if (bytes == null)
                {
                    return Answer((byte)0, 0u, new byte[32], (byte)1);
                }
                return Answer((byte)(bytes.All(b => b == 0xFF) ? 0 : 1), Crc32.Compute(bytes, bytes.Length, 0xFFFFFFFF), SHA256.HashData(bytes), (byte)0);
            });
            On(4648, request =>
            {
                uint first;
                byte count, sectorsInHash;
                request.Get(out first);
                request.Get(out count);
                request.Get(out sectorsInHash);
                var hashes = new Typestream();
                for (uint group = 0; group < count; group++)
                {
                    byte[] bytes = Sectors(first + group * sectorsInHash, sectorsInHash);
                    if (bytes == null)
                    {
                        return Answer((byte)1, 0u);
                    }
                    hashes.Add(Crc32.Compute(bytes, bytes.Length, 0xFFFFFFFF));
                    hashes.Add(SHA256.HashData(bytes));
                }
                return Answer((byte)0, (uint)hashes.ToBytes().Length, hashes.ToBytes());
            });
            On(4624, request =>
            {
                uint sector;
                request.Get(out sector);
                byte status = EraseSector(Flash, (int)SectorSize, sector);
                FwuState = status == 0 ? (byte)2 : FwuState;
                return Answer(status);
            });
            On(4628, request =>
            {
                uint sector, page;
                byte[] data;
                request.Get(out sector);
                request.Get(out page);
                request.Get(out data, 512);
                byte status = WritePage(Flash, (int)SectorSize, PageSize, sector, page, data);
                FwuState = status == 0 ? (byte)2 : FwuState;
                return Answer(status);
            });
            On(4632, request =>
            {
                if (FirmwareVersion(ImageInFlash(Flash, Board)) == null)
                {
                    return Answer((byte)1);
                }
                FwuState = 3;
                FwuPercent = 0;
                m_upgradePending = true;
                Reboot();
                return Answer((byte)0);
            });
            On(4640, request =>
            {
                FwuState = 0;
                m_upgradePending = false;
                return Answer();
            });
            On(4644, request => Answer(SigningType));
        }

        /// <summary>
        /// Runs the firmware in flash after the reboot that UPGRADE started.
        /// </summary>
        protected override void OnReboot()
        {
            base.OnReboot();
            if (m_upgradePending)
            {
                m_upgradePending = false;
                Version = FirmwareVersion(ImageInFlash(Flash, Board));
                FwuState = 4;
                FwuPercent = 100;
            }
        }

        /// <summary>
        /// The bytes of count sectors from the first, or null when they are not all in the flash.
        /// </summary>
        private byte[] Sectors(uint first, uint count)
        {
            if (count == 0 || ((long)first + count) * SectorSize > Flash.Length)
            {
                return null;
            }
            return Flash.AsSpan((int)(first * SectorSize), (int)(count * SectorSize)).ToArray();
        }
    }
}
