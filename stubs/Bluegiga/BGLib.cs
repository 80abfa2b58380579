// Stand-in for the Bluegiga BGLib library, written from its callers (006 BleDriver) and the public
// BGAPI v1 wire format: a packet is a 4-byte header (byte 0 = message type 0x00 command/response
// or 0x80 event | technology type 0 (Bluetooth Smart) | payload length bits 10-8, byte 1 = length
// bits 7-0, byte 2 = class id, byte 3 = command/event id), then the payload, little endian. Only
// the commands BleDriver sends and the responses and events it subscribes to are here.
namespace Bluegiga
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using Bluegiga.BLE.Events.ATTClient;
    using Bluegiga.BLE.Events.Connection;
    using Bluegiga.BLE.Events.GAP;
    using Bluegiga.BLE.Responses.ATTClient;

    public class BGLib
    {
        public const byte MessageCommand = 0x00;
        public const byte MessageEvent = 0x80;

        public const byte ClassConnection = 3;
        public const byte ClassATTClient = 4;
        public const byte ClassGAP = 6;

        public event ScanResponseEventHandler BLEEventGAPScanResponse;
        public event StatusEventHandler BLEEventConnectionStatus;
        public event DisconnectedEventHandler BLEEventConnectionDisconnected;
        public event ProcedureCompletedEventHandler BLEEventATTClientProcedureCompleted;
        public event GroupFoundEventHandler BLEEventATTClientGroupFound;
        public event FindInformationFoundEventHandler BLEEventATTClientFindInformationFound;
        public event AttributeValueEventHandler BLEEventATTClientAttributeValue;
        public event ReadByGroupTypeEventHandler BLEResponseATTClientReadByGroupType;
        public event AttributeWriteEventHandler BLEResponseATTClientAttributeWrite;

        private readonly List<byte> m_received = new List<byte>();

        /// <summary>
        /// A packet: header, then the fields one after the other.
        /// </summary>
        public static byte[] Packet(byte messageType, byte classId, byte messageId, params byte[][] fields)
        {
            var packet = new List<byte> { 0, 0, classId, messageId };
            foreach (byte[] field in fields)
                packet.AddRange(field);
            int length = packet.Count - 4;
            packet[0] = (byte)(messageType | ((length >> 8) & 0x07));
            packet[1] = (byte)length;
            return packet.ToArray();
        }

        /// <summary>
        /// Whole packet length (header included) from the first two header bytes.
        /// </summary>
        public static int PacketLength(byte header0, byte header1)
        {
            return 4 + (((header0 & 0x07) << 8) | header1);
        }

        public static byte[] U16(ushort value)
        {
            return new byte[] { (byte)value, (byte)(value >> 8) };
        }

        /// <summary>
        /// A uint8array field: one length byte, then the bytes.
        /// </summary>
        public static byte[] UInt8Array(byte[] data)
        {
            var field = new byte[data.Length + 1];
            field[0] = (byte)data.Length;
            data.CopyTo(field, 1);
            return field;
        }

        public static ushort ReadU16(byte[] packet, int offset)
        {
            return (ushort)(packet[offset] | (packet[offset + 1] << 8));
        }

        public static byte[] ReadUInt8Array(byte[] packet, int offset)
        {
            var data = new byte[packet[offset]];
            Array.Copy(packet, offset + 1, data, 0, data.Length);
            return data;
        }

        private static byte[] Command(byte classId, byte commandId, params byte[][] fields)
        {
            return Packet(MessageCommand, classId, commandId, fields);
        }

        public byte[] BLECommandConnectionDisconnect(byte connection)
        {
            return Command(ClassConnection, 0, new[] { connection });
        }

        public byte[] BLECommandATTClientReadByGroupType(byte connection, ushort start, ushort end, byte[] uuid)
        {
            return Command(ClassATTClient, 1, new[] { connection }, U16(start), U16(end), UInt8Array(uuid));
        }

        public byte[] BLECommandATTClientReadByType(byte connection, ushort start, ushort end, byte[] uuid)
        {
            return Command(ClassATTClient, 2, new[] { connection }, U16(start), U16(end), UInt8Array(uuid));
        }

        public byte[] BLECommandATTClientFindInformation(byte connection, ushort start, ushort end)
        {
            return Command(ClassATTClient, 3, new[] { connection }, U16(start), U16(end));
        }

        public byte[] BLECommandATTClientReadByHandle(byte connection, ushort chrhandle)
        {
            return Command(ClassATTClient, 4, new[] { connection }, U16(chrhandle));
        }

        public byte[] BLECommandATTClientAttributeWrite(byte connection, ushort atthandle, byte[] data)
        {
            return Command(ClassATTClient, 5, new[] { connection }, U16(atthandle), UInt8Array(data));
        }

        public byte[] BLECommandATTClientWriteCommand(byte connection, ushort atthandle, byte[] data)
        {
            return Command(ClassATTClient, 6, new[] { connection }, U16(atthandle), UInt8Array(data));
        }

        public byte[] BLECommandGAPSetMode(byte discover, byte connect)
        {
            return Command(ClassGAP, 1, new[] { discover, connect });
        }

        public byte[] BLECommandGAPDiscover(byte mode)
        {
            return Command(ClassGAP, 2, new[] { mode });
        }

        /// <summary>
        /// address is the 6-byte device address as the scan response gave it (no length byte).
        /// </summary>
        public byte[] BLECommandGAPConnectDirect(byte[] address, byte addrType, ushort connIntervalMin, ushort connIntervalMax, ushort timeout, ushort latency)
        {
            return Command(ClassGAP, 3, address, new[] { addrType }, U16(connIntervalMin), U16(connIntervalMax), U16(timeout), U16(latency));
        }

        public byte[] BLECommandGAPEndProcedure()
        {
            return Command(ClassGAP, 4);
        }

        public byte[] BLECommandGAPSetScanParameters(ushort scanInterval, ushort scanWindow, byte active)
        {
            return Command(ClassGAP, 7, U16(scanInterval), U16(scanWindow), new[] { active });
        }

        public void SendCommand(SerialPort port, byte[] command)
        {
            port.Write(command, 0, command.Length);
        }

        /// <summary>
        /// Takes the received stream one byte at a time; each packet is decoded and its event
        /// raised once its last byte has come. Packets nobody here knows are skipped.
        /// </summary>
        public void Parse(byte received)
        {
            m_received.Add(received);
            if (m_received.Count < 4 || m_received.Count < PacketLength(m_received[0], m_received[1]))
                return;
            byte[] packet = m_received.ToArray();
            m_received.Clear();
            if ((packet[0] & MessageEvent) != 0)
                RaiseEvent(packet[2], packet[3], packet);
            else
                RaiseResponse(packet[2], packet[3]);
        }

        private void RaiseEvent(byte classId, byte eventId, byte[] p)
        {
            // Payload offsets start at 4, after the header.
            if (classId == ClassGAP && eventId == 0)
            {
                // rssi, packet_type, sender[6], address_type, bond, data
                var sender = new byte[6];
                Array.Copy(p, 6, sender, 0, 6);
                BLEEventGAPScanResponse?.Invoke(this, new ScanResponseEventArgs(sender, ReadUInt8Array(p, 14)));
            }
            else if (classId == ClassConnection && eventId == 0)
                // connection, flags, address[6], address_type, conn_interval, timeout, latency, bonding
                BLEEventConnectionStatus?.Invoke(this, new StatusEventArgs(p[4], p[5]));
            else if (classId == ClassConnection && eventId == 4)
                // connection, reason
                BLEEventConnectionDisconnected?.Invoke(this, new DisconnectedEventArgs());
            else if (classId == ClassATTClient && eventId == 1)
                // connection, result, chrhandle
                BLEEventATTClientProcedureCompleted?.Invoke(this, new ProcedureCompletedEventArgs(p[4], ReadU16(p, 5), ReadU16(p, 7)));
            else if (classId == ClassATTClient && eventId == 2)
                // connection, start, end, uuid
                BLEEventATTClientGroupFound?.Invoke(this, new GroupFoundEventArgs(ReadU16(p, 7)));
            else if (classId == ClassATTClient && eventId == 4)
                // connection, chrhandle, uuid
                BLEEventATTClientFindInformationFound?.Invoke(this, new FindInformationFoundEventArgs(ReadU16(p, 5), ReadUInt8Array(p, 7)));
            else if (classId == ClassATTClient && eventId == 5)
                // connection, atthandle, type, value
                BLEEventATTClientAttributeValue?.Invoke(this, new AttributeValueEventArgs(ReadU16(p, 5), p[7], ReadUInt8Array(p, 8)));
        }

        private void RaiseResponse(byte classId, byte commandId)
        {
            // Both answer connection, result.
            if (classId == ClassATTClient && commandId == 1)
                BLEResponseATTClientReadByGroupType?.Invoke(this, new ReadByGroupTypeEventArgs());
            else if (classId == ClassATTClient && commandId == 5)
                BLEResponseATTClientAttributeWrite?.Invoke(this, new AttributeWriteEventArgs());
        }
    }
}
