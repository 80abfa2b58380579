/*
 * Exposes the device's monitor values by querying a ProtocolSysDef object. Descriptors builds each
 * descriptor's property list, and Groups lists the groups and attaches one placeholder attribute
 * per property of the group's descriptor. ReadValues resolves a [group.]tag pattern against those
 * lists, then fetches live values group by group. The static Convert helpers turn raw protocol
 * codes into the monitor enums, falling back to a default for unknown codes. Nothing is cached:
 * every Groups, Descriptors and read call goes back to the device, each request paired at once
 * with its response, and the write and reset members return false.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Monitor;
using Quabetix.Dex.TvleaProtocol;
using Quabetix.Dex.Utilities;

using Attribute = Quabetix.Dex.DeviceInterface.Monitor.Attribute;

namespace Quabetix.Dex.Tvlea.Plugin
{
    public class DeveloperMonitor : Quabetix.Dex.DeviceInterface.IMonitor, IDisposable
    {
        private ProtocolSysDef m_protocol;
        private bool disposed = false;


        public DeveloperMonitor(ProtocolSysDef protocol)
        {
            m_protocol = protocol;
        }


        /// <summary>
        /// Maps a protocol unit byte to EUnit; any code above 0x15 falls back to None rather than
        /// failing.
        /// </summary>
        public static EUnit ConvertUnit(byte unit)
        {
            switch (unit)
            {
                case 0x00: return EUnit.None;
                case 0x01: return EUnit.Alphanumeric;
                case 0x02: return EUnit.Ascii;
                case 0x03: return EUnit.Bitmask;
                case 0x04: return EUnit.Boolean;
                case 0x05: return EUnit.Counter;
                case 0x06: return EUnit.Date;
                case 0x07: return EUnit.Datetime;
                case 0x08: return EUnit.Day;
                case 0x09: return EUnit.Decibel;
                case 0x0A: return EUnit.DecibelSPL;
                case 0x0B: return EUnit.Flagfield;
                case 0x0C: return EUnit.Hertz;
                case 0x0D: return EUnit.Millisecond;
                case 0x0E: return EUnit.Percent;
                case 0x0F: return EUnit.Sample;
                case 0x10: return EUnit.Second;
                case 0x11: return EUnit.Specialread;
                case 0x12: return EUnit.Text;
                case 0x13: return EUnit.Time;
                case 0x14: return EUnit.Voltage;
                case 0x15: return EUnit.Year;

                default:
                    return EUnit.None;
            }
        }


        /// <summary>
        /// Maps a protocol type byte to EType; unknown codes become Uint8, which then decides how
        /// many bytes ReadValues consumes for that value.
        /// </summary>
        public static EType ConvertType(byte typevalue)
        {
            switch (typevalue)
            {
                case 0x00: return EType.Uint8;
                case 0x01: return EType.Uint16;
                case 0x02: return EType.Uint32;
                case 0x03: return EType.Int8;
                case 0x04: return EType.Int16;
                case 0x05: return EType.Int32;
                case 0x06: return EType.Float;
                case 0x07: return EType.Boolean;
                default:
                    return EType.Uint8;
            }
        }


        /// <summary>
        /// Unknown interval codes fall back to Unknown.
        /// </summary>
        public static EInterval ConvertInterval(byte interval)
        {
            switch (interval)
            {
                case 0x00: return EInterval.Unknown;
                case 0x01: return EInterval.Event;
                case 0x02: return EInterval.OneSecond;
                case 0x03: return EInterval.Hours24;
                case 0x04: return EInterval.AutoSelect;
                case 0x05: return EInterval.PerHour;
                default:
                    return EInterval.Unknown;
            }
        }


        /// <summary>
        /// Splits a NUL-separated byte list into at most count names, after trimming NUL padding
        /// from both ends. Example: the bytes rpm, NUL, temp, NUL, NUL with count 2 give [rpm,
        /// temp]. If fewer parts exist than count, the list is shorter than count.
        /// </summary>
        public static List<String> ConvertNames(byte[] names, int count)
        {
            List<String> converted_names = new List<string>();

            string joined = Encoding.UTF8.GetString(names, 0, names.Length).Trim('\0');
            string[] parts = joined.Split('\0');

            for (int i = 0; i < count; i++)
            {
                if (i < parts.Length)
                    converted_names.Add(parts[i]);
            }

            return converted_names;
        }


        /// <summary>
        /// Calls Descriptors first, which makes its own MonitorInfo round trip, then asks
        /// MonitorInfo again for the group count and fetches each group's name, code and descriptor
        /// id. Each group's descriptor id must be a key returned by Descriptors, or the dictionary
        /// lookup throws KeyNotFoundException.
        /// </summary>
        public List<Group> Groups()
        {
            Dictionary<byte, Descriptor> descriptor_list = Descriptors();
            List<Group> group_list = new List<Group>();

            byte group_count = 0;

            try
            {
                m_protocol.MonitorInfoReq();
                byte descriptor_count;
                // descriptor_count is required by the call but only group_count is used here.
                m_protocol.MonitorInfoResp(out group_count, out descriptor_count);
            }
            catch (Quabetix.Dex.TvleaProtocol.ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("MonitorInfo");
            }

            for (byte gi = 0; gi < group_count; gi++)
            {
                byte[] groupname = null;
                byte descriptor_id = 0;
                byte group_code = 0;
                try
                {
                    m_protocol.MonitorGroupInfoReq(gi);
                    m_protocol.MonitorGroupInfoResp(out groupname, out descriptor_id, out group_code);
                }
                catch (Quabetix.Dex.TvleaProtocol.ProtocolException)
                {
                    throw new Quabetix.Dex.DeviceInterface.DexException("MonitorGroupInfo");
                }

                // Group names are NUL-padded fields and are trimmed the same way as channel and
                // tag names.
                string sname = Encoding.UTF8.GetString(groupname, 0, groupname.Length).Trim('\0');

                Group group = new Group();
                group.name = sname;
                group.id = gi;
                group.code = group_code;
                group.descriptorId = descriptor_id;
                group_list.Add(group);

                Descriptor descriptor = descriptor_list[descriptor_id];
                foreach (Property property in descriptor.propertyList)
                {
                    // Attributes start with value 0 and hold live data only after being passed to
                    // ReadValues(List<Attribute>).
                    Attribute attribute = new Attribute();
                    attribute.property = property;
                    attribute.value = 0;
                    attribute.group = gi;
                    group.attributeList.Add(attribute);
                }
            }                                                                          

            return group_list;
        }



        /// <summary>
        /// Builds descriptors with ids 0..descriptor_count-1. Each descriptor is added to the
        /// result before its properties are fetched, and its list is then filled in place.
        /// </summary>
        public Dictionary<byte, Descriptor> Descriptors()
        {
            byte group_count;
            byte descriptor_count;

            try
            {
                m_protocol.MonitorInfoReq();
                m_protocol.MonitorInfoResp(out group_count, out descriptor_count);
            }
            catch (Quabetix.Dex.TvleaProtocol.ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("MonitorInfoReq");
            }

            Dictionary<byte, Descriptor> descriptor_list = new Dictionary<byte, Descriptor>();

            for (byte descr_id = 0; descr_id < descriptor_count; descr_id++)
            {
                Descriptor d = new Descriptor();
                d.id = descr_id;
                descriptor_list.Add(descr_id, d);

                byte property_count = 0;

                try
                {
                    m_protocol.MonitorDescriptorInfoReq(descr_id);
                    m_protocol.MonitorDescriptorInfoResp(out property_count);
                }
                catch (Quabetix.Dex.TvleaProtocol.ProtocolException)
                {
                    throw new Quabetix.Dex.DeviceInterface.DexException("MonitorDescriptorInfo");
                }

                // Properties arrive in segments: a request for (descriptor, pi) returns
                // tag_segment_count parallel entries starting at pi, each given id pi + i.
                // Example: with property_count 5, a first reply of 3 tags gives ids 0, 1, 2 and
                // moves pi to 3. A second reply of 2 tags then gives ids 3 and 4 and ends the
                // loop.
                byte pi = 0;
                while (pi < property_count)
                {
                    byte[] unit = null;
                    byte[] type = null;
                    byte[] interval_type = null;
                    byte[] code = null;
                    byte tag_segment_count = 0;
                    byte[] tag_segment = null;

                    try
                    {
                        m_protocol.MonitorDescriptorReq(descr_id, pi);
                        m_protocol.MonitorDescriptorResp(out unit, out type, out interval_type, out code, out tag_segment_count, out tag_segment);
                    }
                    catch (Quabetix.Dex.TvleaProtocol.ProtocolException)
                    {
                        throw new Quabetix.Dex.DeviceInterface.DexException("MonitorDescriptor");
                    }

                    // unit, type, interval_type and code are indexed in parallel with the tag
                    // names, so each must hold at least tag_segment_count entries.
                    List<String> tags = ConvertNames(tag_segment, tag_segment_count);
                    for (byte i = 0; i < tag_segment_count; i++)
                    {
                        Property p = new Property();
                        p.id = (byte)(pi + i);
                        p.name = tags[i];
                        p.eUnit = ConvertUnit(unit[i]);
                        p.eType = ConvertType(type[i]);
                        p.eInterval = ConvertInterval(interval_type[i]);
                        p.code = code[i];
                        d.propertyList.Add(p);
                    }

                    pi += tag_segment_count;
                }
            }

            return descriptor_list;
        }


        /// <summary>
        /// Returns the first matching attribute's value and unit, or null when the pattern matches
        /// nothing or the read fails. Further matches from a wildcard are read but ignored.
        /// </summary>
        public Tuple<double, EUnit> ReadValue(string groupdotname)
        {
            List<Attribute> attributeList = ReadValues(groupdotname);
            if (attributeList == null)
                return null;

            if (attributeList.Count == 0)
                return null;

            return new Tuple<double, EUnit>(attributeList[0].value, attributeList[0].property.eUnit);
        }


        /// <summary>
        /// An id matches when it parses to the same integer as intrepr, equals namerepr ignoring
        /// case, or ends in * with namerepr starting with the text before it. A non-numeric id
        /// becomes -1, which no byte id can equal, and a lone * has an empty prefix that matches
        /// every name. Example: te* matches Temp, and 3 matches the entry whose id is 3.
        /// </summary>
        bool MatchId(string id, int intrepr, string namerepr)
        {
            int id_int;
            try
            {
                id_int = Int32.Parse(id);
            }
            catch (FormatException)
            {
                id_int = -1;
            }
            if (id_int == intrepr)
                return true;

            if (id.ToLower() == namerepr.ToLower())
                return true;

            if (id.EndsWith("*"))
            {
                String prefix = id.Substring(0, id.Length - 1);
                if (namerepr.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }



        // Source syntax:     [group.]tag    where *tag can be wildcarded with *  as last character in tag name
        public List<Attribute> ReadValues(string groupdotname)
        {
            // Both lists are fetched fresh from the device, so one call costs several round trips
            // before any value is read.
            List<Group> groupList = Groups();
            Dictionary<byte, Descriptor> descriptorList = Descriptors();

            List<Attribute> attributeList = new List<Attribute>();

            Dictionary<byte, String> groupNameMap = new Dictionary<byte, String>();

            // Splits on the first dot only, so a.b.c gives group a and tag b.c. With no dot, the
            // group pattern is *, which matches every group.
            String[] parts = groupdotname.Split(new char[] { '.' }, 2);
            String sgroup = null;
            String sattr = null;
            if (parts.Length == 1)
            {
                sgroup = "*";
                sattr = parts[0];
            }
            else if (parts.Length == 2)
            {
                sgroup = parts[0];
                sattr = parts[1];
            }
            else
                return attributeList;

            foreach (Group g in groupList)
            {
                groupNameMap[g.id] = g.name;
                if (MatchId(sgroup, g.id, g.name))
                {
                    Descriptor d = descriptorList[g.descriptorId];

                    foreach (Property p in d.propertyList)
                    {
                        if (MatchId(sattr, p.id, p.name))
                        {
                            Attribute attr = new Attribute();
                            attr.group = g.id;
                            attr.property = p;
                            attributeList.Add(attr);
                        }
                    }
                }
            }

            // Returns null, not an empty list, when nothing matched; ReadValue treats null and
            // empty alike as no result.
            if(attributeList.Count == 0)
                return null;

            // Values are written into the attribute objects already in the list, so the same list
            // is returned once reading succeeds.
            if (!ReadValues(attributeList))
                return null;

            return attributeList;
        }


        /// <summary>
        /// Buckets attributes by group id, keeping their order within each group. It then sends one
        /// MonitorReadReq per group with that group's property ids and decodes the reply in the
        /// same order. Returns false at the first protocol failure; attributes of groups already
        /// read keep their new values.
        /// </summary>
        public bool ReadValues(List<Attribute> attributeList)
        {
            // request and read monitor values for list, grouped by group
            Dictionary<byte, List<Attribute>> groupToAttributeList = new Dictionary<byte, List<Attribute>>();
            foreach (Attribute attrib in attributeList)
            {
                byte group_id = attrib.group;
                if (groupToAttributeList.ContainsKey(group_id))
                {
                    List<Attribute> entry = groupToAttributeList[group_id];
                    entry.Add(attrib);
                }
                else
                {
                    List<Attribute> entry = new List<Attribute>();
                    entry.Add(attrib);
                    groupToAttributeList.Add(group_id, entry);
                }
            }

            foreach (KeyValuePair<byte, List<Attribute>> pair in groupToAttributeList)
            {
                List<Attribute> attributes = pair.Value;
                byte group_id = pair.Key;

                byte[] propertyId_list = new byte[attributes.Count];
                for (int i = 0; i < propertyId_list.Length; i++)
                {
                    propertyId_list[i] = attributes[i].property.id;
                }

                byte[] values = null;

                try
                {
                    m_protocol.MonitorReadReq(group_id, propertyId_list);
                    m_protocol.MonitorReadResp(out values);
                }
                catch (Quabetix.Dex.TvleaProtocol.ProtocolException)
                {
                    return false;
                }

                // The reply carries the values back to back with no tags, so each attribute's
                // eType decides how much is consumed, and a wrong type shifts every later value of
                // that group.
                Typestream ts = new Quabetix.Dex.Utilities.Typestream(values);

                foreach (Attribute attrib in attributes)
                {
                    if (attrib.property.eType == EType.Int8)
                    {
                        sbyte val;
                        ts.Get(out val);
                        attrib.value = val;
                    }
                    else if (attrib.property.eType == EType.Int16)
                    {
                        short val;
                        ts.Get(out val);
                        attrib.value = val;
                    }
                    else if (attrib.property.eType == EType.Int32)
                    {
                        int val;
                        ts.Get(out val);
                        attrib.value = val;
                    }
                    else if (attrib.property.eType == EType.Uint8)
                    {
                        byte val;
                        ts.Get(out val);
                        attrib.value = val;
                    }
                    else if (attrib.property.eType == EType.Uint16)
                    {
                        ushort val;
                        ts.Get(out val);
                        attrib.value = val;
                    }
                    else if (attrib.property.eType == EType.Uint32)
                    {
                        uint val;
                        ts.Get(out val);
                        attrib.value = val;
                    }
                    else if (attrib.property.eType == EType.Float)
                    {
                        float val;
                        ts.Get(out val);
                        attrib.value = val;
                    }
                    else if (attrib.property.eType == EType.Boolean)
                    {
                        // Booleans are stored as 0 or 1, so any nonzero byte reads as 1.
                        byte val;
                        ts.Get(out val);
                        attrib.value = (val == 0) ? 0 : 1;
                    }
                    else
                    {
                        // Properties built by Descriptors never reach this branch, since
                        // ConvertType returns only the eight types handled above.
                        throw new Quabetix.Dex.DeviceInterface.DexException("Monitor read value failed - unknown value type");
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Both WriteValue overloads ignore their arguments and report failure.
        /// </summary>
        public bool WriteValue(string groupdotname, string data)
        {
            // not supported
            return false;
        }


        public bool WriteValue(byte groupId, byte propertyId, EType type, string data)
        {
            // not supported
            return false;
        }


        /// <summary>
        /// The monitor offers no reset; HasReset and Reset both return false.
        /// </summary>
        public bool HasReset()
        {
            return false;
        }


        public bool Reset()
        {
            return false;
        }


        #region IDisposable Members

        /// <summary>
        /// Only sets the flag; the protocol object passed to the constructor is not released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;

            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
