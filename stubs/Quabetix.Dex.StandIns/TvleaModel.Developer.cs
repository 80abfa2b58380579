// Stand-in: the developer tools of the simulated TVLEA: logs (LOG COUNT, INFO, IDGET, MESSAGE,
// CLEAR), LEDs (LED COUNT, INFO, SET, GET), the comlog (CHANNELCOUNT, CHANNELINFO, READ: the
// request frames this device received, drained by READ) and the pins of a tvlea-hw6 (PIO
// PORTCOUNT, PORTSTATE, OUTPUTSET, OUTPUTCLEAR, PINCONFIGURE), each answered from its own state.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class TvleaModel
    {
        private const int ComlogReadMax = 480;

        private readonly Stopwatch m_clock = Stopwatch.StartNew();
        private readonly List<uint> m_requestTimes = new List<uint>();
        private int m_comlogRead;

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

        public class Port
        {
            /// <summary>
            /// One code per pin: 0 input floating, 1 input pull-up, 2 input pull-down, 3 output,
            /// 4 output open drain, 5 open drain with pull-up, 6 peripheral.
            /// </summary>
            public byte[] Configuration;

            /// <summary>
            /// The levels the output pins drive, bit n for pin n.
            /// </summary>
            public uint Output;

            /// <summary>
            /// The levels the pins read: driven outputs, pull-ups high, all else low.
            /// </summary>
            public uint Input
            {
                get
                {
                    uint input = 0;
                    for (int pin = 0; pin < Configuration.Length; pin++)
                    {
                        byte c = Configuration[pin];
                        if (c == 1 || ((c == 3 || c == 5) && ((Output >> pin) & 1) != 0))
                        {
                            input |= 1u << pin;
                        }
                    }
                    return input;
                }
            }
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
            new Port { Configuration = Codes("06113600600366666636366633660333") },
            new Port { Configuration = Codes("3300006606336163"), Output = 0x0003 },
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
                byte[] text;
                request.Get(out length);
                request.Get(out text, (int)length);
                return Answer((byte)0, log.Add(type, Encoding.UTF8.GetString(text).TrimEnd('\0')));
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

            On(5632, request => Answer((byte)1));
            On(5636, request => Answer((byte)1, Text("usb requests", 32), (byte)3, Encoding.ASCII.GetBytes("sys")));
            On(5640, request =>
            {
                var records = new Typestream();
                int size = 0;
                while (m_comlogRead < m_requestTimes.Count && size + Requests[m_comlogRead].Length + 8 <= ComlogReadMax)
                {
                    byte[] frame = Requests[m_comlogRead];
                    records.Add((ushort)frame.Length);
                    records.Add((byte)0);
                    records.Add((byte)0);
                    records.Add(m_requestTimes[m_comlogRead]);
                    records.Add(frame);
                    size += frame.Length + 8;
                    m_comlogRead++;
                }
                int remaining = Requests.Skip(m_comlogRead).Take(m_requestTimes.Count - m_comlogRead).Sum(f => f.Length + 8);
                return Answer((uint)remaining, (uint)size, records.ToBytes());
            });

            On(2560, request => Answer((byte)Ports.Count));
            On(2564, request =>
            {
                byte port = Byte(request);
                if (port >= Ports.Count)
                {
                    return Answer((byte)2, (byte)0, 0u, 0u, new byte[32]);
                }
                Port p = Ports[port];
                byte[] configuration = Enumerable.Repeat((byte)7, 32).ToArray();
                p.Configuration.CopyTo(configuration, 0);
                return Answer((byte)0, (byte)p.Configuration.Length, p.Input, p.Output, configuration);
            });
            On(2568, request => Answer(Pin(Byte(request), Byte(request), (port, pin) => port.Output |= 1u << pin)));
            On(2572, request => Answer(Pin(Byte(request), Byte(request), (port, pin) => port.Output &= ~(1u << pin))));
            On(2576, request =>
            {
                byte port = Byte(request), pin = Byte(request), configuration = Byte(request);
                return Answer(configuration > 5 ? (byte)4 : Pin(port, pin, (p, n) => p.Configuration[n] = configuration));
            });
        }

        protected override void HandleReport(byte[] report)
        {
            base.HandleReport(report);
            while (m_requestTimes.Count < Requests.Count)
            {
                m_requestTimes.Add((uint)m_clock.ElapsedMilliseconds);
            }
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

        /// <summary>
        /// Changes a pin: 0 OK, 2 no such port, 3 no such pin.
        /// </summary>
        private byte Pin(byte port, byte pin, System.Action<Port, int> change)
        {
            if (port >= Ports.Count)
            {
                return 2;
            }
            if (pin >= Ports[port].Configuration.Length)
            {
                return 3;
            }
            change(Ports[port], pin);
            return 0;
        }
    }
}
