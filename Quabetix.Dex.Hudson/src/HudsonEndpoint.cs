/*
 * Runs one channel of a small datagram protocol over a byte transport, using a 2-byte header that
 * carries size, type, 3-bit sequence and channel. The application queues bytes with `WriteBytes`.
 * `HandleTransmit` cuts them into datagrams and passes each to `WriteFunction`. Incoming datagrams
 * go through `HandleReceive`, which dispatches protocol commands or payload; payload bytes land in
 * a receive queue that callers drain with `GetReceivedData` after `PayloadReceiveEvent` fires. A
 * connect handshake moves the state to READY and exchanges feature bits. CRC8 and the reliable
 * sliding-window mode are used only when both sides offer them. Otherwise flow is credit-based
 * through release-data indications. The owner must keep calling `HandleTransmit` and
 * `HandlePeriodic`, because acks, retransmits and sending happen only there.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Quabetix.Dex.Logger;


namespace Quabetix.Dex.Hudson
{
    public class HudsonEndpoint
    {
        /// <summary>
        /// Command sizes count the 2-byte header but not a CRC8 byte; a connect request is header,
        /// command, version, 4-byte free count and features.
        /// </summary>
        public const int CONNECT_REQUEST_SIZE = 9;
        public const int CONNECT_RESPONSE_SIZE = 9;
        public const int RELEASE_DATA_INDICATION_SIZE = 7;
        public const int ACK_INDICATION_SIZE = 6;
        public const int ERROR_INDICATION_SIZE = 4;

        /// <summary>
        /// Header byte 0 is the size of everything after the header, including any CRC8 byte. Byte
        /// 1 packs type in bit 7, sequence in bits 6 to 4 and channel in bits 3 to 0.
        /// </summary>
        public const int HUDSON_HEADER_SIZE = 2;
        public const int HUDSON_CRC8_SIZE = 1;
        /// <summary>
        /// In reliable mode each payload starts with a 16-bit little-endian window position for its
        /// first data byte.
        /// </summary>
        public const int HUDSON_RELIABLE_SIZE = 2;
        public const int HUDSON_FEATURES_SIZE = 1;
        /// <summary>
        /// Upper bound on bytes after the header in a payload datagram, including the reliable
        /// prefix and CRC8 byte.
        /// </summary>
        public const int HUDSON_MAX_PAYLOAD = 62;

        /// <summary>
        /// Feature bits exchanged in the last byte of connect request and response.
        /// </summary>
        public const byte HUDSON_FEATURES_CRC8 = 0x01;
        public const byte HUDSON_FEATURES_RELIABLE = 0x02;

        // Public enumerations
        public enum EHudsonProtocolVersion
        {
            UNKNOWN = 0,
            VERSION_1 = 1
        } // EHudsonProtocolVersion

        public enum EHudsonSlip
        {
            DISABLED = 0,
            ENABLED = 1
        } // EHudsonSlip

        public enum EHudsonError
        {
            OVERFLOW = 0,
            SEQUENCE = 1
        } // EHudsonError

        // Public datatypes
        public class HudsonHeader
        {

            /// <summary>
            /// Bytes following the header, as read from header byte 0.
            /// </summary>
            public int size;
            public EHudsonType type;
            public int seq;
            public byte channel;

        } // HudsonHeader

        // Internal enumerations
        public enum EHudsonType
        {
            PAYLOAD = 0,
            PROTOCOL = 1
        } // EHudsonType

        public enum EHudsonCommand
        {
            CONNECT_REQUEST = 0,
            CONNECT_RESPONSE = 1,
            RELEASEDATA_INDICATION = 2,
            ERROR_INDICATION = 3,
            ACK_INDICATION = 4
        } // EHudsonCommand

        public enum EHudsonAck
        {
            OK = 0,
            GAP = 1,
            DUPLICATE = 2,
            TIMER = 3
        } // EHudsonAck

        public enum EHudsonEndpointState
        {
            DISCONNECTED = 0,
            CONNECTING = 1,
            READY = 2
        }

        /// <summary>
        /// Advertised as the free amount in every connect request and response this class sends.
        /// </summary>
        private const uint HUDSON_INFINITY = 0xFFFFFFFF;

        // Internal datatypes
        private byte m_channelId;

        // Reception
        private int m_iSequence;
        /// <summary>
        /// Next sequence number expected from the peer, 0 to 7.
        /// </summary>
        private int m_iSequenceOther;

        // Free buffer management
        private uint m_iFreeOther;

        // Feature management
        private byte m_FeaturesOther;

        // Received data by Hudson and pending release 
        private uint m_iReceivedAmount;
        /// <summary>
        /// Once more than 16 KiB has been queued in credit mode, a release indication returns that
        /// amount to the peer.
        /// </summary>
        private const uint iRECEIVED_UPPER_THRESHOLD = 16 * 1024;

        // Queue from Serial object when data has been received
        private ConcurrentQueue<byte> m_receiveQueue;

        // Queue to Serial object when data is to be transmitted
        public ConcurrentQueue<byte> m_transmitConcurrentQueue;

        // Queue with sliding window (when Reliable mode)
        private SlidingWindow m_transmitQueue;

        /// <summary>
        /// Only READY lets payload through and lets `HandleTransmit` send.
        /// </summary>
        private EHudsonEndpointState m_eState;

        // Settings
        private bool m_bSlip;  // Not used here. Present for debug purpose
        private bool m_bCrc8;
        private bool m_bReliable;

        // Flow control management
        private bool m_bGapSent;
        /// <summary>
        /// Window position up to which reliable payload has been accepted; it is sent back in acks.
        /// </summary>
        private ushort m_iReliableWindowReceived;
        /// <summary>
        /// Bytes accepted since the last ack; `SendAckIndication` clears it.
        /// </summary>
        private ushort m_iReceivedSinceLastAck;

        private uint m_iCapacityOther;              // Max value for take() in SlidingWindow

        // Timer for transmitting ack
        private DateTime m_TimeLastPayload;
        /// <summary>
        /// True while an accepted reliable payload still awaits a timer ack.
        /// </summary>
        private bool m_bTimeLastPayload;

        // Timer and retry management
        private DateTime m_TransmitTime;
        /// <summary>
        /// Armed when a reliable payload is sent, disarmed when the window empties or
        /// `HandlePeriodic` acts on expiry.
        /// </summary>
        private bool m_bTransmitTimeoutEnabled;
        private uint m_iRetryTimeout;
        private uint m_iRetryMaxCount;
        /// <summary>
        /// Consecutive timeout rewinds; any ack that confirms data resets it to 0.
        /// </summary>
        private uint m_iRetries;

        private DexLogger m_log;

        /// <summary>
        /// Reports the configured SLIP flag only; nothing here frames with SLIP.
        /// </summary>
        public bool IsSlip()
        {
            return m_bSlip;
        }

        /// <summary>
        /// True only after the peer has advertised the reliable feature and this side requested it.
        /// </summary>
        public bool IsReliable()
        {
            return UseReliable();
        }

        // Public delegates
        public delegate void delegateWriteFunction(byte channelId, byte[] data);
        /// <summary>
        /// Receives every complete datagram (header, body, optional CRC8) to be written to the
        /// transport. Events here are invoked without a null check, so handlers must be attached
        /// before traffic flows.
        /// </summary>
        public event delegateWriteFunction WriteFunction;

        // For payload
        public delegate void delegatePayloadReceive(byte channelId, int bytesReceived);
        /// <summary>
        /// Raised with the number of bytes just added to the receive queue.
        /// </summary>
        public event delegatePayloadReceive PayloadReceiveEvent;

        // For connect
        public delegate void delegateConnectResponse(byte channelId);
        public event delegateConnectResponse ConnectResponseEvent;

        // For error
        public delegate void delegateError(byte channelId, HudsonCommon.EHudsonErrorCodes eError, byte[] failingDatagram);
        public event delegateError ErrorEvent;

        /// <summary>
        /// `capacity` sizes the sliding window used only in reliable mode.
        /// </summary>
        public HudsonEndpoint(uint capacity,
                              byte channelId,
                              bool bSlip,
                              bool bCrc8,
                              bool bReliable,
                              uint iRetryTimeout,
                              uint iRetryMaxCount)
        {

            this.m_log = DexLoggerFactory.GetLogger($"HudsonEndpoint[{channelId}]");

            this.m_FeaturesOther = 0;

            this.m_channelId = channelId;
            this.m_bSlip = bSlip;
            // Reliable mode always implies local CRC8 support.
            this.m_bCrc8 = bCrc8 || bReliable;
            this.m_bReliable = bReliable;

            this.m_receiveQueue = new ConcurrentQueue<byte>();
            this.m_transmitConcurrentQueue = new ConcurrentQueue<byte>();

            this.m_transmitQueue = new SlidingWindow(capacity);

            this.m_iRetryTimeout = iRetryTimeout;
            this.m_iRetryMaxCount = iRetryMaxCount;

            // Starts DISCONNECTED with cleared counters; `Connect` or a peer's connect request is
            // needed before data moves.
            Reset();

        }

        /// <summary>
        /// Clears peer features, sequences, credits, timers and ack counters, and empties the
        /// sliding window. It does not touch the byte queues; `Connect` replaces those.
        /// </summary>
        public void Reset() {
            m_log.Trace("Reset");
            this.m_FeaturesOther = 0;

            this.m_iSequenceOther = 0;
            this.m_iSequence = 0;

            this.m_eState = EHudsonEndpointState.DISCONNECTED;

            this.m_iFreeOther = 0;
            this.m_bTransmitTimeoutEnabled = false;
            this.m_bTimeLastPayload = false;

            this.m_iCapacityOther = 0;

            this.m_iReceivedAmount = 0;

            // For flow control
            this.m_iReliableWindowReceived = 0;
            this.m_iReceivedSinceLastAck = 0;
            this.m_iCapacityOther = 0;

            this.m_iRetries = 0;
            this.m_bGapSent = false;

            this.m_transmitQueue.Reset();
        }

        /// <summary>
        /// Starts a handshake from this side. Fresh queues drop any bytes left from an earlier
        /// session before the request goes out with sequence 0.
        /// </summary>
        public void Connect()
        {
            m_log.Trace("Connect");
            // First make new queues
            m_transmitConcurrentQueue = null;
            m_transmitConcurrentQueue = new ConcurrentQueue<byte>();

            m_receiveQueue = null;
            m_receiveQueue = new ConcurrentQueue<byte>();


            Reset();
            this.m_eState = EHudsonEndpointState.CONNECTING;
            // The state stays CONNECTING until a connect response with matching sequence and
            // version 1 arrives.
            SendConnectRequest(HUDSON_INFINITY);
        }

        /// <summary>
        /// Only flushes a final OK ack in reliable mode. The state and queues are left unchanged.
        /// </summary>
        public void Disconnect()
        {
            m_log.Trace("Disconnect");
            if (this.m_eState == EHudsonEndpointState.READY)
            {
                if (UseReliable())
                {
                    SendAckIndication(EHudsonAck.OK);
                }
            }
        }

        /// <summary>
        /// Queues bytes only; nothing is sent until `HandleTransmit` runs in READY.
        /// </summary>
        public void WriteBytes(byte[] data)
        {
            foreach (var item in data)
            {
                this.m_transmitConcurrentQueue.Enqueue(item);
            }
        }

        /// <summary>
        /// Accepts only the exact expected number and advances it modulo 8: after 7 comes 0. A
        /// mismatch leaves the expectation unchanged.
        /// </summary>
        private bool CheckReceiveSequence(int seq)
        {

            if (m_iSequenceOther != seq)
            {
                return false;
            }

            m_iSequenceOther = ((seq + 1) & 0x7);

            return true;
        }

        /// <summary>
        /// Checks that the header and declared body fit in the buffer and, when asked, that the
        /// last body byte matches CRC8 over everything before it. Failures raise `ErrorEvent` and
        /// return false.
        /// </summary>
        private bool VerifyDatagram(byte[] data, bool bCheckCrc8)
        {
            int size;
            EHudsonType eType;
            int seq;
            byte channel;

            // Always check length
            if (data.Length < HUDSON_HEADER_SIZE)
            {
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                return false;
            }

            // The header is read again here because callers pass the raw buffer.
            ReadHeader(out size, out eType, out seq, out channel, data);

            // Extra trailing bytes beyond size+2 are allowed; only short buffers fail.
            if (data.Length < (size + HUDSON_HEADER_SIZE))
            {
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                return false;
            }

            if (bCheckCrc8)
            {
                if (size < HUDSON_CRC8_SIZE)
                {
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_CRC8_MISSING, data);
                    return false;
                }

                // With size 5, the CRC covers bytes 0 to 5 and is compared with byte 6.
                if (Crc8.Compute(data, 0, HUDSON_HEADER_SIZE + size - HUDSON_CRC8_SIZE, 253) !=
                    data[HUDSON_HEADER_SIZE + size - HUDSON_CRC8_SIZE])
                {
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_CRC8_MISMATCH, data);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles a peer-initiated handshake. This side answers and becomes READY without sending
        /// its own request.
        /// </summary>
        private void HandleCommandConnectRequest(byte[] data, HudsonHeader header)
        {
            m_log.Trace("HandleCommandConnectRequest");
            // Accepts 8 bytes, so a request without the features byte is still valid and means no
            // features.
            if (data.Length < CONNECT_REQUEST_SIZE - 1)
            {
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                return;
            }

            // A peer starting a session always begins at sequence 0, so any other value is treated
            // as a sequence error.
            if (header.seq == 0)
            { // Sequence must be 0
                Reset();
                // Resetting the expected sequence to 0 and then checking it makes the next
                // expected peer sequence 1.
                CheckReceiveSequence(header.seq);

                // Bytes 4 to 7 hold the peer's free amount as little-endian; it also becomes the
                // cap on unconfirmed reliable data.
                m_iFreeOther = ((uint)data[4]) | (((uint)data[5]) << 8) | (((uint)data[6]) << 16) | (((uint)data[7]) << 24);

                m_iCapacityOther = m_iFreeOther;

                if (data.Length >= CONNECT_REQUEST_SIZE)
                {
                    m_FeaturesOther = data[8];
                    m_log.Debug($"Peer features {m_FeaturesOther}");
                }
                else
                {
                    m_FeaturesOther = 0;
                }

                // Sent after `Reset` zeroed `m_iSequence`, so the response carries sequence 0. The
                // state changes to READY only afterwards.
                SendConnectResponse(HUDSON_INFINITY);

                m_eState = EHudsonEndpointState.READY;

            }
            else
            {
                SendErrorIndication(EHudsonError.SEQUENCE);
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_SEQUENCE_ERROR, data);
            }
        }

        /// <summary>
        /// Completes a handshake started by `Connect`. A response in any state other than
        /// CONNECTING still consumes a sequence number but is otherwise ignored.
        /// </summary>
        private void HandleCommandConnectResponse(byte[] data, HudsonHeader header)
        {
            m_log.Trace("HandleCommandConnectResponse");
            if (data.Length < CONNECT_RESPONSE_SIZE - 1)
            {
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                return;
            }

            if (CheckReceiveSequence(header.seq))
            {
                if (m_eState == EHudsonEndpointState.CONNECTING)
                {
                    m_eState = EHudsonEndpointState.READY;

                    // Byte 3 is the protocol version; only version 1 completes the connection. On
                    // any other version the state has already become READY.
                    if (data[3] == 1)
                    {

                        m_iFreeOther = ((uint)data[4]) | (((uint)data[5]) << 8) | (((uint)data[6]) << 16) | (((uint)data[7]) << 24);

                        m_iCapacityOther = m_iFreeOther;

                        if (data.Length >= CONNECT_RESPONSE_SIZE)
                        {
                            this.m_FeaturesOther = data[8];
                        }
                        else
                        {
                            this.m_FeaturesOther = 0;
                        }

                        m_log.Debug($"Peer features {m_FeaturesOther}. Peer capacity {m_iCapacityOther}");

                        ConnectResponseEvent(m_channelId);

                    }
                    else
                    {
                        ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.RECEIVED_UNSUPPORTED_PROTOCOL, data);
                    }
                }
            }
            else
            {
                SendErrorIndication(EHudsonError.SEQUENCE);
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_SEQUENCE_ERROR, data);
            }
        }

        /// <summary>
        /// Adds credit returned by the peer, from bytes 3 to 6 little-endian, to the amount that
        /// credit-mode transmit may send.
        /// </summary>
        private void HandleCommandReleaseDataIndication(byte[] data, HudsonHeader header)
        {
            m_log.Trace("HandleCommandReleaseDataIndication");
            if (data.Length < RELEASE_DATA_INDICATION_SIZE)
            {
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                return;
            }

            if (CheckReceiveSequence(header.seq))
            {
                if (m_eState == EHudsonEndpointState.READY)
                {
                    uint iReleased =
                        (((uint)data[3])) |
                        (((uint)data[4]) << 8) |
                        (((uint)data[5]) << 16) |
                        (((uint)data[6]) << 24);

                    // Uint addition, so credit wraps on overflow. Starting from `HUDSON_INFINITY`
                    // any release wraps it.
                    m_iFreeOther += iReleased;
                }
            }
            else
            {
                SendErrorIndication(EHudsonError.SEQUENCE);
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_SEQUENCE_ERROR, data);
            }
        }

        /// <summary>
        /// Acks only matter when reliable mode is negotiated; otherwise the datagram is ignored,
        /// with no sequence check.
        /// </summary>
        private void HandleCommandAckIndication(byte[] data, HudsonHeader header)
        {
            m_log.Trace("HandleCommandAckIndication");
            if (UseReliable())
            {
                // Acks are sent with CRC8 when it is negotiated, so the checksum is verified
                // before the length check.
                if (!VerifyDatagram(data, UseCrc8()))
                {
                    return;
                }

                if (data.Length < ACK_INDICATION_SIZE)
                {
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                    return;
                }

                if (m_eState == EHudsonEndpointState.READY)
                {
                    ushort iAckWindow =
                        (ushort)(data[3] |
                        (data[4] << 8));

                    byte iAck = data[5];

                    // Bytes 3 and 4 carry the peer's accepted window position. Any newly confirmed
                    // data counts as progress and clears the retry count.
                    if (m_transmitQueue.Confirm(iAckWindow) > 0)
                    {
                        m_iRetries = 0;
                    }


                    // A GAP ack means the peer saw data ahead of its position, so unconfirmed data
                    // is resent from the start of the window.
                    if (iAck == (byte)EHudsonAck.GAP)
                    {
                        // Rewind the queue
                        m_transmitQueue.Rewind();
                    }


                    // The retransmit timer is left running while confirmed-but-incomplete data
                    // remains outstanding.
                    if (m_transmitQueue.Empty())
                    {
                        m_bTransmitTimeoutEnabled = false;
                    }

                }
                else
                {
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.NOT_READY, data);
                }
            }
        }

        /// <summary>
        /// Reports an error the peer detected. Byte 3 selects the code, and values other than
        /// OVERFLOW and SEQUENCE are consumed silently.
        /// </summary>
        private void HandleCommandErrorIndication(byte[] data, HudsonHeader header)
        {
            m_log.Trace("HandleCommandErrorIndication");
            if (data.Length < ERROR_INDICATION_SIZE)
            {
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                return;
            }

            if (CheckReceiveSequence(header.seq))
            {
                byte error = data[3];

                if ((EHudsonError)error == EHudsonError.OVERFLOW)
                {
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.RECEIVED_OVERFLOW_ERROR, data);

                }

                if ((EHudsonError)error == EHudsonError.SEQUENCE)
                {
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.RECEIVED_SEQUENCE_ERROR, data);

                }
            }
            else
            {
                SendErrorIndication(EHudsonError.SEQUENCE);
                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_SEQUENCE_ERROR, data);
            }
        }

        /// <summary>
        /// Delivers payload bytes to the receive queue. Reliable mode orders by window position;
        /// the other mode orders by header sequence and tracks credit.
        /// </summary>
        private void HandlePayload(byte[] data, HudsonHeader header) {
            m_log.Trace("HandlePayload");

            // Payload before the handshake completes is dropped without an error.
            if (m_eState != EHudsonEndpointState.READY)
            {
                return;
            }

            if (!VerifyDatagram(data, UseCrc8()))
            {
                return;
            }

            uint payload;
            // The CRC8 byte, when used, is part of the size but not of the data.
            if (UseCrc8())
            {
                payload = (uint)(header.size - HUDSON_CRC8_SIZE);
            }
            else
            {
                payload = (uint)(header.size);
            }

            if (UseReliable())
            {
                // Too short to hold the 16-bit window position.
                if (payload < HUDSON_RELIABLE_SIZE)
                {
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                    return;
                }

                payload -= HUDSON_RELIABLE_SIZE;
                uint ofs = 0;
                // Little-endian window position of the first data byte in this datagram.
                ushort win =
                    (ushort)(data[2] |
                        (data[3] << 8));

                uint taken = 0;

                // Window positions are 16-bit and compared without wraparound. Data entirely at or
                // below the received position is a duplicate and is dropped silently. Overlapping
                // data is trimmed: with win = 100, payload 10 and received position 105, ofs = 5
                // and taken = 5.
                if (((win + payload) > m_iReliableWindowReceived))
                {
                    if (win <= m_iReliableWindowReceived)
                    {
                        // With win 100, payload 10 and received position 100, nothing is trimmed:
                        // ofs 0, taken 10, and the position becomes 110.
                        taken = win + payload - m_iReliableWindowReceived;
                        ofs = (uint)(m_iReliableWindowReceived - win);

                        for (int i = 0; i < (int)taken; ++i)
                        {
                            this.m_receiveQueue.Enqueue(data[HudsonEndpoint.HUDSON_HEADER_SIZE + HudsonEndpoint.HUDSON_RELIABLE_SIZE + i + (int)ofs]);
                        }

                        this.m_iReliableWindowReceived += (ushort)taken;
                        // Both counters are 16-bit and wrap past 65535.
                        this.m_iReceivedSinceLastAck += (ushort)taken;

                        // ACKNOWLEDGE, if more than half of the other's window size or ack timeout(part of HandlePeriodic)
                        if (m_iReceivedSinceLastAck > (this.m_iCapacityOther / 2))
                        {
                            // With a peer that advertises `HUDSON_INFINITY`, half its capacity
                            // exceeds any 16-bit count, so acks then come only from the timer in
                            // `HandlePeriodic`.
                            this.SendAckIndication(EHudsonAck.OK);
                        }
                        else
                        {
                            // Need to ack and keep track of the times
                            m_TimeLastPayload = DateTime.Now;
                            m_bTimeLastPayload = true;
                        }

                        // PayloadReceive event
                        this.PayloadReceiveEvent(this.m_channelId, (int)taken);

                        // Clear gap sent
                        this.m_bGapSent = false;
                    }
                    else
                    {
                        // Only one GAP ack is sent per gap. Later out-of-order datagrams stay
                        // silent until in-order data arrives and clears the flag.
                        if (!m_bGapSent)
                        {
                            this.m_bGapSent = true;
                            // Send ACK Gap
                            this.SendAckIndication(EHudsonAck.GAP);
                        }
                    }

                }
            }
            else
            {
                // Without reliable mode, every payload datagram must carry the next 3-bit
                // sequence. A skipped or repeated one is rejected and reported to the peer.
                if (this.CheckReceiveSequence(header.seq))
                {

                    for (int i = 0; i < (int)payload; ++i)
                    {
                        this.m_receiveQueue.Enqueue(data[HudsonEndpoint.HUDSON_HEADER_SIZE + i]);
                    }

                    // Check if too much data has been received
                    this.m_iReceivedAmount += payload;

                    // For example, with 62-byte payloads, 264 datagrams make 16368 bytes, which is
                    // under the threshold. The 265th brings 16430, so 16430 is released and the
                    // count restarts at 0.
                    if (this.m_iReceivedAmount > iRECEIVED_UPPER_THRESHOLD)
                    {
                        this.SendReleaseDataIndication(this.m_iReceivedAmount);
                        this.m_iReceivedAmount = 0;
                    }

                    // PayloadReceive event
                    this.PayloadReceiveEvent(this.m_channelId, (int)payload);
                }
                else
                {
                    SendErrorIndication(EHudsonError.SEQUENCE);
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_SEQUENCE_ERROR, data);
                }
            }
        }

        /// <summary>
        /// Entry point for one complete datagram from the transport. Buffers shorter than a header
        /// are dropped silently.
        /// </summary>
        public void HandleReceive(byte[] data)
        {
            // The header channel is not compared with this endpoint's channel, so routing by
            // channel has to happen before this call.
            if (data.Length < HUDSON_HEADER_SIZE) return;

            HudsonHeader header;

            ReadHeader(out header, data);

            if (header.type == EHudsonType.PAYLOAD)
            {
                HandlePayload(data, header);
                return;

            }
            else if (header.type == EHudsonType.PROTOCOL)
            {
                // A protocol datagram needs at least the command byte at index 2. Unknown command
                // values fall through the switch and are ignored.
                if (data.Length < HUDSON_HEADER_SIZE + 1)
                {
                    ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_MALFORMED_DATAGRAM, data);
                    return;
                }

                int command = data[2];

                switch (command)
                {
                    case (int)EHudsonCommand.CONNECT_REQUEST:
                        HandleCommandConnectRequest(data, header);
                        break;

                    case (int)EHudsonCommand.CONNECT_RESPONSE:
                        HandleCommandConnectResponse(data, header);
                        break;

                    case (int)EHudsonCommand.RELEASEDATA_INDICATION:
                        HandleCommandReleaseDataIndication(data, header);
                        break;

                    case (int)EHudsonCommand.ERROR_INDICATION:
                        HandleCommandErrorIndication(data, header);
                        break;

                    case (int)EHudsonCommand.ACK_INDICATION:
                        HandleCommandAckIndication(data, header);
                        break;
                }

            }
        }

        /// <summary>
        /// Must be called regularly. It sends delayed acks and drives retransmission in reliable
        /// mode, and does nothing otherwise.
        /// </summary>
        public void HandlePeriodic()
        {
            if (m_eState == EHudsonEndpointState.READY)
            {
                if (UseReliable())
                {
                    if (m_bTimeLastPayload) // Is there a pending time?
                    {
                        // With a 500 ms retry timeout, a timer ack goes out once more than 250 ms
                        // have passed since the last accepted payload.
                        TimeSpan timeSpan = DateTime.Now - m_TimeLastPayload;

                        // We will check on half timeout since last payload
                        if (timeSpan.TotalMilliseconds > (m_iRetryTimeout / 2))
                        {
                            m_bTimeLastPayload = false;
                            // Send ACK due to timeout
                            this.SendAckIndication(EHudsonAck.TIMER);
                        }
                    }

                    if (m_bTransmitTimeoutEnabled)
                    {
                        // Measured from the most recent send, so a steady stream of new payloads
                        // keeps postponing the timeout.
                        if ((DateTime.Now - m_TransmitTime).TotalMilliseconds > m_iRetryTimeout)
                        {
                            // Transmit timeout

                            if (m_iRetries >= m_iRetryMaxCount)
                            {
                                // Give up retransmitting
                                m_bTransmitTimeoutEnabled = false;

                                // The error event carries two zero bytes because no datagram is at
                                // fault. The timer stays off until a later send re-arms it.
                                byte[] bytes = new byte[2];
                                bytes[0] = 0;
                                bytes[1] = 0;

                                ErrorEvent(m_channelId, HudsonCommon.EHudsonErrorCodes.DETECTED_RETRY_MAX_EXCEEDED, bytes);
                            }
                            else
                            {
                                // After `Rewind`, the next `HandleTransmit` sends whatever the
                                // window reports as pending and re-arms the timer.
                                m_bTransmitTimeoutEnabled = false;

                                m_transmitQueue.Rewind();
                                ++m_iRetries;
                                m_log.Debug($"Rewind due to timeout. Retries {m_iRetries}");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves queued bytes to the wire in READY. Reliable mode first copies into the sliding
        /// window and then sends within the peer's capacity. Credit mode sends directly while
        /// credit lasts.
        /// </summary>
        public void HandleTransmit()
        {
            if (m_eState == EHudsonEndpointState.READY)
            {
                if (UseReliable())
                {
                    // `Count` is taken as a snapshot; bytes enqueued during the copy wait for the
                    // next call.
                    uint outputSize = (uint)this.m_transmitConcurrentQueue.Count;
                    uint freeSlidingWindowSize = this.m_transmitQueue.GetFreeSize();

                    uint iTransferAmount = (outputSize < freeSlidingWindowSize) ? outputSize : freeSlidingWindowSize;

                    if (iTransferAmount > 0)
                    {
                        byte[] bytes = new byte[iTransferAmount];

                        for (uint i = 0; i < iTransferAmount; ++i)
                        {
                            byte data;
                            if (this.m_transmitConcurrentQueue.TryDequeue(out data))
                            {
                                bytes[i] = data;
                            }
                        }

                        this.m_transmitQueue.Append(bytes, iTransferAmount);
                    }

                    // Uint arithmetic: the amount in flight is subtracted from the peer's capacity
                    // to get how much more may be taken.
                    uint loopCap = this.m_iCapacityOther - this.m_transmitQueue.GetTakenSize();
                    uint loopBuf = this.m_transmitQueue.GetPendingSize();
                    uint loop = (loopBuf < loopCap) ? loopBuf : loopCap;
                    while (loop > 0)
                    {
                        bool bCrc8 = this.UseCrc8();
                        // Per-datagram data limit: 62 - 2 - 1 = 59 with CRC8, or 60 without. For
                        // example, 150 pending bytes go out as 59, 59 and 32.
                        uint loopTake = HUDSON_MAX_PAYLOAD -
                            ((uint)(HUDSON_RELIABLE_SIZE +
                            ((bCrc8) ? HUDSON_CRC8_SIZE : 0)));

                        uint retTake = (loop < loopTake) ? loop : loopTake;

                        // Read before `Take`, so the prefix gives the window position of this
                        // chunk's first byte, which the receiver compares with its own position.
                        ushort us_pend = this.m_transmitQueue.GetPendingCounter();

                        byte[] bytes;
                        this.m_transmitQueue.Take(out bytes, retTake);

                        byte[] temp = new byte[bytes.Length + HUDSON_RELIABLE_SIZE];

                        temp[0] = (byte)(us_pend & 0xFF);
                        temp[1] = (byte)((us_pend >> 8) & 0xFF);

                        Array.Copy(bytes, 0, temp, HUDSON_RELIABLE_SIZE, bytes.Length);

                        SendPayload(temp);

                        // Handle retry/rewind
                        this.m_bTransmitTimeoutEnabled = true;
                        // Every send restarts the timeout window for retransmission.
                        this.m_TransmitTime = DateTime.Now;

                        loop -= retTake;
                    }
                }
                else
                {
                    // Credit mode sends at most the peer's remaining credit. Leftover bytes wait
                    // for a release indication.
                    uint outputSize = (uint)this.m_transmitConcurrentQueue.Count;
                    uint iTransferAmount = (outputSize < this.m_iFreeOther) ? outputSize : this.m_iFreeOther;

                    while (iTransferAmount > 0)
                    {
                        bool bCrc8 = this.UseCrc8();

                        // 61 data bytes per datagram with CRC8 and 62 without.
                        UInt32 ui32_to_send = HUDSON_MAX_PAYLOAD - ((UInt32)((bCrc8) ? HUDSON_CRC8_SIZE : 0));
                        UInt32 ui32_current = (iTransferAmount < ui32_to_send) ? iTransferAmount : ui32_to_send;

                        {
                            byte[] bytes = new byte[ui32_current];
                            for (UInt32 t = 0; t < ui32_current; ++t)
                            {
                                byte dataByte;
                                if (this.m_transmitConcurrentQueue.TryDequeue(out dataByte))
                                {
                                    bytes[t] = dataByte;
                                }
                            }
                            SendPayload(bytes);

                            // Credit is reduced by data bytes only, not by header or CRC bytes.
                            this.m_iFreeOther -= ui32_current;
                            iTransferAmount -= ui32_current;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bytes currently queued for the application across all payloads received so far.
        /// </summary>
        public int GetReceivedDataSize()
        {
            return this.m_receiveQueue.Count;
        }

        /// <summary>
        /// Throws if fewer than `bytesToRead` bytes are queued. Bytes already dequeued before the
        /// throw are not put back.
        /// </summary>
        public byte[] GetReceivedData(int bytesToRead)
        {
            byte[] bytes = new byte[bytesToRead];
            for (int i = 0; i < bytesToRead; ++i)
            {
                byte dataByte;
                if (!this.m_receiveQueue.TryDequeue(out dataByte))
                {
                    throw new Exception("Read past end of queue");
                }
                else
                {
                    bytes[i] = dataByte;
                }
            }
            return bytes;
        }

        //************************************
        // TX 
        //************************************
        private void IncrementSequence()
        {
            // Sequence numbers are 3 bits wide, so 7 is followed by 0.
            this.m_iSequence = (byte)((this.m_iSequence + 1) & 7);
        }

        /// <summary>
        /// Advertises `free` little-endian plus this side's own CRC8 and reliable wishes. The
        /// peer's features decide what is actually used.
        /// </summary>
        private void SendConnectRequest(uint free)
        {
            // 7 bytes, because `SendHudsonDatagram` adds the 2-byte header. Control messages go
            // without CRC8, making 9 on the wire.
            byte[] message = new byte[CONNECT_REQUEST_SIZE - HUDSON_HEADER_SIZE];

            message[0] = (byte)EHudsonCommand.CONNECT_REQUEST;
            message[1] = (byte)EHudsonProtocolVersion.VERSION_1;
            message[2] = (byte)(free & 0xFF);
            message[3] = (byte)((free >> 8) & 0xFF);
            message[4] = (byte)((free >> 16) & 0xFF);
            message[5] = (byte)((free >> 24) & 0xFF);

            byte features = 0;

            if (m_bCrc8)
            {
                features = (byte)(features | HUDSON_FEATURES_CRC8);
            }

            if (m_bReliable)
            {
                features = (byte)(features | HUDSON_FEATURES_RELIABLE);
            }

            message[6] = features;

            this.SendHudsonControl(message);
        }

        /// <summary>
        /// Same layout as the connect request apart from the command byte, so the receiving side
        /// reads both the same way.
        /// </summary>
        private void SendConnectResponse(uint free)
        {
            byte[] message = new byte[CONNECT_RESPONSE_SIZE - HUDSON_HEADER_SIZE];

            message[0] = (byte)EHudsonCommand.CONNECT_RESPONSE;
            message[1] = (byte)EHudsonProtocolVersion.VERSION_1;
            message[2] = (byte)(free & 0xFF);
            message[3] = (byte)((free >> 8) & 0xFF);
            message[4] = (byte)((free >> 16) & 0xFF);
            message[5] = (byte)((free >> 24) & 0xFF);

            byte features = 0;

            if (m_bCrc8)
            {
                features = (byte)(features | HUDSON_FEATURES_CRC8);
            }

            if (m_bReliable)
            {
                features = (byte)(features | HUDSON_FEATURES_RELIABLE);
            }

            message[6] = features;

            this.SendHudsonControl(message);
        }

        /// <summary>
        /// Returns `released` bytes of credit to the peer, split little-endian into four bytes.
        /// </summary>
        private void SendReleaseDataIndication(uint released)
        {
            byte[] message = new byte[RELEASE_DATA_INDICATION_SIZE - HUDSON_HEADER_SIZE];

            message[0] = (byte)EHudsonCommand.RELEASEDATA_INDICATION;
            message[1] = (byte)(released & 0xFF);
            message[2] = (byte)((released >> 8) & 0xFF);
            message[3] = (byte)((released >> 16) & 0xFF);
            message[4] = (byte)((released >> 24) & 0xFF);

            this.SendHudsonControl(message);
        }


        /// <summary>
        /// Tells the peer which check failed.
        /// </summary>
        private void SendErrorIndication(EHudsonError error)
        {
            byte[] message = new byte[ERROR_INDICATION_SIZE - HUDSON_HEADER_SIZE];

            message[0] = (byte)EHudsonCommand.ERROR_INDICATION;
            message[1] = (byte)error;

            // Unlike other control messages, this one carries CRC8 when reliable mode is
            // negotiated.
            this.SendHudsonDatagram(message, EHudsonType.PROTOCOL, UseReliable());
        }

        /// <summary>
        /// Sends the accepted window position with a reason code: OK, GAP or TIMER.
        /// </summary>
        private void SendAckIndication(EHudsonAck ack)
        {
            m_log.Trace($"send ack {ack}");
            // Cleared before sending so every ack, of any kind, restarts the count toward the next
            // half-capacity ack.
            this.m_iReceivedSinceLastAck = 0;

            byte[] message = new byte[ACK_INDICATION_SIZE - HUDSON_HEADER_SIZE];

            ushort ui16_win = this.m_iReliableWindowReceived;

            message[0] = (byte)EHudsonCommand.ACK_INDICATION;
            message[1] = (byte)(ui16_win & 0xFF);
            message[2] = (byte)((ui16_win >> 8) & 0xFF);
            message[3] = (byte)ack;

            // Protected by CRC8 whenever it is negotiated, matching the verification in
            // `HandleCommandAckIndication`.
            this.SendHudsonDatagram(message, EHudsonType.PROTOCOL, UseCrc8());
        }

        private void SendPayload(byte[] data)
        {
            SendHudsonDatagram(data, EHudsonType.PAYLOAD, UseCrc8());
        }

        /// <summary>
        /// Handshake and release messages never carry CRC8, since features may not yet be agreed.
        /// </summary>
        private void SendHudsonControl(byte[] message)
        {
            SendHudsonDatagram(message, EHudsonType.PROTOCOL, false);
        }

        /// <summary>
        /// Frames one datagram: header with the current sequence, the body, and an optional
        /// trailing CRC8. It then hands the whole buffer to `WriteFunction`.
        /// </summary>
        private void SendHudsonDatagram(byte[] message, EHudsonType eHudsonType, bool bCrc8)
        {
            // The size field counts the CRC8 byte, so a 4-byte ack body with CRC8 declares size 5.
            int temp_size = message.Length + ((bCrc8) ? HUDSON_CRC8_SIZE : 0);
            byte[] temp_message = new byte[HUDSON_HEADER_SIZE + temp_size]; // 2 for size, crc8/seq  and plus payload

            // Write the header
            WriteHeader(temp_message, temp_size, eHudsonType, m_iSequence, m_channelId);

            // Prepare for next call
            IncrementSequence();

            // Copy in message to transmit buffer
            Array.Copy(message, 0, temp_message, HUDSON_HEADER_SIZE, message.Length);

            // Add crc8 checksum
            if (bCrc8)
            {
                // The CRC covers header and body, matching what `VerifyDatagram` recomputes.
                temp_message[message.Length + HUDSON_HEADER_SIZE] = Crc8.Compute(temp_message, 0,
                        message.Length + HUDSON_HEADER_SIZE, 253);
            }

            // Write to driver
            this.WriteFunction(this.m_channelId, temp_message);
        }

        //************************************
        // TX Protocol Helper
        //************************************
        private bool WriteHeader(byte[] header, int size, EHudsonType eType, int seq, byte channel)
        {
            // Only 7 bits of size fit, which is more than enough for `HUDSON_MAX_PAYLOAD`.
            header[0] = (byte)(size & 0x7F);
            // For example, a protocol datagram with sequence 0 on channel 2 gives 0x82, and a
            // payload with sequence 3 on channel 9 gives 0x39.
            header[1] = (byte)((((int)eType) & 0x1) << 7 | (seq & 0x7) << 4 | (channel & 0xF));

            return true;
        }

        //************************************
        // RX Protocol Helper
        //************************************
        private static bool ReadHeader(out int size, out EHudsonType eType, out int seq, out byte channel, byte[] header)
        {
            // The whole first byte is taken as the size.
            size = header[0];

            UInt32 header1 = header[1];

            eType = EHudsonType.PROTOCOL;

            // Sequence and channel are taken from the same bit positions `WriteHeader` fills.
            seq = (byte)((header1 >> 4) & 0x7);
            channel = (byte)(header1 & 0xF);

            bool ret = true;

            int type = (int)((header1 >> 7) & 0x1);

            if (type == (int)EHudsonType.PAYLOAD)
            {
                eType = EHudsonType.PAYLOAD;
            }
            else if (type == (int)EHudsonType.PROTOCOL)
            {
                eType = EHudsonType.PROTOCOL;
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Convenience form that fills a new `HudsonHeader`; the success flag of the inner call is
        /// discarded.
        /// </summary>
        public static void ReadHeader(out HudsonHeader header, byte[] data)
        {
            header = new HudsonHeader();

            ReadHeader(out header.size, out header.type, out header.seq, out header.channel, data);
        }

        /// <summary>
        /// CRC8 applies only when this side enabled it and the peer's feature byte has bit 0x01.
        /// Before any handshake, the peer features are 0.
        /// </summary>
        private bool UseCrc8()
        {
            return this.m_bCrc8 && ((this.m_FeaturesOther & HUDSON_FEATURES_CRC8) == HUDSON_FEATURES_CRC8);
        }

        /// <summary>
        /// Reliable mode needs both the local flag and the peer's 0x02 feature bit; otherwise the
        /// endpoint uses sequence checks and credit.
        /// </summary>
        private bool UseReliable()
        {
            return this.m_bReliable && ((this.m_FeaturesOther & HUDSON_FEATURES_RELIABLE) == HUDSON_FEATURES_RELIABLE);
        }
    }
}
