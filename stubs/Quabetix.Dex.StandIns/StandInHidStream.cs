// Stand-in: an open HidSharp stream to a simulated device; written reports go to the device
// model, the model's reports are read back. It fails like a real stream when the device leaves.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Threading;
    using HidSharp;

    public class StandInHidStream : HidStream
    {
        private readonly DeviceModel m_model;
        private readonly BlockingCollection<byte[]> m_input = new BlockingCollection<byte[]>();
        private readonly CancellationTokenSource m_gone = new CancellationTokenSource();

        internal StandInHidStream(StandInHidDevice device, DeviceModel model)
            : base(device)
        {
            m_model = model;
            ReadTimeout = Timeout.Infinite;
        }

        public override int ReadTimeout { get; set; }

        public override int WriteTimeout { get; set; }

        /// <summary>
        /// Queues one 64-byte report from the device.
        /// </summary>
        internal void Deliver(byte[] report)
        {
            m_input.Add(report);
        }

        /// <summary>
        /// The device left: pending and later reads and writes fail.
        /// </summary>
        internal void Detach()
        {
            m_gone.Cancel();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            byte[] report;
            try
            {
                if (!m_input.TryTake(out report, ReadTimeout, m_gone.Token))
                {
                    throw new TimeoutException();
                }
            }
            catch (OperationCanceledException)
            {
                throw new IOException("The device is gone.");
            }
            buffer[offset] = 0;
            int length = Math.Min(report.Length, count - 1);
            Array.Copy(report, 0, buffer, offset + 1, length);
            return length + 1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (m_gone.IsCancellationRequested)
            {
                throw new IOException("The device is gone.");
            }
            byte[] report = new byte[count - 1];
            Array.Copy(buffer, offset + 1, report, 0, count - 1);
            m_model.Receive(report);
        }

        public override void GetFeature(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override void SetFeature(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_model.CloseStream(this);
                m_gone.Cancel();
            }
            base.Dispose(disposing);
        }
    }
}
