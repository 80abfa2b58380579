namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// State of one I/O pin, as IPins.PortState reports it.
    /// </summary>
    #region Public class DeveloperPinEntry
    public class DeveloperPinEntry {
        /// <summary>
        /// Pin configuration. The plug-ins cast the device's code (0 to 7) into it, so the order
        /// is the protocol's: 6 is a peripheral function, 7 not available.
        /// </summary>
        public enum EPinConfiguration {
            eConfigurationInputFloating,
            eConfigurationInputPullup,
            eConfigurationInputPulldown,
            eConfigurationOutput,
            eConfigurationOutputOpenDrain,
            eConfigurationOutputOpenDrainPullup,
            eConfigurationReserved0,
            eConfigurationReserved1
        }

        public byte port;
        public byte pin;
        public string name;
        public byte value;
        public EPinConfiguration ePinConfiguration;
    }
    #endregion Public class DeveloperPinEntry
}
