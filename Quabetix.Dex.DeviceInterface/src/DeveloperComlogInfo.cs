namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// One channel of the communication log, as IComlog.Info reports it.
    /// </summary>
    #region Public class DeveloperComlogInfo
    public class DeveloperComlogInfo {
        /// <summary>
        /// Channel type, in the order of the device's type codes 0 to 3
        /// </summary>
        public enum EType {
            Unknown,
            InData,
            OutData,
            Log
        }

        public byte channel;
        public EType type;
        public string name;
        public string protocol;
    }
    #endregion Public class DeveloperComlogInfo
}
