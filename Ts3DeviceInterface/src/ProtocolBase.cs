/*
 * Wraps request payloads in length, ID and CRC-16 frames, writes them through the driver, and
 * turns driver bytes back into CRC-checked packets. Each data-received event appends bytes to
 * responseByteQueue, and FlushToQueue moves every complete, valid packet into blockingQueue.
 * ReadResponse waits on that queue for a packet with the requested ID and parks packets for other
 * IDs in responseDict, so a later read for those IDs returns at once. Open must come before
 * SendRequest and ReadResponse because it sets the driver. Close unsubscribes and discards
 * buffered bytes, queued packets and parked responses.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Quabetix.Dex.Utilities;

namespace Ts3DeviceInterface
{
    public class ProtocolBase
    {

        /// <summary>
        /// Milliseconds; ReadResponse uses this as its total wait across all the packets it
        /// receives, not as a wait per packet.
        /// </summary>
        public const int PROTOCOL_RESPONSE_TIMEOUT_DEFAULT = 15000;

        private ILincolnDriver m_driver;
        private bool bOpen = false;
        /// <summary>
        /// Raw bytes collected across data events until at least one whole packet is present.
        /// </summary>
        private List<byte> responseByteQueue = new List<byte>();
        // Using a blocking collection allows us to support multiple consumer threads and the blocking function has a timeout
        private BlockingCollection<byte[]> blockingQueue = new BlockingCollection<byte[]>();
        /// <summary>
        /// Payloads whose ID did not match the ID being read, kept per ID in arrival order.
        /// </summary>
        private IdResponsesDict responseDict = new IdResponsesDict();


        public ProtocolBase()
        {
        }

        public bool IsOpen()
        {
            return bOpen;
        }

        public void Open(ILincolnDriver lincolnDriver)
        {
            bOpen = true;
            responseDict.Clear();
            m_driver = lincolnDriver;
            m_driver.DataReceivedEvent += HudsonDataReceived;

        }
        public void Close()
        {
            bOpen = false;
            // m_driver is null when Open was never reached, as after a failed driver open.
            m_driver?.DataReceivedEvent -= HudsonDataReceived;
            responseDict.Clear();
            responseByteQueue.Clear();
            // Draining the queued packets stops a ReadResponse after a later Open from receiving
            // packets from this session.
            byte[] stale;
            while (blockingQueue.TryTake(out stale)) { }
        }

        private void FlushToQueue()
        {
            //Look for packets in the response byte queue
            while (responseByteQueue.Count >= 6)
            {
                // The length is little-endian and counts only the payload; bytes 0x03 0x00 give 3,
                // so the whole packet is 3 + 6 = 9 bytes.
                int packetLength = responseByteQueue[0] | (responseByteQueue[1] << 8);

                //Do we have the whole packet?
                if (responseByteQueue.Count < 4 + packetLength + 2) //length + ID + packet + CRC
                {
                    //State not complete
                    break;
                }

                // The copy can include bytes of following packets; later readers use only the
                // length-prefixed region.
                byte[] byteResponse = responseByteQueue.ToArray();
                // The packet is removed before its CRC is checked, so a bad packet is dropped
                // rather than examined again.
                responseByteQueue.RemoveRange(0, packetLength + 6);

                //Check the CRC
                int packetDeviceCrc = byteResponse[4 + packetLength] | (byteResponse[5 + packetLength] << 8);
                // The CRC covers the length, ID and payload, but not the two CRC bytes themselves,
                // which matches how SendRequest builds a frame.
                int packetComputedCrc = Crc16.Compute(byteResponse, 4 + packetLength, Crc16.CRC16_CCITT_INITIAL); //length + ID

                if (packetDeviceCrc != packetComputedCrc)
                {
                    //Bad packet
                    Console.WriteLine("fatal: invalid crc");
                    // Bytes still buffered are left for the FlushToQueue call on the next data
                    // event.
                    break;
                }

                // Adding the packet releases a ReadResponse that is blocked in TryTake.
                blockingQueue.Add(byteResponse);
                
            }

        }

        private void HudsonDataReceived(object sender, EventArgs args)
        {
            int bytesToRead = m_driver.BytesToRead();
            Byte[] incomingData = m_driver.ReadBytes(bytesToRead);
            
            responseByteQueue.AddRange(incomingData);

            FlushToQueue();//Do we have any whole responses to dequeue?
        }

        private void DeviceAttached(object sender, EventArgs args)
        {
        }

        private void DeviceDetached(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Packs header
        /// For internal use only
        /// </summary>
        /// <param name="request"></param>
        /// <param name="requestId"></param>
        /// <returns></returns>
        public bool SendRequest(byte[] request, int requestId)
        {
            //PACKET FORM|| LENGTH  ||  ID  || DATA ... ||  CRC   ||
            //Sizes     ||   2     ||  2   ||    n    ||   2    ||
            //Note      ||      (( ((CRC area))))      ||         ||

            byte[] byteData = new byte[request.Length + 6];

            // Only the low 16 bits of the payload length and of requestId are written, low byte
            // first.
            byteData[0] = (byte)(request.Length & 0xFF);
            byteData[1] = (byte)((request.Length >> 8) & 0xFF);
            byteData[2] = (byte)(requestId & 0xFF);
            byteData[3] = (byte)(requestId >> 8);
            for (int i = 0; i < request.Length; i++)
            {
                byteData[i + 4] = request[i];
            }

            // For a 3-byte request the frame is 9 bytes; the CRC covers bytes 0 to 6 and is stored
            // low byte first at indices 7 and 8.
            ushort crc = Crc16.Compute(byteData, 4 + request.Length, Crc16.CRC16_CCITT_INITIAL);
            byteData[request.Length + 4] = (byte)(crc & 0xFF);
            byteData[request.Length + 5] = (byte)(crc >> 8);
            m_driver.WriteBytes(byteData);
            // Returns true whenever WriteBytes returns without throwing.
            return true;

        }

        /// <summary>
        /// Concatenates the arrays in list order; the first pass sizes the result so every buffer
        /// is copied into a single allocation, and an empty list yields an empty array.
        /// </summary>
        public byte[] ListToBytes(List<byte[]> byteList)
        {
            int length = 0;

            foreach (byte[] b in byteList)
            {
                length = length + b.Length;
            }

            byte[] byteArray = new byte[length];
            int offset = 0;
            foreach (var buffer in byteList)
            {
                System.Array.Copy(buffer, 0, byteArray, offset, buffer.Length);
                offset += buffer.Length;
            }

            return byteArray;
        }

        #region PayloadQueue

        /// <summary>
        /// First-in, first-out store of the payloads held for one response ID.
        /// </summary>
        public class ResponsePayloadQueue
        {
            private List<byte[]> _values = new List<byte[]>();

            public int Count()
            {
                return _values.Count;
            }

            public void Append(byte[] payload)
            {
                _values.Add(payload);
            }

            /// <summary>
            /// The return value says whether items remain after the removal, not whether one was
            /// taken; for a one-item queue it returns false, so Take then drops that ID's entry.
            /// </summary>
            public bool Pop(out byte[] payload)
            {
                payload = _values[0];
                _values.RemoveAt(0);
                if (_values.Count > 0)
                    return true;
                return false;
            }

        }

        public class IdResponsesDict
        {
            private ConcurrentDictionary<int, ResponsePayloadQueue> _responseDict = new ConcurrentDictionary<int, ResponsePayloadQueue>();

            /// <summary>
            /// The queue for an ID is created the first time a payload for that ID is stored.
            /// </summary>
            public void Put(int responseId, byte[] payload)
            {
                if (!_responseDict.ContainsKey(responseId))
                {
                    ResponsePayloadQueue payloadQueue = new ResponsePayloadQueue();
                    _responseDict[responseId] = payloadQueue;
                }

                var queue = _responseDict[responseId];
                queue.Append(payload);
            }
            /// <summary>
            /// Returns true whenever an entry for the ID existed; when Pop reports the queue is now
            /// empty, the entry is removed so empty queues are not kept.
            /// </summary>
            public bool Take(int responseId, out byte[] payload)
            {
                if (!_responseDict.ContainsKey(responseId))
                {
                    payload = null;
                    return false;
                }
                var payloadQueue = _responseDict[responseId];
                var result = payloadQueue.Pop(out payload);
                if (!result)
                {
                    ResponsePayloadQueue removedQueue;
                    _responseDict.TryRemove(responseId, out removedQueue);
                }
                return true;
            }

            public void Clear()
            {
                _responseDict.Clear();
            }

        }
        #endregion

        /// <summary>
        /// Parked responses are checked first, and only after that does the method block for new
        /// packets. Example: if a packet for another ID arrives after 4000 ms, it is parked and the
        /// next wait is 11000 ms.
        /// </summary>
        public bool ReadResponse(int responseId, out byte[] responseData)
        {
            byte[] payload;
            if (responseDict.Take(responseId, out payload))
            {
                responseData = payload;
                return true;
            }

            DateTime start = DateTime.Now;
            int readTimeout = ProtocolBase.PROTOCOL_RESPONSE_TIMEOUT_DEFAULT;

            do
            {
                byte[] response;
                if (!blockingQueue.TryTake(out response, readTimeout))
                {
                    break;
                }

                // The data copied out is the payload alone, starting after the 4-byte length and
                // ID header.
                int length = response[0] | (response[1] << 8); //excludes ID and CRC
                int incomingResponseId = response[2] | (response[3] << 8);
                byte[] data = new byte[length];
                Array.Copy(response, 4, data, 0, length);
                if (incomingResponseId == responseId)
                {
                    responseData = data;
                    return true;
                }
                else
                {
                    responseDict.Put(incomingResponseId, data);
                    // The remaining budget is the default timeout minus the milliseconds already
                    // spent; the loop ends once it falls below zero or a wait times out.
                    readTimeout = ProtocolBase.PROTOCOL_RESPONSE_TIMEOUT_DEFAULT - (int)(DateTime.Now.Subtract(start).TotalSeconds * 1000.0);
                }

            } while ((readTimeout >= 0));

            // A timeout leaves responseData null.
            responseData = null;
            return false;
        }

        /// <summary>
        /// Clears only the parked responses; partial bytes and packets already in blockingQueue
        /// stay.
        /// </summary>
        public void ClearBuffer()
        {
            responseDict.Clear();
        }
    }
}
