// Stand-in: a HidSharp device list of simulated Quabetix devices (no real USB), for the example
// host's --stand-in mode and the tests.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Linq;
    using HidSharp;

    /// <summary>
    /// Lists the stand-in devices that are attached right now; a rebooting device is missing from it
    /// until it is back.
    /// </summary>
    public class StandInDeviceList : DeviceList
    {
        private readonly List<DeviceModel> m_models = new List<DeviceModel>();

        public StandInDeviceList(params DeviceModel[] models)
        {
            m_models.AddRange(models);
        }

        public override IEnumerable<Device> GetAllDevices()
        {
            lock (m_models)
            {
                return m_models.Where(m => m.Attached).Select(m => m.HidDevice).ToList();
            }
        }

        public override bool AreDriversBeingInstalled
        {
            get { return false; }
        }
    }
}
