namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Description and value of one LED, as ILeds.Info reports it.
    /// </summary>
    #region Public class DeveloperLedEntry
    public class DeveloperLedEntry {
        /// <summary>
        /// LED mode, in the order of the device's mode codes 0 and 1
        /// </summary>
        public enum EMode {
            eOff,
            eOn
        }

        /// <summary>
        /// LED colour. Most devices send red, green, blue and no colour (eBlack) as codes 0 to 3
        /// </summary>
        public enum EColor {
            eRed,
            eGreen,
            eBlue,
            eBlack
        }

        public uint id;
        public string name;
        public uint value;
        public uint min;
        public uint max;
        public uint group;
        public EMode mode;
        public EColor color;
    }
    #endregion Public class DeveloperLedEntry
}
