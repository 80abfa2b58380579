// Stand-in: a simulated Audiodongle (PID 0x0301) answering the Audiodongle Sys commands from its
// own state: version and mode, board, reset into a boot mode, a settings table, logs and LEDs.
// The settings, log and LED commands are answered only in application mode (1); the firmware
// updater (AudiodongleModel.Flash.cs) only in bootloader mode (0).
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class AudiodongleModel : SlipFrameModel
    {
        /// <summary>
        /// Bytes of one element of each setting type code (0 u8 .. 5 i32, 6 string, 7 float).
        /// </summary>
        private static readonly uint[] TypeSizes = { 1, 2, 4, 1, 2, 4, 1, 4 };

        private byte m_bootMode;

        public AudiodongleModel(string serialNumber = "AD0000001")
            : base(0x0301, serialNumber, "Audiodongle")
        {
            On(0x0000, request => Answer(ProtocolVersion, BootloaderVersion, Version, Mode));
            On(0x0004, request => Answer(Field(Board, 32)));
            On(0x0020, request =>
            {
                request.Get(out m_bootMode);
                Reboot();
                return Answer();
            });
            InMode(1, 0x0600, SettingSet);
            InMode(1, 0x0604, SettingGet);
            InMode(1, 0x0608, request =>
            {
                string[] targets = Settings.Select(s => s.Target).Distinct().ToArray();
                byte[] names = Encoding.ASCII.GetBytes(string.Join(" ", targets));
                return Answer((uint)targets.Length, (uint)names.Length, names);
            });
            InMode(1, 0x060C, request => Answer((uint)Target(request).Length));
            InMode(1, 0x0610, SettingDescriptor);
            InMode(1, 0x0900, request => Answer((uint)Logs.Count));
            InMode(1, 0x0904, request =>
            {
                Log log = LogOf(request);
                byte[] name = Encoding.UTF8.GetBytes(log.Name);
                return Answer(log.First, (ushort)(log.First + log.Entries.Count - 1), (uint)name.Length, name);
            });
            InMode(1, 0x090C, LogIdGet);
            InMode(1, 0x0500, request => Answer((uint)Leds.Count));
            InMode(1, 0x0504, LedInfo);
            InMode(1, 0x0508, request =>
            {
                Led led = LedOf(request) ?? new Led();
                request.Get(out led.Value);
                request.Get(out led.Mode);
                return Answer();
            });
            InMode(1, 0x050C, request => Answer(LedOf(request)?.Value ?? 0u));
            OnFirmwareUpdateCommands();
        }

        public class Setting
        {
            public string Target;
            public string Name;
            public byte Type;
            public uint Count = 1;
            public int Min;
            public uint Max;
            public bool ReadOnly;
            public double[] Values;
            public string Text;
        }

        public class Log
        {
            public string Name;
            public ushort First;
            public List<(byte Type, string Message)> Entries = new List<(byte Type, string Message)>();
        }

        public class Led
        {
            public string Name;
            public byte Color;
            public uint Group;
            public uint Value;
            public uint Min;
            public uint Max;
            public byte Mode;
        }

        public ushort ProtocolVersion { get; set; } = 3;

        public ushort[] BootloaderVersion { get; set; } = { 1, 1, 0 };

        public ushort[] Version { get; set; } = { 2, 4, 7 };

        /// <summary>
        /// 0 bootloader, 1 application.
        /// </summary>
        public byte Mode { get; set; } = 1;

        public string Board { get; set; } = "audiodongle-hw3";

        /// <summary>
        /// The targets as the protocol file names them ("DONGLE", "EU"); requests name them in any
        /// case. Type codes: 0 u8, 1 u16, 2 u32, 3 i8, 4 i16, 5 i32, 6 string, 7 float.
        /// </summary>
        public List<Setting> Settings { get; } = new List<Setting>
        {
            new Setting { Target = "DONGLE", Name = "volume", Type = 0, Max = 100, Values = new double[] { 60 } },
            new Setting { Target = "DONGLE", Name = "eq", Type = 4, Count = 5, Min = -12, Max = 12, Values = new double[] { 0, 2, 4, 2, 0 } },
            new Setting { Target = "DONGLE", Name = "serial", Type = 6, Count = 16, ReadOnly = true, Text = "AD0000001" },
            new Setting { Target = "DONGLE", Name = "hwrev", Type = 0, Max = 255, ReadOnly = true, Values = new double[] { 3 } },
            new Setting { Target = "EU", Name = "gain", Type = 7, Min = -10, Max = 10, Values = new double[] { 1.5 } },
            new Setting { Target = "EU", Name = "timeout", Type = 2, Max = uint.MaxValue, Values = new double[] { 30000 } },
        };

        public List<Log> Logs { get; } = new List<Log>
        {
            new Log { Name = "system", First = 10, Entries = { (3, "boot"), (2, "battery low"), (1, "link lost") } },
            new Log { Name = "radio", First = 1 },
        };

        /// <summary>
        /// Colours: 0 red, 1 green, 2 blue, 3 white. Mode: 0 normal, 1 test.
        /// </summary>
        public List<Led> Leds { get; } = new List<Led>
        {
            new Led { Name = "power", Color = 1, Value = 1, Max = 1 },
            new Led { Name = "link", Color = 2, Group = 1, Value = 128, Max = 255 },
            new Led { Name = "mute", Color = 0, Group = 1, Max = 1 },
        };

        protected override void OnReboot()
        {
            base.OnReboot();
            Mode = m_bootMode;
        }

        /// <summary>
        /// A command the device answers only in that mode; in the other it stays silent.
        /// </summary>
        private void InMode(byte mode, ushort requestId, Handler handler)
        {
            On(requestId, request => Mode == mode ? handler(request) : null);
        }

        private static byte[] Field(string text, uint size)
        {
            var field = new Typestream();
            field.Add(Encoding.UTF8.GetBytes(text), size);
            return field.ToBytes();
        }

        private static string Text(Typestream request, int size)
        {
            byte[] bytes;
            request.Get(out bytes, size);
            return Encoding.UTF8.GetString(bytes).TrimEnd('\0');
        }

        /// <summary>
        /// The log a request names; an unknown one reads as an empty log.
        /// </summary>
        private Log LogOf(Typestream request)
        {
            byte index;
            request.Get(out index);
            return index < Logs.Count ? Logs[index] : new Log { Name = "", First = 1 };
        }

        private Led LedOf(Typestream request)
        {
            uint id = Index32(request);
            return id < Leds.Count ? Leds[(int)id] : null;
        }

        private static uint Index32(Typestream request)
        {
            uint index;
            request.Get(out index);
            return index;
        }

        /// <summary>
        /// The settings of the target a request names (32 bytes), compared without case.
        /// </summary>
        private Setting[] Target(Typestream request)
        {
            string target = Text(request, 32);
            return Settings.Where(s => string.Equals(s.Target, target, System.StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>
        /// The setting a request names by target and name; status 1 for no such target, 2 for no
        /// such name.
        /// </summary>
        private Setting Find(Typestream request, out byte status)
        {
            Setting[] target = Target(request);
            string name = Text(request, 32);
            Setting setting = target.FirstOrDefault(s => s.Name == name);
            status = (byte)(target.Length == 0 ? 1 : setting == null ? 2 : 0);
            return setting;
        }

        private Typestream SettingDescriptor(Typestream request)
        {
            Setting[] target = Target(request);
            uint index = Index32(request);
            if (index >= target.Length)
            {
                return Answer((byte)(target.Length == 0 ? 1 : 2), (byte)0, 0u, 0, 0u, (byte)0, new byte[32]);
            }
            Setting s = target[index];
            return Answer((byte)0, s.Type, s.Count, s.Min, s.Max, (byte)(s.ReadOnly ? 0 : 1), Field(s.Name, 32));
        }

        private Typestream SettingGet(Typestream request)
        {
            byte status;
            Setting setting = Find(request, out status);
            if (setting == null)
            {
                return Answer(status, 0u, (byte)0, 0u);
            }
            var value = new Typestream();
            if (setting.Type == 6)
            {
                value.Add(Encoding.UTF8.GetBytes(setting.Text));
            }
            foreach (double v in setting.Values ?? new double[0])
            {
                AddValue(value, setting.Type, v);
            }
            byte[] bytes = value.ToBytes();
            return Answer((byte)0, (uint)(bytes.Length / TypeSizes[setting.Type]), setting.Type, (uint)bytes.Length, bytes);
        }

        /// <summary>
        /// Takes a value of any number type whose elements fit the setting (a float only for a
        /// float setting) and keeps it in the setting's own type. Statuses: 0 OK, 1 target, 2 name,
        /// 3 count, 4 range, 5 type, 6 read-only.
        /// </summary>
        private Typestream SettingSet(Typestream request)
        {
            byte status;
            Setting setting = Find(request, out status);
            uint count, length;
            byte type;
            if (setting == null)
            {
                return Answer(status);
            }
            request.Get(out count);
            request.Get(out type);
            request.Get(out length);
            if (setting.ReadOnly)
            {
                return Answer((byte)6);
            }
            if (type > 7 || type == 6 || setting.Type == 6 || (type == 7 && setting.Type != 7))
            {
                return Answer((byte)5);
            }
            if (count == 0 || count > setting.Count || length != count * TypeSizes[type])
            {
                return Answer((byte)3);
            }
            double[] values = Enumerable.Range(0, (int)count).Select(i => ReadValue(request, type)).ToArray();
            if (values.Any(v => v < setting.Min || v > setting.Max))
            {
                return Answer((byte)4);
            }
            setting.Values = values;
            return Answer((byte)0);
        }

        private static void AddValue(Typestream stream, byte type, double value)
        {
            switch (type)
            {
                case 0: stream.Add((byte)value); break;
                case 1: stream.Add((ushort)value); break;
                case 2: stream.Add((uint)value); break;
                case 3: stream.Add((sbyte)value); break;
                case 4: stream.Add((short)value); break;
                case 5: stream.Add((int)value); break;
                case 7: stream.Add((float)value); break;
            }
        }

        private static double ReadValue(Typestream stream, byte type)
        {
            switch (type)
            {
                case 0: { byte v; stream.Get(out v); return v; }
                case 1: { ushort v; stream.Get(out v); return v; }
                case 2: { uint v; stream.Get(out v); return v; }
                case 3: { sbyte v; stream.Get(out v); return v; }
                case 4: { short v; stream.Get(out v); return v; }
                case 5: { int v; stream.Get(out v); return v; }
                default: { float v; stream.Get(out v); return v; }
            }
        }

        /// <summary>
        /// Status 1 (not found) for an id outside the log.
        /// </summary>
        private Typestream LogIdGet(Typestream request)
        {
            Log log = LogOf(request);
            ushort id;
            request.Get(out id);
            int entry = id - log.First;
            if (entry < 0 || entry >= log.Entries.Count)
            {
                return Answer((byte)1, (byte)0, 0u);
            }
            byte[] message = Encoding.UTF8.GetBytes(log.Entries[entry].Message);
            return Answer((byte)0, log.Entries[entry].Type, (uint)message.Length, message);
        }

        private Typestream LedInfo(Typestream request)
        {
            Led led = LedOf(request);
            if (led == null)
            {
                return Answer((byte)1, (byte)0, (byte)0, 0u, 0u, 0u, 0u, 0u);
            }
            byte[] name = Encoding.UTF8.GetBytes(led.Name);
            return Answer((byte)0, led.Mode, led.Color, led.Group, led.Value, led.Min, led.Max, (uint)name.Length, name);
        }
    }
}
