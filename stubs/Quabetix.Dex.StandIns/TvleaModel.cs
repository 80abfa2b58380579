// Stand-in: a simulated TVLEA (PID 0x0303) answering the TVLEA Sys commands from its own state:
// VERSION, HARDWARE, VERIFICATION, RESET (answer, then reboot) and FWU STATUS here, the settings
// table, the developer tools and the monitor in the other TvleaModel.*.cs files.
namespace Quabetix.Dex.StandIns
{
    public partial class TvleaModel : SlipFrameModel
    {
        public TvleaModel(string serialNumber = "TVLEA000001")
            : base(0x0303, serialNumber, serialNumber)
        {
            On(0, request => Answer(ProtocolVersion, Bootloader, Application, Mode));
            On(4, request => Answer(Fixed(Board, 32)));
            On(32, request =>
            {
                Reboot();
                return Answer();
            });
            On(36, request => Answer(Signing));
            On(4612, request => Answer(FwuState, FwuPercent));
            OnSettings(Settings, On, true, false);
            OnDeveloper();
            OnMonitor();
        }

        public ushort ProtocolVersion { get; set; } = 5;

        public ushort[] Bootloader { get; set; } = { 1, 2, 0 };

        public ushort[] Application { get; set; } = { 2, 3, 4 };

        /// <summary>
        /// 0 bootloader, 1 application.
        /// </summary>
        public byte Mode { get; set; } = 1;

        public string Board { get; set; } = "tvlea-hw6";

        /// <summary>
        /// 0 none, 1 release, 2 developer.
        /// </summary>
        public byte Signing { get; set; } = 1;

        /// <summary>
        /// FWU state: 0 NA, 1 ERROR, 2 TRANSFER, 3 UPGRADING, 4 SUCCESS, 5 WAIT.
        /// </summary>
        public byte FwuState { get; set; } = 0;

        public byte FwuPercent { get; set; } = 0;
    }
}
