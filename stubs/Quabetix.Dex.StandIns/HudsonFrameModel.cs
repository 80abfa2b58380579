// Stand-in: a simulated device that carries its frames on Hudson endpoint 0 (no SLIP, CRC8 or
// reliable mode), through the project's own Hudson class on the device side (AG5, TS3).
namespace Quabetix.Dex.StandIns
{
    using Quabetix.Dex.Hudson;

    public abstract class HudsonFrameModel : FrameModel
    {
        private Hudson m_hudson;

        protected HudsonFrameModel(int productId, string serialNumber, string productString)
            : base(productId, serialNumber, productString)
        {
            StartHudson();
        }

        protected override void HandleReport(byte[] report)
        {
            m_hudson.HandleReceiveEvent(report);
        }

        protected override void SendFrame(byte[] frame)
        {
            m_hudson.WriteBytes(0, frame);
        }

        protected override void OnReboot()
        {
            m_hudson.Dispose();
            ClearReceived();
            StartHudson();
        }

        private void StartHudson()
        {
            m_hudson = new Hudson();
            m_hudson.AddEndpoint(0, false, false, false, 500, 10);
            m_hudson.TxDataToDeviceCallback = report =>
            {
                SendReport(report);
                return true;
            };
            m_hudson.RxDataToApplication += (endpoint, count) => AddReceived(m_hudson.ReadBytes(endpoint, m_hudson.BytesToRead(endpoint)));
        }
    }
}
