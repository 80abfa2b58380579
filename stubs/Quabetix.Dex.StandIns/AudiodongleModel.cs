// Stand-in: a simulated Audiodongle (PID 0x0301) answering the Audiodongle Sys commands from its
// own state: version and mode, board, reset into a boot mode, a settings table (FrameModel's
// settings system), logs and LEDs. The settings, log and LED commands are answered only in
// application mode (1); the firmware updater (AudiodongleModel.Flash.cs) only in bootloader mode (0).
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class AudiodongleModel : SlipFrameModel
    {
        private byte m_bootMode;

        public AudiodongleModel(string serialNumber = "AD0000001")
            : base(0x0301, serialNumber, "Audiodongle")
        {
            On(0x0000, request => Answer(ProtocolVersion, BootloaderVersion, Version, Mode));
            On(0x0004, request => Answer(Fixed(Board, 32)));
            On(0x0020, request =>
            {
                request.Get(out m_bootMode);
                Reboot();
                return Answer();
            });
            OnSettings(Settings, (id, handler) => InMode(1, id, handler), false, true);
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
        /// case. A SET may give fewer elements than a setting has; the serial number is answered
        /// without NUL padding.
        /// </summary>
        public List<Setting> Settings { get; } = new List<Setting>
        {
            new Setting("DONGLE", "volume", 0, 1, 0, 100, false, 60),
            new Setting("DONGLE", "eq", 4, 5, -12, 12, false, 0, 2, 4, 2, 0),
            new Setting("DONGLE", "serial", 6, 16, 0, 0, true) { Value = Encoding.UTF8.GetBytes("AD0000001") },
            new Setting("DONGLE", "hwrev", 0, 1, 0, 255, true, 3),
            new Setting("EU", "gain", 7, 1, -10, 10, false, 1.5),
            new Setting("EU", "timeout", 2, 1, 0, uint.MaxValue, false, 30000),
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

        /// <summary>
        /// Starts in the boot mode RESET asked for; the application runs the firmware VALIDATE
        /// accepted, if any.
        /// </summary>
        protected override void OnReboot()
        {
            base.OnReboot();
            Mode = m_bootMode;
            if (Mode == 1 && m_validatedVersion != null)
            {
                Version = m_validatedVersion;
                m_validatedVersion = null;
            }
        }

        /// <summary>
        /// A command the device answers only in that mode; in the other it stays silent.
        /// </summary>
        private void InMode(byte mode, ushort requestId, Handler handler)
        {
            On(requestId, request => Mode == mode ? handler(request) : null);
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
