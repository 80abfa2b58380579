// Stand-in for the Bluegiga BGLib library, written from its callers (006 BleDriver) and the public
// BGAPI v1 wire format: the events BleDriver subscribes to, each with the fields it reads (the
// comments list the whole payload as it comes on the wire).
namespace Bluegiga.BLE.Events.GAP
{
    using System;

    public delegate void ScanResponseEventHandler(object sender, ScanResponseEventArgs e);

    /// <summary>
    /// gap scan_response (6/0): rssi, packet_type, sender[6], address_type, bond, data.
    /// </summary>
    public class ScanResponseEventArgs : EventArgs
    {
        public readonly byte[] sender;
        public readonly byte[] data;

        public ScanResponseEventArgs(byte[] sender, byte[] data)
        {
            this.sender = sender;
            this.data = data;
        }
    }
}

namespace Bluegiga.BLE.Events.Connection
{
    using System;

    public delegate void StatusEventHandler(object sender, StatusEventArgs e);
    public delegate void DisconnectedEventHandler(object sender, DisconnectedEventArgs e);

    /// <summary>
    /// connection status (3/0): connection, flags, address[6], address_type, conn_interval,
    /// timeout, latency, bonding.
    /// </summary>
    public class StatusEventArgs : EventArgs
    {
        public readonly byte connection;
        public readonly byte flags;

        public StatusEventArgs(byte connection, byte flags)
        {
            this.connection = connection;
            this.flags = flags;
        }
    }

    /// <summary>
    /// connection disconnected (3/4): connection, reason.
    /// </summary>
    public class DisconnectedEventArgs : EventArgs
    {
    }
}

namespace Bluegiga.BLE.Events.ATTClient
{
    using System;

    public delegate void ProcedureCompletedEventHandler(object sender, ProcedureCompletedEventArgs e);
    public delegate void GroupFoundEventHandler(object sender, GroupFoundEventArgs e);
    public delegate void FindInformationFoundEventHandler(object sender, FindInformationFoundEventArgs e);
    public delegate void AttributeValueEventHandler(object sender, AttributeValueEventArgs e);

    /// <summary>
    /// attclient procedure_completed (4/1): connection, result, chrhandle.
    /// </summary>
    public class ProcedureCompletedEventArgs : EventArgs
    {
        public readonly byte connection;
        public readonly ushort result;
        public readonly ushort chrhandle;

        public ProcedureCompletedEventArgs(byte connection, ushort result, ushort chrhandle)
        {
            this.connection = connection;
            this.result = result;
            this.chrhandle = chrhandle;
        }
    }

    /// <summary>
    /// attclient group_found (4/2): connection, start, end, uuid.
    /// </summary>
    public class GroupFoundEventArgs : EventArgs
    {
        public readonly ushort end;

        public GroupFoundEventArgs(ushort end)
        {
            this.end = end;
        }
    }

    /// <summary>
    /// attclient find_information_found (4/4): connection, chrhandle, uuid.
    /// </summary>
    public class FindInformationFoundEventArgs : EventArgs
    {
        public readonly ushort chrhandle;
        public readonly byte[] uuid;

        public FindInformationFoundEventArgs(ushort chrhandle, byte[] uuid)
        {
            this.chrhandle = chrhandle;
            this.uuid = uuid;
        }
    }

    /// <summary>
    /// attclient attribute_value (4/5): connection, atthandle, type, value.
    /// </summary>
    public class AttributeValueEventArgs : EventArgs
    {
        public readonly ushort atthandle;
        public readonly byte type;
        public readonly byte[] value;

        public AttributeValueEventArgs(ushort atthandle, byte type, byte[] value)
        {
            this.atthandle = atthandle;
            this.type = type;
            this.value = value;
        }
    }
}
