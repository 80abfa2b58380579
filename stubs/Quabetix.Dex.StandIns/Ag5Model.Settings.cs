// Stand-in: the simulated AG5's settings table (targets audiometer and pluginPro), which the
// settings system of FrameModel reads and changes.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;

    public partial class Ag5Model
    {
        public List<Setting> Settings { get; } = new List<Setting>
        {
            new Setting("audiometer", "volume", 0, 1, 0, 100, false, 50),
            new Setting("audiometer", "frequency", 1, 1, 125, 8000, false, 1000),
            new Setting("audiometer", "offset", 4, 1, -20, 20, false, -3),
            new Setting("audiometer", "levels", 0, 4, 0, 120, false, 10, 20, 30, 40),
            new Setting("audiometer", "gain", 7, 1, -10, 10, false, 1.5),
            new Setting("pluginPro", "timeout", 2, 1, 0, 3600000, false, 600000),
            new Setting("pluginPro", "owner", 6, 16, 0, 0, true) { Value = Fixed("Quabetix", 16) },
        };
    }
}
