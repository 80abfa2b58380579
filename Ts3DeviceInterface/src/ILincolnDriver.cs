/*
 * Declares the contract for a byte-level device link: events for incoming data and detachment,
 * byte read and write calls, open, close and reset control, and access to the link's ProtocolSys.
 */
using System;

namespace Ts3DeviceInterface
{
    public delegate void DataReceivedHandler(object sender, EventArgs args);
    public delegate void DetachedHandler(object sender, EventArgs args);

    public interface ILincolnDriver : IDisposable
    {
        event DataReceivedHandler DataReceivedEvent;
        event DetachedHandler DetachedEvent;

        void WriteBytes(byte[] bytes);
        byte[] ReadBytes(int bytes);
        int BytesToRead();
        bool IsOpen();
        bool Open();
        bool TryOpen(uint timeoutMs);
        void Close();
        void ResetDevice(int rebootTimeout);
        ProtocolSys Protocol { get; }
    }

}
