// Stand-in: developer tools several simulated devices share. The I/O ports (PIO PORTCOUNT,
// PORTSTATE, PINOUTPUTSET, PINOUTPUTCLEAR, PINCONFIGURE; AG5, TS3, TVLEA): each pin has a
// configuration and an output latch; the levels read back follow from both (AG5, TVLEA) or are
// set from outside (TS3). The comlog (COMLOG CHANNELCOUNT, CHANNELINFO, READ; AG5, TVLEA): its one
// channel records each request frame the device receives, time stamped in milliseconds since
// power on; READ drains the oldest records.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public abstract partial class FrameModel
    {
        private readonly Stopwatch m_clock = Stopwatch.StartNew();

        /// <summary>
        /// Records a request in the comlog, if there is one; the bool says whether it is answered.
        /// </summary>
        private Action<byte[], bool> m_comlog;

        /// <summary>
        /// An I/O port: bit n of a mask is pin n. One configuration code a pin: 0 input floating,
        /// 1 pull-up, 2 pull-down, 3 push-pull output, 4 open drain, 5 open drain with pull-up, 6
        /// peripheral.
        /// </summary>
        public class Port
        {
            public Port(byte[] configuration)
            {
                Configuration = configuration;
            }

            public byte[] Configuration { get; }

            /// <summary>
            /// The output latches.
            /// </summary>
            public uint Outputs { get; set; }

            /// <summary>
            /// The levels on the pins as set from outside, for a device that reports them so.
            /// </summary>
            public uint Inputs { get; set; }

            /// <summary>
            /// The levels on the pins as they follow from configuration and latches: high with a
            /// pull-up input, or an output (push-pull or open drain with pull-up) whose latch is set;
            /// low otherwise.
            /// </summary>
            public uint Input
            {
                get
                {
                    uint input = 0;
                    for (int pin = 0; pin < Configuration.Length; pin++)
                    {
                        byte configuration = Configuration[pin];
                        bool driven = (configuration == 3 || configuration == 5) && (Outputs >> pin & 1) != 0;
                        if (configuration == 1 || driven)
                        {
                            input |= 1u << pin;
                        }
                    }
                    return input;
                }
            }
        }

        /// <summary>
        /// Milliseconds since the model was made.
        /// </summary>
        public uint Uptime
        {
            get { return (uint)m_clock.ElapsedMilliseconds; }
        }

        /// <summary>
        /// Answers the PIO commands (2560 to 2576) from the ports, reading a port's levels with
        /// levels; a configuration code above highestConfiguration is refused (status 4).
        /// </summary>
        protected void OnPins(List<Port> ports, byte highestConfiguration, Func<Port, uint> levels)
        {
            On(2560, request => Answer((byte)ports.Count));
            On(2564, request =>
            {
                byte index;
                request.Get(out index);
                if (index >= ports.Count)
                {
                    return Answer((byte)2, (byte)0, 0u, 0u, new byte[32]);
                }
                Port port = ports[index];
                byte[] configuration = Enumerable.Repeat((byte)7, 32).ToArray();
                port.Configuration.CopyTo(configuration, 0);
                return Answer((byte)0, (byte)port.Configuration.Length, levels(port), port.Outputs, configuration);
            });
            On(2568, request => ChangePin(ports, request, (port, pin) =>
            {
                port.Outputs |= 1u << pin;
                return 0;
            }));
            On(2572, request => ChangePin(ports, request, (port, pin) =>
            {
                port.Outputs &= ~(1u << pin);
                return 0;
            }));
            On(2576, request => ChangePin(ports, request, (port, pin) =>
            {
                byte configuration;
                request.Get(out configuration);
                if (configuration > highestConfiguration)
                {
                    return 4;
                }
                port.Configuration[pin] = configuration;
                return 0;
            }));
        }

        /// <summary>
        /// Reads port and pin, changes that pin and answers the status: 0 OK, 2 no such port, 3 no
        /// such pin, else what the change returns.
        /// </summary>
        private static Typestream ChangePin(List<Port> ports, Typestream request, Func<Port, int, byte> change)
        {
            byte port, pin;
            request.Get(out port);
            request.Get(out pin);
            if (port >= ports.Count)
            {
                return Answer((byte)2);
            }
            if (pin >= ports[port].Configuration.Length)
            {
                return Answer((byte)3);
            }
            return Answer(change(ports[port], pin));
        }

        /// <summary>
        /// Answers the COMLOG commands (5632 to 5640): one channel of the type and name given,
        /// protocol "sys". Its records (u16 length, u8 channel, u8 encoding, u32 time, bytes) take a
        /// request as it comes in, or once answered when afterAnswer (then a READ does not hold
        /// itself); a request longer than one READ can carry is cut to that. READ drains the oldest
        /// records, up to readSize bytes; past capacity bytes the oldest records go.
        /// </summary>
        protected void OnComlog(byte type, string name, int readSize, int capacity, bool afterAnswer)
        {
            var records = new Queue<byte[]>();
            int size = 0;
            m_comlog = (frame, answered) =>
            {
                if (answered != afterAnswer)
                {
                    return;
                }
                int length = Math.Min(frame.Length, readSize - 8);
                var record = new Typestream();
                record.Add((ushort)length);
                record.Add((byte)0);
                record.Add((byte)0);
                record.Add(Uptime);
                record.Add(frame, (uint)length);
                records.Enqueue(record.ToBytes());
                size += length + 8;
                while (size > capacity)
                {
                    size -= records.Dequeue().Length;
                }
            };
            On(5632, request => Answer((byte)1));
            On(5636, request =>
            {
                byte channel;
                request.Get(out channel);
                byte[] protocol = Encoding.UTF8.GetBytes(channel == 0 ? "sys" : "");
                return Answer(channel == 0 ? type : (byte)0, Fixed(channel == 0 ? name : "", 32), (byte)protocol.Length, protocol);
            });
            On(5640, request =>
            {
                var read = new List<byte>();
                while (records.Count > 0 && read.Count + records.Peek().Length <= readSize)
                {
                    read.AddRange(records.Dequeue());
                }
                size -= read.Count;
                return Answer((uint)size, (uint)read.Count, read.ToArray());
            });
        }
    }
}
