namespace Quabetix.Dex.UsbGenericHid
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Threading;
    using HidSharp;

    /// <summary>
    /// One opened HID device: writes and reads 64-byte reports without the report-id byte. A reader
    /// thread queues each input report and raises DataReceived once per report, so Read, called from
    /// that handler, returns it. When the device leaves, EventDetached is raised; when a device with
    /// the same instance id comes back, it is opened again and EventAttached is raised.
    /// </summary>
    public class HidDevice : IDisposable
    {
        public enum OpenResult
        {
            Success,
            DeviceBusy,
            DeviceNotFound,
        }

        private const int ReattachPollMs = 100;

        private readonly DiscoveryRecord m_record;
        private readonly ConcurrentQueue<byte[]> m_reports = new ConcurrentQueue<byte[]>();
        private HidStream m_stream;
        private Thread m_reader;
        private volatile bool m_disposed;

        public event EventHandler DataReceived;
        public event EventHandler EventAttached;
        public event EventHandler EventDetached;

        public HidDevice(DiscoveryRecord record)
        {
            m_record = record;
        }

        public OpenResult Open()
        {
            OpenResult result = OpenStream();
            if (result == OpenResult.Success)
            {
                EventAttached?.Invoke(this, EventArgs.Empty);
                m_reader = new Thread(ReadLoop) { IsBackground = true, Name = "HidDevice " + m_record.InstanceId };
                m_reader.Start();
            }
            return result;
        }

        /// <summary>
        /// Takes the oldest input report received and not yet read.
        /// </summary>
        public bool Read(out byte[] data)
        {
            return m_reports.TryDequeue(out data);
        }

        /// <summary>
        /// Sends one output report; data shorter than the report is zero padded.
        /// </summary>
        public bool Write(byte[] data)
        {
            HidStream stream = m_stream;
            if (stream == null)
            {
                return false;
            }
            byte[] report = new byte[stream.Device.GetMaxOutputReportLength()];
            Array.Copy(data, 0, report, 1, Math.Min(data.Length, report.Length - 1));
            try
            {
                stream.Write(report);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            m_disposed = true;
            CloseStream();
            if (m_reader != null && m_reader != Thread.CurrentThread)
            {
                m_reader.Join();
            }
        }

        private OpenResult OpenStream()
        {
            HidSharp.HidDevice device = (Discovery.DeviceList ?? DeviceList.Local).GetHidDevices()
                                            .FirstOrDefault(d => Discovery.ToRecord(d).InstanceId == m_record.InstanceId);
            if (device == null)
            {
                return OpenResult.DeviceNotFound;
            }
            try
            {
                HidStream stream = device.Open();
                stream.ReadTimeout = Timeout.Infinite;
                m_stream = stream;
                return OpenResult.Success;
            }
            catch (UnauthorizedAccessException)
            {
                return OpenResult.DeviceBusy;
            }
            catch (Exception)
            {
                return OpenResult.DeviceNotFound;
            }
        }

        private void CloseStream()
        {
            HidStream stream = m_stream;
            m_stream = null;
            stream?.Dispose();
        }

        private void ReadLoop()
        {
            while (!m_disposed)
            {
                HidStream stream = m_stream;
                if (stream == null)
                {
                    return;
                }
                byte[] buffer = new byte[stream.Device.GetMaxInputReportLength()];
                int count;
                try
                {
                    count = stream.Read(buffer, 0, buffer.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    // The device left (or Dispose closed the stream): wait until it is back.
                    if (m_disposed)
                    {
                        return;
                    }
                    CloseStream();
                    EventDetached?.Invoke(this, EventArgs.Empty);
                    while (!m_disposed && OpenStream() != OpenResult.Success)
                    {
                        Thread.Sleep(ReattachPollMs);
                    }
                    if (m_disposed)
                    {
                        CloseStream();
                        return;
                    }
                    EventAttached?.Invoke(this, EventArgs.Empty);
                    continue;
                }
                if (count > 1)
                {
                    m_reports.Enqueue(buffer.Skip(1).Take(count - 1).ToArray());
                    DataReceived?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
