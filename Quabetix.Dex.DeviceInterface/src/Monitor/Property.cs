namespace Quabetix.Dex.DeviceInterface.Monitor {
    /// <summary>
    /// One monitor value as a descriptor describes it.
    /// </summary>
    #region Public class Property
    public class Property {
        public byte id;
        public string name;
        public EUnit eUnit;
        public EType eType;
        public EInterval eInterval;
        public byte code;
    }
    #endregion Public class Property
}
