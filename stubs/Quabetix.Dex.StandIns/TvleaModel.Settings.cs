// Stand-in: the settings table of the simulated TVLEA (targets audio and radio), which the
// settings system of FrameModel reads and changes.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;

    public partial class TvleaModel
    {
        /// <summary>
        /// Requests name a target in any case; the plug-in's GET and SET send it lower-cased.
        /// </summary>
        public List<Setting> Settings { get; } = new List<Setting>
        {
            new Setting("audio", "volume", 0, 1, 0, 100, false, 40),
            new Setting("audio", "balance", 3, 1, -50, 50, false, 0),
            new Setting("audio", "equalizer", 4, 5, -12, 12, false, new double[5]),
            new Setting("radio", "name", 6, 32, 0, 0, true) { Value = Fixed("TVLEA", 32) },
            new Setting("radio", "txpower", 7, 1, 0, 0, false, 4.5),
            new Setting("radio", "channelmask", 2, 1, 0, 0, false, 0x07FFFFFF),
        };
    }
}
