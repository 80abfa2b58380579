namespace Quabetix.Dex.Ag5Protocol
{
    /// <summary>
    /// What a transport needs of a protocol: it hands on the bytes received from the device, and
    /// clears what is buffered when a session starts or ends.
    /// </summary>
    public interface IProtocolBase
    {
        void AddFromDevice(byte[] receivedBytes);

        void ClearBuffer();
    }
}
