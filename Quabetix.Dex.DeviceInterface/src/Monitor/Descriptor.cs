using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface.Monitor {
    /// <summary>
    /// The properties that groups using this descriptor hold.
    /// </summary>
    #region Public class Descriptor
    public class Descriptor {
        public byte id;
        public List<Property> propertyList = new List<Property>();
    }
    #endregion Public class Descriptor
}
