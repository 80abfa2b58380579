  using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using Bluegiga.BLE.Responses.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.GAP;


namespace Quabetix.Dex.BleDriver
{
    /// <summary>
    /// The public methods queue commands to one comm thread. Each caller then blocks on m_scanQueue
    /// or m_returnQueue until the matching completion message arrives. BGLib events run on the
    /// serial port's receive thread and feed those queues.
    /// </summary>
    public class BleDriver
    {
        public event ScanResultDelegate ScanResult;
        public event IndicationHandler Indication;
        public event NotificationHandler Notification;

        public class BleInputEventArgs : EventArgs
        {
            /* notification events */

            /// <summary>
            /// Gets the characteristics UUID associated with this particular
            /// event.
            /// </summary>
            public Guid uuid { get; set; }

            /// <summary>
            /// Gets the array of enumerations for the signals .
            /// </summary>
            public byte[] data { get; set; }

            /* constructor */
            public BleInputEventArgs(Guid uuid, byte[] data)
            {
                this.uuid = uuid;
                this.data = data;
            }
        }

        /// <summary>
        /// Keyed by the advertised Complete Local Name; the first device seen with a name claims
        /// it.
        /// </summary>
        private Dictionary<string, ScanResponseEventArgs> m_dKnownNames = new Dictionary<string, ScanResponseEventArgs>();
        /// <summary>
        /// byte[] keys use ByteArrayComparer because every scan response brings a new address
        /// array, so reference equality would never find an earlier entry.
        /// </summary>
        private Dictionary<byte[], string> m_deviceNames = new Dictionary<byte[], string>(new ByteArrayComparer());
        private Dictionary<byte[], ScanResponseEventArgs> m_dKnownDevices = new Dictionary<byte[], ScanResponseEventArgs>(new ByteArrayComparer());
        /// <summary>
        /// Maps a characteristic UUID string, in Guid.ToString() form, to its attribute handle. The
        /// Comm* lookups use attribUuid.ToString(), so both sides must stay in the lowercase dashed
        /// form.
        /// </summary>
        private Dictionary<string, ushort> m_dKnownAttribs = new Dictionary<string, ushort>();
        /// <summary>
        /// Maps an attribute handle to its characteristic UUID; used to route notifications and
        /// indications.
        /// </summary>
        private Dictionary<ushort, Guid> m_dKnownHandles = new Dictionary<ushort, Guid>();
        /// <summary>
        /// Client Characteristic Configuration descriptor handle for each characteristic, written
        /// to subscribe.
        /// </summary>
        private Dictionary<Guid, ushort> m_dKnownClientCharacteristicConfigurationHandle = new Dictionary<Guid, ushort>();
        /// <summary>
        /// Maps an advertising data type to the prefix its value must start with. A device is
        /// approved only once every key has matched.
        /// </summary>
        private Dictionary<byte, byte[]> m_scanFilter = new Dictionary<byte, byte[]>();
        /// <summary>
        /// Filter keys each device has matched so far. They are kept across packets, so matches
        /// from separate advertising and scan-response packets add up.
        /// </summary>
        private Dictionary<byte[], HashSet<byte>> m_deviceApprovals = new Dictionary<byte[], HashSet<byte>>(new ByteArrayComparer());
        private Dictionary<byte[], Dictionary<byte, byte[]>> m_deviceValues = new Dictionary<byte[], Dictionary<byte, byte[]>>(new ByteArrayComparer());
        private HashSet<byte[]> m_approvedDevices = new HashSet<byte[]>(new ByteArrayComparer());
        private string m_comPort;
        private int m_maxScannedDevices;
        private int m_maxScanTime;
        private Guid m_MostRecentlyFoundGuid; //Used to determine handle of connection parameters
        private Bluegiga.BLE.Events.Connection.StatusEventArgs m_currentlyConnected;
        Stopwatch m_scanStartTime = new Stopwatch();

        public Bluegiga.BGLib m_bglib = new Bluegiga.BGLib();

        public Dictionary<string, string> portDict = new Dictionary<string, string>();
        public bool isAttached = false;
        /// <summary>
        /// Application states.
        /// </summary>
        public const ushort STATE_STANDBY = 0;

        /// <summary>
        /// Enabled and scanning user peripherals settings
        /// </summary>
        public const ushort STATE_SCANNING = 1;

        /// <summary>
        /// Attempting to connect to a peripheral device.
        /// </summary>
        public const ushort STATE_CONNECTING = 2;

        /// <summary>
        /// Finding services.
        /// </summary>
        public const ushort STATE_FINDING_SERVICES = 3;

        /// <summary>
        /// Finding attributes.
        /// </summary>
        public const ushort STATE_FINDING_ATTRIBUTES = 4;

        /// <summary>
        /// Finding types.
        /// </summary>
        public const ushort STATE_FINDING_TYPES1 = 5;

        public const ushort STATE_FINDING_TYPES2 = 6;

        /// <summary>
        /// Idle state.
        /// </summary>
        public const ushort STATE_IDLE = 10;

        /// <summary>
        /// How long Open waits for the connection and discovery.
        /// </summary>
        public const int CONNECT_TIMEOUT_MS = 10000;

        /// <summary>
        /// Written both by the comm thread and by BGLib callbacks on the serial thread.
        /// </summary>
        public ushort m_appState = STATE_STANDBY;
        public byte connection_handle = 0;
        public ushort att_handlesearch_start = 0x0001;
        /// <summary>
        /// Stays 0 when no service group is found, and service discovery then stops.
        /// </summary>
        public ushort att_handlesearch_end = 0x0000;
        private bool m_pendingWriteAck = false;
        private ushort m_pendingWriteAckHandle = 0;
        private bool m_pendingAttWriteAck = false;
        private ushort m_pendingAttWriteAckHandle = 0;
        private bool m_pendingReadAck = false;
        private ushort m_pendingReadAckHandle = 0;
        private SerialPort m_serialApi = null;
        private bool m_bleObserverScan = false;
        protected Thread commThread = null;
        protected BlockingCollection<CommMessage> m_commQueue = null;
        protected BlockingCollection<CommMessage> m_returnQueue = null;
        protected BlockingCollection<CommMessage> m_scanQueue = null;
        private CancellationTokenSource cts = null;


        #region Helper functionality
        /*** helper functionality follows this point ***/
        /// <summary>
        /// Search for the 'pattern' inside the 'src' 
        /// start the search at 'start'.
        /// </summary>
        /// <param name="src">Source array to search within </param>
        /// <param name="pattern">Pattern to search </param>
        /// <param name="start">Search start position </param>
        /// <returns>index or -1</returns>
        private int Search(byte[] src, byte[] pattern, int start)
        {
            // Returns the first index at or after start where pattern occurs, else -1. Example:
            // src {1,2,3,2,3}, pattern {2,3}, start 2 gives 3.
            int index;
            int max = src.Length - pattern.Length + 1;
            for (index = start; index < max; index += 1)
            {
                if (src[index] == pattern[0])
                {
                    int rest;
                    for (rest = pattern.Length - 1; rest >= 1; rest -= 1)
                    {
                        if (src[index + rest] != pattern[rest]) break;
                    }
                    // rest only reaches 0 when every byte after the first matched. A one-byte
                    // pattern skips the inner loop and matches on its first byte alone.
                    if (rest == 0) return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// True when shortArray is a prefix of longArray; an empty shortArray always matches.
        /// </summary>
        public static bool FrontMatch(byte[] longArray, byte[] shortArray)
        {
            if (longArray.Length < shortArray.Length)
                return false;
            for (int i = 0; i < shortArray.Length; i++)
                if (longArray[i] != shortArray[i])
                    return false;
            return true;
        }

        /// <summary>
        /// Command a sub array from a 
        /// </summary>
        /// <param name="data">the source array </param>
        /// <param name="index">that start index from where to get the sub array </param>
        /// <param name="length">the number of bytes in the sub array</param>
        /// <returns></returns>
        public static byte[] SubArray(byte[] data, int index, int length)
        {
            // Never throws for an index or length past the end: starting at or beyond the end
            // gives an empty array, and length is clipped. Example: 5 bytes, index 3, length 10
            // gives 2 bytes.
            if (data.Length <= index)
                return new byte[0];

            length = Math.Min(length, data.Length - index);

            byte[] result = new byte[length];

            Array.Copy(data, index, result, 0, length);
            return result;
        }

        /// <summary>
        /// // Composes a byte single string from a
        /// </summary>
        /// <param name="ba">byter array from which to compose a byte string</param>
        /// <returns></returns>
        public static string ByteArrayToHexString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                // Each byte is followed by a space, so {0x0a, 0xff} gives "0a ff " with a trailing
                // space.
                hex.AppendFormat("{0:x2} ", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Test if the character is a hex character.
        /// </summary>
        /// <param name="hexChar">Character to examine</param>
        /// <param name="hexVal">Value of character, if character is a hex character.</param>
        /// <returns>true if a hex character.</returns>
        private static bool IsHex(int hexChar, out int hexVal)
        {
            if (hexChar >= '0' && hexChar <= '9')
            {
                hexVal = hexChar - '0';
                return true;
            }

            if (hexChar >= 'a' && hexChar <= 'f')
            {
                hexVal = hexChar - 'a' + 10;
                return true;
            }

            if (hexChar >= 'A' && hexChar <= 'F')
            {
                hexVal = hexChar - 'A' + 10;
                return true;
            }

            hexVal = 0;
            return false;
        }

        /// <summary>
        /// Convert a string of hex encoded bytes to a byte array.
        /// Characters that are not hex digits are ignored, which means that the
        /// string can also have 0x, or separators. Which means that it will work
        /// equally well for a string formatted as a GUID as it will for one that isn't.
        /// 
        /// For example, "{0df63564-d968-4c4f-812f-6d86c8e2b3aa}" is a perfectly valid
        /// string to pass to this function.
        /// </summary>
        /// <param name="guidStr">String of hex encoded bytes (aka GUID)</param>
        /// <returns></returns>
        public static byte[] GuidStrToBytes(string guidStr)
        {
            if (guidStr == null)
                return null;
            List<byte> guidList = new List<byte>();
            int nibble = 0;
            int val = 0;

            // Walks from the last character backwards, so the last hex pair becomes byte 0.
            // Example: "12-34" gives {0x34, 0x12}, the little-endian order BLE uses for UUIDs.
            for (int hexCharPos = guidStr.Length - 1; hexCharPos >= 0; hexCharPos--)
            {
                if (IsHex(guidStr[hexCharPos], out int hexval))
                {
                    if (nibble != 0) //second nibble
                    {
                        // The digit nearer the start of the string is the high nibble.
                        val += (hexval << 4);
                        guidList.Add((byte)val);
                        nibble = 0;
                    }
                    else //first nibble
                    {
                        val = hexval;
                        nibble = 1;
                    }
                }
            }
            // An odd count of hex digits returns null; a string with no hex digits returns an
            // empty array.
            if (nibble == 0)
            {
                return guidList.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Convert an array of bytes to hex string (reversed)
        /// </summary>
        /// <param name="bytes">the given puid as a array of bytes</param>
        /// <returns>hex string in GUID form</returns>
        public static string BytesToGuidStringReverse(byte[] bytes)
        {
            // Inverse of GuidStrToBytes. The bytes are reversed and a dash follows the 4th, 6th,
            // 8th and 10th byte, giving the 8-4-4-4-12 layout for 16 bytes. The 2-byte UUID {0x02,
            // 0x29} becomes "2902" with no dash.
            StringBuilder sb = new StringBuilder();
            int i = 0;
            List<int> dashIndex = new List<int>() { 4, 6, 8, 10 };
            foreach (byte b in bytes.Reverse())
            {
                sb.AppendFormat("{0:x2}", b);
                i++;
                if (dashIndex.Contains(i))
                {
                    sb.AppendFormat("-");
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Guid.ToString() gives the dashed 32-digit form, so this returns 16 bytes in reverse
        /// digit order, and BytesToGuid(GuidToBytes(g)) gives g back.
        /// </summary>
        public static byte[] GuidToBytes(Guid guid)
        {
            string sguid = guid.ToString();
            return GuidStrToBytes(sguid);
        }

      
        /// <summary>
        /// False for anything Guid cannot parse, which includes every 16-bit UUID; newGuid is then
        /// default.
        /// </summary>
        public static bool BytesToGuid(byte[] bytes, out Guid newGuid)
        {
            string sguid = BytesToGuidStringReverse(bytes);
            try
            {
                newGuid = new Guid(sguid);
                return true;
            }
            catch
            {
                newGuid = default(Guid);
                return false;
            }
        }


        #endregion
        public BleDriver(string comPort)
        {
            this.m_comPort = comPort;
            m_serialApi = new SerialPort(m_comPort);
            m_commQueue = new BlockingCollection<CommMessage>();
            m_returnQueue = new BlockingCollection<CommMessage>();
            m_scanQueue = new BlockingCollection<CommMessage>();
            cts = new CancellationTokenSource();
            // The comm thread starts here, but only CommScan opens the serial port, so a scan must
            // be the first command.
            commThread = new Thread(() => { CommLoop(cts.Token); });
            commThread.IsBackground = true;
            commThread.Start();
        }


        #region private functions -- not externally visible
        private void SetState(ushort newState)
        {
            if (newState == m_appState) return;
            m_appState = newState;
        }

        private void ReturnQueueMessage(
        BlockingCollection<CommMessage> queue,  // to which message queue
        EBleDriverCommMessage messageId, // type of message
        List<Object> data)// the message's associated data
        {
            CommMessage message = new CommMessage { id = (int)messageId, data = data };
            queue.Add(message);
        }

        private void ReturnMessage(
            EBleDriverCommMessage messageId, // type of message
            List<Object> data)// the message's associated data
        {
            ReturnQueueMessage(m_returnQueue, messageId, data);
        }

        private void ReturnMessageBool(
            EBleDriverCommMessage messageId, // type of message
            bool data)// the message's associated data
        {
            List<Object> dataList = new List<object>();
            dataList.Add(data);
            ReturnMessage(messageId, dataList);
        }
    



        /// <summary>
        /// Runs on a SerialPort worker thread, so every BGLib event handler below runs there too.
        /// Bytes go to Parse one at a time because a BGAPI packet can be split across receive
        /// events.
        /// </summary>
        private void DataReceivedHandler(
             object sender,
             SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            byte[] recvBuffer;
            try
            {
                int bytesToRead = sp.BytesToRead;
                recvBuffer = new byte[bytesToRead];
                sp.Read(recvBuffer, 0, bytesToRead);
            }
            catch (InvalidOperationException)
            {
                // The comm loop closes the port right after the disconnect commands, so their
                // answers may come to a closed port (ObjectDisposedException is one of these).
                return;
            }

            switch (m_appState)
            {
                default:
                    for (int i = 0; i < recvBuffer.Length; i++)
                    {
                        m_bglib.Parse(recvBuffer[i]);
                    }
                    break;
            }
        }
  
        public void GAPScanResponseEvent(object sender, Bluegiga.BLE.Events.GAP.ScanResponseEventArgs e)
        {
            // Responses that arrive after the scan has ended are ignored.
            if (m_appState != STATE_SCANNING) return;

            // Dictionary with key = type, value = data, items:
            Dictionary<byte, byte[]> d = new Dictionary<byte, byte[]>();
            var bytesLeft = e.data.Length;
            var i = 0;


            // Advertising data is a run of [length][type][value] fields, where length counts type
            // plus value. Example: {0x03, 0x09, 0x41, 0x42} is one 4-byte field of type 9 with
            // value {0x41, 0x42}. A zero length or a field running past the end stops parsing, and
            // a trailing one or two bytes are ignored.
            while (bytesLeft > 2)
            {
                var fieldLen = e.data[i] + 1;
                if (fieldLen < 2 || fieldLen > bytesLeft)
                {
                    break;
                }
                // A repeated type keeps the later value.
                d[e.data[i + 1]] = (SubArray(e.data, i + 2, fieldLen - 2));
                i = i + fieldLen;
                bytesLeft = bytesLeft - fieldLen;

            }
            // Type 9 is the Complete Local Name.
            if (d.ContainsKey(9))
            {
                var name = System.Text.Encoding.UTF8.GetString(d[9]);
                // The name check also keeps a device that repeats its name from being added twice,
                // which Dictionary.Add would reject with an exception.
                if (!m_dKnownNames.ContainsKey(name))
                {
                    m_dKnownDevices.Add(e.sender, e);
                    m_dKnownNames.Add(name, e);
                    m_deviceNames.Add(e.sender, name);
                }
            }


            // Each filter key must be present, and its value must start with the filter bytes.
            foreach (byte key in m_scanFilter.Keys)
            {
                if (d.ContainsKey(key) && BleDriver.FrontMatch(d[key], m_scanFilter[key]))
                {

                    if (!m_deviceApprovals.ContainsKey(e.sender))
                    {
                        m_deviceApprovals[e.sender] = new HashSet<byte>();
                    }
                    m_deviceApprovals[e.sender].Add(key);

                    if (!m_deviceValues.ContainsKey(e.sender))
                    {
                        m_deviceValues[e.sender] = new Dictionary<byte, byte[]>();
                    }
                    m_deviceValues[e.sender][key] = d[key];
                }
            }

            // A device is reported only once. It needs a recorded name unless this is an observer
            // scan, and it must have matched every filter key. With an empty filter no approval
            // entry is ever created, so nothing is reported.
            if ((m_deviceNames.ContainsKey(e.sender) || m_bleObserverScan) && !m_approvedDevices.Contains(e.sender) && m_deviceApprovals.ContainsKey(e.sender) && m_deviceApprovals[e.sender].Count == m_scanFilter.Count)
            {
                m_approvedDevices.Add(e.sender);
                // m_deviceValues has an entry here because it is created alongside the approval
                // entry.
                if (m_deviceNames.ContainsKey(e.sender))
                    ReturnQueueMessage(m_scanQueue, EBleDriverCommMessage.SCAN_RESULT, new List<Object> { e.sender, m_deviceNames[e.sender], m_deviceValues[e.sender] });
                else
                    ReturnQueueMessage(m_scanQueue, EBleDriverCommMessage.SCAN_RESULT, new List<Object> { e.sender, null, m_deviceValues[e.sender] });
            }

            // Limits are checked here when a scan response arrives (elapsed time truncated to whole
            // seconds); with none, ScanForDevices stops waiting at the time limit.
            int scantime = (int)m_scanStartTime.Elapsed.TotalSeconds;
            bool timedOut = scantime >= m_maxScanTime;
            bool reachedMax = m_approvedDevices.Count >= m_maxScannedDevices;

            if (timedOut) Console.WriteLine("Stopping scanning - timeout={0} (>={1})", scantime, m_maxScanTime);
            if (reachedMax) Console.WriteLine("Stopping scanning because max devices={0} (>={1})", m_approvedDevices.Count, m_maxScannedDevices);

            if (timedOut || reachedMax)
            {
                // Leaving STATE_SCANNING stops this handler, and SCAN_COMPLETE releases the
                // ScanForDevices caller.
                SetState(STATE_CONNECTING);
                ReturnQueueMessage(m_scanQueue, EBleDriverCommMessage.SCAN_COMPLETE, null);
            }
        }

        public void ConnectionStatusEvent(object sender, Bluegiga.BLE.Events.Connection.StatusEventArgs e)
        {
            if ((e.flags & (1 | 4)) == (1 | 4)) //veriy the "connected" bit and the "connection_completed" bits are set 
                                                //(0x05 means it's connected and connection procedure is completed).
            {
                connection_handle = e.connection;
                // Find all info on a device when a new connection event comes
                // find all service handles
                byte[] bgapi_msg;
                // Reads type 0x2800 (primary service, bytes little-endian) over the whole handle
                // range 0x0001-0xFFFF. Each service arrives as a group-found event, and the
                // procedure-completed event advances discovery.
                bgapi_msg = m_bglib.BLECommandATTClientReadByGroupType(e.connection, 0x01, 0xffff, new byte[] { 0x00, 0x28 });
                m_bglib.SendCommand(m_serialApi, bgapi_msg);
                m_currentlyConnected = e;
                SetState(STATE_FINDING_SERVICES);
            }

        }

        public void ATTClientGroupFoundEvent(object sender, Bluegiga.BLE.Events.ATTClient.GroupFoundEventArgs e)
        {

            // Keeps the highest end handle so attribute discovery covers every service.
            att_handlesearch_end = Math.Max(att_handlesearch_end, e.end);
        }

        public void ATTClientFindInformationFoundEvent(object sender, Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventArgs e)
        {
            // The key is built the same way as Guid.ToString(), so the Comm* lookups find 128-bit
            // characteristics by attribUuid.ToString().
            m_dKnownAttribs[BytesToGuidStringReverse(e.uuid)] = e.chrhandle;
            Guid guid;
            BytesToGuid(e.uuid, out guid);
            m_dKnownHandles[e.chrhandle] = guid;
            // Only 128-bit UUIDs convert, and each becomes the current characteristic. A following
            // 0x2902 descriptor (Client Characteristic Configuration) is credited to it, which
            // relies on attributes arriving in ascending handle order.
            if (BytesToGuid(e.uuid, out guid))
            {
                m_MostRecentlyFoundGuid = guid;
            }
            else
            {
                if (e.uuid.SequenceEqual(new byte[] { 0x02, 0x29 }))
                {
                    //Client Characteristic Configuration
                    m_dKnownClientCharacteristicConfigurationHandle[m_MostRecentlyFoundGuid] = e.chrhandle;
                }
            }
        }

        public void ATTClientProcedureCompletedEvent(object sender, Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventArgs e)
        {
            // Once idle, completions answer writes. The handle is matched against the pending
            // characteristic write first, then the pending descriptor write, and result 0 means
            // success.
            if (m_appState == STATE_IDLE)
            {
                if (m_pendingWriteAck && m_pendingWriteAckHandle == e.chrhandle)
                {
                    m_pendingWriteAck = false;
                    ReturnMessageBool(EBleDriverCommMessage.WRITE_ATTRIBUTE_COMPLETE, (e.result == 0));
                }
                else if (m_pendingAttWriteAck && m_pendingAttWriteAckHandle == e.chrhandle)
                {
                    m_pendingAttWriteAck = false;
                    ReturnMessageBool(EBleDriverCommMessage.SUBSCRIBE_COMPLETE, (e.result == 0));
                }
                else if (m_pendingReadAck && m_pendingReadAckHandle == e.chrhandle)
                {
                    // A read ends here only when it failed; a value read arrives as an attribute
                    // value of type 0.
                    m_pendingReadAck = false;
                    ReturnMessage(EBleDriverCommMessage.READ_ATTRIBUTE_COMPLETE, new List<Object> { null });
                }
            }
            else
            {
                byte[] bgapi_msg;
                // Discovery runs as a chain. Each completed procedure advances one state and
                // starts the next query, ending in STATE_IDLE with CONNECT_COMPLETE, which
                // releases Open.
                if (m_appState == STATE_FINDING_SERVICES)
                {
                    // find all attributes (types) in the handles found in the previous step
                    if (att_handlesearch_end > 0)
                    {
                        bgapi_msg = m_bglib.BLECommandATTClientFindInformation(e.connection, att_handlesearch_start, att_handlesearch_end);
                        m_bglib.SendCommand(m_serialApi, bgapi_msg);
                        SetState(STATE_FINDING_ATTRIBUTES);
                    }
                }
                else if (m_appState == STATE_FINDING_ATTRIBUTES)
                {
                    // find GUIDs (0x28) of detected characteristics
                    SetState(STATE_FINDING_TYPES1);
                    // 0x2803 is the characteristic declaration type.
                    bgapi_msg = m_bglib.BLECommandATTClientReadByType(e.connection, 0x1c, 0x26, new byte[] { 0x03, 0x28 });
                    m_bglib.SendCommand(m_serialApi, bgapi_msg);
                }
                else if (m_appState == STATE_FINDING_TYPES1)
                {
                    SetState(STATE_FINDING_TYPES2);
                    // 0x2902 is the Client Characteristic Configuration descriptor type.
                    bgapi_msg = m_bglib.BLECommandATTClientReadByType(e.connection, 0x1c, 0x26, new byte[] { 0x02, 0x29 });
                    m_bglib.SendCommand(m_serialApi, bgapi_msg);
                }
                else if (m_appState == STATE_FINDING_TYPES2)
                {
                    SetState(STATE_IDLE);

                    // Devices are now connected so generate a message on the return queue.
                    ReturnMessageBool(EBleDriverCommMessage.CONNECT_COMPLETE, true);
                }
            }

        }

        public void ATTClientReadByGroupTypeEventHandler(object sender, Bluegiga.BLE.Responses.ATTClient.ReadByGroupTypeEventArgs e)
        {
        }

        public void DisconnectedEventHandler(object sender, Bluegiga.BLE.Events.Connection.DisconnectedEventArgs e)
        {
        }

        public void AttributeValueEventHandler(object sender, AttributeValueEventArgs e)
        {
            // No difference in processing a notification or an indication.  The type is really
            // only used when completing a subscription to differentiate between what the device
            // is asking us to do (indicates require a response, notifications do not)
            // All we need to do now is signal a separate process that a change has been observed.
            //Map attribute handle to a characteristic guid from the list of "known" handles
            if (m_dKnownHandles.ContainsKey(e.atthandle))
            {
                var args = new BleInputEventArgs(m_dKnownHandles[e.atthandle], e.value);
                // Type 2 is an indication, type 1 a notification and type 0 the value of a read;
                // other types and unknown handles raise nothing. Handlers run on the serial
                // receive thread.
                if (e.type == 2)
                    Indication?.Invoke(this, args);
                else if (e.type == 1) Notification?.Invoke(this, args);
                else if (e.type == 0 && m_pendingReadAck && m_pendingReadAckHandle == e.atthandle)
                {
                    m_pendingReadAck = false;
                    ReturnMessage(EBleDriverCommMessage.READ_ATTRIBUTE_COMPLETE, new List<Object> { e.value });
                }
            }
        }

        public void AttributeWriteEventHandler(object sender, AttributeWriteEventArgs e)
        {

        }

        #endregion

        private void StartScanning(bool bleObserverScan)
        {
            // BGAPI scan interval and window are in 0.625 ms units, so 200 gives 125 ms each. The
            // last argument 1 selects active scanning, which requests scan responses.
            byte[] bgapi_msg = m_bglib.BLECommandGAPSetScanParameters(200, 200, 1);
            m_bglib.SendCommand(m_serialApi, bgapi_msg);
            if (bleObserverScan)
            {
                // Discover mode 2 is observation, which reports every advertiser; mode 1 is
                // generic discovery.
                bgapi_msg = m_bglib.BLECommandGAPDiscover(2);
                m_bleObserverScan = bleObserverScan;
            }
            else
                bgapi_msg = m_bglib.BLECommandGAPDiscover(1);

            SetState(STATE_SCANNING);
            // The stopwatch starts before the discover command goes out, so the time limit counts
            // from the start request.
            m_scanStartTime.Restart();
            m_bglib.SendCommand(m_serialApi, bgapi_msg);
        }


        // Connection sequence

        private void CommScan(Dictionary<byte, byte[]> deviceFilter, int maxDevices, int maxSeconds, bool bleObserverScan)
        {
            // The filter dictionary is stored, not copied, so changing it during a scan changes
            // the matching.
            m_maxScannedDevices = maxDevices;
            m_maxScanTime = maxSeconds;
            m_scanFilter = deviceFilter;

            // Port settings must be in place before Open. Flow control uses RTS/CTS.
            m_serialApi.Handshake = Handshake.RequestToSend;
            m_serialApi.BaudRate = 115200;
            m_serialApi.DataBits = 8;
            m_serialApi.StopBits = StopBits.One;
            m_serialApi.Parity = Parity.None;

            // A later scan on this driver finds the port open and the handlers attached.
            if (!m_serialApi.IsOpen)
            {
                // The handler is attached before Open so it is ready for the first received byte.
                m_serialApi.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
                m_serialApi.Open();

                m_bglib.BLEEventGAPScanResponse += new Bluegiga.BLE.Events.GAP.ScanResponseEventHandler(GAPScanResponseEvent);
                m_bglib.BLEEventConnectionStatus += new Bluegiga.BLE.Events.Connection.StatusEventHandler(ConnectionStatusEvent);
                m_bglib.BLEEventATTClientGroupFound += new Bluegiga.BLE.Events.ATTClient.GroupFoundEventHandler(ATTClientGroupFoundEvent);
                m_bglib.BLEEventATTClientFindInformationFound += new Bluegiga.BLE.Events.ATTClient.FindInformationFoundEventHandler(ATTClientFindInformationFoundEvent);
                m_bglib.BLEEventATTClientProcedureCompleted += new Bluegiga.BLE.Events.ATTClient.ProcedureCompletedEventHandler(ATTClientProcedureCompletedEvent);
                m_bglib.BLEEventATTClientAttributeValue += new Bluegiga.BLE.Events.ATTClient.AttributeValueEventHandler(AttributeValueEventHandler);
                m_bglib.BLEResponseATTClientReadByGroupType += new Bluegiga.BLE.Responses.ATTClient.ReadByGroupTypeEventHandler(ATTClientReadByGroupTypeEventHandler);
                m_bglib.BLEEventConnectionDisconnected += new Bluegiga.BLE.Events.Connection.DisconnectedEventHandler(DisconnectedEventHandler);
                m_bglib.BLEResponseATTClientAttributeWrite += new Bluegiga.BLE.Responses.ATTClient.AttributeWriteEventHandler(AttributeWriteEventHandler);
            }
            // Returns as soon as the discover command is sent; results arrive through
            // GAPScanResponseEvent.
            StartScanning(bleObserverScan);
        }

        private bool CommConnect(byte[] deviceAddr)
        {

            byte[] bgapi_msg;

            // Attempt to connect to device
            // attempt connection using that address with our current "app" settings
            bgapi_msg = m_bglib.BLECommandGAPConnectDirect(deviceAddr, 0x0, 0x20, 0x30, 0x100, 0);
            m_bglib.SendCommand(m_serialApi, bgapi_msg);
            return true;
        }

        private bool CommWriteAttribute(Guid attribUuid, byte[] data)
        {
            // This only applies when in the IDLE state (so connection should be in place)
            if (m_appState != STATE_IDLE) return false;
            // Returning false makes CommLoop post a failed WRITE_ATTRIBUTE_COMPLETE, so the
            // blocked WriteAttribute caller is still released.
            string sguid = attribUuid.ToString();
            if (!m_dKnownAttribs.ContainsKey(sguid)) return false;
            // Characteristic is known, fetch the handle.  Currently CommWriteAttribute does
            // not provide a callback to signal completion of the write.  This would have to
            // be either a return parameter of this function or an event. This "hack."
            // to assume the entire interface will set the ack handle and ack pending values
            // and all that needs to happen in the Protocol Proceedure Completed
            // event is to check the response handle with the pending handle and send the
            // acknowledgment message back
            ushort handle = m_dKnownAttribs[sguid];
            byte[] bgapi_msg = m_bglib.BLECommandATTClientAttributeWrite(0, handle, data);
            // The pending flag and handle are set before the command is sent, because the
            // completion event arrives on the serial thread and may come at once.
            m_pendingWriteAck = true;
            m_pendingWriteAckHandle = handle;

            m_bglib.SendCommand(m_serialApi, bgapi_msg);
            return true;
        }

        private bool CommWriteAttributeNoResponse(Guid attribUuid, byte[] data)
        {
            if (m_appState != STATE_IDLE) return false;
            string sguid = attribUuid.ToString();
            if (!m_dKnownAttribs.ContainsKey(sguid)) return false;
            // Characteristic is known, fetch the handle.
            ushort handle = m_dKnownAttribs[sguid];
            // Write without response: no completion is tracked, and a false return is not reported
            // to the caller.
            byte[] bgapi_msg = m_bglib.BLECommandATTClientWriteCommand(0, handle, data);
            m_bglib.SendCommand(m_serialApi, bgapi_msg);
            return true;
        }

        private bool CommReadAttribute(Guid attribUuid)
        {
            if (m_appState != STATE_IDLE) return false;
            string sguid = attribUuid.ToString();
            if (!m_dKnownAttribs.ContainsKey(sguid)) return false;
            // Characteristic is known, fetch the handle.
            ushort handle = m_dKnownAttribs[sguid];
            byte[] bgapi_msg = m_bglib.BLECommandATTClientReadByHandle(0, handle);
            // Set before sending, as in CommWriteAttribute.
            m_pendingReadAck = true;
            m_pendingReadAckHandle = handle;
            m_bglib.SendCommand(m_serialApi, bgapi_msg);
            return true;
        }

        private bool CommSubscribe(Guid attribUuid, bool confirm)
        {
            if (m_appState != STATE_IDLE) return false;
            string sguid = attribUuid.ToString();
            if (!m_dKnownAttribs.ContainsKey(sguid)) return false;
            // Subscribing needs the descriptor handle found for this characteristic during
            // discovery.
            if (!m_dKnownClientCharacteristicConfigurationHandle.ContainsKey(attribUuid)) return false;
            ushort handle = m_dKnownClientCharacteristicConfigurationHandle[attribUuid];
            byte[] attwritebuf;
            // The descriptor value is little-endian: 0x0002 enables indications, 0x0001
            // notifications.
            if (confirm)
            {
                attwritebuf = new byte[2] { 0x02, 0x00 };
            }
            else
            {
                attwritebuf = new byte[2] { 0x01, 0x00 };
            }
            byte[] bgapi_msg = m_bglib.BLECommandATTClientAttributeWrite(0, handle, attwritebuf);
            // Set before sending, as in CommWriteAttribute; ATTClientProcedureCompletedEvent
            // matches the completion by this handle.
            m_pendingAttWriteAck = true;
            m_pendingAttWriteAckHandle = handle;
            m_bglib.SendCommand(m_serialApi, bgapi_msg);
            return true;

        }
        private bool CommClose()
        {

            // Close the previous connection (currently assuing only one device will
            // be connected at a time -- not true for Dex -- but implement in phases).
            // b/c closing a device that has not been opened will result in an error,
            // state will determine how (or whether) to close the connection.
            byte[] bgapi_msg;

            // Disconnects, ends any running GAP procedure such as a scan, then sets the radio
            // non-discoverable and non-connectable.
            bgapi_msg = m_bglib.BLECommandConnectionDisconnect(0);
            m_bglib.SendCommand(m_serialApi, bgapi_msg);
            bgapi_msg = m_bglib.BLECommandGAPEndProcedure();
            m_bglib.SendCommand(m_serialApi, bgapi_msg);
            bgapi_msg = m_bglib.BLECommandGAPSetMode(0, 0);
            m_bglib.SendCommand(m_serialApi, bgapi_msg);

            SetState(STATE_STANDBY);
            return true;
        }

        public void CommLoop(CancellationToken token)
        {
            try
            {
                // Single consumer: commands run one at a time, in queue order.
                while (!token.IsCancellationRequested)
                {
                    CommMessage commMessage;
                    try
                    {
                        // Take with the token wakes when CancelCommThread cancels, which ends the
                        // loop.
                        commMessage = m_commQueue.Take(token);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }

                    if (commMessage.id == (int)EBleDriverCommMessage.START_SCAN)
                    {
                        // The data order matches the list built in ScanForDevices.
                        CommScan((Dictionary<byte, byte[]>)commMessage.data[0], (int)commMessage.data[1], (int)commMessage.data[2], (bool)commMessage.data[3]);
                    }
                    else if (commMessage.id == (int)EBleDriverCommMessage.START_CONNECT)
                    {
                        // Connecting during a scan ends the scan and releases a caller blocked in
                        // ScanForDevices.
                        if (m_appState == STATE_SCANNING)
                        {
                            SetState(STATE_CONNECTING);
                            ReturnQueueMessage(m_scanQueue, EBleDriverCommMessage.SCAN_COMPLETE, null);
                        }

                        if (!CommConnect((byte[])commMessage.data[0]))
                        {
                            ReturnMessageBool(EBleDriverCommMessage.CONNECT_COMPLETE, false);
                        }


                    }

                    else if (commMessage.id == (int)EBleDriverCommMessage.WRITE_ATTRIBUTE)
                    {
                        if (!CommWriteAttribute(attribUuid: (Guid)commMessage.data[0], data: (byte[])commMessage.data[1]))
                        {
                            ReturnMessageBool(EBleDriverCommMessage.WRITE_ATTRIBUTE_COMPLETE, false);
                        }
                    }
                    else if (commMessage.id == (int)EBleDriverCommMessage.WRITE_ATTRIBUTE_NORESPONSE)
                    {
                        CommWriteAttributeNoResponse(attribUuid: (Guid)commMessage.data[0], data: (byte[])commMessage.data[1]);
                    }
                    else if (commMessage.id == (int)EBleDriverCommMessage.READ_ATTRIBUTE)
                    {
                        if (!CommReadAttribute(attribUuid: (Guid)commMessage.data[0]))
                        {
                            ReturnMessage(EBleDriverCommMessage.READ_ATTRIBUTE_COMPLETE, new List<Object> { null });
                        }
                    }
                    else if (commMessage.id == (int)EBleDriverCommMessage.SUBSCRIBE)
                    {
                        if (!CommSubscribe((Guid)commMessage.data[0], (bool)commMessage.data[1]))
                        {
                            ReturnMessageBool(EBleDriverCommMessage.SUBSCRIBE_COMPLETE, false);
                        }
                    }

                    else if (commMessage.id == (int)EBleDriverCommMessage.CLOSE)
                    {
                        ReturnMessageBool(EBleDriverCommMessage.CLOSE_COMPLETE, CommClose());
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the loop, and commands queued later are never taken; their
                // callers are released below.
                Console.Error.WriteLine("Commloop exception: {0}", e.Message);
            }

            // On exit the link is closed before the port. Errors from CommClose are ignored so the
            // port still closes.
            if (m_serialApi.IsOpen)
            {
                if (m_appState != STATE_IDLE && m_appState != STATE_STANDBY)
                {
                    try { CommClose(); }
                    catch (Exception) { }
                }
                m_serialApi.Close();
            }

            // With the loop gone no answer comes: callers waiting on the queues, or calling later,
            // are released with a failure.
            m_scanQueue.CompleteAdding();
            m_returnQueue.CompleteAdding();
        }

        protected void CancelCommThread()
        {
            // Join waits until the loop has closed the serial port.
            cts.Cancel();
            commThread.Join();
        }

        /// <summary>
        /// Blocks until SCAN_COMPLETE or the time limit. ScanResult is raised on this caller's
        /// thread, not on the serial thread.
        /// </summary>
        public void ScanForDevices(Dictionary<byte, byte[]> deviceFilter, int maxDevices, int maxSeconds, bool bleObserver)
        {
            CommMessage msg = new CommMessage
            {
                id = (int)EBleDriverCommMessage.START_SCAN,
                data = new List<Object> { deviceFilter, maxDevices, maxSeconds, bleObserver },
            };
            m_commQueue.Add(msg);
            DateTime end = DateTime.Now.AddSeconds(maxSeconds);
            for (; ; )
            {
                if (!m_scanQueue.TryTake(out msg, (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds)))
                    break;
                if (msg.id == (int)EBleDriverCommMessage.SCAN_RESULT)
                    ScanResult?.Invoke(this, (byte[])msg.data[0], (string)msg.data[1], (Dictionary<byte, byte[]>)msg.data[2]);

                if (msg.id == (int)EBleDriverCommMessage.SCAN_COMPLETE)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Blocks until connection and full discovery finish; other return-queue messages are
        /// dropped while waiting. A device out of range never answers, so after
        /// CONNECT_TIMEOUT_MS the attempt is ended and false returned.
        /// </summary>
        public bool Open(byte[] bleAddress)
        {
            CommMessage msg = new CommMessage
            {
                id = (int)EBleDriverCommMessage.START_CONNECT,
                data = new List<Object> { bleAddress },
            };
            m_commQueue.Add(msg);
            DateTime end = DateTime.Now.AddMilliseconds(CONNECT_TIMEOUT_MS);
            for (; ; )
            {
                if (!m_returnQueue.TryTake(out msg, (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds)))
                {
                    Close();
                    return false;
                }
                if (msg.id == (int)EBleDriverCommMessage.CONNECT_COMPLETE)
                {
                    break;
                }
            }
            return (bool)msg.data[0];
        }

        public bool WriteAttribute(Guid uuid, byte[] data)
        {
            CommMessage msg = new CommMessage
            {
                id = (int)EBleDriverCommMessage.WRITE_ATTRIBUTE,
                data = new List<Object> { uuid, data },
            };
            m_commQueue.Add(msg);
            for (; ; )
            {
                if (!m_returnQueue.TryTake(out msg, Timeout.Infinite))
                {
                    return false;
                }
                // Other messages on the return queue are logged and discarded while waiting.
                if (msg.id == (int)EBleDriverCommMessage.WRITE_ATTRIBUTE_COMPLETE)
                {
                    break;
                }
                else
                {
                    System.Console.WriteLine("BleDriver.WriteAttribute waiting for message WRITE_ATTRIBUTE_COMPLETE -> got {0}", Enum.GetName(typeof(EBleDriverCommMessage), msg.id));
                }
            }
            return (bool)msg.data[0];
        }

        /// <summary>
        /// Queues the write and returns at once without waiting for it.
        /// </summary>
        public bool WriteAttributeWithoutResponse(Guid uuid, byte[] data)
        {
            CommMessage msg = new CommMessage
            {
                id = (int)EBleDriverCommMessage.WRITE_ATTRIBUTE_NORESPONSE,
                data = new List<Object> { uuid, data },
            };
            m_commQueue.Add(msg);
            return true;
        }

        public bool ReadAttribute(Guid uuid, out byte[] data)
        {
            CommMessage msg = new CommMessage
            {
                id = (int)EBleDriverCommMessage.READ_ATTRIBUTE,
                data = new List<Object> { uuid },
            };
            m_commQueue.Add(msg);
            data = null;
            do
            {
                if (!m_returnQueue.TryTake(out msg, Timeout.Infinite))
                {
                    return false;
                }
            }
            while (msg.id != (int)EBleDriverCommMessage.READ_ATTRIBUTE_COMPLETE);
            data = (byte[])msg.data[0];
            return data != null;
        }

        /// <summary>
        /// Blocks until SUBSCRIBE_COMPLETE.
        /// </summary>
        public bool AttributeSubscribeNotify(Guid uuid, bool confirm)
        {
            CommMessage msg = new CommMessage
            {
                id = (int)EBleDriverCommMessage.SUBSCRIBE,
                data = new List<Object> { uuid, confirm },
            };
            m_commQueue.Add(msg);
            for (; ; )
            {
                if (!m_returnQueue.TryTake(out msg, Timeout.Infinite))
                {
                    return false;
                }
                if (msg.id == (int)EBleDriverCommMessage.SUBSCRIBE_COMPLETE)
                {
                    break;
                }
            }
            return (bool)msg.data[0];
        }

        /// <summary>
        /// Blocks until the comm thread has sent the disconnect sequence.
        /// </summary>
        public bool Close()
        {
            CommMessage msg = new CommMessage
            {
                id = (int)EBleDriverCommMessage.CLOSE,
                data = null
            };
            m_commQueue.Add(msg);
            for (; ; )
            {
                if (!m_returnQueue.TryTake(out msg, Timeout.Infinite))
                {
                    return false;
                }
                if (msg.id == (int)EBleDriverCommMessage.CLOSE_COMPLETE)
                {
                    break;
                }
            }
            return true;
        }


        /// <summary>
        /// id holds an EBleDriverCommMessage value, and the layout of data depends on id.
        /// </summary>
        public class CommMessage
        {
            public int id;
            public List<Object> data;
        }

        private enum EBleDriverCommMessage
        {
            START_SCAN,
            SCAN_RESULT,
            SCAN_COMPLETE,
            START_CONNECT,
            CONNECT_COMPLETE,
            WRITE_ATTRIBUTE,
            WRITE_ATTRIBUTE_COMPLETE,
            WRITE_ATTRIBUTE_NORESPONSE,
            READ_ATTRIBUTE,
            READ_ATTRIBUTE_COMPLETE,
            SUBSCRIBE,
            SUBSCRIBE_COMPLETE,
            NOTIFICATION,
            CLOSE,
            CLOSE_COMPLETE,
        }

        public delegate void IndicationHandler(object sender, BleInputEventArgs args);
        public delegate void NotificationHandler(object sender, BleInputEventArgs args);
        public delegate void ScanResultDelegate(object sender, byte[] device, string name, Dictionary<byte, byte[]> values);
        public delegate void eventCandidateFound(string name, byte[] data);

        #region Disposal
        private bool disposed = false; // To detect redundant calls


        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Close runs first so the comm thread, still alive, sends the disconnect; the
                    // thread is then cancelled and joined.
                    Close();
                    CancelCommThread();
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion

    }
}
