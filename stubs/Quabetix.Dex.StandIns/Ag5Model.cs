// Stand-in: a simulated AG5 (PID 0x0150) answering the AG5 Sys commands from its own state: here
// its identity and reset, and through FrameModel its settings table, two I/O ports and a comlog of
// the Sys requests it receives; the rest in the other Ag5Model.*.cs files.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;

    public partial class Ag5Model : HudsonFrameModel
    {
        public Ag5Model(string serialNumber = "AG5000001")
            : base(0x0150, serialNumber, serialNumber)
        {
            On(0, request => Answer(Version));
            On(4, request => Answer(Fixed(Board, 32)));
            On(8, request => Answer(Mode));
            On(20, request => Answer(ProtocolRevision));
            On(28, request => Answer(BootloaderVersion));
            On(32, request =>
            {
                Reboot();
                return Answer();
            });
            OnSettings(Settings, On, true, false);
            AddLocalization();
            AddLogs();
            OnPins(Ports, 5, port => port.Input);
            AddLeds();
            AddIndicators();
            OnComlog(2, "sys requests", 512, 8192, false);
            AddMonitor();
            AddBluetooth();
            AddUpgrade();
            AddRsync();
        }

        public ushort[] Version { get; set; } = { 1, 4, 2 };

        public string Board { get; set; } = "ag5-hw7";

        /// <summary>
        /// 0 bootloader, 1 application.
        /// </summary>
        public byte Mode { get; set; } = 1;

        public ushort ProtocolRevision { get; set; } = 11;

        public ushort[] BootloaderVersion { get; set; } = { 1, 2, 0 };

        public List<Port> Ports { get; } = new List<Port> { new Port(new byte[32]), new Port(new byte[16]) };
    }
}
