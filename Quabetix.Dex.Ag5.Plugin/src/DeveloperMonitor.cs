/*
 * Reads device monitoring values through a shared ProtocolSys object. Descriptors() fetches each
 * descriptor's typed property list in chunks. Groups() lists named groups, each of which points at
 * one descriptor and gets one attribute per property. ReadValues(string) resolves a
 * "group.property" selector against both lists, then ReadValues(list) sends one read per group and
 * decodes the returned bytes in order, using each property's type. The static converters turn raw
 * protocol bytes into units, types and intervals, and unknown codes fall back to a default.
 * ReadValues(string) calls Groups(), which itself calls Descriptors(), and then calls
 * Descriptors() again, so the device is queried afresh on every read. The write and reset members
 * always return false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Monitor;
using Quabetix.Dex.Utilities;
using Attribute = Quabetix.Dex.DeviceInterface.Monitor.Attribute;

namespace Quabetix.Dex.Ag5.Plugin
{
    // similar class for reading properties of aboard devices
    public class DeveloperMonitor : IMonitor, IDisposable
    {
        /// <summary>
        /// Protocol channel used for every monitor query. Each query is a request followed at once
        /// by its response.
        /// </summary>
        private ProtocolSys m_protocol;

        /// <summary>
        /// Stores the reference without checking it for null.
        /// </summary>
        public DeveloperMonitor(ProtocolSys protocol)
        {
            m_protocol = protocol;
        }

        // conversion functions..
        public static EUnit ConvertUnit(byte unit)
        {
            // Codes 0 to 21 map in order. Any higher code also returns None, so an unknown unit
            // code cannot be told apart from code 0.
            switch (unit)
            {
                case 0: return EUnit.None;
                case 1: return EUnit.Alphanumeric;
                case 2: return EUnit.Ascii;
                case 3: return EUnit.Bitmask;
                case 4: return EUnit.Boolean;
                case 5: return EUnit.Counter;
                case 6: return EUnit.Date;
                case 7: return EUnit.Datetime;
                case 8: return EUnit.Day;
                case 9: return EUnit.Decibel;
                case 10: return EUnit.DecibelSPL;
                case 11: return EUnit.Flagfield;
                case 12: return EUnit.Hertz;
                case 13: return EUnit.Millisecond;
                case 14: return EUnit.Percent;
                case 15: return EUnit.Sample;
                case 16: return EUnit.Second;
                case 17: return EUnit.Specialread;
                case 18: return EUnit.Text;
                case 19: return EUnit.Time;
                case 20: return EUnit.Voltage;
                case 21: return EUnit.Year;
                default: return EUnit.None;
            }
        }

        public static EType ConvertType(byte typevalue)
        {
            // An unknown type code becomes Uint8, so ReadValues(list) decodes such a property as a
            // single byte value.
            switch (typevalue)
            {
                case 0: return EType.Uint8;
                case 1: return EType.Uint16;
                case 2: return EType.Uint32;
                case 3: return EType.Int8;
                case 4: return EType.Int16;
                case 5: return EType.Int32;
                case 6: return EType.Float;
                case 7: return EType.Boolean;
                default: return EType.Uint8;
            }
        }

        public static EInterval ConvertInterval(byte interval)
        {
            // An unknown interval code becomes Unknown, the same as code 0.
            switch (interval)
            {
                case 0: return EInterval.Unknown;
                case 1: return EInterval.Event;
                case 2: return EInterval.OneSecond;
                case 3: return EInterval.Hours24;
                case 4: return EInterval.AutoSelect;
                case 5: return EInterval.PerHour;
                default: return EInterval.Unknown;
            }
        }

        public static List<string> ConvertNames(byte[] names, int count)
        {
            List<string> retval = new List<string>();
            // The whole buffer is decoded as UTF-8 and trimmed of NUL characters at both ends, and
            // the rest is split on NUL. For example, the bytes "a\0b\0\0" become "a\0b" and then
            // ["a", "b"].
            string strnames = 
                System.Text.Encoding.UTF8.GetString(names, 0, names.Length).Trim(new[] { '\0' });
            string[] s = strnames.Split(new[] { '\0' });
            // Takes at most count entries. If the split gave fewer, the missing indexes are
            // skipped, so with count 3 and two names the result holds 2 entries.
            for (int i = 0; i < count; i++)
            {
                if (i < s.Length)
                {
                    retval.Add(s[i]);
                }
            }
            return retval;
        }

        // query groups and their members, propertyNames...
        public List<Group> Groups()
        {
            // Descriptors are fetched first so that each group's attribute list can be built from
            // the properties of its descriptor.
            Dictionary<byte, Descriptor> descriptors = Descriptors();
            List<Group> retlist = new List<Group>();
            if (!m_protocol.MonitorInfoReq())
            {
                throw new DexException("MonitorInfoReq");
            }
            byte grpnumber, descnumber;
            // Gives the number of groups and of descriptors. Only the group count is used here,
            // because Descriptors() made its own info query.
            if (!m_protocol.MonitorInfoResp(out grpnumber, out descnumber))
            {
                throw new DexException("MonitorInfoResp");
            }
            for (byte g = 0; g < grpnumber; g++)
            {
                if (!m_protocol.MonitorGroupInfoReq(g))
                {
                    throw new DexException("MonitorGroupInfoReq failed");
                }
                byte[] names = null;
                byte desc, code;
                // Each group reply gives a NUL-padded name buffer, the id of the descriptor it
                // uses, and a code.
                if (!m_protocol.MonitorGroupInfoResp(out names, out desc, out code))
                {
                    throw new DexException("MonitorPropertyInfoResp failed");
                }
                string strname = Encoding.UTF8.GetString(names, 0, names.Length).Trim(new[] { '\0' });
                Group group = new Group();
                group.name = strname;
                group.id = g;
                group.code = code;
                group.descriptorId = desc; // save this, so we can match much faster later...
                retlist.Add(group);

                // A descriptor id that Descriptors() did not return makes this lookup throw
                // KeyNotFoundException.
                Descriptor thedescr = descriptors[desc];
                foreach (var prop in thedescr.propertyList)
                {
                    Attribute attribute = new Attribute();
                    attribute.property = prop;
                    attribute.value = 0;
                    attribute.group = g;
                    group.attributeList.Add(attribute);
                }

            }
            return retlist;
        }

        public Dictionary<byte, Descriptor> Descriptors()
        {
            if (!m_protocol.MonitorInfoReq())
            {
                throw new DexException("MonitorInfoReq");
            }
            byte grpnumber, descnumber;
            if (!m_protocol.MonitorInfoResp(out grpnumber, out descnumber))
            {
                throw new DexException("MonitorInfoResp");
            }
            Dictionary<byte, Descriptor> retdict = new Dictionary<byte, Descriptor>();
            // Descriptor ids are simply 0 up to descnumber - 1, and each one is queried
            // separately.
            for (byte d = 0; d < descnumber; d++)
            {
                Descriptor descr = new Descriptor();
                descr.id = d;
                retdict.Add(d, descr);  // save first.. keep semantic that returned dics allways contain requested entries

                if (!m_protocol.MonitorDescriptorInfoReq(d))
                {
                    throw new DexException("MonitorDescriptorInfoReq failed");
                }
                byte propertynumber;
                // Total number of properties in this descriptor, which may arrive spread over
                // several responses.
                if (!m_protocol.MonitorDescriptorInfoResp(out propertynumber))
                {
                    throw new DexException("MonitorDescriptorInfoResp failed");
                }
                byte pid = 0;
                // Each request asks for properties starting at pid, and the response says how many
                // it returned. For example, with propertynumber 10 a first reply of count 4 yields
                // ids 0 to 3 and sets pid to 4, and a second reply of count 6 yields ids 4 to 9
                // and ends the loop at 10.
                while (pid < propertynumber)
                {
                    if (!m_protocol.MonitorDescriptorReq(d, pid))
                    {
                        throw new DexException("MonitorDescriptorReq failed");
                    }
                    byte[] units = null, types = null, intervals = null;
                    byte[] codes = null;
                    byte count = 0;
                    byte[] propnames = null;
                    if (!m_protocol.MonitorDescriptorResp(out units, out types, out intervals, out codes, out count, out propnames))
                    {
                        throw new DexException("MonitorDescriptorResp failed");
                    }
                    // The units, types, intervals, codes and names arrays are all indexed by the
                    // position c within this chunk.
                    List<string> names = ConvertNames(propnames, count);
                    for (byte c = 0; c < count; c++)
                    {
                        Property prop = new Property();
                        // The property id is the chunk start plus the position, so ids stay
                        // contiguous across chunks.
                        prop.id = (byte)(pid + c);
                        prop.name = names[c];
                        prop.eUnit = ConvertUnit(units[c]);
                        prop.eType = ConvertType(types[c]);
                        prop.eInterval = ConvertInterval(intervals[c]);
                        prop.code = codes[c];
                        descr.propertyList.Add(prop);
                    }
                    pid += count;
                }
            }
            return retdict;
        }

        // the next functions takes a name that can be identifier in the following way
        // either: integer (index), or string (exact name match) or wildcard string e.g. "buffer *" -> "buffer 1", ... "buffer 7"
        public Tuple<double, EUnit> ReadValue(string groupdotname)
        {
            // Only the first matching attribute is used. Its value and unit are returned, and any
            // other matches are read but dropped.
            List<Attribute> attributeList = ReadValues(groupdotname);
            if (attributeList == null)
            {
                // A null list means either no match or a failed device read; both give null here.
                return null;
            }
            if (attributeList.Count == 0)
            {
                return null;
            }
            return new Tuple<double, EUnit>(attributeList[0].value, attributeList[0].property.eUnit);
        }

        private bool MatchId(string id, int intrepr, string namerepr)
        {
            int i;
            try
            {
                // Text that is not a number falls back to -1, which no byte-sized id can equal. A
                // number too large for int raises OverflowException, which this catch does not
                // handle.
                i = int.Parse(id);
            }
            catch (FormatException)
            {
                i = -1;
            }
            if (i == intrepr)
            {
                return true;
            }
            if (id.ToLower() == namerepr.ToLower())
            {
                return true;
            }
            if (id.EndsWith("*"))
            {
                string tail = id.Substring(0, id.Length - 1);
                if (namerepr.StartsWith(tail, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public List<Attribute> ReadValues(string groupdotname)
        {
            List<Group> grouplist = Groups();
            Dictionary<byte, Descriptor> descriptors = Descriptors();
            List<Attribute> attributeList = new List<Attribute>();
            // Splits at the first dot only, so "Left.gain.x" gives group "Left" and property
            // "gain.x". Text with no dot is matched as a property name in every group, because "*"
            // matches all group names.
            string[] parts = groupdotname.Split(new []{'.'}, 2);
            string groupname = null;
            string propertyname = null;
            if (parts.Length == 1)
            {
                groupname = "*";
                propertyname = parts[0];
            }
            else if (parts.Length == 2)
            {
                groupname = parts[0];
                propertyname = parts[1];
            }
            else
            {
                return attributeList;
            }
            foreach (Group group in grouplist)
            {
                if (MatchId(groupname, group.id, group.name))
                {
                    // match properties in this group
                    Descriptor descriptor = descriptors[group.descriptorId];
                    foreach (Property p in descriptor.propertyList)
                    {
                        if (MatchId(propertyname, p.id, p.name))
                        {
                            Attribute attribute = new Attribute();
                            attribute.group = group.id;
                            attribute.property = p;
                            attributeList.Add(attribute);
                        } 
                    }
                }
            }
            if (attributeList.Count == 0)
            {
                // Returns null rather than an empty list when the selector matched nothing, so no
                // read request is sent.
                return null; // nothing to read on empty list...
            }
            // Fills in the values of the matched attributes in place; a false result from the
            // protocol makes the whole call return null.
            if (!ReadValues(attributeList))
            {
                return null;
            }
            return attributeList;
        }

        public bool ReadValues(List<Attribute> attributeList)
        {
            // Collects the attributes by group id because one read request covers only a single
            // group.
            Dictionary<byte, List<Attribute>> byGroup = new Dictionary<byte, List<Attribute>>();
            foreach (Attribute attr in attributeList)
            {
                byte groupId = attr.group;
                if (byGroup.ContainsKey(groupId))
                {
                    // already exists....
                    List<Attribute> group = byGroup[groupId];
                    group.Add(attr);
                }
                else
                {
                    List<Attribute> group = new List<Attribute>();
                    group.Add(attr);
                    byGroup.Add(groupId, group);
                }
            }
            foreach ( KeyValuePair<byte, List<Attribute>> elem in byGroup)
            {
                List<Attribute> attrlist = elem.Value;
                byte groupId = elem.Key;
                // Property ids are sent in the same order as attrlist, and the response is decoded
                // in that order below. The device must therefore return the values in request
                // order.
                byte[] pids = new byte[attrlist.Count];
                for (int i = 0; i < pids.Length; i++)
                {
                    pids[i] = attrlist[i].property.id;
                }
                if (!m_protocol.MonitorReadReq(groupId, pids))
                {
                    // Returning false here leaves any group that was already read with its new
                    // values, so the caller may see a partial update.
                    return false;
                }
                byte[] retvalues = null;
                if (!m_protocol.MonitorReadResp(out retvalues))
                {
                    return false;
                }
                // Typestream reads the values one after another, and each Get advances by the size
                // of the type requested. A wrong eType therefore shifts the decoding of every
                // later attribute in this group.
                Typestream retstream = new Typestream(retvalues);
                foreach (Attribute attribute in attrlist)
                {
                    if (attribute.property.eType == EType.Uint8)
                    {
                        byte val;
                        retstream.Get(out val);
                        attribute.value = val;
                    }
                    else if (attribute.property.eType == EType.Uint16)
                    {
                        ushort val;
                        retstream.Get(out val);
                        attribute.value = val;
                    }
                    else if (attribute.property.eType == EType.Uint32)
                    {
                        uint val;
                        retstream.Get(out val);
                        attribute.value = val;
                    }
                    else if (attribute.property.eType == EType.Int8)
                    {
                        sbyte val;
                        retstream.Get(out val);
                        attribute.value = val;
                    }
                    else if (attribute.property.eType == EType.Int16)
                    {
                        Int16 val;
                        retstream.Get(out val);
                        attribute.value = val;
                    }
                    else if (attribute.property.eType == EType.Int32)
                    {
                        Int32 val;
                        retstream.Get(out val);
                        attribute.value = val;
                    }
                    else if (attribute.property.eType == EType.Float)
                    {
                        float val;
                        retstream.Get(out val);
                        attribute.value = val;
                    }
                    else if (attribute.property.eType == EType.Boolean)
                    {
                        byte val;
                        retstream.Get(out val);
                        // Any nonzero byte is stored as 1.0, and zero as 0.0.
                        attribute.value = val == 0 ? 0.0 : 1.0;
                    }
                    else
                    {
                        // Throws instead of returning false, so an unexpected type ends the call
                        // with an exception.
                        throw new DexException("Monitor read value failed - unknown value type");
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writing is not supported by this class; both overloads return false without contacting
        /// the device.
        /// </summary>
        public bool WriteValue(string groupdotname, string data)
        {
            // not used....
            return false;
        }
        public bool WriteValue(byte groupId, byte propertyId, EType type, string data)
        {
            return false;
        }

        /// <summary>
        /// Reset is reported as unavailable, and Reset() returns false without contacting the
        /// device.
        /// </summary>
        public bool HasReset()
        {
            // not used....
            return false;
        }
        public bool Reset()
        {
            return false;
        }

        /// <summary>
        /// Set by the first Dispose call so that later calls return at once.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Only records that disposal happened; the disposing argument is unused and m_protocol is
        /// left as it is.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // Note disposing has been done.
            disposed = true;
        }

        /// <summary>
        /// Releases all resource used by this <see cref="DeveloperMonitor"/> object.
        /// </summary>
        public void Dispose()
        {
            // Routes through the virtual overload so that a subclass override also runs.
            Dispose(true);
        }
    }
}
