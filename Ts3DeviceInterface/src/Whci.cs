/*
 * Drives the Bluetooth LE test commands, HCI Reset and a vendor-specific packet counter read over
 * SPI through a ProtocolSys, using the HCI opcodes and event layout of the Bluetooth standard.
 * Every request or read is a SpiTransferReq followed by a SpiTransferResp, and a response count of
 * 1 is treated as failure. The Cmd wrappers each run a fixed sequence: poll ReadStatus until the
 * device is ready, send the command packet, poll again to learn how many reply bytes are waiting,
 * read them with ReadCommand and check them against the expected Command Complete event, then poll
 * once more. The only state is the ProtocolSys given to the constructor.
 */
using System;

namespace Ts3DeviceInterface
{
    // https://www.bluetooth.com/specifications/assigned-numbers/host-controller-interface
    public class Whci
    {
        /// <summary>
        /// Transport for every SPI request and response, set once in the constructor.
        /// </summary>
        private ProtocolSys m_protocolSys;

        /// <summary>
        /// HCI opcodes. ReadCommand uses them to choose which reply bytes to decode.
        /// </summary>
        const int HCI_COMMAND_OPCODE_RESET = 0x0c03;
        const int HCI_COMMAND_OPCODE_LE_RECEIVER_TEST = 0x201D;
        const int HCI_COMMAND_OPCODE_LE_TRANSMITTER_TEST = 0x201E;
        const int HCI_COMMAND_OPCODE_LE_TEST_END = 0x201F;
        const int HCI_COMMAND_OPCODE_VS_READ_TEST_PACKET_COUNTER = 0xFF03;

        public Whci(ProtocolSys protocolSys)
        {
            m_protocolSys = protocolSys;
        }

        public void PrintHex(byte[] data, string message)
        {
        }

        public void WriteToConsole(string format, params object[] data)
        {
        }

        /// <summary>
        /// Sends the 0xE0, 0x00 header and returns the second response byte. ReadStatus calls it
        /// when the status length nibble is saturated at 0x0F. Any transfer failure, or a count of
        /// 1, returns 0, which the caller treats as failure, so a reported extended length of 0
        /// also reads as failure.
        /// </summary>
        public byte ReadExtStatus()
        {
            bool success;
            byte[] buffer = new byte[] { 0xE0, 0x00 };
            success = m_protocolSys.SpiTransferReq(0, buffer);
            if (success == false)
            {
                return 0x00;
            }

            byte[] returnBuffer = null;
            byte cnt;
            success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
            if (success == false)
            {
                return 0x00;
            }
            if (cnt == 1)
            {
                return 0x00;
            }

            return returnBuffer[1];
        }

        /// <summary>
        /// Polls the status byte (the second response byte to a 0xA0, 0x00 transfer) up to 10
        /// times, 1 ms apart, and reports in length how many reply bytes are waiting.
        /// </summary>
        public bool ReadStatus(out byte length)
        {
            length = 0x00;
            bool success;

            byte[] buffer = new byte[] { 0xA0, 0x00 };
            for (byte i = 0; i < 10; i++)
            {
                success = m_protocolSys.SpiTransferReq(0, buffer);
                if (success == false)
                {
                    return false;
                }

                byte[] returnBuffer = null;
                byte cnt;
                success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
                if (success == false)
                {
                    return false;
                }
                if (cnt == 1)
                {
                    return false;
                }

                PrintHex(buffer, "ReadStatus - write");
                PrintHex(returnBuffer, "ReadStatus - read");

                // Bit 0x40 or 0x10 in the status byte fails the poll at once, before any other bit
                // is considered.
                if (((returnBuffer[1] & 0x40) == 0x40) || ((returnBuffer[1] & 0x10) == 0x10))
                {
                    return false;
                }

                // Bit 0x20 means a reply is waiting, and the low nibble holds its length. For
                // example, status 0x25 gives length 5, while 0x2F means the length does not fit in
                // the nibble and is fetched with ReadExtStatus.
                if ((returnBuffer[1] & 0x20) == 0x20)
                {
                    byte bufferLength = (byte)(returnBuffer[1] & 0x0f);
                    if (bufferLength == 0x0F)
                    {
                        bufferLength = ReadExtStatus();
                        if (bufferLength == 0)
                        {
                            return false;
                        }
                        length = bufferLength;
                    }
                    else
                    {
                        length = bufferLength;
                    }

                    return true;
                }

                // Bit 0x80 without 0x20 ends the poll successfully with length 0.
                if ((returnBuffer[1] & 0x80) == 0x80)
                {
                    return true;
                }
                // No deciding bit is set, so wait 1 ms and poll again.
                System.Threading.Thread.Sleep(1);
            }
            // After 10 undecided polls, the method still returns true with length 0.
            return true;            
        }

        /// <summary>
        /// pOutput gets size bytes of the reply, from offset on.
        /// </summary>
        public bool GetReadCommand(out byte[] pOutput, byte length, byte size, byte offset)
        {
            // The request is the 0xC0 header followed by zero bytes, length + 1 bytes in all.
            byte[] buffer = new byte[length + 1];
            byte[] returnBuffer = new byte[length + 1];
            // pOutput keeps this length + 1 array even though returnBuffer is replaced by the
            // response below. The wanted bytes are copied into it at the end.
            pOutput = returnBuffer;

            buffer[0] = 0xC0;
            bool success = m_protocolSys.SpiTransferReq(0, buffer);
            if (success == false)
            {
                return false;
            }

            byte cnt;

            success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
            if (success == false)
            {
                return false;
            }
            if (cnt == 1)
            {
                return false;
            }

            PrintHex(buffer, "GetReadCommand - write");
            PrintHex(returnBuffer, "GetReadCommand - read");

            // Copies size bytes starting at offset in the response to the start of pOutput. With
            // offset 1 and size 4, response bytes 1 to 4 land in pOutput[0] to pOutput[3]. The
            // rest of pOutput stays zero, and an offset plus size past either array's end throws.
            Array.Copy(returnBuffer, offset, pOutput, 0, size);

            return true;
        }

        /// <summary>
        /// Reads length + 1 reply bytes and fails unless they begin with pExpOutput. It then
        /// decodes one value from fixed positions chosen by cmd, and value stays 0 whenever no
        /// decoding applies.
        /// </summary>
        public bool ReadCommand(byte[] pExpOutput, byte length, int cmd, out int value)
        {
            byte[] buffer = new byte[length + 1];
            byte[] returnBuffer = new byte[length + 1];
            value = 0;

            // The expected prefix must fit in the length + 1 bytes requested. This is checked
            // before any transfer.
            if (pExpOutput.Length > returnBuffer.Length)
            {
                return false;
            }

            buffer[0] = 0xC0;

            byte cnt;

            bool success = m_protocolSys.SpiTransferReq(0, buffer);
            if (success == false)
            {
                return false;
            }

            success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
            if (success == false)
            {
                return false;
            }
            if (cnt == 1)
            {
                return false;
            } 

            PrintHex(buffer, "ReadCommand - write");
            PrintHex(returnBuffer, "ReadCommand - read");

            WriteToConsole("ReadCommand - length: {0}", pExpOutput.Length);

            // Byte-by-byte prefix check: any mismatch returns false and leaves value at 0.
            for (int i = 0; i < pExpOutput.Length; i++)
            {
                if (pExpOutput[i] != returnBuffer[i])
                {
                    return false;
                }
            }

            // Positions follow the expected event layout: index 7 is the Command Complete status
            // byte, and return parameters start at index 8.
            switch (cmd)
            {
                case HCI_COMMAND_OPCODE_RESET:
                    value = (returnBuffer[7]);
                    break;

                case HCI_COMMAND_OPCODE_LE_RECEIVER_TEST:
                    value = (returnBuffer[7]);
                    break;

                case HCI_COMMAND_OPCODE_LE_TRANSMITTER_TEST:
                    value = (returnBuffer[7]);
                    break;

                case HCI_COMMAND_OPCODE_LE_TEST_END:
                    // Packet count, two bytes low byte first: bytes 8 and 9 of 0x34 and 0x12 give
                    // 0x1234, or 4660.
                    value = (returnBuffer[8] | (returnBuffer[9] << 8));
                    break;

                case HCI_COMMAND_OPCODE_VS_READ_TEST_PACKET_COUNTER:
                    // The counter is decoded only when the status at index 7 is 0. Bytes 8 to 11
                    // form a little-endian 32-bit value, and a top byte of 0x80 or more makes it
                    // negative in the int.
                    if (returnBuffer[7] == 0)
                    {
                        value = (returnBuffer[8] | (returnBuffer[9] << 8) | (returnBuffer[10] << 16) | (returnBuffer[11] << 24));
                    }
                    else
                    {
                        value = 0;
                    }
                    break;

                default:
                    value = 0;
                    break;
            }

            return true;
        }

        public bool ReceiverTest(byte channel)
        {
            bool success;
            // After the leading 0x40 byte comes an HCI command packet: type 0x01, opcode 0x201D
            // low byte first, parameter length 1, then the channel.
            byte[] buffer = new byte[] { 0x40, 0x01, 0x1D, 0x20, 0x01, channel };
            success = m_protocolSys.SpiTransferReq(0, buffer);
            if (success == false)
            {
                return false;
            }

            byte[] returnBuffer = null;
            byte cnt;
            success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
            if (success == false)
            {
                return false;
            }
            if (cnt == 1)
            {
                return false;
            }

            PrintHex(buffer, "ReceiverTest - write");
            PrintHex(returnBuffer, "ReceiverTest - read");

            // The reply to the write itself is not inspected here. The Command Complete event is
            // read afterwards by the Cmd wrapper.
            return true;
        }

        public bool TransmitterTest(byte channel, byte payloadLength, byte payloadType)
        {
            bool success;
            // Same layout with parameter length 3: channel, payload length and payload type.
            byte[] buffer = new byte[] { 0x40, 0x01, 0x1E, 0x20, 0x03, channel, payloadLength, payloadType };
            success = m_protocolSys.SpiTransferReq(0, buffer);
            if (success == false)
            {
                return false;
            }

            byte[] returnBuffer = null;
            byte cnt;
            success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
            if (success == false)
            {
                return false;
            }
            if (cnt == 1)
            {
                return false;
            }

            PrintHex(buffer, "TransmitterTest - write");
            PrintHex(returnBuffer, "TransmitterTest - read");

            return true;
        }

        public bool ReadTestPacketCounter()
        {
            bool success;
            // Opcode 0xFF03, low byte first, with no parameters.
            byte[] buffer = new byte[] { 0x40, 0x01, 0x03, 0xFF, 0x00 };
            success = m_protocolSys.SpiTransferReq(0, buffer);
            if (success == false)
            {
                return false;
            }

            byte[] returnBuffer = null;
            byte cnt;
            success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
            if (success == false)
            {
                return false;
            }
            if (cnt == 1)
            {
                return false;
            }

            PrintHex(buffer, "ReadTestPacketCounter - write");
            PrintHex(returnBuffer, "ReadTestPacketCounter - read");

            return true;
        }


        public bool EndTest()
        {
            bool success;
            // LE Test End, opcode 0x201F, with no parameters.
            byte[] buffer = new byte[] { 0x40, 0x01, 0x1F, 0x20, 0x00 };
            success = m_protocolSys.SpiTransferReq(0, buffer);
            if (success == false)
            {
                return false;
            }

            byte[] returnBuffer = null;
            byte cnt;
            success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
            if (success == false)
            {
                return false;
            }
            if (cnt == 1)
            {
                return false;
            }

            PrintHex(buffer, "EndTest - write");
            PrintHex(returnBuffer, "EndTest - read");


            return true;
        }

        public bool ResetTest()
        {
            bool success;
            // HCI Reset, opcode 0x0C03, with no parameters.
            byte[] buffer = new byte[] { 0x40, 0x01, 0x03, 0x0C, 0x00 };
            success = m_protocolSys.SpiTransferReq(0, buffer);
            if (success == false)
            {
                return false;
            }

            byte[] returnBuffer = null;
            byte cnt;
            success = m_protocolSys.SpiTransferResp(out cnt, out returnBuffer);
            if (success == false)
            {
                return false;
            }
            if (cnt == 1)
            {
                return false;
            }

            PrintHex(buffer, "ResetTest - write");
            PrintHex(returnBuffer, "ResetTest - read");

            return true;
        }

        /// <summary>
        /// Runs the poll, send, poll, read, poll sequence for Reset. The result is that of the last
        /// ReadStatus, so an earlier failure only skips the read and is not what gets returned.
        /// </summary>
        public bool ResetTestCmd()
        {
            int rValue = 0;
            byte outputLength = 0;

            bool success = false;

            if ((success = ReadStatus(out outputLength)) == true)
            {
                // The send result is overwritten by the next ReadStatus, so the event read still
                // runs if that poll succeeds.
                success = ResetTest();
            }

            if ((success = ReadStatus(out outputLength)) == true)
            {
                // Expected reply: a 0x00 byte, then event type 0x04, Command Complete 0x0E with 4
                // parameter bytes, 1 allowed command, opcode 0x0C03 low byte first and status 0.
                byte[] cmdEvtRead = new byte[] { 0x00, 0x04, 0x0E, 0x04, 0x01, 0x03, 0x0C, 0x00 };

                WriteToConsole("ResetTest command length: {0}", outputLength);

                // outputLength from the second poll sets how many reply bytes ReadCommand asks
                // for.
                success = ReadCommand(cmdEvtRead, outputLength, HCI_COMMAND_OPCODE_RESET, out rValue);

                if (success == true)
                {
                    WriteToConsole("ResetTest output: {0}", rValue);
                }
            }

            success = ReadStatus(out outputLength);
            return success;
        }

        /// <summary>
        /// Same sequence for the LE transmitter test, returning the result of the final poll.
        /// </summary>
        public bool TransmitterTestCmd(byte channel, byte payloadLength, byte payloadType)
        {
            int rValue = 0;
            byte outputLength = 0;

            bool success = false;

            if ((success = ReadStatus(out outputLength)) == true)
            {
                success = TransmitterTest(channel, payloadLength, payloadType);
            }

            if ((success = ReadStatus(out outputLength)) == true)
            {
                // Command Complete for opcode 0x201E with status 0.
                byte[] cmdEvtRead = new byte[] { 0x00, 0x04, 0x0E, 0x04, 0x01, 0x1E, 0x20, 0x00 };

                WriteToConsole("TransmitterTest command length: {0}", outputLength);
                success = ReadCommand(cmdEvtRead, outputLength, HCI_COMMAND_OPCODE_LE_TRANSMITTER_TEST, out rValue);

                if (success == true)
                {
                    WriteToConsole("TransmitterTest output: {0}", rValue);
                }
            }

            success = ReadStatus(out outputLength);
            return success;
        }

        /// <summary>
        /// Same sequence for the LE receiver test, returning the result of the final poll.
        /// </summary>
        public bool ReceiverTestCmd(byte channel)
        {
            int rValue = 0;
            byte outputLength = 0;

            bool success = false;

            if ((success = ReadStatus(out outputLength)) == true)
            {
                success = ReceiverTest(channel);
            }

            if ((success = ReadStatus(out outputLength)) == true)
            {
                // Command Complete for opcode 0x201D with status 0.
                byte[] cmdEvtRead = new byte[] { 0x00, 0x04, 0x0E, 0x04, 0x01, 0x1D, 0x20, 0x00 };

                WriteToConsole("ReceiverTest command length: {0}", outputLength);

                success = ReadCommand(cmdEvtRead, outputLength, HCI_COMMAND_OPCODE_LE_RECEIVER_TEST, out rValue);

                if (success == true)
                {
                    WriteToConsole("ReceiverTest output: {0}", rValue);
                }
            }

            success = ReadStatus(out outputLength);
            return success;
        }

        /// <summary>
        /// Same sequence for LE Test End, but it returns the decoded packet count. The count stays
        /// 0 if any step before decoding fails, and the result of the final poll is discarded.
        /// </summary>
        public int EndTestCmd()
        {
            int rValue = 0;
            byte outputLength = 0;

            bool success = false;

            if ((success = ReadStatus(out outputLength)) == true)
            {
                success = EndTest();
            }

            if ((success = ReadStatus(out outputLength)) == true)
            {
                // Parameter length 6 covers the command count, opcode, status and the two-byte
                // packet count read from bytes 8 and 9.
                byte[] cmdEvtRead = new byte[] { 0x00, 0x04, 0x0E, 0x06, 0x01, 0x1F, 0x20, 0x00 };

                WriteToConsole("EndTest command length: {0}", outputLength);

                success = ReadCommand(cmdEvtRead, outputLength, HCI_COMMAND_OPCODE_LE_TEST_END, out rValue);

                if (success == true)
                {
                    WriteToConsole("EndTest output: {0}", rValue);
                }
            }

            success = ReadStatus(out outputLength);
            return rValue;
        }

        /// <summary>
        /// Same sequence for the vendor-specific counter read, returning the 32-bit counter, or 0
        /// if it was not decoded.
        /// </summary>
        public int ReadTestPacketCounterCmd()
        {
            int rValue = 0;
            byte outputLength = 0;

            bool success = false;

            if ((success = ReadStatus(out outputLength)) == true)
            {
                success = ReadTestPacketCounter();
            }

            if ((success = ReadStatus(out outputLength)) == true)
            {
                // Parameter length 8 covers the command count, opcode, status and the four-byte
                // counter read from bytes 8 to 11.
                byte[] cmdEvtRead = new byte[] { 0x00, 0x04, 0x0E, 0x08, 0x01, 0x03, 0xFF, 0x00 };

                WriteToConsole("ReadTestPacketCounter command length: {0}", outputLength);

                success = ReadCommand(cmdEvtRead, outputLength, HCI_COMMAND_OPCODE_VS_READ_TEST_PACKET_COUNTER, out rValue);

                if (success == true)
                {
                    WriteToConsole("ReadTestPacketCounter output: {0}", rValue);
                }
            }

            success = ReadStatus(out outputLength);
            return rValue;
        }

    }
}
