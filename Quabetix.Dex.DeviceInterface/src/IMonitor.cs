/*
 * Monitor values are read and written either by a groupdotname string or by group and property
 * ids. Groups and Descriptors give the layout that links the two.
 */
using System;
using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Monitor values of a device, in groups whose properties a descriptor lists.
    /// </summary>
    #region Public interface IMonitor
    public interface IMonitor {
        List<Monitor.Group> Groups();
        Dictionary<byte, Monitor.Descriptor> Descriptors();
        Tuple<double, Monitor.EUnit> ReadValue(string groupdotname);
        List<Monitor.Attribute> ReadValues(string groupdotname);
        bool ReadValues(List<Monitor.Attribute> attributeList);
        bool WriteValue(string groupdotname, string data);
        /// <summary>
        /// Writing by ids needs the caller to pass the value type, which the string overload does
        /// not take.
        /// </summary>
        bool WriteValue(byte groupId, byte propertyId, Monitor.EType type, string data);
        bool HasReset();
        bool Reset();
    }
    #endregion Public interface IMonitor
}
