using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Quabetix.Dex.Logger;

namespace Quabetix.Dex.Hudson
{
    /// <summary>
    /// Carries the datagrams of several endpoints over one link of 64-byte reports. A datagram
    /// goes in a report of its own, zero padded, and the channel nibble of its header routes it on
    /// receipt. A SLIP endpoint's datagram is SLIP encoded and spread over as many reports as it
    /// needs, padded with SLIP END; so a report that starts with END (never a size byte), or
    /// follows a SLIP report that did not end with END, is SLIP data.
    /// Both sides use this class: the host calls Connect, while on the device side the endpoints
    /// answer each connect request they receive.
    /// A worker thread sends the reports in order through TxDataToDeviceCallback and every 10 ms
    /// drives each endpoint's queued bytes, retries and acks. Received reports are handled on the
    /// caller's thread. Endpoints are only used under one lock, and events are raised under it.
    /// </summary>
    public class Hudson : IDisposable
    {
        public const int REPORT_SIZE = 64;

        /// <summary>
        /// Transmit window of a reliable endpoint; SlidingWindow needs less than 32768.
        /// </summary>
        private const uint ENDPOINT_CAPACITY = 16384;
        private const int PERIOD_MS = 10;
        private const byte SLIP_END = 0xC0;

        private Dictionary<byte, HudsonEndpoint> m_endpoints;
        private object m_lock;
        private BlockingCollection<byte[]> m_reports;
        private SlipDecoder m_slipDecoder;
        private bool m_bSlipPending;
        private Thread m_thread;
        private volatile bool m_bRunning;
        private DexLogger m_log;

        /// <summary>
        /// Sends one report to the peer; null drops reports.
        /// </summary>
        public Func<byte[], bool> TxDataToDeviceCallback { get; set; }

        public event HudsonEndpoint.delegatePayloadReceive RxDataToApplication;
        public event HudsonEndpoint.delegateConnectResponse ConnectedEvent;

        public delegate void delegateError(byte channelId, HudsonCommon.EHudsonErrorCodes eError, string message);
        public event delegateError ErrorEvent;

        /// <summary>
        /// Raised after each ConnectedEvent and ErrorEvent.
        /// </summary>
        public delegate void delegateStatus();
        public event delegateStatus StatusEvent;

        public Hudson()
        {
            m_log = DexLoggerFactory.GetLogger("Hudson");
            m_endpoints = new Dictionary<byte, HudsonEndpoint>();
            m_lock = new object();
            m_reports = new BlockingCollection<byte[]>();
            m_slipDecoder = new SlipDecoder();
            m_bRunning = true;
            m_thread = new Thread(Run);
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        public void AddEndpoint(byte channelId, bool bSlip, bool bCrc8, bool bReliable, uint iRetryTimeout, uint iRetryMaxCount)
        {
            HudsonEndpoint endpoint = new HudsonEndpoint(ENDPOINT_CAPACITY, channelId, bSlip, bCrc8, bReliable, iRetryTimeout, iRetryMaxCount);
            endpoint.WriteFunction += WriteDatagram;
            endpoint.PayloadReceiveEvent += (channel, bytesReceived) => RxDataToApplication?.Invoke(channel, bytesReceived);
            endpoint.ConnectResponseEvent += channel =>
            {
                ConnectedEvent?.Invoke(channel);
                StatusEvent?.Invoke();
            };
            endpoint.ErrorEvent += (channel, eError, datagram) =>
            {
                ErrorEvent?.Invoke(channel, eError, eError + ": " + BitConverter.ToString(datagram));
                StatusEvent?.Invoke();
            };
            lock (m_lock)
            {
                m_endpoints[channelId] = endpoint;
            }
        }

        /// <summary>
        /// Sends a connect request on every endpoint; ConnectedEvent tells which have answered.
        /// </summary>
        public void Connect()
        {
            lock (m_lock)
            {
                foreach (HudsonEndpoint endpoint in m_endpoints.Values)
                {
                    endpoint.Connect();
                }
            }
        }

        public void Disconnect()
        {
            lock (m_lock)
            {
                foreach (HudsonEndpoint endpoint in m_endpoints.Values)
                {
                    endpoint.Disconnect();
                }
            }
        }

        /// <summary>
        /// Queues the bytes; they go out once the endpoint is connected and the peer has room.
        /// </summary>
        public void WriteBytes(byte channelId, byte[] data)
        {
            lock (m_lock)
            {
                HudsonEndpoint endpoint = m_endpoints[channelId];
                endpoint.WriteBytes(data);
                endpoint.HandleTransmit();
            }
        }

        public byte[] ReadBytes(byte channelId, int count)
        {
            lock (m_lock)
            {
                return m_endpoints[channelId].GetReceivedData(count);
            }
        }

        public int BytesToRead(byte channelId)
        {
            lock (m_lock)
            {
                return m_endpoints[channelId].GetReceivedDataSize();
            }
        }

        /// <summary>
        /// Takes one report from the peer.
        /// </summary>
        public void HandleReceiveEvent(byte[] report)
        {
            m_log.LogRxData(report);
            lock (m_lock)
            {
                if (m_bSlipPending || report[0] == SLIP_END)
                {
                    m_slipDecoder.Decode(report);
                    m_bSlipPending = report[report.Length - 1] != SLIP_END;
                    byte[] datagram;
                    while (m_slipDecoder.GetDecoded(out datagram))
                    {
                        Route(datagram);
                    }
                }
                else
                {
                    Route(report);
                }
            }
        }

        public void Dispose()
        {
            m_bRunning = false;
            if (Thread.CurrentThread != m_thread)
            {
                m_thread.Join();
            }
        }

        private void Route(byte[] datagram)
        {
            if (datagram.Length < HudsonEndpoint.HUDSON_HEADER_SIZE)
            {
                return;
            }
            HudsonEndpoint.HudsonHeader header;
            HudsonEndpoint.ReadHeader(out header, datagram);
            HudsonEndpoint endpoint;
            if (m_endpoints.TryGetValue(header.channel, out endpoint))
            {
                endpoint.HandleReceive(datagram);
            }
        }

        /// <summary>
        /// Called by an endpoint, under the lock, for each datagram it sends.
        /// </summary>
        private void WriteDatagram(byte channelId, byte[] datagram)
        {
            if (!m_endpoints[channelId].IsSlip())
            {
                m_reports.Add(ToReport(datagram, 0));
                return;
            }
            SlipEncoder encoder = new SlipEncoder();
            encoder.Encode(datagram);
            byte[] chunk;
            while (encoder.GetEncoded(out chunk, REPORT_SIZE))
            {
                m_reports.Add(ToReport(chunk, SLIP_END));
            }
        }

        private static byte[] ToReport(byte[] data, byte padding)
        {
            byte[] report = new byte[REPORT_SIZE];
            for (int i = data.Length; i < REPORT_SIZE; ++i)
            {
                report[i] = padding;
            }
            Array.Copy(data, report, data.Length);
            return report;
        }

        private void Run()
        {
            DateTime nextPeriodic = DateTime.Now;
            while (m_bRunning)
            {
                byte[] report;
                if (m_reports.TryTake(out report, PERIOD_MS))
                {
                    Send(report);
                }
                if (DateTime.Now >= nextPeriodic)
                {
                    nextPeriodic = DateTime.Now.AddMilliseconds(PERIOD_MS);
                    lock (m_lock)
                    {
                        foreach (HudsonEndpoint endpoint in m_endpoints.Values)
                        {
                            endpoint.HandlePeriodic();
                            endpoint.HandleTransmit();
                        }
                    }
                }
            }
        }

        private void Send(byte[] report)
        {
            Func<byte[], bool> callback = TxDataToDeviceCallback;
            if (callback == null)
            {
                return;
            }
            m_log.LogTxData(report);
            try
            {
                if (!callback(report))
                {
                    m_log.Warning("Report not sent");
                }
            }
            catch (Exception e)
            {
                m_log.Warning("Report not sent: " + e.Message);
            }
        }
    }
}
