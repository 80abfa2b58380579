/*
 * Gives the host access to the device's general-purpose I/O ports through the IPins interface.
 * Most operations send a request, read its response on the supplied ProtocolSys object, and throw
 * DexException named after the step that returned false. PortState combines one port's raw state
 * with the hardware name the device reports, looking that name up in the built-in Board tables to
 * append a signal name to each pin's label. Configure and output calls send a port and pin
 * address, plus a numeric mode code for configuration.
 */
using System;
using System.Collections.Generic;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class DeveloperPins : Quabetix.Dex.DeviceInterface.IPins, IDisposable
    {
        private Quabetix.Dex.Ag5ProtocolUsb.ProtocolSys m_protocolSys;
        private Quabetix.Dex.Driver.UsbDriver.UsbDriver m_usbDriver;
        /// <summary>
        /// Boards that PortState searches by name. The list is filled in the constructor, and
        /// nothing else in this class writes it.
        /// </summary>
        private List<Board> m_boardList = null;

        public DeveloperPins(Quabetix.Dex.Driver.UsbDriver.UsbDriver usbDriver, Quabetix.Dex.Ag5ProtocolUsb.ProtocolSys protocolSys)
        {
            m_usbDriver = usbDriver;
            m_protocolSys = protocolSys;
            // The search stops at the first match, so list order decides between entries reporting
            // the same name. The names listed here are all distinct.
            m_boardList = new List<Board> { new Quabetix.Dex.Ag5.Plugin.BoardAg5Hw1(), new Quabetix.Dex.Ag5.Plugin.BoardAg5Hw15(), new Quabetix.Dex.Ag5.Plugin.BoardAg5Hw2(), new Quabetix.Dex.Ag5.Plugin.BoardAg5Hw3(), new Quabetix.Dex.Ag5.Plugin.BoardAg5Hw4(), new Quabetix.Dex.Ag5.Plugin.BoardAg5Hw5(), new Quabetix.Dex.Ag5.Plugin.BoardAg5Hw6(), new Quabetix.Dex.Ag5.Plugin.BoardAg5Hw7() };
        }

        /// <summary>
        /// Reports the port count the device gives. No Board table is consulted, so this can differ
        /// from a board's own PortCount.
        /// </summary>
        public byte PortCount()
        {
            if (!m_protocolSys.PioPortCountReq()) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPortCountReq"); }
            bool status;
            byte numberPorts;
            status = m_protocolSys.PioPortCountResp(out numberPorts);
            if (!status) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPortCountResp"); }
            return numberPorts;
        }

        /// <summary>
        /// Unlike the other calls, a failure here returns an empty string instead of throwing,
        /// which leaves PortState with no matching board and bare numeric labels. NUL characters
        /// are trimmed from both ends of the UTF-8 reply, so a zero-padded "ag5-hw3" still matches
        /// exactly.
        /// </summary>
        public string GetHardwareName()
        {
            if (!m_protocolSys.GenericHardwareReq()) { return ""; }
            byte[] hwName = null;
            bool status = m_protocolSys.GenericHardwareResp(out hwName);
            if (!status) { return ""; }
            return System.Text.Encoding.UTF8.GetString(hwName, 0, hwName.Length).Trim('\0');
        }

        /// <summary>
        /// One request yields a status byte, the pin count, input and output bitmasks and a
        /// configuration byte array indexed by pin. A non-zero status counts as failure.
        /// </summary>
        public List<Quabetix.Dex.DeviceInterface.DeveloperPinEntry> PortState(byte port)
        {
            if (!m_protocolSys.PioPortStateReq(port)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPortStateReq"); }
            byte status;
            byte numberPins;
            UInt32 curInput = 0;
            UInt32 curOutput = 0;
            byte[] pinCfg = null;

            if (!m_protocolSys.PioPortStateResp(out status, out numberPins, out curInput, out curOutput, out pinCfg)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPortStateResp"); }
            if (status != 0) { throw new Quabetix.Dex.DeviceInterface.DexException("EPioPortStateStatus"); }

            // The name is queried again on every call, after the port state is read, so each
            // PortState costs two request/response exchanges.
            string hardwareName = GetHardwareName();
            Board board = null;

            // String == compares ordinally and case-sensitively, so "AG5-HW1" would find no board.
            foreach (Board entry in m_boardList)
            {
                if (entry.BoardName() == hardwareName)
                {
                    board = entry;
                    break;
                }
            }

            List<Quabetix.Dex.DeviceInterface.DeveloperPinEntry> retList = new List<Quabetix.Dex.DeviceInterface.DeveloperPinEntry>();
            // The device's pin count drives the loop, not the board table's length, so the table
            // never limits how many entries come back.
            for (byte pin = 0; pin < numberPins; pin++)
            {
                Quabetix.Dex.DeviceInterface.DeveloperPinEntry entry = new Quabetix.Dex.DeviceInterface.DeveloperPinEntry();
                entry.port = port;
                entry.pin = pin;
                // For example, port 0 pin 17 on an ag5-hw1 board becomes "PIO[0,17]
                // ACC_INT_DOUBLE". A pin past the table's end, or any pin when no board matched,
                // keeps only the prefix with its trailing space.
                string name = "PIO[" + port + "," + pin + "] ";
                if (board != null)
                {
                    List<string> pinNames = board.PinNames(port);
                    if (pin < pinNames.Count)
                    {
                        name += pinNames[pin];
                    }
                }
                entry.name = name;
                entry.value = 0;
                switch (pinCfg[pin])
                {
                    case 0: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationInputFloating; break;
                    case 1: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationInputPullup; break;
                    case 2: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationInputPulldown; break;
                    case 3: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationOutput; break;
                    case 4: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrain; break;
                    case 5: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrainPullup; break;
                    case 6: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationReserved0; break;
                    case 7: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationReserved1; break;
                    default: entry.ePinConfiguration = Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationReserved1; break;
                }
                entry.ePinConfiguration = (Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration)pinCfg[pin];
                retList.Add(entry);

                // Only plain output pins take their bit from the output mask; every other
                // configuration, including both open-drain modes, reads the input mask. Example:
                // pin 3 with curInput 0x0C gives (0x0C >> 3) & 1 = 1.
                if (entry.ePinConfiguration == Quabetix.Dex.DeviceInterface.DeveloperPinEntry.EPinConfiguration.eConfigurationOutput)
                {
                    entry.value = (byte)((curOutput >> pin) & 0x1);
                }
                else
                {
                    entry.value = (byte)((curInput >> pin) & 0x1);
                }
            }
            return retList;
        }

        /// <summary>
        /// Throws only when the request or response call returns false. The status byte the
        /// response fills in does not change the outcome.
        /// </summary>
        public void OutputPinSet(byte port, byte pin)
        {
            if (!m_protocolSys.PioPinOutputSetReq(port, pin)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinOutputSetReq"); }
            byte status;
            if (!m_protocolSys.PioPinOutputSetResp(out status)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinOutputSetResp"); }
        }

        /// <summary>
        /// Same request/response and throwing pattern as OutputPinSet, using the clear request.
        /// </summary>
        public void OutputPinClear(byte port, byte pin)
        {
            if (!m_protocolSys.PioPinOutputClearReq(port, pin)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinOutputClearReq"); }
            byte status;
            if (!m_protocolSys.PioPinOutputClearResp(out status)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinOutputClearResp"); }
        }

        /// <summary>
        /// Mode codes 0 to 5 sent by these Configure methods follow the numbering PortState maps
        /// back to EPinConfiguration, so 0 here corresponds to eConfigurationInputFloating there.
        /// </summary>
        public void ConfigureInputFloating(byte port, byte pin)
        {
            if (!m_protocolSys.PioPinConfigureReq(port, pin, 0)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureReq"); }
            byte status;
            if (!m_protocolSys.PioPinConfigureResp(out status)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureResp"); }
        }

        public void ConfigureInputPullup(byte port, byte pin)
        {
            if (!m_protocolSys.PioPinConfigureReq(port, pin, 1)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureReq"); }
            byte status;
            if (!m_protocolSys.PioPinConfigureResp(out status)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureResp"); }
        }

        public void ConfigureInputPulldown(byte port, byte pin)
        {
            if (!m_protocolSys.PioPinConfigureReq(port, pin, 2)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureReq"); }
            byte status;
            if (!m_protocolSys.PioPinConfigureResp(out status)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureResp"); }
        }

        /// <summary>
        /// Code 3 is the only configuration for which PortState reports the output-mask bit instead
        /// of the input bit.
        /// </summary>
        public void ConfigureOutput(byte port, byte pin)
        {
            if (!m_protocolSys.PioPinConfigureReq(port, pin, 3)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureReq"); }
            byte status;
            if (!m_protocolSys.PioPinConfigureResp(out status)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureResp"); }
        }

        /// <summary>
        /// Code 4 is an output mode, yet PortState reads its value from the input mask.
        /// </summary>
        public void ConfigureOutputOpenDrain(byte port, byte pin)
        {
            if (!m_protocolSys.PioPinConfigureReq(port, pin, 4)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureReq"); }
            byte status;
            if (!m_protocolSys.PioPinConfigureResp(out status)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureResp"); }
        }

        public void ConfigureOutputOpenDrainPullup(byte port, byte pin)
        {
            if (!m_protocolSys.PioPinConfigureReq(port, pin, 5)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureReq"); }
            byte status;
            if (!m_protocolSys.PioPinConfigureResp(out status)) { throw new Quabetix.Dex.DeviceInterface.DexException("PioPinConfigureResp"); }
        }

        private bool disposed = false;
        /// <summary>
        /// Only sets the flag; the protocol and driver objects given to the constructor are not
        /// released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}
