// Stand-in: the HidSharp device of one simulated Quabetix device (64-byte reports, report id 0).
namespace Quabetix.Dex.StandIns
{
    using HidSharp;

    /// <summary>
    /// Vendor, release and report lengths are fixed, with no feature reports, and opening returns
    /// the model's stream instead of an operating-system handle as HidSharp does.
    /// </summary>
    public class StandInHidDevice : HidDevice
    {
        private readonly DeviceModel m_model;

        public StandInHidDevice(DeviceModel model)
        {
            m_model = model;
        }

        public override string DevicePath
        {
            get { return "standin:" + m_model.SerialNumber; }
        }

        public override int VendorID
        {
            get { return 0x2E45; }
        }

        public override int ProductID
        {
            get { return m_model.ProductId; }
        }

        public override int ReleaseNumberBcd
        {
            get { return 0x0100; }
        }

        public override string GetFileSystemName()
        {
            return DevicePath;
        }

        public override string GetFriendlyName()
        {
            return m_model.ProductString;
        }

        public override string GetProductName(GetStringFlags flags)
        {
            return m_model.ProductString;
        }

        public override string GetSerialNumber(GetStringFlags flags)
        {
            return m_model.SerialNumber;
        }

        public override int GetMaxInputReportLength()
        {
            return 65;
        }

        public override int GetMaxOutputReportLength()
        {
            return 65;
        }

        public override int GetMaxFeatureReportLength()
        {
            return 0;
        }

        protected override DeviceStream OpenDeviceDirectly(OpenConfiguration openConfig)
        {
            return m_model.OpenStream(this);
        }
    }
}
