// Stand-in: the AG5's I/O ports (PIO PORTCOUNT/PORTSTATE/PINOUTPUTSET/PINOUTPUTCLEAR/PINCONFIGURE).
// Each pin has a configuration (0 input floating .. 5 output open drain with pull-up) and an output
// latch; the level read back follows from both.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        public class Port
        {
            public Port(int pins)
            {
                Configuration = new byte[pins];
            }

            /// <summary>
            /// Configuration code of each pin.
            /// </summary>
            public byte[] Configuration { get; }

            public uint Output { get; set; }

            /// <summary>
            /// The levels on the pins: high with a pull-up input, or an output (push-pull or open
            /// drain with pull-up) whose latch is set; low otherwise.
            /// </summary>
            public uint Input
            {
                get
                {
                    uint input = 0;
                    for (int pin = 0; pin < Configuration.Length; pin++)
                    {
                        byte configuration = Configuration[pin];
                        bool driven = (configuration == 3 || configuration == 5) && (Output >> pin & 1) != 0;
                        if (configuration == 1 || driven)
                        {
                            input |= 1u << pin;
                        }
                    }
                    return input;
                }
            }
        }

        public List<Port> Ports { get; } = new List<Port> { new Port(32), new Port(16) };

        private void AddPins()
        {
            On(2560, request => Answer((byte)Ports.Count));
            On(2564, request =>
            {
                byte index;
                request.Get(out index);
                byte[] configuration = new byte[32];
                for (int pin = 0; pin < 32; pin++)
                {
                    configuration[pin] = index < Ports.Count && pin < Ports[index].Configuration.Length ? Ports[index].Configuration[pin] : (byte)7;
                }
                if (index >= Ports.Count)
                {
                    return Answer((byte)2, (byte)0, 0u, 0u, configuration);
                }
                Port port = Ports[index];
                return Answer((byte)0, (byte)port.Configuration.Length, port.Input, port.Output, configuration);
            });
            On(2568, request => SetPin(request, (port, pin) =>
            {
                port.Output |= 1u << pin;
                return 0;
            }));
            On(2572, request => SetPin(request, (port, pin) =>
            {
                port.Output &= ~(1u << pin);
                return 0;
            }));
            On(2576, request => SetPin(request, (port, pin) =>
            {
                byte configuration;
                request.Get(out configuration);
                if (configuration > 5)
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
        private Typestream SetPin(Typestream request, Func<Port, int, byte> change)
        {
            byte port, pin;
            request.Get(out port);
            request.Get(out pin);
            if (port >= Ports.Count)
            {
                return Answer((byte)2);
            }
            if (pin >= Ports[port].Configuration.Length)
            {
                return Answer((byte)3);
            }
            return Answer(change(Ports[port], pin));
        }
    }
}
