using System;
using System.Collections.Generic;
using System.Collections.Concurrent;


namespace Quabetix.Dex.Ag5Protocol
{
    /// <summary>
    /// Provides basic read/write access to the protocol package handling
    /// </summary>
    public abstract class ProtocolBase : IProtocolBase
    {
        public const int PROTOCOL_RESPONSE_TIMEOUT_DEFAULT = 5000;

        // buffer of received bytes from the device
        private List<byte> _responseByteQueue = new List<byte>();
        private BlockingCollection<byte[]> _blockingQueue = new BlockingCollection<byte[]>();
        private IdResponsesDict _responseDict = new IdResponsesDict();

        public abstract void WriteToDevice(byte[] bytes); 



        private void FlushToQueue()
        {
            while (_responseByteQueue.Count >= 6)
            {
                // Frame layout: 2-byte little-endian payload length, 2-byte id, payload, 2-byte
                // CRC; e.g. bytes 03 00 give payLen 3 and a 9-byte frame.
                int payLen = _responseByteQueue[0] | (_responseByteQueue[1] << 8);

                bool packageReady = _responseByteQueue.Count >= 4 + payLen + 2;
                if (!packageReady)
                {
                    break;
                }

                // The copy holds the whole buffer, which may include later frames; consumers read
                // only the first payLen + 6 bytes.
                byte[] completeData = _responseByteQueue.ToArray();
                // The frame is removed before the CRC check, so a bad frame is discarded rather
                // than parsed again.
                _responseByteQueue.RemoveRange(0, payLen + 6);

                int packageCRC = completeData[payLen + 4] | (completeData[payLen + 5] << 8);
                // CRC covers header and payload, 4 + payLen bytes, with the same seed SendRequest
                // uses.
                int calcCRC = Utilities.Crc16.Compute(completeData, 4 + payLen, Utilities.Crc16.CRC16_CCITT_INITIAL);
                if (packageCRC != calcCRC)
                {
                    Console.WriteLine("fatal: invalid crc");
                    // After a CRC failure any remaining buffered bytes wait until the next
                    // AddFromDevice call.
                    break;
                }
                _blockingQueue.Add(completeData);
            }
        }


        /// <summary>
        /// asynchronously send a request to the binary layer on device
        /// </summary>
        /// <param name="request">Request byte array</param>
        /// <param name="requestId">Id of the request (needed to find the response)</param>
        /// <returns>true if package was sent successfuly</returns>
        protected bool SendRequest(byte[] request, int requestId)
        {
            // construct the full data array
            byte[] fullData = new byte[request.Length + 6]; // 4 byte header, n byte data, 2 byte crc

            fullData[0] = (byte)(request.Length & 0xff);
            fullData[1] = (byte)((request.Length >> 8) & 0xff);
            // Only the low 16 bits of requestId are sent, so ids that differ above bit 15 share a
            // frame id.
            fullData[2] = (byte)((requestId & 0xff));
            fullData[3] = (byte)((requestId >> 8) & 0xff);
            for (int i = 0; i < request.Length; i++)
            {
                fullData[i + 4] = request[i];
            }
            ushort crc = Utilities.Crc16.Compute(fullData, 4 + request.Length, Utilities.Crc16.CRC16_CCITT_INITIAL);

            fullData[request.Length + 4] = (byte)(crc & 0xff);
            fullData[request.Length + 5] = (byte)((crc >> 8) & 0xff);

            // send the bytes already
            WriteToDevice(fullData);
            return true;
        }


        /// <summary>
        /// Read the Response with the expected id from the response Queue
        /// </summary>
        /// <param name="responseId">The expected responseId</param>
        /// <param name="responseData">The actual response payload ( if true is returned)</param>
        /// <returns>true if a response with the expected id arrived before the timeout</returns>
        protected bool ReadResponse(int responseId, out byte[] responseData)
        {
//  look in the responsedict first
            byte[] payload;
            // A reply may already have been parked by an earlier call waiting for a different id.
            if (_responseDict.Take(responseId, out payload))
            {
                responseData = payload;
                return true;
            }

            DateTime requestEnqueued = DateTime.Now;
            int dynamicTimeout = PROTOCOL_RESPONSE_TIMEOUT_DEFAULT;
            do
            {
                byte[] fullPackages;
                if (!_blockingQueue.TryTake(out fullPackages, dynamicTimeout))
                {
                    break;
                }
                int actPayLen = fullPackages[0] | (fullPackages[1] << 8);
                int actRespId = fullPackages[2] | (fullPackages[3] << 8);
                byte[] dataPayload = new byte[actPayLen];
                Array.Copy(fullPackages, 4, dataPayload, 0, actPayLen);

                if (actRespId == responseId)
                {
                    responseData = dataPayload;
                    return true;
                }
                _responseDict.Put(actRespId, dataPayload);
                // Remaining time shrinks by elapsed time; e.g. after 1200 ms the next wait is 3800
                // ms, so unrelated replies cannot extend the total wait.
                dynamicTimeout = PROTOCOL_RESPONSE_TIMEOUT_DEFAULT - (int)(DateTime.Now.Subtract(requestEnqueued).TotalSeconds* 1000);

            } while (dynamicTimeout >= 0);

            responseData = null;
            return false;
        }


        public void AddFromDevice(byte[] receivedBytes)
        {
            // Not synchronized; callers must not feed bytes from several threads at once.
            _responseByteQueue.AddRange(receivedBytes);
            FlushToQueue();
        }

        /// <summary>
        /// Parked replies, partial bytes and queued frames are all dropped.
        /// </summary>
        public void ClearBuffer()
        {
            _responseDict.Clear();
            _responseByteQueue.Clear();
            byte[] stale;
            while (_blockingQueue.TryTake(out stale)) { }
        }
    }
}
