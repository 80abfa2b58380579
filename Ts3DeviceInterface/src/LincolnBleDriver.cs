/*
 * Carries byte messages to and from a device over BLE by splitting them into numbered slices. Open
 * starts a scan with a manufacturer-data filter. ScanResultHandler connects to the first
 * advertiser whose name matches, subscribes to three read characteristics and opens the protocol.
 * WriteBytes cuts a message into slices of up to 60 bytes, and WriteSlice spreads each slice over
 * three write characteristics in 20-byte parts. NotificationHandler rebuilds each slice from the
 * three read characteristics, HandlerReceive checks it, and LincolnSliceEndpointReceive joins
 * slices in sequence order and queues the finished message for ReadBytes and BytesToRead.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quabetix.Dex.BleDriver;

namespace Ts3DeviceInterface
{
    public class LincolnBleDriver : ILincolnDriver, IDisposable
    {
        /// <summary>
        /// Each characteristic carries one third of a slice: index 0 holds bytes 0-19, index 1
        /// holds bytes 20-39 and index 2 holds bytes 40-59, on both the write and the read side.
        /// </summary>
        Guid m_uuidWriteData0 = new Guid("0edb7081-9226-407d-8d94-171d14ee0a13");
        Guid m_uuidWriteData1 = new Guid("30d5c10f-fb42-42ef-a70f-023610d69741");
        Guid m_uuidWriteData2 = new Guid("b429d40a-a161-4b9e-88e1-0d2fafe41d69");
        Guid m_uuidReadData0 = new Guid("c31a1316-e5b1-4421-b503-68480a644a54");
        Guid m_uuidReadData1 = new Guid("21972a04-71eb-4cd0-b6b0-4ac7aa347747");
        Guid m_uuidReadData2 = new Guid("27bc80be-c405-45cc-a703-f32fbd9d8c9a");

        BleDriver m_bleDriver = null;
        ProtocolSys protocol = null;

        /// <summary>
        /// Builds a little-endian value from at most the first four bytes, and shorter input leaves
        /// the high bytes zero, so the 3-byte serial {0x01,0x02,0x03} gives 0x030201.
        /// </summary>
        static uint ReadLeUint32(byte[] data)
        {
            uint ui32 = 0;
            for (int i = 0; i < System.Math.Min(4, data.Length); i++)
            {
                ui32 |= (uint)data[i] << (8 * i);
            }
            return ui32;
        }

        string m_PortName;
        string m_DeviceName;

        /// <summary>
        /// Holds the slice being rebuilt from notifications; it is null between slices because the
        /// ReadData0 chunk finishes a slice and clears it.
        /// </summary>
        byte[] m_ReceiveData;

        string m_nameFound;
        /// <summary>
        /// Address of the connected device, set by ScanResultHandler; while it is non-null, later
        /// scan results are only logged.
        /// </summary>
        byte[] m_addrFound;
        /// <summary>
        /// Chooses the scan filter, the advertisement layout parsed in ScanResultHandler, and
        /// whether Open may succeed without a device.
        /// </summary>
        bool m_bleObserver;

        public event DataReceivedHandler DataReceivedEvent;
        public event DetachedHandler DetachedEvent
        {
            // Stub, for now
            add { }
            remove { }
        }

        /// <summary>
        /// Subscribes to the BLE driver events so that scan results and notifications reach this
        /// instance; no scan or connection happens here.
        /// </summary>
        public LincolnBleDriver(string portName, string deviceName, ProtocolSys protocol, bool bleObserver)
        {
            m_PortName = portName;
            m_DeviceName = deviceName;
            m_bleDriver = new BleDriver(m_PortName);
            m_bleDriver.Indication += IndicationHandler;
            m_bleDriver.Notification += NotificationHandler;
            m_bleDriver.ScanResult += ScanResultHandler;
            m_ReceiveData = null;
            m_bleObserver = bleObserver;
            m_receiveQueue = new ConcurrentQueue<byte>();
            this.protocol = protocol;
        }

        /// <summary>
        /// Reports true regardless of the connection state.
        /// </summary>
        public bool IsOpen()
        {
            return true;
        }

        public bool Open()
        {
            // The scan filter is keyed by advertisement field; non-observer scans use a longer
            // 0xFF value and, when a name is set, also match that name as ASCII under 0x09.
            Dictionary<byte, byte[]> fields = new Dictionary<byte, byte[]>();
            if (m_bleObserver)
            {
                fields.Add(0xFF, new byte[] { 0xE0, 0x01 });
            }
            else
            {
                fields.Add(0xFF, new byte[] { 0xE0, 0x01, 0x00, 0xCB});
                if (m_DeviceName != null)
                {
                    fields.Add(0x09, Encoding.ASCII.GetBytes(m_DeviceName));
                }
            }
            m_bleDriver.ScanForDevices(fields, 5, 30, m_bleObserver);
            // m_addrFound stays set only once ScanResultHandler has connected. In observer mode
            // success is reported even when nothing was found.
            if (m_addrFound == null && !m_bleObserver) { return false; }
            return true;
        }

        /// <summary>
        /// Opens only the protocol on top of this driver; it does not scan or connect.
        /// </summary>
        public bool TryOpen(uint timeoutMs)
        {
            protocol.Open(this);
            return true;
        }

        /// <summary>
        /// Closes only the protocol; the BLE link itself is closed in Dispose.
        /// </summary>
        public void Close()
        {
            protocol.Close();
        }

        public ProtocolSys Protocol => protocol;
        public void ResetDevice(int rebootTimeout)
        {

        }
        /// <summary>
        /// Every slice starts with a length byte and a control byte: bits 0-4 hold the sequence
        /// number, bit 5 the last-slice flag and bits 6-7 the endpoint.
        /// </summary>
        static public int LINCOLNSLICE_HEADER_LENGTH = 2;

        /// <summary>
        /// Example: 130 bytes give (130 + 57) / 58 = 3 slices of 58, 58 and 14 data bytes, with
        /// control bytes 0x00, 0x01 and 0x22 (sequence 2 plus the last flag). An empty array gives
        /// zero slices and sends nothing.
        /// </summary>
        public void WriteBytes(byte[] bytes)
        {
            long MaxMessageSize = 60;
            long maxSliceDataSize = MaxMessageSize - LINCOLNSLICE_HEADER_LENGTH;
            // Here the data is split in chunks
            long numberOfSlices;
            numberOfSlices = (bytes.Length + maxSliceDataSize - 1) / maxSliceDataSize;
            // The sequence has only 5 bits, so a message takes at most 32 slices, which is 32 * 58
            // = 1856 bytes.
            if (numberOfSlices > 32)
            {
                throw new System.Exception("Message too long for 32 slices");
            }

            List<byte[]> sliceList = new List<byte[]>();
            long bytesRemain = bytes.Length;
            long sourceIndex = 0;

            //---------------------------------
            for (long i = 0; i < numberOfSlices; i++)
            {
                // if this is the last slice or the slice is not Full, the Slice data length shall be smaller than maxSliceDataSize
                long slice_data_length = (bytesRemain < maxSliceDataSize ? bytesRemain : maxSliceDataSize);

                //if this is the last slice, set COMM_LAST_MSG
                byte endpoint_field_value = 0x00; // COMM_NO_ENDPOINT

                // The flag is set when the remaining bytes fit in this slice, so a message of
                // exactly 58 bytes is a single slice marked last.
                byte message_status_value = ((bytesRemain <= maxSliceDataSize) ? (byte)0x01 : (byte)0x00); // COMM_LAST_MSG

                byte[] slice = new byte[LINCOLNSLICE_HEADER_LENGTH + slice_data_length];

                //Slice Header preparation
                slice[0] = (byte)(slice_data_length);
                slice[1] = (byte)((byte)i | (message_status_value << 5) | (endpoint_field_value << 6));

                //Slice Data extraction
                System.Array.Copy(bytes, sourceIndex, slice, LINCOLNSLICE_HEADER_LENGTH, slice_data_length);

                sourceIndex += slice_data_length;
                bytesRemain -= slice_data_length;

                sliceList.Add(slice);
            } // end of for..

            foreach (byte[] slice in sliceList)
            {
                WriteSlice(slice);
            }
        }

        /// <summary>
        /// Sends the tail first: a 60-byte slice goes out as bytes 40-59 on WriteData2, then bytes
        /// 20-39 on WriteData1, then bytes 0-19 on WriteData0, while a 30-byte slice skips
        /// WriteData2. The head goes last to match NotificationHandler, which treats the ReadData0
        /// chunk as the end of a slice. Returns false on empty or oversize input or at the first
        /// failed write, leaving the remaining parts unsent.
        /// </summary>
        bool WriteSlice(byte[] bytes)
        {
            int dataLength = bytes.Length;

            if (0 == dataLength)
            {
                return false;
            }

            if (dataLength > 60)
            {
                // enormous data
                return false;
            }

            byte[] data;

            if (dataLength > 40)
            {
                data = new byte[dataLength - 40];
                Array.Copy(bytes, 40, data, 0, dataLength - 40);
                if (false == m_bleDriver.WriteAttributeWithoutResponse(m_uuidWriteData2, data))
                {
                    return false;
                }
                dataLength = 40;
            }

            if (dataLength > 20)
            {
                data = new byte[dataLength - 20];
                Array.Copy(bytes, 20, data, 0, dataLength - 20);
                if (false == m_bleDriver.WriteAttributeWithoutResponse(m_uuidWriteData1, data))
                {
                    return false;
                }
                dataLength = 20;
            }

            data = new byte[dataLength];
            Array.Copy(bytes, 0, data, 0, dataLength);
            if (false == m_bleDriver.WriteAttributeWithoutResponse(m_uuidWriteData0, data))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Holds completed message bytes; they are filled on the notification path and drained by
        /// ReadBytes.
        /// </summary>
        ConcurrentQueue<byte> m_receiveQueue;
        /// <summary>
        /// Collects the data of the message being assembled, while iLincolnSliceReceive holds the
        /// sequence number expected next.
        /// </summary>
        List<byte> m_sliceBuffer = new List<byte>();
        long iLincolnSliceReceive=0;

        /// <summary>
        /// Throws if fewer bytes are queued than requested, and bytes dequeued before the throw are
        /// not put back, so check BytesToRead first.
        /// </summary>
        public byte[] ReadBytes(int bytes)
        {
            byte[] result = new byte[bytes];
            for (int i = 0; i < bytes; i++)
            {
                byte b;
                if (!m_receiveQueue.TryDequeue(out b))
                {
                    throw new System.Exception("Read past end of queue");
                }
                result[i] = b;
            }
            return result;
        }

        public int BytesToRead()
        {
            return m_receiveQueue.Count;
        }

        /// <summary>
        /// Only advertisements that carry manufacturer data under key 0xFF are used.
        /// </summary>
        void ScanResultHandler(object sender, byte[] address, string name, Dictionary<byte, byte[]> fields)
        {
            byte[] deviceSerialNumber;
            byte[] streamerId;

            byte[] manufacturerData;
            if (fields == null || !fields.TryGetValue(0xff, out manufacturerData) || manufacturerData == null)
            {
                return;
            }

            // In the observer layout the streamer id sits at bytes 3-6 and the serial at bytes
            // 11-13, so 14 bytes are needed; otherwise the serial sits at bytes 4-6 and the
            // streamer id at bytes 7-10, so 11 bytes are needed.
            int requiredLength = m_bleObserver ? 11 + 3 : 7 + 4;
            if (manufacturerData.Length < requiredLength)
            {
                return;
            }

            if (m_bleObserver)
            {
                deviceSerialNumber = BleDriver.SubArray(manufacturerData, 11, 3);
                streamerId = BleDriver.SubArray(manufacturerData, 3, 4);
            }
            else
            {
                deviceSerialNumber = BleDriver.SubArray(manufacturerData, 4, 3);
                streamerId = BleDriver.SubArray(manufacturerData, 7, 4);
            }


            Console.WriteLine("Device found: {0} [ {1}] serial={2} strmId={3}", name, BleDriver.ByteArrayToHexString(address),
            ReadLeUint32(deviceSerialNumber),
            ReadLeUint32(streamerId));
            // Only the first device matching the configured name, or any device when no name is
            // set, is connected.
            if (m_addrFound == null)
            {
                if (null == m_DeviceName || m_DeviceName.Equals(name))
                {
                    m_nameFound = name;
                    m_addrFound = address;
                    if (!m_bleDriver.Open(m_addrFound))
                    {
                        // Not connected: Open reports that nothing was found.
                        m_addrFound = null;
                        return;
                    }
                    // All three read characteristics are subscribed before the protocol is opened,
                    // so every part of a slice can reach NotificationHandler.
                    m_bleDriver.AttributeSubscribeNotify(m_uuidReadData0, false);
                    m_bleDriver.AttributeSubscribeNotify(m_uuidReadData1, false);
                    m_bleDriver.AttributeSubscribeNotify(m_uuidReadData2, false);
                    protocol.Open(this);
                }
            }
        }

        void IndicationHandler(object sender, BleDriver.BleInputEventArgs args)
        {
            Console.Out.WriteLine("IndicationHandler");
        }

        /// <summary>
        /// Rebuilds one slice from up to three chunks that arrive in the order ReadData2,
        /// ReadData1, ReadData0. Example: a 45-byte slice arrives as 5 bytes placed at offset 40
        /// (buffer of 45), then 20 bytes at offset 20 (buffer kept, since 45 &gt;= 40), then 20
        /// bytes at offset 0, and HandlerReceive gets all 45 bytes. Any reallocation drops bytes
        /// gathered earlier, so a short slice sent only on ReadData0 gets a fresh buffer of its own
        /// length.
        /// </summary>
        void NotificationHandler(object sender, BleDriver.BleInputEventArgs args)
        {
            if (args.uuid == m_uuidReadData2)
            {
                // Note: max 60 bytes, but data length is not known.
                m_ReceiveData = new byte[40 + args.data.Length]; // 60
                Array.Copy(args.data, 0, m_ReceiveData, 40, args.data.Length);
            }

            if (args.uuid == m_uuidReadData1)
            {
                // Note: max 60 bytes, we need to ensure we allocate enough for it.
                if (null == m_ReceiveData || args.data.Length < 20 || m_ReceiveData.Length < 20 + args.data.Length)
                {
                    m_ReceiveData = new byte[20 + args.data.Length]; // 60
                }
                Array.Copy(args.data, 0, m_ReceiveData, 20, args.data.Length);
            }

            if (args.uuid == m_uuidReadData0)
            {
                // if variant data is less than 20 then 00000.. and rest is 0
                if (null == m_ReceiveData || args.data.Length < 20 || m_ReceiveData.Length < args.data.Length)
                {
                    m_ReceiveData = new byte[args.data.Length];
                }
                Array.Copy(args.data, 0, m_ReceiveData, 0, args.data.Length);
                HandlerReceive(m_ReceiveData);
                m_ReceiveData = null;
            }
        }

        public enum ELincolnReceiveStatus
        {
            COMPLETE,
            MORE,
            ERROR,
            OVERFLOW //This occurs when a new began before last slices sent has arrived
        };

        /// <summary>
        /// Reassembles slices by sequence number. Sequence 0 always starts a new message and drops
        /// any partial one. Any other number must equal the count of slices already received;
        /// otherwise the partial message is discarded and ERROR is returned. When the last-slice
        /// flag is seen, the data moves to the receive queue and DataReceivedEvent is raised with
        /// null arguments.
        /// </summary>
        ELincolnReceiveStatus LincolnSliceEndpointReceive(byte[] data)
        {
            // parse data
            byte slice_data_length = data[0];
            int endpoint_field = ((data[1] >> 6) & 0x03);
            int message_status = ((data[1] >> 5) & 0x01);
            int message_seq = (data[1] & 0x1F);

            if (message_seq == 0)
            {
                iLincolnSliceReceive = 0;
                m_sliceBuffer.Clear();
            }

            if (message_seq != iLincolnSliceReceive)
            {
                iLincolnSliceReceive = 0;
                m_sliceBuffer.Clear();
                return ELincolnReceiveStatus.ERROR;
            }

            for (int i = 0; i < slice_data_length; i++)
            {
                m_sliceBuffer.Add(data[i + LINCOLNSLICE_HEADER_LENGTH]);
            }
            iLincolnSliceReceive++;

            //if this is the last slice, call the configured callback
            if (1 == message_status)
            {
                foreach (byte b in m_sliceBuffer)
                {
                    m_receiveQueue.Enqueue(b);
                }
                m_sliceBuffer.Clear();
                if (DataReceivedEvent != null)
                {
                    DataReceivedEvent(this, null);
                }
                return ELincolnReceiveStatus.COMPLETE;
            }
            return ELincolnReceiveStatus.MORE;
        }

        /// <summary>
        /// Rejects a slice whose length byte plus the 2 header bytes differs from the bytes
        /// received (a length byte of 14 needs exactly 16 bytes), and rejects non-zero endpoint
        /// bits. Returns true only when the slice completes a message.
        /// </summary>
        bool HandlerReceive(byte[] data)
        {
            if (data.Length < LINCOLNSLICE_HEADER_LENGTH)
            {
                // not valid header length
                return false;
            }

            byte slice_data_length = data[0];
            int endpoint_field = ((data[1] >> 6) & 0x03);
            if ((slice_data_length + LINCOLNSLICE_HEADER_LENGTH) != data.Length)
            {
                //not valid data length
                return false;
            }

            if (0x00 != endpoint_field)
            {
                return false;
            }

            ELincolnReceiveStatus receive_status = LincolnSliceEndpointReceive(data);

            return (receive_status == ELincolnReceiveStatus.COMPLETE);
        }

        private bool disposed;

        /// <summary>
        /// Detaches the notification handlers before closing and disposing the BLE driver, and the
        /// disposed flag turns repeated calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    m_bleDriver.Indication -= IndicationHandler;
                    m_bleDriver.Notification -= NotificationHandler;
                    m_bleDriver.Close();
                    m_bleDriver?.Dispose();
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
