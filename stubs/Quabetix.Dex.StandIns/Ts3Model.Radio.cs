// Stand-in: the simulated TS3's Bluetooth radio, an HCI controller in test mode behind
// SPI_TRANSFER on chip 0, as Whci drives it: 40 01 <opcode> <length> <parameters> writes an HCI
// command, A0 reads the status (0x80 ready, 0x20 | length while an event waits, length 0x0F: read
// it with E0), C0 reads the waiting event. The model keeps the running test and counts its packets
// from the time the test ran, at the LE test packet interval.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using Quabetix.Dex.Utilities;

    public partial class Ts3Model
    {
        private readonly Stopwatch m_radioTest = new Stopwatch();

        /// <summary>
        /// Time between two test packets in µs; 0 when no test ran since the last reset.
        /// </summary>
        private int m_packetIntervalUs;

        private bool m_transmitting;

        /// <summary>
        /// The HCI event waiting to be read, or null.
        /// </summary>
        private byte[] m_hciEvent;

        /// <summary>
        /// Packets sent (transmitter test) or received (receiver test) by the running or last test.
        /// </summary>
        public uint RadioPackets
        {
            get { return m_packetIntervalUs == 0 ? 0 : (uint)(m_radioTest.Elapsed.TotalMicroseconds / m_packetIntervalUs); }
        }

        /// <summary>
        /// u8 chip, u32 n, n bytes written -> u8 status (1 no such chip), u32 n, n bytes read.
        /// </summary>
        private Typestream SpiTransfer(Typestream request)
        {
            byte chip;
            uint length;
            byte[] written;
            request.Get(out chip);
            request.Get(out length);
            request.Get(out written, (int)length);
            if (chip != 0 || length < 2)
            {
                return Answer((byte)1, 0u);
            }
            byte[] read = new byte[length];
            switch (written[0])
            {
                case 0x40:
                    m_hciEvent = HciCommand((ushort)(written[2] | (written[3] << 8)), written.Skip(5).Take(written[4]).ToArray());
                    break;
                case 0xA0:
                    read[1] = m_hciEvent == null ? (byte)0x80 : (byte)(0x20 | Math.Min(m_hciEvent.Length, 0x0F));
                    break;
                case 0xE0:
                    read[1] = (byte)(m_hciEvent?.Length ?? 0);
                    break;
                case 0xC0:
                    m_hciEvent?.Take(read.Length - 1).ToArray().CopyTo(read, 1);
                    m_hciEvent = null;
                    break;
            }
            return Answer((byte)0, length, read);
        }

        /// <summary>
        /// Runs one HCI command and returns its Command Complete event: 04 0E, parameter length,
        /// 1 command allowed, the opcode, a status and the return parameters.
        /// </summary>
        private byte[] HciCommand(ushort opcode, byte[] parameters)
        {
            byte status = 0;
            byte[] returned = new byte[0];
            switch (opcode)
            {
                case 0x0C03: // Reset: ends the test, clears the counter
                    m_radioTest.Reset();
                    m_packetIntervalUs = 0;
                    break;
                case 0x201D: // LE Receiver Test: channel (the tester sends 37-byte payloads)
                case 0x201E: // LE Transmitter Test: channel, payload length, payload type
                    if (m_radioTest.IsRunning)
                    {
                        status = 0x0C; // command disallowed
                    }
                    else if (parameters[0] > 39)
                    {
                        status = 0x12; // invalid parameters
                    }
                    else
                    {
                        m_transmitting = opcode == 0x201E;
                        m_packetIntervalUs = PacketIntervalUs(m_transmitting ? parameters[1] : 37);
                        m_radioTest.Restart();
                    }
                    break;
                case 0x201F: // LE Test End: u16 packets received, 0 after a transmitter test
                    m_radioTest.Stop();
                    returned = BitConverter.GetBytes((ushort)(m_transmitting ? 0 : Math.Min(RadioPackets, 0xFFFF)));
                    break;
                case 0xFF03: // vendor: u32 test packet counter
                    returned = BitConverter.GetBytes(RadioPackets);
                    break;
                default:
                    status = 0x01; // unknown command
                    break;
            }
            byte[] header = { 0x04, 0x0E, (byte)(4 + returned.Length), 1, (byte)opcode, (byte)(opcode >> 8), status };
            return header.Concat(returned).ToArray();
        }

        /// <summary>
        /// The LE test packet interval: the packet's air time at 1 Mbit/s (preamble, access
        /// address, header, payload, CRC) plus 249 µs, rounded up to a multiple of 625 µs.
        /// </summary>
        private static int PacketIntervalUs(int payloadLength)
        {
            int airTimeUs = (1 + 4 + 2 + payloadLength + 3) * 8;
            return (airTimeUs + 249 + 624) / 625 * 625;
        }
    }
}
