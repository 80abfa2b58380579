// Stand-in for the Bluegiga BGLib library, written from its callers (006 BleDriver) and the public
// BGAPI v1 wire format: the responses BleDriver subscribes to. It reads no field of them.
namespace Bluegiga.BLE.Responses.ATTClient
{
    using System;

    public delegate void ReadByGroupTypeEventHandler(object sender, ReadByGroupTypeEventArgs e);
    public delegate void AttributeWriteEventHandler(object sender, AttributeWriteEventArgs e);

    /// <summary>
    /// attclient read_by_group_type response (4/1): connection, result.
    /// </summary>
    public class ReadByGroupTypeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// attclient attribute_write response (4/5): connection, result.
    /// </summary>
    public class AttributeWriteEventArgs : EventArgs
    {
    }
}
