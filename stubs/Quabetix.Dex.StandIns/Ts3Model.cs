// Stand-in: a simulated TS3 (PID 0x0120) answering the TS3 Sys commands from its own state:
// identity, reset, logs, I/O ports and the radio's HCI test commands. The commands are frame
// handlers (FrameModel, whose are the I/O ports), carried on Hudson endpoint 0 over USB, or by
// another transport (the BLED112 stand-in) through ReceiveFrames and FrameSink.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class Ts3Model : HudsonFrameModel
    {
        /// <summary>
        /// A device log: entries numbered from FirstId, each a type (0 fatal .. 4 binary) and a text.
        /// </summary>
        public class Log
        {
            public Log(string name, ushort firstId = 1)
            {
                Name = name;
                FirstId = firstId;
            }

            public string Name { get; }

            public ushort FirstId { get; }

            public List<(byte Type, string Text)> Entries { get; } = new List<(byte, string)>();
        }

        public Ts3Model(string serialNumber = "TS3000001")
            : base(0x0120, serialNumber, serialNumber)
        {
            On(0x0000, request => Answer(Version));
            On(0x0004, request => Answer(Fixed(Board, 32)));
            On(0x0008, request => Answer(Mode));
            On(0x001C, request => Answer(BootloaderVersion));
            On(0x0304, request =>
            {
                Reboot();
                return Answer();
            });
            On(0x0900, request => Answer((uint)Logs.Count));
            On(0x0904, LogInfo);
            On(0x0908, LogMessage);
            On(0x090C, LogIdGet);
            OnPins(Ports, 3, port => port.Inputs);
            AddUpgradeHandlers();
            On(0x0700, SpiTransfer);
            Logs[1].Entries.Add((3, "power on"));
            Logs[1].Entries.Add((2, "battery low"));
            Ports[0].Inputs = 0x00080018;
            for (int pin = 0; pin < 3; pin++)
            {
                Ports[0].Configuration[pin] = 3;
            }
        }

        public ushort[] Version { get; set; } = { 3, 2, 1 };

        public string Board { get; set; } = "ts3-hw4";

        /// <summary>
        /// 0 bootloader, 1 application.
        /// </summary>
        public byte Mode { get; set; } = 1;

        public ushort[] BootloaderVersion { get; set; } = { 1, 3, 0 };

        public List<Log> Logs { get; } = new List<Log> { new Log("upgrade"), new Log("system", 40) };

        /// <summary>
        /// The ports: their levels are the Inputs set on them; pins take configurations 0 to 3 only.
        /// </summary>
        public List<Port> Ports { get; } = new List<Port> { new Port(new byte[32]), new Port(new byte[15]) };

        /// <summary>
        /// Takes the answers instead of Hudson when another transport carries the frames.
        /// </summary>
        public System.Action<byte[]> FrameSink { get; set; }

        /// <summary>
        /// Bytes of the host's frame stream carried by another transport.
        /// </summary>
        public void ReceiveFrames(byte[] bytes)
        {
            lock (m_lock)
            {
                AddReceived(bytes);
            }
        }

        protected override void SendFrame(byte[] frame)
        {
            if (FrameSink == null)
            {
                base.SendFrame(frame);
            }
            else
            {
                FrameSink(frame);
            }
        }

        private Log FindLog(byte log)
        {
            return log < Logs.Count ? Logs[log] : null;
        }

        /// <summary>
        /// u8 log -> u16 first id, u16 last id (first - 1 when empty), u32 n, name.
        /// </summary>
        private Typestream LogInfo(Typestream request)
        {
            byte index;
            request.Get(out index);
            Log log = FindLog(index) ?? new Log("");
            byte[] name = Encoding.UTF8.GetBytes(log.Name);
            return Answer(log.FirstId, (ushort)(log.FirstId + log.Entries.Count - 1), (uint)name.Length, name);
        }

        /// <summary>
        /// u8 log, u8 type, u32 n, text -> u8 status, u16 id of the new entry.
        /// </summary>
        private Typestream LogMessage(Typestream request)
        {
            byte index, type;
            uint length;
            request.Get(out index);
            request.Get(out type);
            request.Get(out length);
            string text = Fixed(request, (int)length);
            Log log = FindLog(index);
            if (log == null)
            {
                return Answer((byte)1, (ushort)0);
            }
            log.Entries.Add((type, text));
            return Answer((byte)0, (ushort)(log.FirstId + log.Entries.Count - 1));
        }

        /// <summary>
        /// u8 log, u16 id -> u8 status (1 not found), u8 type, u32 n, text.
        /// </summary>
        private Typestream LogIdGet(Typestream request)
        {
            byte index;
            ushort id;
            request.Get(out index);
            request.Get(out id);
            Log log = FindLog(index);
            if (log == null || id < log.FirstId || id - log.FirstId >= log.Entries.Count)
            {
                return Answer((byte)1, (byte)0, 0u);
            }
            var entry = log.Entries[id - log.FirstId];
            byte[] text = Encoding.UTF8.GetBytes(entry.Text);
            return Answer((byte)0, entry.Type, (uint)text.Length, text);
        }
    }
}
