namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// One message of the communication log, as IComlog.Read returns it.
    /// </summary>
    #region Public class DeveloperComlogEntry
    public class DeveloperComlogEntry {
        public uint time;
        public byte channel;
        public byte[] message;
    }
    #endregion Public class DeveloperComlogEntry
}
