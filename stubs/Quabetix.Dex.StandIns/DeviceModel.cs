// Stand-in: the base of the simulated devices. A model gets the host's 64-byte output reports,
// answers with input reports computed from its own state, and can reboot (leave the USB list and
// come back) as a real device does.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    public abstract class DeviceModel
    {
        private readonly List<StandInHidStream> m_streams = new List<StandInHidStream>();

        /// <summary>
        /// Held while the model handles a report, so its state is changed by one report at a time.
        /// </summary>
        protected readonly object m_lock = new object();

        protected DeviceModel(int productId, string serialNumber, string productString)
        {
            ProductId = productId;
            SerialNumber = serialNumber;
            ProductString = productString;
            HidDevice = new StandInHidDevice(this);
            Attached = true;
        }

        public int ProductId { get; }

        public string SerialNumber { get; }

        public string ProductString { get; }

        public bool Attached { get; private set; }

        /// <summary>
        /// How long a reboot keeps the device off the bus.
        /// </summary>
        public int RebootMs { get; set; } = 300;

        internal StandInHidDevice HidDevice { get; }

        internal StandInHidStream OpenStream(StandInHidDevice device)
        {
            lock (m_lock)
            {
                if (!Attached)
                {
                    throw new IOException("The device is not attached.");
                }
                var stream = new StandInHidStream(device, this);
                lock (m_streams)
                {
                    m_streams.Add(stream);
                }
                return stream;
            }
        }

        internal void CloseStream(StandInHidStream stream)
        {
            lock (m_streams)
            {
                m_streams.Remove(stream);
            }
        }

        internal void Receive(byte[] report)
        {
            lock (m_lock)
            {
                HandleReport(report);
            }
        }

        /// <summary>
        /// Handles one output report of the host (64 bytes, no report id).
        /// </summary>
        protected abstract void HandleReport(byte[] report);

        /// <summary>
        /// Sends one input report to every open stream, zero padded to 64 bytes.
        /// </summary>
        protected void SendReport(byte[] data)
        {
            byte[] report = new byte[64];
            Array.Copy(data, report, Math.Min(data.Length, report.Length));
            StandInHidStream[] streams;
            lock (m_streams)
            {
                streams = m_streams.ToArray();
            }
            foreach (StandInHidStream stream in streams)
            {
                stream.Deliver(report);
            }
        }

        /// <summary>
        /// Reboots shortly after the current answer went out: the device leaves the bus, its open
        /// streams fail, OnReboot runs, and after RebootMs it is back.
        /// </summary>
        protected void Reboot()
        {
            new Thread(() =>
            {
                Thread.Sleep(50);
                lock (m_lock)
                {
                    Attached = false;
                    lock (m_streams)
                    {
                        foreach (StandInHidStream stream in m_streams)
                        {
                            stream.Detach();
                        }
                        m_streams.Clear();
                    }
                    OnReboot();
                }
                Thread.Sleep(RebootMs);
                lock (m_lock)
                {
                    Attached = true;
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs while the device is off the bus, e.g. to start afresh or take a new firmware.
        /// </summary>
        protected virtual void OnReboot()
        {
        }
    }
}
