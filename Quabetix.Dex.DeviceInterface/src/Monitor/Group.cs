using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface.Monitor {
    /// <summary>
    /// One monitor group: its descriptor's properties, one attribute each.
    /// </summary>
    #region Public class Group
    public class Group {
        public string name;
        public byte id;
        public byte code;
        public byte descriptorId;
        public List<Attribute> attributeList = new List<Attribute>();
    }
    #endregion Public class Group
}
