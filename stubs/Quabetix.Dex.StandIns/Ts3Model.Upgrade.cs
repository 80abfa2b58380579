// Stand-in: the simulated TS3's firmware upgrade. The host writes an image into the model's flash
// (FrameModel's, sectors of 128 pages of 512 bytes: erase fills 0xFF, a write clears bits), asks
// to apply it and resets; after the reboot the model applies it, reporting busy with a rising
// percentage, then success, and runs the new firmware (the version in the image).
namespace Quabetix.Dex.StandIns
{
    using Quabetix.Dex.Utilities;

    public partial class Ts3Model
    {
        private const int PageSize = 512;
        private const int SectorSize = 128 * PageSize;

        /// <summary>
        /// The image to apply at the next reboot, once UPGRADE_REQUEST accepted it.
        /// </summary>
        private byte[] m_pendingImage;

        private byte[] m_applyingImage;

        public byte[] Flash { get; } = Erased(16 * SectorSize);

        /// <summary>
        /// UPGRADE_STATUS: 0 idle, 1 error, 2 upgrading, 3 done.
        /// </summary>
        public byte UpgradeState { get; private set; }

        public byte UpgradePercentage { get; private set; }

        private void AddUpgradeHandlers()
        {
            On(0x0300, UpgradeRequest);
            On(0x0308, request =>
            {
                uint sector;
                request.Get(out sector);
                return Answer(EraseSector(Flash, SectorSize, sector));
            });
            On(0x030C, request =>
            {
                uint sector, page;
                byte[] data;
                request.Get(out sector);
                request.Get(out page);
                request.Get(out data, PageSize);
                return Answer(WritePage(Flash, SectorSize, PageSize, sector, page, data));
            });
            On(0x0310, request => UpgradeStatus());
        }

        /// <summary>
        /// u8 mode -> u8 status: applying (mode 2) is accepted for a whole image for this board in
        /// the flash, else 1.
        /// </summary>
        private Typestream UpgradeRequest(Typestream request)
        {
            byte mode;
            request.Get(out mode);
            byte[] image = mode == 2 ? ImageInFlash(Flash, Board) : null;
            if (image == null)
            {
                return Answer((byte)1);
            }
            m_pendingImage = image;
            return Answer((byte)0);
        }

        /// <summary>
        /// -> u8 status, u8 percentage. While applying, each request finds the work half further on;
        /// at the end the image's firmware version becomes the model's.
        /// </summary>
        private Typestream UpgradeStatus()
        {
            if (m_applyingImage != null)
            {
                UpgradePercentage += 50;
                UpgradeState = 2;
                if (UpgradePercentage >= 100)
                {
                    Version = FirmwareVersion(m_applyingImage) ?? Version;
                    m_applyingImage = null;
                    UpgradeState = 3;
                }
            }
            return Answer(UpgradeState, UpgradePercentage);
        }

        protected override void OnReboot()
        {
            base.OnReboot();
            m_applyingImage = m_pendingImage;
            m_pendingImage = null;
            UpgradeState = 0;
            UpgradePercentage = 0;
        }
    }
}
