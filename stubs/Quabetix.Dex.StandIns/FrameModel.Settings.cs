// Stand-in: the settings system of the simulated devices that have one (AG5, Audiodongle, TVLEA):
// a table of targets and typed settings that SETTING SET, GET, TARGETSINFO, SETTINGSINFO and
// DESCRIPTOR read and change, with the protocol's statuses. Targets compare without case (the
// plug-ins send them lower-cased), setting names exactly.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public abstract partial class FrameModel
    {
        /// <summary>
        /// Bytes per element of each wire type: 0 u8, 1 u16, 2 u32, 3 i8, 4 i16, 5 i32, 6 string, 7 float.
        /// </summary>
        private static readonly int[] m_settingTypeWidth = { 1, 2, 4, 1, 2, 4, 1, 4 };

        /// <summary>
        /// The lowest and the highest value of each wire type.
        /// </summary>
        private static readonly double[] m_settingTypeLimits =
        {
            byte.MinValue, byte.MaxValue, ushort.MinValue, ushort.MaxValue, uint.MinValue, uint.MaxValue,
            sbyte.MinValue, sbyte.MaxValue, short.MinValue, short.MaxValue, int.MinValue, int.MaxValue,
            0, 0, float.MinValue, float.MaxValue,
        };

        /// <summary>
        /// One setting: its wire type, element count (a string's field size), range (a Max of 0: the
        /// type's own), permission and value bytes, as GET answers them.
        /// </summary>
        public class Setting
        {
            public Setting(string target, string name, byte type, uint count, int min, uint max, bool readOnly, params double[] values)
            {
                Target = target;
                Name = name;
                Type = type;
                Count = count;
                Min = min;
                Max = max;
                ReadOnly = readOnly;
                Values = values;
            }

            public string Target { get; }

            public string Name { get; }

            public byte Type { get; }

            public uint Count { get; }

            public int Min { get; }

            public uint Max { get; }

            public bool ReadOnly { get; }

            public byte[] Value { get; set; }

            /// <summary>
            /// The elements of a number setting.
            /// </summary>
            public double[] Values
            {
                get { return Enumerable.Range(0, Value.Length / m_settingTypeWidth[Type]).Select(i => SettingValue(Value, i * m_settingTypeWidth[Type], Type)).ToArray(); }
                set { Value = value.SelectMany(v => SettingBytes(Type, v)).ToArray(); }
            }
        }

        /// <summary>
        /// Answers SETTING SET, GET, TARGETSINFO, SETTINGSINFO and DESCRIPTOR (1536 to 1552) from the
        /// table, each handler given to on. The list of targets ends in a NUL when nulAfterTargets; a
        /// SET may give a number setting fewer elements than it has when fewerValues.
        /// </summary>
        protected static void OnSettings(List<Setting> settings, Action<ushort, Handler> on, bool nulAfterTargets, bool fewerValues)
        {
            on(1536, request => Answer(SetSetting(settings, request, fewerValues)));
            on(1540, request =>
            {
                Setting setting;
                byte status = FindSetting(settings, request, out setting);
                return setting == null ? Answer(status, 0u, (byte)0, 0u)
                                       : Answer(status, (uint)(setting.Value.Length / m_settingTypeWidth[setting.Type]), setting.Type,
                                                (uint)setting.Value.Length, setting.Value);
            });
            on(1544, request =>
            {
                string[] targets = settings.Select(s => s.Target).Distinct().ToArray();
                byte[] list = Encoding.ASCII.GetBytes(string.Join(" ", targets) + (nulAfterTargets ? "\0" : ""));
                return Answer((uint)targets.Length, (uint)list.Length, list);
            });
            on(1548, request => Answer((uint)InTarget(settings, Fixed(request, 32)).Length));
            on(1552, request =>
            {
                Setting[] target = InTarget(settings, Fixed(request, 32));
                uint index;
                request.Get(out index);
                if (index >= target.Length)
                {
                    return Answer((byte)(target.Length == 0 ? 1 : 2), (byte)0, 0u, 0, 0u, (byte)0, new byte[32]);
                }
                Setting s = target[index];
                return Answer((byte)0, s.Type, s.Count, s.Min, s.Max, (byte)(s.ReadOnly ? 0 : 1), Fixed(s.Name, 32));
            });
        }

        private static Setting[] InTarget(List<Setting> settings, string target)
        {
            return settings.Where(s => string.Equals(s.Target, target, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>
        /// Reads target and name: 0 found, 1 unknown target, 2 unknown name.
        /// </summary>
        private static byte FindSetting(List<Setting> settings, Typestream request, out Setting setting)
        {
            Setting[] target = InTarget(settings, Fixed(request, 32));
            string name = Fixed(request, 32);
            setting = target.FirstOrDefault(s => s.Name == name);
            return (byte)(target.Length == 0 ? 1 : setting == null ? 2 : 0);
        }

        /// <summary>
        /// Stores the values of a SET and answers its status: 0 OK, 1 target, 2 name, 3 count, 4
        /// range, 5 type, 6 read-only. Numbers of any type are taken (a float by a float setting
        /// only) and kept in the setting's type; the range decides.
        /// </summary>
        private static byte SetSetting(List<Setting> settings, Typestream request, bool fewerValues)
        {
            Setting setting;
            byte status = FindSetting(settings, request, out setting);
            if (status != 0)
            {
                return status;
            }
            uint count, length;
            byte type;
            byte[] value;
            request.Get(out count);
            request.Get(out type);
            request.Get(out length);
            request.Get(out value, (int)length);
            if (setting.ReadOnly)
            {
                return 6;
            }
            if (type >= m_settingTypeWidth.Length || (type == 6) != (setting.Type == 6) || (type == 7 && setting.Type != 7))
            {
                return 5;
            }
            uint least = fewerValues ? 1 : type == 6 ? 0 : setting.Count;
            if (count < least || count > setting.Count || value.Length != count * m_settingTypeWidth[type])
            {
                return 3;
            }
            if (type == 6)
            {
                setting.Value = Fixed(Encoding.UTF8.GetString(value), (int)setting.Count);
                return 0;
            }
            double[] values = Enumerable.Range(0, (int)count).Select(i => SettingValue(value, i * m_settingTypeWidth[type], type)).ToArray();
            double lowest = m_settingTypeLimits[2 * setting.Type], highest = m_settingTypeLimits[2 * setting.Type + 1];
            if (values.Any(v => v < lowest || v > highest || (setting.Max != 0 && (v < setting.Min || v > setting.Max))))
            {
                return 4;
            }
            setting.Values = values;
            return 0;
        }

        private static byte[] SettingBytes(byte type, double value)
        {
            switch (type)
            {
                case 0: return new[] { (byte)value };
                case 1: return BitConverter.GetBytes((ushort)value);
                case 2: return BitConverter.GetBytes((uint)value);
                case 3: return new[] { (byte)(sbyte)value };
                case 4: return BitConverter.GetBytes((short)value);
                case 5: return BitConverter.GetBytes((int)value);
                default: return BitConverter.GetBytes((float)value);
            }
        }

        private static double SettingValue(byte[] bytes, int offset, byte type)
        {
            switch (type)
            {
                case 0: return bytes[offset];
                case 1: return BitConverter.ToUInt16(bytes, offset);
                case 2: return BitConverter.ToUInt32(bytes, offset);
                case 3: return (sbyte)bytes[offset];
                case 4: return BitConverter.ToInt16(bytes, offset);
                case 5: return BitConverter.ToInt32(bytes, offset);
                default: return BitConverter.ToSingle(bytes, offset);
            }
        }
    }
}
