// Stand-in: a simulated device that carries each frame SLIP encoded in 64-byte reports whose
// byte 0 counts the SLIP bytes that follow, in both directions (Audiodongle, TVLEA). It uses the
// project's own SlipEncoder and SlipDecoder.
namespace Quabetix.Dex.StandIns
{
    using System;
    using Quabetix.Dex.Hudson;

    public abstract class SlipFrameModel : FrameModel
    {
        private const int ReportData = 63;

        private SlipDecoder m_decoder = new SlipDecoder();

        protected SlipFrameModel(int productId, string serialNumber, string productString)
            : base(productId, serialNumber, productString)
        {
        }

        protected override void HandleReport(byte[] report)
        {
            if (report[0] > ReportData)
            {
                return;
            }
            byte[] data = new byte[report[0]];
            Array.Copy(report, 1, data, 0, data.Length);
            m_decoder.Decode(data);
            byte[] frame;
            while (m_decoder.GetDecoded(out frame))
            {
                HandleFrame(frame);
            }
        }

        protected override void SendFrame(byte[] frame)
        {
            var encoder = new SlipEncoder();
            encoder.Encode(frame);
            byte[] chunk;
            while (encoder.GetEncoded(out chunk, ReportData))
            {
                byte[] report = new byte[chunk.Length + 1];
                report[0] = (byte)chunk.Length;
                chunk.CopyTo(report, 1);
                SendReport(report);
            }
        }

        protected override void OnReboot()
        {
            m_decoder = new SlipDecoder();
        }
    }
}
