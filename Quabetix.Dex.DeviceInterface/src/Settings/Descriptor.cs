namespace Quabetix.Dex.DeviceInterface.Settings {
    /// <summary>
    /// Description of one setting, as ISettings.GetDescriptors reports it.
    /// </summary>
    #region Public class Descriptor
    public class Descriptor {
        /// <summary>
        /// "target.name"
        /// </summary>
        public string name;
        public EType eType;
        public int count;
        public int min;
        public uint max;
        public EPermission ePermission;
    }
    #endregion Public class Descriptor
}
