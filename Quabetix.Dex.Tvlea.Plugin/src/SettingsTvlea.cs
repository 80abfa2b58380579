/*
 * Exposes device settings through ISettings by turning each call into request/response exchanges
 * on a ProtocolSysDef connection. Setting names have the form "<target>.<name>". On first need, a
 * descriptor table of all settings is read from the device: first the list of targets, then each
 * target's descriptors by index. The table is then kept in a sorted dictionary for later lookups
 * and listings. Reads fetch one value per exchange and render its bytes as text with Typeprinter
 * in the caller's format style. Writes parse text or numbers, pack them into a Typestream with the
 * narrowest integer type that fits or as 32-bit floats, and map the device's status byte to a
 * specific exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Settings;
using Quabetix.Dex.TvleaProtocol;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Tvlea.Plugin
{
    public class SettingsTvlea : Quabetix.Dex.DeviceInterface.ISettings, System.IDisposable
    {
        /// <summary>
        /// Each request method on this object is followed directly by its matching response method,
        /// so the two calls form one exchange. The object comes from the constructor and is not
        /// released by Dispose.
        /// </summary>
        private ProtocolSysDef m_protocol;
        /// <summary>
        /// Cache of all descriptors keyed by the full "&lt;target&gt;.&lt;name&gt;" string, null
        /// until first loaded. Once loaded, nothing in this class clears or refreshes it.
        /// </summary>
        private SortedDictionary<string, Quabetix.Dex.DeviceInterface.Settings.Descriptor> m_descriptors;

        #region CTOR

        public SettingsTvlea(ProtocolSysDef protocol)
        {
            m_protocol = protocol;
        }

        #endregion CTOR

        #region Interface ISettings

        /// <summary>
        /// returns a list of descriptors which inlcludes all settings
        /// </summary>
        /// <returns></returns>
        public List<Descriptor> GetDescriptors()
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            // A new list is built on every call, in the dictionary's sorted key order.
            List<Descriptor> instance = new List<Descriptor>();
            foreach (var keyvaluepair in m_descriptors)
            {
                instance.Add(keyvaluepair.Value);
            }

            return instance;
        }

        /// <summary>
        /// returns the complete descriptor for a specified setting as the parameter name
        /// </summary>
        /// <param name="name">name of the setting as "DSP.Volume"</param>
        /// <returns></returns>
        public Descriptor GetDescriptor(string name)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            Descriptor descriptor;
            // The lookup uses the dictionary's default string comparer, which is case-sensitive,
            // so "DSP.Volume" and "dsp.Volume" are different keys. A miss throws
            // SettingNotFoundException carrying only the name.
            if (m_descriptors.TryGetValue(name, out descriptor) == false)
            {
                throw new SettingNotFoundException(name);
            }

            return descriptor;
        }

        /// <summary>
        /// reads all settings from Device and returns a list of name and value as a SettingsTuple
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public List<Tuple<string, string>> GetSettings(FormatStyle style)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            List<Tuple<string, string>> settingTuples = new List<Tuple<string, string>>();
            // Each descriptor costs one get exchange with the device, in key order. The first
            // setting that fails to read throws out of the loop, so no partial list is returned.
            foreach (var keyvaluepair in m_descriptors)
            {
                string out_value = SettingReadSingle(keyvaluepair.Key, style);
                settingTuples.Add(new Tuple<string, string>(keyvaluepair.Key, out_value));
            }

            return settingTuples;
        }


        /// <summary>
        /// reads all settings from Device and returns a list of name and value as a SettingsTuple
        /// which start with the parameter value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public List<Tuple<string, string>> GetSettingsStartWith(string value, FormatStyle style)
        {
            if (m_descriptors == null)
            {
                SettingReadDescriptors(out m_descriptors);
            }

            List<Tuple<string, string>> settingTuples = new List<Tuple<string, string>>();
            foreach (var keyvaluepair in m_descriptors)
            {
                // The prefix test ignores case, so "dsp." matches "DSP.Volume". An empty prefix
                // matches every key and gives the same result as GetSettings.
                if (keyvaluepair.Key.StartsWith(value, StringComparison.OrdinalIgnoreCase))
                {
                    string out_value = SettingReadSingle(keyvaluepair.Key, style);
                    settingTuples.Add(new Tuple<string, string>(keyvaluepair.Key, out_value));
                }
            }

            return settingTuples;
        }

        /// <summary>
        /// reads the value of the parameter name from Device and returns the result
        /// as a string
        /// </summary>
        /// <param name="name">string which identifies the setting on Device</param>
        /// <param name="style">n_style for type cast </param>
        /// <returns></returns>
        public string GetSetting(string name, FormatStyle style)
        {
            // Goes straight to the device without loading or consulting the descriptor cache, so
            // an unknown name is reported through the device's status rather than by a local
            // lookup.
            return SettingReadSingle(name, style);
        }

        /// <summary>
        /// reads the value from Device and returns the result as a array of
        /// double
        /// </summary>
        /// <param name="name">string which identifies the setting on Device</param>
        /// <returns></returns>
        public double[] GetSettingAsNumber(string name)
        {
            return null;
        }

        /// <summary>
        /// sets a setting on the Device and returns result as a string
        /// </summary>
        /// <param name="name">string which identifies the setting on Device</param>
        /// <param name="value">float value which will be set to the setting on Device</param>
        /// <returns></returns>
        public void SetSetting(string name, double value)
        {
            // Wraps the value in a one-element array, so the array overload's type choice applies:
            // 5.0 is sent as UINT8, 5.5 as FLOAT.
            SetSetting(name, new double[] { value });
        }

        /// <summary>
        /// sets a setting on the Device and returns result as a string or
        /// an array of double 
        /// </summary>
        /// <param name="name">string which identifies the setting on Device</param>
        /// <param name="value">value which will be set to the setting on Device</param>
        /// <returns></returns>
        public void SetSetting(string name, string value)
        {
            // An empty string is refused before any parsing or device traffic.
            if (value.Length == 0)
                throw new SettingParseException("value contains no elements");

            Typestream ts = null;
            ArgumentParser parser = new ArgumentParser();
            ProtocolSysDef.ESettingSetType settingType = default(ProtocolSysDef.ESettingSetType);
            uint count = 0;

            List<double> asFloat;
            bool isFloat = parser.TryParseArgument(value, out asFloat);
            List<long> asInt;
            bool isInt = parser.TryParseArgument(value, out asInt);

            // Integer parsing is checked first. Text that the parser accepts both as integers and
            // as floats is therefore sent with an integer type, and only text that fails integer
            // parsing falls back to FLOAT.
            if (isInt)
            {
                // The element count sent with the write is the number of parsed values, not the
                // byte length of the stream.
                count = (uint)asInt.Count();
                IntegersToTypestream(asInt, out ts, out settingType);
            }
            else if (isFloat)
            {
                count = (uint)asFloat.Count();
                FloatsToTypestream(asFloat, out ts, out settingType);
            }
            else
            {
                throw new SettingParseException("failed to parse the value");
            }
            // ts is assigned by one of the two branches above, because the remaining branch
            // throws.
            WriteValuedataToSetting(name, ts.ToBytes(), count, settingType);
        }

        /// <summary>
        /// sets a setting on the Device and returns result as a string or
        /// an array of double 
        /// </summary>
        /// <param name="name">string which identifies the setting on Device</param>
        /// <param name="value">value which will be set to the setting on Device</param>
        /// <returns></returns>
        public void SetSetting(string name, double[] values)
        {
            Typestream ts = null;
            ProtocolSysDef.ESettingSetType settingType = default(ProtocolSysDef.ESettingSetType);

            // A value counts as an integer when Math.Floor leaves it unchanged, and a single
            // fractional element sends the whole array as FLOAT. For example, {1.0, -2.0} goes as
            // INT8, but {1.0, 2.5} goes as two floats.
            if (IsInteger(values))
            {
                List<long> helper = new List<long>();
                for (int i = 0; i < values.Length; i++)
                {
                    helper.Add((long)values[i]);
                }
                IntegersToTypestream(helper, out ts, out settingType);
            }
            else
            {
                List<double> helper = new List<double>();
                for (int i = 0; i < values.Length; i++)
                {
                    helper.Add(values[i]);
                }
                FloatsToTypestream(helper, out ts, out settingType);
            }

            // An empty array passes IsInteger, yields an empty stream with the default set type,
            // and is sent with count 0.
            WriteValuedataToSetting(name, ts.ToBytes(), (uint)values.Length, settingType);
        }

        #endregion

        #region Setting Dex-Commands

        private void WriteValuedataToSetting(string name, byte[] valuedata, uint count, ProtocolSysDef.ESettingSetType eType)
        {
            // Trim and check if "convTarget.conversion" exists
            string[] nameArray = name.Trim().Split('.');
            // The name must split on '.' into exactly two parts. "DSP.Volume" gives target "dsp"
            // (lower-cased) and setting "Volume" (case kept). "Volume" or "DSP.Gain.Left" throw
            // before anything is sent.
            if (nameArray.Length != 2)
            {
                throw new SettingNotFoundException("wrong format (<target>.<name>)");
            }

            byte[] target = System.Text.Encoding.UTF8.GetBytes(nameArray[0].ToLower());
            byte[] setting = System.Text.Encoding.UTF8.GetBytes(nameArray[1]);

            // The count limit is checked locally before the request, so a 300-element write never
            // reaches the device. Counts up to 256 are passed on, and the device may still answer
            // ERROR_COUNT.
            if (count > 256)
            {
                throw new SettingCountException("value is too large for protocol");
            }

            byte Status;
            try
            {
                // The request and response are called in this order as one pair. A
                // ProtocolException from either is replaced by a DexException naming the command,
                // without the original exception attached.
                m_protocol.SettingSetReq(target, setting, count, (byte)eType, valuedata);
                m_protocol.SettingSetResp(out Status);
            }
            catch (ProtocolException)
            {
                throw new DexException("SettingSet");
            }

            // Only OK returns. Every other status, including values outside the listed
            // ESettingSetStatus members, ends in an exception.
            switch (Status)
            {
                case (byte)ProtocolSysDef.ESettingSetStatus.OK:
                    return;
                case (byte)ProtocolSysDef.ESettingSetStatus.ERROR_TARGET:
                    {
                        // Both the target and the name error messages show the full string the
                        // caller passed, not just the part that was rejected.
                        string out_msg = "Target '{0}' is unknown";
                        out_msg = string.Format(out_msg, name);
                        throw new SettingNotFoundException(out_msg);
                    }
                case (byte)ProtocolSysDef.ESettingSetStatus.ERROR_NAME:
                    {
                        string out_msg = "Name '{0}' is unknown";
                        out_msg = string.Format(out_msg, name);
                        throw new SettingNotFoundException(out_msg);
                    }
                case (byte)ProtocolSysDef.ESettingSetStatus.ERROR_COUNT:
                    throw new SettingCountException("Value has too many elements");
                case (byte)ProtocolSysDef.ESettingSetStatus.ERROR_RANGE:
                    throw new SettingOutOfRangeException("Value is out of range");
                case (byte)ProtocolSysDef.ESettingSetStatus.ERROR_TYPE:
                    throw new SettingInternalException("Value has unknown type");
                case (byte)ProtocolSysDef.ESettingSetStatus.ERROR_READONLY:
                    throw new SettingReadOnlyException("Setting is read-only");
                case (byte)ProtocolSysDef.ESettingSetStatus.ERROR_INTERNAL:
                    throw new SettingInternalException("Internal error in settings system");
                case (byte)ProtocolSysDef.ESettingSetStatus.ERROR_LOCKED:
                    throw new SettingInternalException("Settings system is locked for write access");
                default:
                    throw new DexException("Status unknown");
            }
        }

        /// <summary>
        /// Returns true or throws, and callers ignore the bool. The out parameter is set to null
        /// first, and callers pass m_descriptors itself, so an exception anywhere in the load
        /// leaves the cache null and the next call tries again.
        /// </summary>
        private bool SettingReadDescriptors(out SortedDictionary<string, Quabetix.Dex.DeviceInterface.Settings.Descriptor> descriptors)
        {
            descriptors = null;

            uint Count;
            byte[] Info;
            try
            {
                m_protocol.SettingTargetsinfoReq();
                m_protocol.SettingTargetsinfoResp(out Count, out Info);
            }
            catch (ProtocolException)
            {
                throw new DexException("SettingTargetsinfo");
            }

            // A device reporting zero targets is treated as an error rather than as an empty
            // table. Count is used only for this check; the target names come from the Info bytes.
            if (Count == 0)
            {
                throw new DexException("no target groups for settings found on the device.");
            }

            // Info is read as ASCII, trailing NUL bytes are cut off, and names are split on spaces
            // with empty entries dropped. For example, "dsp  sys\0\0" gives "dsp" and "sys". The
            // Trim removes other whitespace, such as tabs, at the ends of names.
            string info = System.Text.Encoding.ASCII.GetString(Info).TrimEnd('\0');
            var targetList = info
                .Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(i => i.Trim());

            return SettingReadTargetDescriptors(targetList, out descriptors);
        }

        /// <summary>
        /// For each target, asks how many settings it has, then fetches each descriptor by index,
        /// with one request/response pair per step. The result is assigned only after every target
        /// has been read, so a failure part way through returns nothing.
        /// </summary>
        private bool SettingReadTargetDescriptors(IEnumerable<string> targetList, out SortedDictionary<string, Descriptor> descriptors)
        {
            var read = new SortedDictionary<string, Descriptor>();
            foreach (string targetString in targetList)
            {
                // Target holds the exact ASCII bytes of the name, so no
                // padding is sent.
                byte[] Target = System.Text.Encoding.ASCII.GetBytes(targetString);
                uint Count;
                try
                {
                    m_protocol.SettingSettingsinfoReq(Target);
                    m_protocol.SettingSettingsinfoResp(out Count);
                }
                catch (ProtocolException)
                {
                    throw new DexException("SettingSettingsinfo");
                }

                // The index runs from 0 to Count-1; with Count 3, descriptors 0, 1 and 2 are
                // requested.
                for (uint i = 0; i < Count; i++)
                {
                    byte Status, eType, Permissions;
                    uint Count_Setting;
                    int Min;
                    uint Max;
                    byte[] Setting = null;
                    try
                    {
                        m_protocol.SettingDescriptorReq(Target, i);
                        m_protocol.SettingDescriptorResp(out Status, out eType, out Count_Setting, out Min, out Max, out Permissions, out Setting);
                    }
                    catch (ProtocolException)
                    {
                        throw new DexException("SettingDescriptor");
                    }
                    // Descriptors whose status is not OK are skipped without error, so the table
                    // can hold fewer entries than the counts the device reported.
                    if (Status == (byte)ProtocolSysDef.ESettingDescriptorStatus.OK)
                    {
                        Quabetix.Dex.DeviceInterface.Settings.Descriptor descriptor = new Quabetix.Dex.DeviceInterface.Settings.Descriptor();

                        descriptor.eType = ConvertType(eType);
                        descriptor.count = (int)Count_Setting;
                        descriptor.min = Min;
                        descriptor.max = Max;
                        descriptor.ePermission = ConvertPermission(Permissions);
                        // The key joins the target text from the targets list with the setting
                        // name read as ASCII minus trailing NULs. For example, "dsp" and
                        // "Volume\0\0" give "dsp.Volume".
                        descriptor.name = targetString + "." + System.Text.Encoding.ASCII.GetString(Setting).TrimEnd('\0');

                        try
                        {
                            // Add throws on a key already present, so two settings with the same
                            // full name abort the whole load.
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

        private string SettingReadSingle(string sName, FormatStyle style)
        {
            // Trim and check if "convTarget.conversion" exists
            string[] nameArray = sName.Trim().Split('.');
            // Uses the same "<target>.<name>" split and lower-casing of the target as writes. A
            // name without exactly one dot throws SettingNotFoundException with the name, before
            // any device traffic.
            if (nameArray.Length != 2)
            {
                throw new SettingNotFoundException(sName);
            }

            byte[] target = System.Text.Encoding.UTF8.GetBytes(nameArray[0].ToLower());
            byte[] setting = System.Text.Encoding.UTF8.GetBytes(nameArray[1]);

            byte Status, Type;
            uint Count;
            byte[] Data = null;
            try
            {
                m_protocol.SettingGetReq(target, setting);
                m_protocol.SettingGetResp(out Status, out Count, out Type, out Data);
            }
            catch (ProtocolException)
            {
                throw new DexException("SettingGet");
            }

            // Only OK yields a value. Every error status, and any status not listed, throws, so a
            // read never returns a placeholder string.
            switch (Status)
            {
                case (byte)ProtocolSysDef.ESettingGetStatus.ERROR_INTERNAL:
                    throw new SettingInternalException();
                case (byte)ProtocolSysDef.ESettingGetStatus.ERROR_LENGTH:
                    throw new SettingInternalException();
                case (byte)ProtocolSysDef.ESettingGetStatus.ERROR_NAME:
                    throw new SettingNotFoundException(sName);
                case (byte)ProtocolSysDef.ESettingGetStatus.ERROR_TARGET:
                    throw new SettingNotFoundException(sName);
                default:
                    throw new SettingInternalException();
                case (byte)ProtocolSysDef.ESettingGetStatus.OK:
                    // The Type byte from this response, not the cached descriptor, decides how
                    // Data is decoded and formatted.
                    return SettingApplyStyleFormat(style, Type, Data);
            }
        }

        /// <summary>
        /// Type codes 0, 1 and 2 keep the requested style, codes 3 through 7 force DEFAULT, and any
        /// other code returns default(EFormatStyle).
        /// </summary>
        private Typeprinter.EFormatStyle ChooseFormatStyle(byte eType, Typeprinter.EFormatStyle eFormatStyle)
        {
            Typeprinter.EFormatStyle eSetFormatStyle = default(Typeprinter.EFormatStyle);

            switch (eType)
            {
                case 0:
                    return eFormatStyle;
                case 1:
                    return eFormatStyle;
                case 2:
                    return eFormatStyle;
                case 3:
                    return Typeprinter.EFormatStyle.DEFAULT;
                case 4:
                    return Typeprinter.EFormatStyle.DEFAULT;
                case 5:
                    return Typeprinter.EFormatStyle.DEFAULT;
                case 6:
                    return Typeprinter.EFormatStyle.DEFAULT;
                case 7:
                    return Typeprinter.EFormatStyle.DEFAULT;
            }
            return eSetFormatStyle;
        }

        private string SettingApplyStyleFormat(FormatStyle style, byte type, byte[] value)
        {
            Typeprinter.EFormatStyle _set_style;
            // FormatStyle's Style value is matched to Typeprinter's enum by its name string. A
            // style whose name has no counterpart in Typeprinter.EFormatStyle throws
            // SettingFormatStyleException.
            if (Typeprinter.TryParseFormatStyle(style.Style.ToString(), out _set_style) == false)
            {
                throw new SettingFormatStyleException(style.Style);
            }

            // The style is chosen from the raw type code, not from the ESettingGetType names used
            // in the switch below.
            _set_style = ChooseFormatStyle(type, _set_style);

            Typeprinter Print = new Typeprinter(_set_style);

            // A type byte that matches none of the cases leaves msg empty, so the method returns
            // an empty string rather than throwing.
            string msg = string.Empty;
            switch (type)
            {
                /*uint8*/
                case (byte)ProtocolSysDef.ESettingGetType.UINT8:
                    msg = Print.FromBytesUInt8(value);
                    break;
                case (byte)ProtocolSysDef.ESettingGetType.UINT16:
                    msg = Print.FromBytesUInt16(value);
                    break;
                case (byte)ProtocolSysDef.ESettingGetType.UINT32:
                    msg = Print.FromBytesUInt32(value);
                    break;
                case (byte)ProtocolSysDef.ESettingGetType.INT8:
                    msg = Print.FromBytesInt8(value);
                    break;
                case (byte)ProtocolSysDef.ESettingGetType.INT16:
                    msg = Print.FromBytesInt16(value);
                    break;
                case (byte)ProtocolSysDef.ESettingGetType.INT32:
                    msg = Print.FromBytesInt32(value);
                    break;
                case (byte)ProtocolSysDef.ESettingGetType.STRING:
                    // Strings return untrimmed and, if requested, wrapped in single quotes (abc
                    // becomes 'abc'). All other types are trimmed at the end.
                    if (style.StringApostrophe)
                    {
                        return string.Format("'{0}'", Print.FromBytesString(value));
                    }
                    else
                    {
                        return Print.FromBytesString(value);
                    }
                case (byte)ProtocolSysDef.ESettingGetType.FLOAT:
                    msg = Print.FromBytesFloat(value);
                    break;
            }
            return msg.Trim();
        }

        #endregion

        #region private stuff

        /// <summary>
        /// Unknown type codes fall through default into the UINT8 case, so building a descriptor
        /// never fails on its type byte.
        /// </summary>
        private static EType ConvertType(byte typevalue)
        {
            switch (typevalue)
            {
                default:
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorType.UINT8:
                    return EType.UINT8;
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorType.UINT16:
                    return EType.UINT16;
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorType.UINT32:
                    return EType.UINT32;
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorType.INT8:
                    return EType.INT8;
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorType.INT16:
                    return EType.INT16;
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorType.INT32:
                    return EType.INT32;
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorType.STRING:
                    return EType.STRING;
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorType.FLOAT:
                    return EType.FLOAT;
            }
        }

        /// <summary>
        /// Any permission byte other than READONLY, listed or not, maps to READ_WRITE.
        /// </summary>
        private static EPermission ConvertPermission(byte permissionvalue)
        {
            switch (permissionvalue)
            {
                default:
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorPermission.READWRITE:
                    return EPermission.READ_WRITE;
                case (byte)Quabetix.Dex.TvleaProtocol.ProtocolSysDef.ESettingDescriptorPermission.READONLY:
                    return EPermission.READ_ONLY;
            }
        }

        /// <summary>
        /// Returns true for an empty array. NaN fails the Floor comparison, so it counts as
        /// non-integer and sends the array as FLOAT.
        /// </summary>
        private bool IsInteger(double[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (Math.Floor(values[i]) != values[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Picks the narrowest type that holds the list's minimum and maximum, and encodes every
        /// element at that width. A negative minimum selects a signed type, otherwise an unsigned
        /// one. For example, {-5, 100} gives INT8, {-5, 200} gives INT16 because 200 exceeds 127,
        /// and {0, 300} gives UINT16.
        /// </summary>
        private void IntegersToTypestream(List<long> parsedValue, out Typestream ts, out ProtocolSysDef.ESettingSetType eType)
        {
            ts = new Typestream();
            eType = default(ProtocolSysDef.ESettingSetType);

            // An empty list leaves an empty stream and the default set type.
            if (parsedValue.Count == 0)
                return;

            long min = parsedValue.Min();
            long max = parsedValue.Max();

            if (min < 0)
            {
                // negative values
                if (min >= sbyte.MinValue && max <= sbyte.MaxValue)
                {
                    foreach (long value in parsedValue)
                    {
                        ts.Add(Convert.ToSByte(value));
                    }
                    eType = ProtocolSysDef.ESettingSetType.INT8;
                }
                else if (min >= short.MinValue && max <= short.MaxValue)
                {
                    foreach (long value in parsedValue)
                    {
                        ts.Add(Convert.ToInt16(value));
                    }
                    eType = ProtocolSysDef.ESettingSetType.INT16;
                }
                else if (min >= int.MinValue && max <= int.MaxValue)
                {
                    foreach (long value in parsedValue)
                    {
                        ts.Add(Convert.ToInt32(value));
                    }
                    eType = ProtocolSysDef.ESettingSetType.INT32;
                }
                else
                {
                    // Negative ranges beyond Int32 throw; no signed 64-bit type is offered.
                    throw new SettingOutOfRangeException();
                }
            }
            else
            {
                // positive values
                if (max <= byte.MaxValue)
                {
                    foreach (long value in parsedValue)
                    {
                        ts.Add(Convert.ToByte(value));
                    }
                    eType = ProtocolSysDef.ESettingSetType.UINT8;
                }
                else if (max <= ushort.MaxValue)
                {
                    foreach (long value in parsedValue)
                    {
                        ts.Add(Convert.ToUInt16(value));
                    }
                    eType = ProtocolSysDef.ESettingSetType.UINT16;
                }
                else if (max <= uint.MaxValue)
                {
                    foreach (long value in parsedValue)
                    {
                        ts.Add(Convert.ToUInt32(value));
                    }
                    eType = ProtocolSysDef.ESettingSetType.UINT32;
                }
                else
                {
                    // Non-negative values above UInt32.MaxValue throw.
                    throw new SettingOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Every value is narrowed to a 32-bit float, so digits beyond single precision are lost.
        /// The type is FLOAT even for an empty list.
        /// </summary>
        private void FloatsToTypestream(List<double> parsedValue, out Typestream ts, out ProtocolSysDef.ESettingSetType eType)
        {
            ts = new Typestream();

            foreach (double value in parsedValue)
            {
                ts.Add((float)value);
            }

            eType = ProtocolSysDef.ESettingSetType.FLOAT;
        }

        #endregion private stuff

        #region IDisposable Support
        private bool disposed = false; // To detect redundant calls
        /// <summary>
        /// Only records that Dispose ran. No other member checks this flag, and the protocol object
        /// is left open.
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
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
