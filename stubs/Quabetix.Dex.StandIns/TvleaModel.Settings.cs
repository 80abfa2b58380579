// Stand-in: the settings of the simulated TVLEA: a table of targets and named settings that
// SETTING TARGETSINFO, SETTINGSINFO, DESCRIPTOR, GET and SET read and change, with the protocol's
// statuses for unknown names, wrong counts or types, values out of range and read-only settings.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class TvleaModel
    {
        /// <summary>
        /// Setting types as on the wire: UINT8, UINT16, UINT32, INT8, INT16, INT32, STRING, FLOAT.
        /// </summary>
        public enum SettingType : byte
        {
            Uint8, Uint16, Uint32, Int8, Int16, Int32, String, Float,
        }

        public class Setting
        {
            public string Target;
            public string Name;
            public SettingType Type;

            /// <summary>
            /// Elements; for a string the field size in bytes.
            /// </summary>
            public uint Count;
            public int Min;

            /// <summary>
            /// 0: no bounds beyond the type's own.
            /// </summary>
            public uint Max;
            public bool ReadOnly;
            public double[] Values;
            public string Text;
        }

        /// <summary>
        /// Requests name a target in any case; the plug-in's GET and SET send it lower-cased.
        /// </summary>
        public List<Setting> Settings { get; } = new List<Setting>
        {
            new Setting { Target = "audio", Name = "volume", Type = SettingType.Uint8, Count = 1, Min = 0, Max = 100, Values = new double[] { 40 } },
            new Setting { Target = "audio", Name = "balance", Type = SettingType.Int8, Count = 1, Min = -50, Max = 50, Values = new double[] { 0 } },
            new Setting { Target = "audio", Name = "equalizer", Type = SettingType.Int16, Count = 5, Min = -12, Max = 12, Values = new double[5] },
            new Setting { Target = "radio", Name = "name", Type = SettingType.String, Count = 32, ReadOnly = true, Text = "TVLEA" },
            new Setting { Target = "radio", Name = "txpower", Type = SettingType.Float, Count = 1, Values = new double[] { 4.5 } },
            new Setting { Target = "radio", Name = "channelmask", Type = SettingType.Uint32, Count = 1, Values = new double[] { 0x07FFFFFF } },
        };

        private void OnSettings()
        {
            On(1536, request => Answer(SetSetting(request)));
            On(1540, request =>
            {
                Setting setting;
                byte status = Find(request, out setting);
                if (status != 0)
                {
                    return Answer(status, 0u, (byte)0, 0u);
                }
                byte[] value = Encode(setting);
                return Answer(status, setting.Count, (byte)setting.Type, (uint)value.Length, value);
            });
            On(1544, request =>
            {
                string[] targets = Settings.Select(s => s.Target).Distinct().ToArray();
                byte[] names = Encoding.ASCII.GetBytes(string.Join(" ", targets) + "\0");
                return Answer((uint)targets.Length, (uint)names.Length, names);
            });
            On(1548, request => Answer((uint)InTarget(Field(request)).Count));
            On(1552, request =>
            {
                List<Setting> settings = InTarget(Field(request));
                uint index;
                request.Get(out index);
                if (index >= settings.Count)
                {
                    return Answer(settings.Count == 0 ? (byte)1 : (byte)2, (byte)0, 0u, 0, 0u, (byte)0, new byte[32]);
                }
                Setting s = settings[(int)index];
                return Answer((byte)0, (byte)s.Type, s.Count, s.Min, s.Max, s.ReadOnly ? (byte)0 : (byte)1, Text(s.Name, 32));
            });
        }

        private List<Setting> InTarget(string target)
        {
            return Settings.Where(s => string.Equals(s.Target, target, System.StringComparison.OrdinalIgnoreCase)).ToList();
        }

        private static string Field(Typestream request)
        {
            byte[] field;
            request.Get(out field, 32);
            return Encoding.ASCII.GetString(field).TrimEnd('\0');
        }

        /// <summary>
        /// Reads target and name: 0 found, 1 unknown target, 2 unknown name.
        /// </summary>
        private byte Find(Typestream request, out Setting setting)
        {
            List<Setting> settings = InTarget(Field(request));
            string name = Field(request);
            setting = settings.FirstOrDefault(s => s.Name == name);
            return settings.Count == 0 ? (byte)1 : setting == null ? (byte)2 : (byte)0;
        }

        /// <summary>
        /// Status: 0 OK, 1 target, 2 name, 3 count, 4 range, 5 type, 6 read-only.
        /// </summary>
        private byte SetSetting(Typestream request)
        {
            Setting setting;
            byte status = Find(request, out setting);
            if (status != 0)
            {
                return status;
            }
            uint count, length;
            byte type;
            request.Get(out count);
            request.Get(out type);
            request.Get(out length);
            if (setting.ReadOnly)
            {
                return 6;
            }
            if (setting.Type == SettingType.String || type > (byte)SettingType.Float || type == (byte)SettingType.String ||
                (type == (byte)SettingType.Float && setting.Type != SettingType.Float))
            {
                return 5;
            }
            if (count != setting.Count)
            {
                return 3;
            }
            double[] values = Decode(request, (SettingType)type, count);
            if (values.Any(v => !InRange(setting, v)))
            {
                return 4;
            }
            setting.Values = values;
            return 0;
        }

        private static bool InRange(Setting setting, double value)
        {
            double[] limits =
            {
                byte.MinValue, byte.MaxValue, ushort.MinValue, ushort.MaxValue, uint.MinValue, uint.MaxValue,
                sbyte.MinValue, sbyte.MaxValue, short.MinValue, short.MaxValue, int.MinValue, int.MaxValue,
                0, 0, float.MinValue, float.MaxValue,
            };
            int type = (int)setting.Type;
            return value >= limits[2 * type] && value <= limits[2 * type + 1] &&
                   (setting.Max == 0 || (value >= setting.Min && value <= setting.Max));
        }

        private static double[] Decode(Typestream request, SettingType type, uint count)
        {
            var values = new double[count];
            for (int i = 0; i < count; i++)
            {
                switch (type)
                {
                    case SettingType.Uint8: { byte v; request.Get(out v); values[i] = v; break; }
                    case SettingType.Uint16: { ushort v; request.Get(out v); values[i] = v; break; }
                    case SettingType.Uint32: { uint v; request.Get(out v); values[i] = v; break; }
                    case SettingType.Int8: { sbyte v; request.Get(out v); values[i] = v; break; }
                    case SettingType.Int16: { short v; request.Get(out v); values[i] = v; break; }
                    case SettingType.Int32: { int v; request.Get(out v); values[i] = v; break; }
                    default: { float v; request.Get(out v); values[i] = v; break; }
                }
            }
            return values;
        }

        private static byte[] Encode(Setting setting)
        {
            if (setting.Type == SettingType.String)
            {
                return Text(setting.Text, setting.Count);
            }
            var value = new Typestream();
            foreach (double v in setting.Values)
            {
                switch (setting.Type)
                {
                    case SettingType.Uint8: value.Add((byte)v); break;
                    case SettingType.Uint16: value.Add((ushort)v); break;
                    case SettingType.Uint32: value.Add((uint)v); break;
                    case SettingType.Int8: value.Add((sbyte)v); break;
                    case SettingType.Int16: value.Add((short)v); break;
                    case SettingType.Int32: value.Add((int)v); break;
                    default: value.Add((float)v); break;
                }
            }
            return value.ToBytes();
        }
    }
}
