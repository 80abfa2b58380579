/*
 * Reads and writes named device settings, each addressed as target.name, over a shared protocol
 * connection. On first use by a descriptor or bulk read, descriptors for all settings are fetched
 * from the device in three steps: the list of targets, each target's settings count, then each
 * descriptor by index. They are cached in a dictionary sorted by full name. Bulk reads walk that
 * cache and fetch each current value with its own get request, formatting the raw bytes by the
 * type code returned with them. Writes pack a parsed text value into the narrowest fitting element
 * type and map the device's status code to a settings exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabetix.Dex.AudiodongleProtocol;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Settings;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Audiodongle.Plugin
{
    public class DeveloperSettings : ISettings
    {
        private ProtocolSysDef m_protocol;

        /// <summary>
        /// Keyed by target.name. Stays null until a load completes, so a load that throws is
        /// retried on the next call.
        /// </summary>
        private SortedDictionary<string, Descriptor> m_descriptors;

        private bool disposed = false;

        public DeveloperSettings(ProtocolSysDef protocol)
        {
            m_protocol = protocol;
        }

        public List<Descriptor> GetDescriptors()
        {
            // This lazy load is shared by the descriptor and bulk read methods; once filled, the
            // cache is not reloaded.
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            List<Descriptor> list = new List<Descriptor>();

            // Values come out in the dictionary's sorted key order.
            foreach (var pair in m_descriptors)
            {
                list.Add(pair.Value);
            }

            return list;
        }

        public Descriptor GetDescriptor(string name)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            Descriptor result;
            // Lookup uses the exact cached key, including the target spelled as the device listed
            // it.
            if (!m_descriptors.TryGetValue(name, out result))
            {
                throw new SettingNotFoundException(name);
            }

            return result;
        }

        public List<Tuple<string, string>> GetSettings(FormatStyle style)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            List<Tuple<string, string>> values = new List<Tuple<string, string>>();

            // Each descriptor costs one get round trip, and any failing read aborts the whole list
            // with its exception.
            foreach (KeyValuePair<string, Descriptor> item in m_descriptors)
            {
                var value = SettingReadSingle(item.Key, style);
                values.Add(new Tuple<string, string>(item.Key, value));
            }

            return values;

        }
        public List<Tuple<string, string>> GetSettingsStartWith(string value, FormatStyle style)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            List<Tuple<string, string>> values = new List<Tuple<string, string>>();

            foreach (KeyValuePair<string, Descriptor> item in m_descriptors)
            {
                // This is a prefix filter on the full name, so a target followed by a dot selects
                // just that target's settings.
                if (item.Key.StartsWith(value))
                {
                    var sValue = SettingReadSingle(item.Key, style);
                    values.Add(new Tuple<string, string>(item.Key, sValue));
                }
            }

            return values;
        }
        public string GetSetting(string name, FormatStyle style)
        {
            // Reads straight from the device, without consulting or loading the descriptor cache.
            return SettingReadSingle(name, style);
        }

        public double[] GetSettingAsNumber(string name)
        {
            // Eyes-only is never needed for Developer tool. As such returning null
            return null;
        }

        public void SetSetting(string name, string value)
        {
            //Check format
            string[] parts = name.Trim().Split('.');
            // Exactly one dot is allowed: a.b.c, or a name with no dot, is rejected before
            // anything is sent.
            if (parts.Length != 2)
            {
                throw new SettingNotFoundException("wrong format (<target>.<name>)");
            }

            //Check values
            byte[] bTarget = System.Text.Encoding.UTF8.GetBytes(parts[0].ToLower());
            // The target part is lowercased, but the name part keeps its case.
            byte[] bName = System.Text.Encoding.UTF8.GetBytes(parts[1]);

            //default to uint8
            uint elementcount = 0;
            Quabetix.Dex.Utilities.Typestream typestream = new Quabetix.Dex.Utilities.Typestream();
            ProtocolSysDef.ESettingSetType eSetType = ProtocolSysDef.ESettingSetType.UINT8;

            ArgumentParser parser = new ArgumentParser();

            //Check the type - we need it back before SettingSetReq
            if (value.Contains('.'))
            {
                // Any dot anywhere in the value selects the float path, and every parsed number is
                // narrowed to a single-precision float.
                if (!parser.TryParseArgument(value, out List<double> floats))
                {
                    throw new SettingParseException("failed to parse the value");
                }

                foreach (var single in floats)
                {
                    typestream.Add((float)single);
                }

                eSetType = ProtocolSysDef.ESettingSetType.FLOAT;
                elementcount = (uint)floats.Count();
            }
            else
            {
                if (!parser.TryParseArgument(value, out List<long> longs))
                {
                    throw new SettingParseException("failed to parse the value");
                }

                // An empty list leaves min and max at zero, so it falls into the UINT8 branch with
                // zero elements.
                long min = 0;
                long max = 0;
                if (longs.Count() != 0)
                {
                    min = longs.Min();
                    max = longs.Max();
                }
                // One type, the narrowest that holds both min and max, is chosen for the whole
                // list: -5 and 100 give INT8, -200 gives INT16, and 200 with 300 give UINT16,
                // since they exceed a byte but are not negative.
                if (min < 0)
                {
                    if (min >= sbyte.MinValue && max <= sbyte.MaxValue)
                    {
                        foreach (var single in longs)
                        {
                            typestream.Add(Convert.ToSByte(single));
                        }
                        eSetType = ProtocolSysDef.ESettingSetType.INT8;
                    }
                    else if (min >= short.MinValue && max <= short.MaxValue)
                    {
                        foreach (var single in longs)
                        {
                            typestream.Add(Convert.ToInt16(single));
                        }
                        eSetType = ProtocolSysDef.ESettingSetType.INT16;
                    }
                    else if (min >= int.MinValue && max <= int.MaxValue)
                    {
                        foreach (var single in longs)
                        {
                            typestream.Add(Convert.ToInt32(single));
                        }
                        eSetType = ProtocolSysDef.ESettingSetType.INT32;
                    }
                    else
                    {
                        // Values outside the 32-bit signed range end here.
                        throw new SettingOutOfRangeException();
                    }
                }
                else
                {
                    if (max <= byte.MaxValue)
                    {
                        foreach (var single in longs)
                        {
                            typestream.Add(Convert.ToByte(single));
                        }
                        eSetType = ProtocolSysDef.ESettingSetType.UINT8;
                    }
                    else if (max <= ushort.MaxValue)
                    {
                        foreach (var single in longs)
                        {
                            typestream.Add(Convert.ToUInt16(single));
                        }
                        eSetType = ProtocolSysDef.ESettingSetType.UINT16;
                    }
                    else if (max <= uint.MaxValue)
                    {
                        foreach (var single in longs)
                        {
                            typestream.Add(Convert.ToUInt32(single));
                        }
                        eSetType = ProtocolSysDef.ESettingSetType.UINT32;
                    }
                    else
                    {
                        // Non-negative values above uint.MaxValue end here.
                        throw new SettingOutOfRangeException();
                    }
                }

                // The element count is the number of parsed values, not the packed byte length.
                elementcount = (uint)longs.Count();
            }

            //Load the data
            byte[] bData = typestream.ToBytes();

            //Check data count
            if (value.Length > 256)
            {
                // This limit applies to the character count of the text value. It is tested after
                // packing, but before anything is sent to the device.
                throw new SettingCountException("value is too large for protocol");
            }

            //Do the set
            if (!m_protocol.SettingSetReq(bTarget,
                                          bName,
                                          elementcount,
                                          (byte)eSetType,
                                          bData))
            {
                throw new DexException("SettingSetReq");
            }

            if(!m_protocol.SettingSetResp(out byte statuscode))
            {
                throw new DexException("SettingSetResp");
            }

            string s;

            // The status byte is cast to the set-status enum, and any value with no matching case
            // reaches the default branch and throws.
            switch((ProtocolSysDef.ESettingSetStatus)statuscode)
            {
                default:
                    throw new DexException("Status unknown");

                case ProtocolSysDef.ESettingSetStatus.OK: return;
                case ProtocolSysDef.ESettingSetStatus.ERROR_TARGET:
                    // The message quotes the full name passed in, not just the target.
                    s = "Target '{0}' is unknown";
                    s = String.Format(s, name);
                    throw new SettingNotFoundException(s);

                case ProtocolSysDef.ESettingSetStatus.ERROR_NAME:
                    s = "Name '{0}' is unknown";
                    s = String.Format(s, name);
                    throw new SettingNotFoundException(s);

                case ProtocolSysDef.ESettingSetStatus.ERROR_COUNT: throw new SettingCountException("Value has too many elements");
                case ProtocolSysDef.ESettingSetStatus.ERROR_RANGE: throw new SettingOutOfRangeException("Value is out of range");
                case ProtocolSysDef.ESettingSetStatus.ERROR_TYPE: throw new SettingInternalException("Value has unknown type");
                case ProtocolSysDef.ESettingSetStatus.ERROR_READONLY: throw new SettingReadOnlyException("Setting is read-only");
                case ProtocolSysDef.ESettingSetStatus.ERROR_INTERNAL: throw new SettingInternalException("Internal error in settings system");
                case ProtocolSysDef.ESettingSetStatus.ERROR_LOCKED: throw new SettingInternalException("Settings system is locked for write access");
            }
        }

        public void SetSetting(string name, double value)
        {
        }

        public void SetSetting(string name, double[] values)
        {
        }

        #region LocalMethods

        /// <summary>
        /// Returns true or throws. Descriptors are set to null first, and callers pass the cache
        /// field itself, so the cache stays null if any step throws.
        /// </summary>
        private bool SettingReadDescriptors(out SortedDictionary<string, Descriptor> descriptors)
        {
            descriptors = null;

            if (!m_protocol.SettingTargetsinfoReq())
            {
                throw new DexException("SettingTargetsinfoReq");
            }

            if (!m_protocol.SettingTargetsinfoResp(out uint count, out byte[] targets))
            {
                throw new DexException("SettingTargetsinfoResp");
            }
            // A zero target count is treated as a device error, not as an empty settings list.
            if (count == 0)
            {
                throw new DexException("no target groups for settings found on the device.");
            }

            // The reply packs the target names into one ASCII buffer, separated by spaces and
            // padded with NULs; empty pieces from repeated spaces are dropped.
            string sTargetList = System.Text.Encoding.ASCII.GetString(targets).TrimEnd('\0');

            var targetList = sTargetList.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());

            return SettingReadTargetDescriptors(targetList, out descriptors);
        }

        /// <summary>
        /// Builds the full map before assigning it, so the out parameter is set only after every
        /// target has been read.
        /// </summary>
        private bool SettingReadTargetDescriptors(IEnumerable<string> targetList, out SortedDictionary<string, Descriptor> descriptors)
        {

            var read = new SortedDictionary<string, Descriptor>();

            foreach (var target in targetList)
            {
                byte[] bTarget = System.Text.Encoding.ASCII.GetBytes(target);

                if (!m_protocol.SettingSettingsinfoReq(bTarget))
                {
                    throw new DexException("SettingSettingsinfoReq");
                }

                if (!m_protocol.SettingSettingsinfoResp(out uint count))
                {
                    throw new DexException("SettingSettingsinfoResp");
                }

                // Descriptors are fetched by zero-based index within the target, from 0 up to
                // count minus one.
                for (uint i = 0; i < count; i++)
                {
                    if (!m_protocol.SettingDescriptorReq(bTarget, i))
                    {
                        throw new DexException("SettingDescriptorReq");
                    }

                    byte[] bName = null;
                    if (!m_protocol.SettingDescriptorResp(out byte status, out byte type,
                                                          out uint data_count,
                                                          out int data_min,
                                                          out uint data_max,
                                                          out byte permission, out bName))
                    {
                        throw new DexException("SettingDescriptorResp");
                    }

                    // Descriptors with a nonzero status are skipped silently.
                    if (status == 0)
                    {
                        Descriptor descriptor = new Descriptor();
                        descriptor.eType = ConvertType(type);
                        descriptor.count = (int)data_count;
                        descriptor.min = data_min;
                        descriptor.max = data_max;
                        descriptor.ePermission = ConvertPermission(permission);
                        // The full name is the target as listed by the device, a dot, then the
                        // ASCII name with trailing NULs removed.
                        descriptor.name = target + "." +
                                          System.Text.Encoding.ASCII.GetString(bName).TrimEnd('\0');

                        // A repeated full name makes Add throw, and that exception ends the whole
                        // load, so nothing is cached.
                        try
                        {
                            read.Add(descriptor.name, descriptor);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
            }
            descriptors = read;
            return true;
        }

        /// <summary>
        /// Same name rules as SetSetting: exactly one dot, with the target lowercased before
        /// sending.
        /// </summary>
        private string SettingReadSingle(string sName, FormatStyle style)
        {
            string[] parts = sName.Trim().Split('.');
            if (parts.Length != 2)
            {
                throw new SettingNotFoundException(sName);
            }

            //Check values
            byte[] bTarget = System.Text.Encoding.UTF8.GetBytes(parts[0].ToLower());
            byte[] bName = System.Text.Encoding.UTF8.GetBytes(parts[1]);


            if (!m_protocol.SettingGetReq(bTarget, bName))
            {
                throw new DexException("SettingGetReq");
            }

            byte status = 0xFF;
            uint count = 0;
            byte type = 0;
            byte[] bData = null;
            if (!m_protocol.SettingGetResp(out status, out count, out type, out bData))
            {
                throw new DexException("SettingGetResp");
            }

            // Only OK yields a value. Every other status throws, including codes with no case, and
            // name or target errors are reported as not found.
            switch (status)
            {
                default:
                    throw new SettingInternalException();

                case (byte)ProtocolSysDef.ESettingGetStatus.ERROR_INTERNAL:
                    throw new SettingInternalException();

                case (byte)ProtocolSysDef.ESettingGetStatus.ERROR_LENGTH:
                    throw new SettingInternalException();

                case (byte)ProtocolSysDef.ESettingGetStatus.ERROR_NAME:
                    throw new SettingNotFoundException(sName);

                case (byte)ProtocolSysDef.ESettingGetStatus.ERROR_TARGET:
                    throw new SettingNotFoundException(sName);

                case (byte)ProtocolSysDef.ESettingGetStatus.OK:
                    return SettingApplyStyleFormat(style, type, bData);
            }

        }

        /// <summary>
        /// Only the unsigned types keep the requested style. Signed, string and float values, and
        /// unknown type codes, use DEFAULT, so any other style requested for an int16 still prints
        /// it in decimal.
        /// </summary>
        private Typeprinter.EFormatStyle ChooseFormatStyle(byte eType,
                                                           Typeprinter.EFormatStyle eFormatStyle)
        {
            Typeprinter.EFormatStyle eRes = Typeprinter.EFormatStyle.DEFAULT;

            switch (eType)
            {
                case 0: return eFormatStyle; //UInt8
                case 1: return eFormatStyle; //UInt16
                case 2: return eFormatStyle; //UInt32
                case 3: return Typeprinter.EFormatStyle.DEFAULT; //Int8 - always decimal
                case 4: return Typeprinter.EFormatStyle.DEFAULT; //Int16 - always decimal
                case 5: return Typeprinter.EFormatStyle.DEFAULT; //Int32 - always decimal
                case 6: return Typeprinter.EFormatStyle.DEFAULT; //String
                case 7: return Typeprinter.EFormatStyle.DEFAULT; //Float
            }

            return eRes;
        }

        private string SettingApplyStyleFormat(FormatStyle style, byte type, byte[] value)
        {
            //type
            //      0   uint8
            //      1   uint16
            //      2   uint32
            //      3   int8
            //      4   int16
            //      5   int32
            //      6   string
            //      7   float

            bool r = Typeprinter.TryParseFormatStyle(style.Style.ToString(), out Typeprinter.EFormatStyle eStyle);

            // The caller's style is mapped to the printer's style by its name, and a name the
            // printer does not know throws.
            if (!r)
            {
                throw new SettingFormatStyleException(style.Style);
            }

            //make sure we apply string in a correct way:
            eStyle = ChooseFormatStyle(type, eStyle);

            Typeprinter typeprinter = new Typeprinter(eStyle);

            // Dispatches on the type code returned with the value, not on the cached descriptor's
            // type; an unknown code yields an empty string.
            switch (type)
            {
                case 0: return typeprinter.FromBytesUInt8(value);
                case 1: return typeprinter.FromBytesUInt16(value);
                case 2: return typeprinter.FromBytesUInt32(value);
                case 3: return typeprinter.FromBytesInt8(value);
                case 4: return typeprinter.FromBytesInt16(value);
                case 5: return typeprinter.FromBytesInt32(value);
                case 6:
                    // With StringApostrophe set, string values are wrapped in single quotes, so
                    // abc becomes 'abc'.
                    if (style.StringApostrophe == true)
                    {
                        return $"'{typeprinter.FromBytesString(value)}'";
                    }
                    else
                    {
                        return typeprinter.FromBytesString(value);
                    }
                case 7: return typeprinter.FromBytesFloat(value);
                default: return String.Empty;
            }
        }

        /// <summary>
        /// Maps a device type code to the descriptor type, and unknown codes fall back to UINT8.
        /// </summary>
        private static EType ConvertType(byte typevalue)
        {
            switch (typevalue)
            {
                case 0: return EType.UINT8;
                case 1: return EType.UINT16;
                case 2: return EType.UINT32;
                case 3: return EType.INT8;
                case 4: return EType.INT16;
                case 5: return EType.INT32;
                case 7: return EType.FLOAT;
                case 6: return EType.STRING;
            }
            return EType.UINT8;
        }

        /// <summary>
        /// Any code other than 0 (read-only) is treated as read-write.
        /// </summary>
        private static EPermission ConvertPermission(byte permissionvalue)
        {
            switch (permissionvalue)
            {
                case 0: return EPermission.READ_ONLY;
                case 1: return EPermission.READ_WRITE;
            }
            return EPermission.READ_WRITE;
        }

        #endregion

        #region IDisposable Support
        /// <summary>
        /// Only sets the flag: the descriptor cache and the protocol are left as they are.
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
