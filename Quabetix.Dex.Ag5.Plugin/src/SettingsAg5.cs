/*
 * Exposes a device's settings through ISettings by sending ProtocolSys request/response pairs to
 * the device. Descriptors for every target are fetched once, on the first call that needs them,
 * and cached in m_descriptors sorted by their "target.name" key. The listing calls walk that cache
 * and read each value from the device on every call. Writes either parse a string or inspect
 * doubles, pack the values into the narrowest integer type or into 32-bit floats, and send them
 * with their element count. The status reply is then mapped to a typed exception. Each request is
 * followed directly by reading its matching response, and a failed protocol call throws
 * DexException naming that call.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Quabetix.Dex.Ag5Protocol;
using Quabetix.Dex.Utilities;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Settings;


namespace Quabetix.Dex.Ag5.Plugin
{
    public class SettingsAg5 : ISettings, IDisposable
    {
        /// <summary>
        /// The protocol object is used as given: nothing in this class opens or closes it.
        /// </summary>
        public SettingsAg5(ProtocolSys protocol) { this.m_protocol = protocol; }

        /* public */
        public List<Descriptor> GetDescriptors()
        {
            // Descriptors load lazily on first use. After that the cache is reused and never
            // refreshed here, so settings the device gains later will not be listed.
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            // Returns a new list in key order, since the SortedDictionary sorts by "target.name".
            // Callers can change the list without touching the cache.
            var tmp = new List<Descriptor>();
            foreach (var el in m_descriptors)
            {
                tmp.Add(el.Value);
            }
            return tmp;
        }

        /* public */
        public Descriptor GetDescriptor(string name)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }
            Descriptor result;
            // Lookup is an exact, case-sensitive match against the cached keys. An unknown name
            // throws instead of returning null.
            if (m_descriptors.TryGetValue(name, out result) == false)
            {
                throw new SettingNotFoundException(name);
            }
            return result;
        }

        /* public */
        public List<Tuple<string, string>> GetSettings(FormatStyle style)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            var tmp = new List<Tuple<string, string>>();

            // Makes one get request/response round trip per cached descriptor, so the cost grows
            // with the number of settings. Any failing read aborts the whole list with its
            // exception.
            foreach (var el in m_descriptors)
            {
                var name = el.Key;
                var valueStr = SettingReadSingle(name, style);
                tmp.Add(new Tuple<string, string>(name, valueStr));
            }

            return tmp;
        }

        /* public */
        public List<Tuple<string, string>> GetSettingsStartWith(string value, FormatStyle style)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            var tmp = new List<Tuple<string, string>>();
            foreach (var el in m_descriptors)
            {
                var name = el.Key;

                // Matches against the full "target.name" key, so a prefix such as "system."
                // selects all settings of that target.
                if (name.StartsWith(value))
                {
                    var valueStr = SettingReadSingle(name, style);
                    tmp.Add(new Tuple<string, string>(name, valueStr));
                }
            }

            return tmp;
        }

        /// <summary>
        /// Reads straight from the device without loading or consulting the descriptor cache.
        /// </summary>
        public string GetSetting(string name, FormatStyle style)
        {
            return SettingReadSingle(name, style);
        }

        public double[] GetSettingAsNumber(string name) { return null; }

        /// <summary>
        /// Wraps the number in a one-element array so it goes through the same integer/float
        /// detection as the array overload.
        /// </summary>
        public void SetSetting(string name, double value)
        {
            double[] values = new double[1];
            values[0] = value;
            SetSetting(name, values);
        }

        public void SetSetting(string name, string value)
        {
            // required by clean-code implementation
            Typestream ts = null;
            ProtocolSys.ESettingSetType eType = 0;

            // An empty string is rejected before any parsing is tried.
            if (value.Length == 0)
            {
                throw new SettingParseException("value contains no elements");
            }


            ArgumentParser parser = new ArgumentParser();


            uint count = 0;
            List<double> outFloats;
            // Both parses are tried and integers win when both succeed. A value that parses as
            // integers is sent in the narrowest integer type; only values that fail integer
            // parsing go out as floats.
            bool isFloat = parser.TryParseArgument(value, out outFloats);

            List<Int64> outInts;
            bool isInt = parser.TryParseArgument(value, out outInts);

            if (isInt)
            {
                count = (uint)outInts.Count();
                IntegersToTypestream(outInts, out ts, out eType);
            }
            else if (isFloat)
            {
                count = (uint)outFloats.Count();
                FloatsToTypestream(outFloats, out ts, out eType);
            }
            else
            {
                throw new SettingParseException("failed to parse the value");
            }


            // ts is always assigned by this point, because each branch that does not throw fills
            // it.
            WriteValuedataToSetting(name, ts.ToBytes(), count, eType);
        }

        public void SetSetting(string name, double[] values)
        {
            // required by clean-code implementation
            Typestream ts = null;
            // An empty array passes IsInteger, leaves ts empty with type value 0, and is sent with
            // count 0.
            ProtocolSys.ESettingSetType eType = 0;
            UInt32 count;


            // detect above data is a Integer or a Float, then if it Int, check size


            if (IsInteger(values))
            {
                // Every element is whole here; for example {2.0, 300.0} becomes {2, 300} and is
                // packed as UINT16.
                List<Int64> valuesInt = new List<Int64>();
                for (int i = 0; i < values.Length; ++i)
                {
                    valuesInt.Add((long)(values[i]));
                }
                IntegersToTypestream(valuesInt, out ts, out eType);
            }
            else
            {
                // At least one element has a fraction, e.g. {1, 2.5}, so every element, whole or
                // not, is sent as a 32-bit float.
                List<double> valuesFloats = new List<double>();
                for (int i = 0; i < values.Length; ++i)
                {
                    valuesFloats.Add(values[i]);
                }
                FloatsToTypestream(valuesFloats, out ts, out eType);
            }


            count = (uint)values.Length; // 'count' is number of "items in value field". 
                                         //  Not size; not amount of bytes.
                                         //  99% of the time 'count' will be 1.

            WriteValuedataToSetting(name, ts.ToBytes(), count, eType);
        }

        /// <param name="count">the amount of elements in 'valuedata'; 
        ///                    the bytes in 'valuedata' will be a multiple of this</param>
        private void WriteValuedataToSetting(string name, byte[] valuedata, UInt32 count, ProtocolSys.ESettingSetType eType)
        {
            // required by clean-code implementation
            string error;

            // check for correct name format
            string[] splitname = name.Trim().Split('.');
            // The name must contain exactly one dot, so "a.b.c" and "ab" are rejected before
            // anything is sent. Only the target part is lower-cased; the setting part keeps its
            // case.
            if (splitname.Count() != 2)
            {
                throw new SettingNotFoundException("wrong format (<target>.<name>)");
            }
            byte[] targetname;
            targetname = System.Text.Encoding.UTF8.GetBytes(splitname[0].ToLower());

            byte[] settingname;
            settingname = System.Text.Encoding.UTF8.GetBytes(splitname[1]);


            // The element limit is checked locally, so an oversized count never reaches the
            // device. A count of exactly 256 is allowed.
            if (count > 256)
            {
                throw new SettingCountException("value is too large for protocol");
            }


            // eType is sent as its raw byte value, next to the packed bytes and the element count.
            if (m_protocol.SettingSetReq(targetname, settingname, count, (byte)eType, valuedata) == false)
            {
                throw new DexException("SettingSetReq");
            }

            // When the setting has been transmitted, an new message must be read from the device, to detect errors
            // on data or data count
            byte status;
            if (m_protocol.SettingSetResp(out status) == false)
            {
                throw new DexException("SettingSetResp");
            }
            // Each device status code maps to an exception type. Type, internal and locked
            // failures all surface as SettingInternalException, told apart only by their message,
            // and an unlisted code becomes a plain DexException.
            switch (status)
            {
                case (int)ProtocolSys.ESettingSetStatus.OK:
                    break;

                case (int)ProtocolSys.ESettingSetStatus.ERROR_TARGET:
                    error = "Target '{0}' is unknown";
                    // The message shows the whole "target.name" string, not only the part the
                    // device rejected.
                    error = string.Format(error, name);
                    throw new SettingNotFoundException(error);

                case (int)ProtocolSys.ESettingSetStatus.ERROR_NAME:
                    error = "Name '{0}' is unknown";
                    error = string.Format(error, name);
                    throw new SettingNotFoundException(error);

                case (int)ProtocolSys.ESettingSetStatus.ERROR_COUNT:
                    throw new SettingCountException("Value has too many elements");

                case (int)ProtocolSys.ESettingSetStatus.ERROR_RANGE:
                    throw new SettingOutOfRangeException("Value is out of range");

                case (int)ProtocolSys.ESettingSetStatus.ERROR_TYPE:
                    throw new SettingInternalException("Value has unknown type");

                case (int)ProtocolSys.ESettingSetStatus.ERROR_READONLY:
                    throw new SettingReadOnlyException("Setting is read-only");

                case (int)ProtocolSys.ESettingSetStatus.ERROR_INTERNAL:
                    throw new SettingInternalException("Internal error in settings system");
                case (int)ProtocolSys.ESettingSetStatus.ERROR_LOCKED:
                    throw new SettingInternalException("Settings system is locked for write access");
                default:
                    throw new DexException("Status unknown");
            }
        }


        /// <summary>
        /// Returns true or throws, so callers can ignore the result. Because descriptors is set to
        /// null first, a failure leaves m_descriptors null and the next public call tries the whole
        /// load again.
        /// </summary>
        private bool SettingReadDescriptors(out SortedDictionary<string, Descriptor> descriptors)
        {
            descriptors = null;


            // "targetlist" is a list of names of targets (that can hold settings)
            if (m_protocol.SettingTargetsinfoReq() == false)
            {
                throw new DexException("SettingTargetsinfoReq");
            }

            // When the 'targets' list is transmitted, an new message must be read from the device, to fetch the settings
            // - eg the targetnames in the form of: "audiometer audiogram plugin pluginPro system test\0"

            UInt32 nTargets;
            byte[] targetnames;

            if (m_protocol.SettingTargetsinfoResp(out nTargets, out targetnames) == false)
            {
                throw new DexException("SettingTargetsinfoResp");
            }

            // An empty target list is treated as an error, not as a device without settings.
            if (nTargets == 0)
            {
                throw new DexException("no target groups for settings found on the device.");
            }


            // Target names arrive as one ASCII buffer separated by spaces. Trailing NULs are
            // trimmed and repeated spaces give no empty entries, so "a  b" yields a and b.
            // nTargets is only checked for zero; the list itself comes from the split text.
            string targetsString = Encoding.ASCII.GetString(targetnames).TrimEnd('\0');
            var targetList = targetsString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(tn => tn.Trim());


            // then descriptors can be obtained:
            return SettingReadTargetDescriptors(targetList, out descriptors);
        }

        private bool SettingReadTargetDescriptors(IEnumerable<string> targetList, out SortedDictionary<string, Descriptor> descriptors)
        {

            // Builds a fresh dictionary and hands it out only at the end, so a failure part way
            // never leaves a half-filled cache.
            var read = new SortedDictionary<string, Descriptor>();

            foreach (string t in targetList)
            {
                byte[] name;


                name = Encoding.ASCII.GetBytes(t);

                if (m_protocol.SettingSettingsinfoReq(name) == false)
                {
                    throw new DexException("SettingSettingsinfoReq");
                }

                UInt32 count;
                if (m_protocol.SettingSettingsinfoResp(out count) == false)
                {
                    throw new DexException("SettingSettingsinfoResp");
                }

                // Descriptors are addressed by index 0 to count-1 within the target, and each one
                // needs its own request/response pair.
                for (uint i = 0; i < count; ++i)
                {
                    if (m_protocol.SettingDescriptorReq(name, i) == false)
                    {
                        throw new DexException("SettingDescriptorReq");
                    }
                    byte status, type;
                    UInt32 elementCount;
                    Int32 min;
                    UInt32 max;
                    byte permission;
                    byte[] subname = null;
                    if (m_protocol.SettingDescriptorResp(out status, out type, out elementCount, out min, out max, out permission, out subname) == false)
                    {
                        throw new DexException("SettingDescriptorResp");
                    }

                    // Entries with a non-zero status are skipped without error, so the cache can
                    // hold fewer settings than count.
                    if (status == 0)
                    {
                        var d = new Descriptor();
                        d.eType = ConvertType(type);
                        d.count = (int)elementCount;
                        d.min = min;
                        d.max = max;
                        d.ePermission = ConvertPermission(permission);
                        // The key is the target, a dot, then the sub-name with trailing NULs
                        // removed. This is the form that SettingReadSingle and
                        // WriteValuedataToSetting split back apart.
                        d.name = t + "." + Encoding.ASCII.GetString(subname).TrimEnd('\0');

                        try
                        {
                            // A duplicate key makes SortedDictionary.Add throw ArgumentException,
                            // which propagates and aborts the whole load.
                            read.Add(d.name, d);
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                    }
                }
            }


            descriptors = read;
            return true;
        }


        private string SettingReadSingle(string sName, FormatStyle style)
        {
            string[] splitname = sName.Trim().Split('.');
            if (splitname.Count() != 2)
            {
                // A malformed name, without exactly one dot, is reported as not found, with the
                // raw name, before any request is sent.
                throw new SettingNotFoundException(sName);
            }

            byte[] aTarget;
            aTarget = Encoding.UTF8.GetBytes(splitname[0].ToLower());

            byte[] aSetting;
            aSetting = Encoding.UTF8.GetBytes(splitname[1]);

            if (m_protocol.SettingGetReq(aTarget, aSetting) == false)
            {
                throw new DexException("SettingGetReq");
            }

            byte status;
            UInt32 count;
            byte eType;
            byte[] valuedata = null;
            if (m_protocol.SettingGetResp(out status, out count, out eType, out valuedata) == false)
            {
                throw new DexException("SettingGetResp");
            }

            // Statuses not listed here fall through to the generic
            // internal exception after the switch.
            switch (status)
            {
                // Internal and length errors both throw SettingInternalException with no message.
                case (int)ProtocolSys.ESettingGetStatus.ERROR_INTERNAL:
                    throw new SettingInternalException();

                case (int)ProtocolSys.ESettingGetStatus.ERROR_LENGTH:
                    throw new SettingInternalException();

                case (int)ProtocolSys.ESettingGetStatus.ERROR_NAME:
                    throw new SettingNotFoundException(sName);

                case (int)ProtocolSys.ESettingGetStatus.ERROR_TARGET:
                    throw new SettingNotFoundException(sName);

                case (int)ProtocolSys.ESettingGetStatus.OK:
                    // Only OK returns a value. The bytes are decoded using the type code from this
                    // response, not from the cached descriptor.
                    return SettingApplyStyleFormat(style, eType, valuedata);
            }
            throw new SettingInternalException();
        }

        /// <summary>
        /// Type codes 0, 1 and 2 keep the requested style, codes 3 to 7 are forced to DEFAULT, and
        /// any other code yields the enum's zero value.
        /// </summary>
        private Quabetix.Dex.Utilities.Typeprinter.EFormatStyle ChooseFormatStyle(byte eType, Typeprinter.EFormatStyle eFormatStyle)
        {
            Typeprinter.EFormatStyle style = 0;
            switch (eType)
            {
                case 0:
                    {
                        style = eFormatStyle;
                        break;
                    }
                case 1:
                    {
                        style = eFormatStyle;
                        break;
                    }
                case 2:
                    {
                        style = eFormatStyle;
                        break;
                    }
                case 3:
                    {
                        style = Typeprinter.EFormatStyle.DEFAULT;
                        break;
                    }
                case 4:
                    {
                        style = Typeprinter.EFormatStyle.DEFAULT;
                        break;
                    }
                case 5:
                    {
                        style = Typeprinter.EFormatStyle.DEFAULT;
                        break;
                    }
                case 6:
                    {
                        style = Typeprinter.EFormatStyle.DEFAULT;
                        break;
                    }
                case 7:
                    {
                        style = Typeprinter.EFormatStyle.DEFAULT;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return style;
        }

        private string SettingApplyStyleFormat(FormatStyle style, byte type, byte[] value)
        {
            Typeprinter.EFormatStyle eFormatStyle;
            // The caller's style is matched to Typeprinter's enum by its ToString name, so both
            // enums need matching member names. A name with no match throws
            // SettingFormatStyleException.
            if (!Typeprinter.TryParseFormatStyle(style.Style.ToString(), out eFormatStyle))
            {
                throw new SettingFormatStyleException(style.Style);
            }


            // upon selecting printstyle by user as stated in Argparser->ostreamFormatStyle,
            // example parstyle='hex'. Check if the used type (u8, u16, u32, f) what supports using that parsestyle.
            // if not change into avaiable style
            eFormatStyle = ChooseFormatStyle(type, eFormatStyle);

            // create the formatter
            Typeprinter formatter = new Typeprinter(eFormatStyle);

            // convert the value according to the type
            string v = String.Empty;
            // An unrecognised type code leaves v empty, so the method returns an empty string
            // instead of throwing.
            switch (type)
            {
                case (byte)ProtocolSys.ESettingGetType.UINT8:
                    v = formatter.FromBytesUInt8(value); break;
                case (byte)ProtocolSys.ESettingGetType.UINT16:
                    v = formatter.FromBytesUInt16(value); break;
                case (byte)ProtocolSys.ESettingGetType.UINT32:
                    v = formatter.FromBytesUInt32(value); break;
                case (byte)ProtocolSys.ESettingGetType.INT8:
                    v = formatter.FromBytesInt8(value); break;
                case (byte)ProtocolSys.ESettingGetType.INT16:
                    v = formatter.FromBytesInt16(value); break;
                case (byte)ProtocolSys.ESettingGetType.INT32:
                    v = formatter.FromBytesInt32(value); break;
                case (byte)ProtocolSys.ESettingGetType.STRING:
                    // Strings return early and skip the final Trim, so spaces from the device are
                    // kept. StringApostrophe wraps the text as 'text'.
                    if (style.StringApostrophe == true)
                    {
                        return String.Format("'{0}'", formatter.FromBytesString(value));
                    }
                    else
                    {
                        return formatter.FromBytesString(value);
                    }
                case (byte)ProtocolSys.ESettingGetType.FLOAT:
                    v = formatter.FromBytesFloat(value); break;
            }
            return v.Trim();
        }

        /// <summary>
        /// Maps protocol type codes to the interface EType; an unknown code becomes UINT8.
        /// </summary>
        private static Quabetix.Dex.DeviceInterface.Settings.EType ConvertType(byte typevalue)
        {
            switch (typevalue)
            {
                case (byte)ProtocolSys.ESettingGetType.UINT8: return EType.UINT8;
                case (byte)ProtocolSys.ESettingGetType.UINT16: return EType.UINT16;
                case (byte)ProtocolSys.ESettingGetType.UINT32: return EType.UINT32;
                case (byte)ProtocolSys.ESettingGetType.INT8: return EType.INT8;
                case (byte)ProtocolSys.ESettingGetType.INT16: return EType.INT16;
                case (byte)ProtocolSys.ESettingGetType.INT32: return EType.INT32;
                case (byte)ProtocolSys.ESettingGetType.FLOAT: return EType.FLOAT;
                case (byte)ProtocolSys.ESettingGetType.STRING: return EType.STRING;

            }
            return EType.UINT8;    // Should never get here
        }

        /// <summary>
        /// Any permission code other than the two known ones maps to READ_ONLY.
        /// </summary>
        private static Quabetix.Dex.DeviceInterface.Settings.EPermission ConvertPermission(byte permissionvalue)
        {
            switch (permissionvalue)
            {
                case (byte)ProtocolSys.ESettingDescriptorPermission.READONLY: return EPermission.READ_ONLY;
                case (byte)ProtocolSys.ESettingDescriptorPermission.READWRITE: return EPermission.READ_WRITE;
            }
            return EPermission.READ_ONLY;  // Should never get here
        }


        /// <summary>
        /// Check if the double value contains an integer
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private bool IsInteger(double[] values)
        {
            // Math.Floor equals the value only for whole numbers: 3.0 passes, while -2.5 fails
            // because its floor is -3. NaN fails because it never equals itself, and an empty
            // array returns true.
            for (int i = 0; i < values.Length; ++i)
            {
                if (Math.Floor(values[i]) != values[i])
                { return false; }
            }

            return true;
        }


        /// <summary>
        /// Converts a list of 64-bit integers into a byte-stream, with the minimum space required
        /// Eg.
        /// 3,4      => {0x03, 0x04} (uint8)
        /// 1000, 2  => {0xE8, 0x03, 0x02, 0x00} (uint16)
        /// 10000000 => {0x80, 0x96, 0x98, 0x00} (uint32)
        /// -1, -128 => {0xFF, 0x80} (int8)
        /// 
        /// PLEASE NOTE: the eType says what type the bytestream will contain afterwards
        /// </summary>
        /// <param name="parsedValue"></param>
        /// <param name="ts"></param>
        /// <param name="eType"></param>
        private void IntegersToTypestream(List<Int64> parsedValue, out Typestream ts, out ProtocolSys.ESettingSetType eType)
        {
            // required by clean-code implementation
            ts = new Typestream();
            // An empty list returns an empty stream with type value 0.
            eType = 0;

            // empty
            if (parsedValue.Count == 0)
                return;

            // get the min and max value detected from the list
            Int64 min = parsedValue.Min();
            // The width is chosen from the extremes of the whole list, so one large element widens
            // every element.
            Int64 max = parsedValue.Max();

            // If any of the numbers are negative, interpret the entire array as a signed int array
            // Note: Int will be padded internally to work with settings - so change eType to get correct width.
            if (min < 0)
            {
                // Trace: {-1, -128} fits sbyte and packs as INT8. {-1, 200} exceeds 127 and packs
                // as INT16. {-1, 3000000000} exceeds int.MaxValue and throws.
                if (min >= sbyte.MinValue && max <= sbyte.MaxValue)
                {
                    foreach (var item in parsedValue)
                    {
                        // The range check above means every item fits, so the Convert call does
                        // not overflow here.
                        ts.Add(Convert.ToSByte(item));
                    }
                    eType = ProtocolSys.ESettingSetType.INT8;
                }
                else if (min >= short.MinValue && max <= short.MaxValue)
                {
                    foreach (var item in parsedValue)
                    {
                        ts.Add(Convert.ToInt16(item));
                    }
                    eType = ProtocolSys.ESettingSetType.INT16;
                }
                else if (min >= int.MinValue && max <= int.MaxValue)
                {
                    foreach (var item in parsedValue)
                    {
                        ts.Add(Convert.ToInt32(item));
                    }
                    eType = ProtocolSys.ESettingSetType.INT32;
                }
                else
                {
                    throw new SettingOutOfRangeException();
                }
            }
            //  Else if none of the numbers are negative, interpret the entire array depending on the 
            //  largest number in the array 
            else
            {
                // Non-negative lists use unsigned types: {255} is UINT8, {256} is UINT16, {70000}
                // is UINT32, and anything above uint.MaxValue throws.
                if (max <= byte.MaxValue)
                {
                    foreach (var item in parsedValue)
                    {
                        ts.Add(Convert.ToByte(item));
                    }
                    eType = ProtocolSys.ESettingSetType.UINT8;
                }
                else if (max <= ushort.MaxValue)
                {
                    foreach (var item in parsedValue)
                    {
                        ts.Add(Convert.ToUInt16(item));
                    }
                    eType = ProtocolSys.ESettingSetType.UINT16;
                }
                else if (max <= uint.MaxValue)
                {
                    foreach (var item in parsedValue)
                    {
                        ts.Add(Convert.ToUInt32(item));
                    }
                    eType = ProtocolSys.ESettingSetType.UINT32;
                }
                else
                {
                    throw new SettingOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Converts a list of floats into a byte-stream
        /// Eg.
        /// 3,4.123  => {0x00, 0x00, 0x40, 0x40, 0xc2, 0xf8, 0x83, 0x41} (float)
        /// 
        /// PLEASE NOTE: the eType says what type the bytestream will contain afterwards
        /// 
        /// NOTE: number is truncated within float precision n/g
        /// </summary>
        /// <param name="parsedValue"></param>
        /// <param name="ts"></param>
        /// <param name="eType"></param>
        private void FloatsToTypestream(List<double> parsedValue, out Typestream ts, out ProtocolSys.ESettingSetType eType)
        {
            // required by clean-code implementation
            ts = new Typestream();


            foreach (var item in parsedValue)
            {
                // Each double is rounded to single precision, and values beyond float range become
                // infinity.
                ts.Add((float)item);
            }
            eType = ProtocolSys.ESettingSetType.FLOAT;
        }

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


        private ProtocolSys m_protocol;
        /// <summary>
        /// Null until the first descriptor load completes; keyed by "target.name" in sorted order.
        /// </summary>
        private SortedDictionary<string, Descriptor> m_descriptors;

        private bool disposed = false;
    }
}
