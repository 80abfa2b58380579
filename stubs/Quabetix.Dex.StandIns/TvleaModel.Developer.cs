// Stand-in: the developer tools of the simulated TVLEA: logs (LOG COUNT, INFO, IDGET, MESSAGE,
// CLEAR), LEDs (LED COUNT, INFO, SET, GET), and through FrameModel the comlog (CHANNELCOUNT,
// CHANNELINFO, READ: the request frames this device received, drained by READ) and the pins of a
// tvlea-hw6 (PIO PORTCOUNT, PORTSTATE, OUTPUTSET, OUTPUTCLEAR, PINCONFIGURE), each answered from
// its own state.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class TvleaModel
    {
        public class Log
        {
            public string Name;

            /// <summary>
            /// The id the next message gets; the entries have the ids just below it.
            /// </summary>
            public ushort NextId = 1;

            /// <summary>
            /// Type (0 FATAL, 1 ERROR, 2 WARNING, 3 INFO, 4 BINARY) and text of each entry.
            /// </summary>
            public List<KeyValuePair<byte, string>> Entries = new List<KeyValuePair<byte, string>>();

            public ushort FirstId
            {
                get { return (ushort)(NextId - Entries.Count); }
            }

            public ushort Add(byte type, string text)
            {
                Entries.Add(new KeyValuePair<byte, string>(type, text));
                return NextId++;
            }
        }

        public class Led
        {
            public string Name;

            /// <summary>
            /// 0 red, 1 green, 2 blue, 3 white.
            /// </summary>
            public byte Color;

            /// <summary>
            /// 0 normal, 1 test (set by the host).
            /// </summary>
            public byte Mode;
            public uint Value;
        }

        public List<Log> Logs { get; } = new List<Log>
        {
            new Log { Name = "events" },
            new Log { Name = "errors" },
        };

        public List<Led> Leds { get; } = new List<Led>
        {
            new Led { Name = "top red", Color = 0 },
            new Led { Name = "top green", Color = 1, Value = 100 },
            new Led { Name = "top blue", Color = 2 },
        };

        /// <summary>
        /// The ports of a tvlea-hw6: LEDs, resets and enables are outputs, buttons pulled up, bus
        /// pins peripheral.
        /// </summary>
        public List<Port> Ports { get; } = new List<Port>
        {
            new Port(Codes("06113600600366666636366633660333")),
            new Port(Codes("3300006606336163")) { Outputs = 0x0003 },
        };

        private static byte[] Codes(string digits)
        {
            return digits.Select(d => (byte)(d - '0')).ToArray();
        }

        private void OnDeveloper()
        {
            Logs[0].Add(3, "power on");
            Logs[0].Add(3, "usb attached");
            Logs[1].Add(2, "radio: link lost");

            On(7424, request => Answer((uint)Logs.Count));
            On(7428, request =>
            {
                Log log = Logs[Byte(request)];
                byte[] name = Encoding.UTF8.GetBytes(log.Name);
                return Answer(log.FirstId, (ushort)(log.NextId - 1), (uint)name.Length, name);
            });
            On(7432, request =>
            {
                Log log = Logs[Byte(request)];
                byte type = Byte(request);
                uint length;
                request.Get(out length);
                return Answer((byte)0, log.Add(type, Fixed(request, (int)length)));
            });
            On(7436, request =>
            {
                Log log = Logs[Byte(request)];
                ushort id;
                request.Get(out id);
                int index = (ushort)(id - log.FirstId);
                if (index >= log.Entries.Count)
                {
                    return Answer((byte)1, (byte)0, 0u);
                }
                byte[] text = Encoding.UTF8.GetBytes(log.Entries[index].Value);
                return Answer((byte)0, log.Entries[index].Key, (uint)text.Length, text);
            });
            On(7456, request =>
            {
                Logs[Byte(request)].Entries.Clear();
                return Answer((byte)0);
            });

            On(1280, request => Answer((uint)Leds.Count));
            On(1284, request =>
            {
                uint id;
                request.Get(out id);
                if (id >= Leds.Count)
                {
                    return Answer((byte)1, (byte)0, (byte)0, 0u, 0u, 0u, 0u, 0u);
                }
                Led led = Leds[(int)id];
                byte[] name = Encoding.UTF8.GetBytes(led.Name);
                return Answer((byte)0, led.Mode, led.Color, 0u, led.Value, 0u, 100u, (uint)name.Length, name);
            });
            On(1288, request =>
            {
                uint id, value;
                request.Get(out id);
                request.Get(out value);
                if (id < Leds.Count)
                {
                    Leds[(int)id].Value = value;
                    Leds[(int)id].Mode = Byte(request);
                }
                return Answer();
            });
            On(1292, request =>
            {
                uint id;
                request.Get(out id);
                return Answer(id < Leds.Count ? Leds[(int)id].Value : 0u);
            });

            OnComlog(1, "usb requests", 480, int.MaxValue, true);
            OnPins(Ports, 5, port => port.Input);
        }

        protected override void OnReboot()
        {
            base.OnReboot();
            Logs[0].Add(3, "reset");
        }

        private static byte Byte(Typestream request)
        {
            byte value;
            request.Get(out value);
            return value;
        }
    }
}
