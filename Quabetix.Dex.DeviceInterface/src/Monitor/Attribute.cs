namespace Quabetix.Dex.DeviceInterface.Monitor {
    /// <summary>
    /// The value of one property in one group.
    /// </summary>
    #region Public class Attribute
    public class Attribute {
        public Property property;
        public double value;
        public byte group;
    }
    #endregion Public class Attribute
}
