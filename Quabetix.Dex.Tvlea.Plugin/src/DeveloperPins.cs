/*
 * Reads and drives the device's programmable I/O pins through a Protocol object. PortState
 * combines a port-state reply with the board name from GetHardwareName to label each pin with its
 * port, index and, when a listed board matches, a board-specific name. The output and configure
 * methods each send one request and read its reply. A ProtocolException becomes a DexException
 * tagged with the request name, except in GetHardwareName, which returns an empty string instead.
 * Each call reaches the device directly, and PortState makes two round trips.
 */
using System;
using Quabetix.Dex.TvleaProtocol;
using Quabetix.Dex.DeviceInterface;
using System.Collections.Generic;
using System.Text;

namespace Quabetix.Dex.Tvlea.Plugin
{
    public class DeveloperPins : IPins, IDisposable
    {
        private Protocol m_protocol;
        /// <summary>
        /// Known board descriptions; PortState picks the first whose BoardName equals the hardware
        /// name the device reports.
        /// </summary>
        private List<Board> m_boardList;
        private bool disposed = false;

        /// <summary>
        /// If two boards report the same name, the one added first wins, because PortState stops at
        /// the first match.
        /// </summary>
        public DeveloperPins(Protocol protocol)
        {
            m_protocol = protocol;

            m_boardList = new List<Board>();
            m_boardList.Add(new BoardTvleaHw0());
            m_boardList.Add(new BoardTvleaHw1());
            m_boardList.Add(new BoardTvleaHw2());
            m_boardList.Add(new BoardTvleaHw3());
            m_boardList.Add(new BoardTvleaHw4());
            m_boardList.Add(new BoardTvleaHw5());
            m_boardList.Add(new BoardTvleaHw6());
        }


         //Synchronous API


        public byte PortCount()
        {
            byte port_count;
            try
            {
                m_protocol.PioPortCountReq();

                // Each request is followed at once by its response; a protocol failure throws
                // DexException tagged PioPortCount.
                m_protocol.PioPortCountResp(out port_count);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPortCount");
            }

            return port_count;
        }


        public string GetHardwareName()
        {
            byte[] text = null;

            try
            {
                m_protocol.GenericHardwareReq();

                m_protocol.GenericHardwareResp(out text);
            }
            catch (ProtocolException)
            {
                return "";
            }

            // The hardware name is a NUL-padded field, and trimming lets it compare equal to a
            // BoardName in PortState.
            return Encoding.UTF8.GetString(text, 0, text.Length).Trim('\0');
        }


        // Slow, since this requires synchronous access


        public List<DeveloperPinEntry> PortState(byte port)
        {
            byte status;
            byte pin_count;
            uint input_values;
            uint output_values;
            byte[] pin_configuration;

            try
            {
                m_protocol.PioPortStateReq(port);

                m_protocol.PioPortStateResp(out status, out pin_count, out input_values, out output_values, out pin_configuration);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPortState");
            }

            // Any nonzero status is treated as failure even though the reply itself arrived.
            if (status != 0)
            {
                throw new DexException("EPioPortStateStatus");
            }

            // Asked on every call, so PortState makes a second round trip after the port-state
            // reply.
            String hwName = GetHardwareName();
            Board board = null;
            foreach (var b in m_boardList)
            {
                if (b.BoardName() == hwName)
                {
                    board = b;
                    break;
                }
            }

            List<DeveloperPinEntry> pinList = new List<DeveloperPinEntry>();

            for (byte pin = 0; pin < pin_count; pin++)
            {
                DeveloperPinEntry pinEntry = new DeveloperPinEntry();

                pinEntry.port = port;
                pinEntry.pin = pin;

                // port pin names        
                string name = "PIO[" + port + "," + pin + "] ";
                // Names always start with the port and pin: port 1, pin 3 gives PIO[1,3] and a
                // space, then the board's name for that pin if one is listed. Pins beyond the
                // board's list, or any pin when no board matched, keep only that prefix.
                if (board != null)
                {
                    List<String> names = board.PinNames(port);
                    if (pin < names.Count)
                        name += names[pin];
                }
                pinEntry.name = name;

                // port pin configuration

                pinEntry.value = 0;

                // pin_configuration is indexed by pin, so the reply must carry at least pin_count
                // configuration bytes.
                switch (pin_configuration[pin])
                {
                    case (0x00): pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationInputFloating; break;
                    case (0x01): pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationInputPullup; break;
                    case (0x02): pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationInputPulldown; break;
                    case (0x03): pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationOutput; break;
                    case (0x04): pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrain; break;
                    case (0x05): pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrainPullup; break;
                    case (0x06): pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationReserved0; break;
                    case (0x07): pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationReserved1; break;
                    default: pinEntry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationReserved1; break;
                }

                // This cast overwrites the switch result, so codes above 0x07 keep their raw
                // value instead of eConfigurationReserved1.
                pinEntry.ePinConfiguration = (DeveloperPinEntry.EPinConfiguration)(pin_configuration[pin]);

                pinList.Add(pinEntry);

                // Output pins report the driven level from output_values, and all others report
                // the sensed level from input_values. Example: output_values 0x0A and pin 3 gives
                // (0x0A >> 3) & 1 = 1.
                if (pinEntry.ePinConfiguration == DeveloperPinEntry.EPinConfiguration.eConfigurationOutput || pinEntry.ePinConfiguration == DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrain || pinEntry.ePinConfiguration == DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrainPullup)
                {
                    pinEntry.value = (byte)((output_values >> pin) & 0x01);
                }
                else
                {
                    pinEntry.value = (byte)((input_values >> pin) & 0x01);
                }
            }

            return pinList;
        }



        /// <summary>
        /// The reply is read so that each request is paired with its response. Its status byte is
        /// not inspected, so only a ProtocolException signals failure.
        /// </summary>
        public void OutputPinSet(byte port, byte pin)
        {
            try
            {
                m_protocol.PioPinOutputSetReq(port, pin);

                byte status;
                m_protocol.PioPinOutputSetResp(out status);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPinOutputSet");
            }
        }



        /// <summary>
        /// Same request/response pairing as OutputPinSet, clearing the pin instead of setting it.
        /// </summary>
        public void OutputPinClear(byte port, byte pin)
        {
            try
            {
                m_protocol.PioPinOutputClearReq(port, pin);

                byte status;
                m_protocol.PioPinOutputClearResp(out status);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPinOutputClear");
            }
        }



        /// <summary>
        /// Each configure method sends one EPioPinConfigureConfiguration code for the pin and
        /// differs from the others only in that code. The reply status is read but not checked.
        /// </summary>
        public void ConfigureInputFloating(byte port, byte pin)
        {
            try
            {
                m_protocol.PioPinConfigureReq(port, pin, (byte)ProtocolSysDef.EPioPinConfigureConfiguration.INPUT_FLOATING);

                byte status;
                m_protocol.PioPinConfigureResp(out status);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigure");
            }
        }



        /// <summary>
        /// Selects the input-with-pull-up code; failure is reported under the same PioPinConfigure
        /// tag as every configure method.
        /// </summary>
        public void ConfigureInputPullup(byte port, byte pin)
        {
            try
            {
                m_protocol.PioPinConfigureReq(port, pin, (byte)ProtocolSysDef.EPioPinConfigureConfiguration.INPUT_PULLUP);

                byte status;
                m_protocol.PioPinConfigureResp(out status);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigure");
            }
        }



        public void ConfigureInputPulldown(byte port, byte pin)
        {
            try
            {
                m_protocol.PioPinConfigureReq(port, pin, (byte)ProtocolSysDef.EPioPinConfigureConfiguration.INPUT_PULLDOWN);

                byte status;
                m_protocol.PioPinConfigureResp(out status);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigure");
            }
        }



        /// <summary>
        /// Selects the plain output code; PortState later reads such a pin's level from
        /// output_values rather than input_values.
        /// </summary>
        public void ConfigureOutput(byte port, byte pin)
        {
            try
            {
                m_protocol.PioPinConfigureReq(port, pin, (byte)ProtocolSysDef.EPioPinConfigureConfiguration.OUTPUT);

                byte status;
                m_protocol.PioPinConfigureResp(out status);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigure");
            }
        }



        public void ConfigureOutputOpenDrain(byte port, byte pin)
        {
            try
            {
                m_protocol.PioPinConfigureReq(port, pin, (byte)ProtocolSysDef.EPioPinConfigureConfiguration.OUTPUT_OPENDRAIN);

                byte status;
                m_protocol.PioPinConfigureResp(out status);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigure");
            }
        }



        public void ConfigureOutputOpenDrainPullup(byte port, byte pin)
        {
            try
            {
                m_protocol.PioPinConfigureReq(port, pin, (byte)ProtocolSysDef.EPioPinConfigureConfiguration.OUTPUT_OPENDRAIN_PULLUP);

                byte status;
                m_protocol.PioPinConfigureResp(out status);
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigure");
            }
        }


        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only sets the flag; the protocol object passed to the constructor and the board list are
        /// left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }
    }
}
