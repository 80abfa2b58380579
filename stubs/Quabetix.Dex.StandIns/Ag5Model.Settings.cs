// Stand-in: the simulated AG5's settings system, a small table of targets and typed settings that
// SETTING TARGETSINFO, SETTINGSINFO, DESCRIPTOR, GET and SET read and change. Targets compare
// without case (the plug-in sends them lower-cased), setting names exactly.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        /// <summary>
        /// Bytes per element of each wire type: 0 u8, 1 u16, 2 u32, 3 i8, 4 i16, 5 i32, 6 string, 7 float.
        /// </summary>
        private static readonly uint[] s_settingTypeWidth = { 1, 2, 4, 1, 2, 4, 1, 4 };

        /// <summary>
        /// One setting: its wire type, element count, range, permission and value bytes.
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
                Value = values.SelectMany(v => SettingBytes(type, v)).ToArray();
            }

            public string Target { get; }

            public string Name { get; }

            public byte Type { get; }

            public uint Count { get; }

            public int Min { get; }

            public uint Max { get; }

            public bool ReadOnly { get; }

            public byte[] Value { get; set; }
        }

        public List<Setting> Settings { get; } = new List<Setting>
        {
            new Setting("audiometer", "volume", 0, 1, 0, 100, false, 50),
            new Setting("audiometer", "frequency", 1, 1, 125, 8000, false, 1000),
            new Setting("audiometer", "offset", 4, 1, -20, 20, false, -3),
            new Setting("audiometer", "levels", 0, 4, 0, 120, false, 10, 20, 30, 40),
            new Setting("audiometer", "gain", 7, 1, -10, 10, false, 1.5),
            new Setting("pluginPro", "timeout", 2, 1, 0, 3600000, false, 600000),
            new Setting("pluginPro", "owner", 6, 16, 0, 0, true) { Value = Fixed("Quabetix", 16) },
        };

        private void AddSettings()
        {
            On(1536, request =>
            {
                string target = SettingName(request), name = SettingName(request);
                uint count, length;
                byte type;
                byte[] value;
                request.Get(out count);
                request.Get(out type);
                request.Get(out length);
                request.Get(out value, (int)length);
                return Answer(SetSetting(target, name, count, type, value));
            });
            On(1540, request =>
            {
                Setting setting;
                byte status = FindSetting(SettingName(request), SettingName(request), out setting);
                return setting == null ? Answer(status, 0u, (byte)0, 0u)
                                       : Answer(status, setting.Count, setting.Type, (uint)setting.Value.Length, setting.Value);
            });
            On(1544, request =>
            {
                string[] targets = Settings.Select(s => s.Target).Distinct().ToArray();
                byte[] list = Encoding.ASCII.GetBytes(string.Join(" ", targets) + "\0");
                return Answer((uint)targets.Length, (uint)list.Length, list);
            });
            On(1548, request =>
            {
                string target = SettingName(request);
                return Answer((uint)InTarget(target).Count());
            });
            On(1552, request =>
            {
                string target = SettingName(request);
                uint index;
                request.Get(out index);
                Setting[] settings = InTarget(target).ToArray();
                if (index >= settings.Length)
                {
                    return Answer((byte)(settings.Length == 0 ? 1 : 2), (byte)0, 0u, 0, 0u, (byte)0, new byte[32]);
                }
                Setting setting = settings[index];
                return Answer((byte)0, setting.Type, setting.Count, setting.Min, setting.Max, (byte)(setting.ReadOnly ? 0 : 1), Fixed(setting.Name, 32));
            });
        }

        /// <summary>
        /// 0 found, 1 unknown target, 2 unknown name.
        /// </summary>
        private byte FindSetting(string target, string name, out Setting setting)
        {
            setting = InTarget(target).FirstOrDefault(s => s.Name == name);
            return (byte)(setting != null ? 0 : InTarget(target).Any() ? 2 : 1);
        }

        private IEnumerable<Setting> InTarget(string target)
        {
            return Settings.Where(s => string.Equals(s.Target, target, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Stores the values and answers the protocol's set status. Integers of any type are taken
        /// and widened to the setting's type (a float setting takes them too); the range decides.
        /// </summary>
        private byte SetSetting(string target, string name, uint count, byte type, byte[] value)
        {
            Setting setting;
            byte status = FindSetting(target, name, out setting);
            if (status != 0)
            {
                return status;
            }
            if (setting.ReadOnly)
            {
                return 6;
            }
            if (type >= s_settingTypeWidth.Length || (type == 6) != (setting.Type == 6) || (type == 7 && setting.Type != 7))
            {
                return 5;
            }
            if ((type == 6 ? count > setting.Count : count != setting.Count) || value.Length != count * s_settingTypeWidth[type])
            {
                return 3;
            }
            if (type == 6)
            {
                setting.Value = Fixed(Encoding.UTF8.GetString(value), (int)setting.Count);
                return 0;
            }
            double[] values = Enumerable.Range(0, (int)count).Select(i => SettingValue(value, i * (int)s_settingTypeWidth[type], type)).ToArray();
            if (values.Any(v => v < setting.Min || v > setting.Max))
            {
                return 4;
            }
            setting.Value = values.SelectMany(v => SettingBytes(setting.Type, v)).ToArray();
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

        /// <summary>
        /// A 32-byte NUL padded name field of the request.
        /// </summary>
        private static string SettingName(Typestream request)
        {
            byte[] field;
            request.Get(out field, 32);
            return Encoding.UTF8.GetString(field).TrimEnd('\0');
        }
    }
}
