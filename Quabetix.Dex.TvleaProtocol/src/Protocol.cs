/*
 * Talks to a USB HID device through a request/response protocol. SendRequest wraps each request in
 * a datagram that holds a little-endian length, an id and a CRC16. The datagram goes through the
 * SLIP encoder and is split into 64-byte reports whose first byte holds the payload length. The
 * driver's receive event trims incoming reports to their payload and queues them; ReadSlip feeds
 * the queue to the shared decoder until a whole frame comes out, and ReadResponse then checks that
 * frame. Open must succeed before any exchange: it subscribes to the driver's events and then
 * queries version, hardware and signing into info.
 */
using System;
using System.Text;
using System.Collections.Concurrent;
using System.Threading;
using Quabetix.Dex.UsbGenericHid;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.TvleaProtocol
{
    public class Protocol : ProtocolSysDef, IDisposable
    {
        /// <summary>
        /// When true, DeviceDetachedHandler swallows detach events instead of raising
        /// ProtocolDetached.
        /// </summary>
        public bool silentDetach;
        public event ProtocolDetachedHandler? ProtocolDetached;
        /// <summary>
        /// Filled by the driver's receive event and drained by ReadSlip; each item is the payload
        /// of one report.
        /// </summary>
        protected BlockingCollection<byte[]> receivedData = new BlockingCollection<byte[]>();
        public const ushort quabetixVid = 0x2E45;
        public const ushort quabetixTvleaPid = 0x0303;
        private bool bOpen;
        public UsbDriver usbDriver;
        /// <summary>
        /// ReadSlip applies this timeout to each wait on the queue, not to the whole read, so a
        /// reply that keeps arriving in fragments can take longer overall.
        /// </summary>
        public const int defaultReadTimeoutMs = 5000;
        protected SlipDecoder slipDecoder;
        protected SlipEncoder slipEncoder;

        public Info? info;

        public Protocol()
        {
            //The decoder also holds some state. I.e. try not to make it static.
            this.slipDecoder = new SlipDecoder();
            //No state in the encoder only logic.
            this.slipEncoder = new SlipEncoder();
            //usbDriver-object
            this.usbDriver = new UsbDriver(quabetixVid, quabetixTvleaPid);
            
        }

        public bool IsOpen()
        {
            return bOpen;
        }

        /// <summary>
        /// A second Open closes first, so the event handlers are never subscribed twice. bOpen is
        /// set before UpdateInfo runs its three exchanges; if one of them throws, the protocol
        /// stays open with info null.
        /// </summary>
        public void Open(int timeout)
        {
            if (bOpen)
            {
                Close();
            }

            if (usbDriver.TryOpen(timeout))
            {
                usbDriver.DataReceivedEvent += UsbDriverDataReceivedEvent;
                usbDriver.UsbDetached += DeviceDetachedHandler;
                bOpen = true;
                UpdateInfo();

            }
            else
            {
                bOpen = false;
                throw new ProtocolException("Failed to open protocol");
            }
        }

        public void Close()
        {
            if (bOpen)
            {
                usbDriver.UsbDetached -= DeviceDetachedHandler;
                usbDriver.DataReceivedEvent -= UsbDriverDataReceivedEvent;
                usbDriver.Close();
                bOpen = false;
            }
        }

        /// <summary>
        /// With silent set, the detach handler is removed for the reset exchange and the 3 s pause,
        /// so a detach raised by the driver in that window does not reach ProtocolDetached.
        /// </summary>
        public void Reboot(bool silent)
        {
            if (silent)
            {
                usbDriver.UsbDetached -= DeviceDetachedHandler;
            }
            GenericResetReq();
            GenericResetResp();
            Thread.Sleep(3000);
            if (silent)
            {
                usbDriver.UsbDetached += DeviceDetachedHandler;
            }
        }


        //
        // Protocol layer below
        //

        public class Info
        {
            public ushort Protocol = 0;
            public Version Bootloader = new Version(0, 0, 0);
            public Version Application = new Version(0, 0, 0);
            public byte Mode = 1;
            public string ModeName = "";
            public string Hardware = "";
            public string Signing = "";
        }

        internal void DeviceDetachedHandler(object sender, EventArgs args)
        {
            if (!this.silentDetach)
            {
                ProtocolDetached?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Only full 64-byte reports are used, and byte 0 must be below 64 to fit the 63 bytes that
        /// follow; any other report is dropped without notice. Example: data[0] = 10 queues bytes 1
        /// to 10.
        /// </summary>
        private void UsbDriverDataReceivedEvent(byte[] data)
        {
            if (data.Length == 64)
            {
                int length = data[0];
                if (length < 64)
                {
                    byte[] temp = new byte[length];
                    Array.Copy(data, 1, temp, 0, length);
                    ReceivedDataFromDevice(temp);
                }
            }
        }

        //
        // Writes a serial data stream by appending the length in front and taking into account that
        // the maximum payload size is one byte less than the USB HID payload size.
        // The bytestream is then chopped up into 64 byte packets ready to be consumed by the HID device.
        //
        public void WriteToDevice(byte[] data)
        {
            // Each report carries at most 63 payload bytes after the length byte, so 130 bytes go
            // out as 63, 63 and 4. The packet is cleared each time so unused trailing bytes are
            // zero. Empty input writes nothing.
            byte[] packet = new byte[0x40];
            int count = data.Length;
            int pos = 0;
            while (count > 0)
            {
                Array.Clear(packet, 0, packet.Length);
                int length = count < (0x40 - 1) ? count : (0x40 - 1);
                packet[0] = (byte)length;
                Array.Copy(data, pos, packet, 1, length);
                if (!usbDriver.WriteBytes(packet))
                {
                    throw new ProtocolException("Failed writing to device");
                }
                count -= length;
                pos   += length;
            }
        }

        public override bool SendRequest(byte[] request, int requestId)
        {
            // Layout is [len lo, len hi, id lo, id hi, payload, crc lo, crc hi]. Only the low 16
            // bits of the length and the id are kept.
            byte[] datagram = new byte[request.Length + 6];

            // Insert length, id and crc of datagram
            datagram[0] = (byte)(request.Length & 0x00FF);
            datagram[1] = (byte)(request.Length >> 8);
            datagram[2] = (byte)(requestId & 0x00FF);
            datagram[3] = (byte)(requestId >> 8);
            for (int i = 0; i < request.Length; i++)
            {
                datagram[i + 4] = request[i];
            }
            // The CRC covers the four header bytes plus the payload, not the CRC slot itself.
            ushort crc = Crc16.Compute(datagram, 4 + request.Length, Crc16.CRC16_CCITT_INITIAL);
            datagram[request.Length + 4] = (byte)(crc & 0x00FF);
            datagram[request.Length + 5] = (byte)(crc >> 8);

            WriteSlip(datagram);

            return true;
        }

        /// <summary>
        /// Checks run in this order: minimum size, length field, CRC, then id, so a corrupt frame
        /// is reported as corrupt before any id mismatch. Example: a 2-byte payload gives an 8-byte
        /// datagram with the CRC computed over its first 6 bytes.
        /// </summary>
        public override bool ReadResponse(int responseId, out byte[] responseData)
        {
            responseData = null;
            byte[] datagram;
            ReadSlip(out datagram, defaultReadTimeoutMs);
            if (datagram.Length < 6)
            {
                throw new ProtocolException("Datagram malformed, not long enough to contain lincoln datagram");
            }

            // Get data length and verify
            int length = datagram[0] | (datagram[1] << 8);
            if ((6 + length) != datagram.Length)
            {
                throw new ProtocolException("Datagram malformed, length field does not correspond with received data length");
            }
            int receivedCrc = datagram[4 + length] | (datagram[5 + length] << 8);
            int calculatedCrc = Crc16.Compute(datagram, 4 + length, Crc16.CRC16_CCITT_INITIAL);
            if (calculatedCrc != receivedCrc)
            {
                throw new ProtocolException("Datagram has mismatching CRC");
            }

            // Copy data
            byte[] responseTemp = new byte[length];
            Array.Copy(datagram, 4, responseTemp, 0, length);

            // Check CODE
            int responseCode = (datagram[2] | (datagram[3] << 8));
            if (responseId != responseCode)
            {
                throw new ProtocolException("Unexpected CODE field in datagram, not what user requested");
            }

            responseData = responseTemp;
            return true;
        }

        /// <summary>
        /// The encoder can hand back its output in several chunks, and each chunk is sent as its
        /// own run of reports.
        /// </summary>
        public bool WriteSlip(byte[] data)
        {
            slipEncoder.Encode(data);
            byte[] stream = null;
            while (slipEncoder.GetEncoded(out stream, Int32.MaxValue))
            {
                WriteToDevice(stream);
            }

            return true;
        }

        /// <summary>
        /// Because the decoder keeps state between calls, one batch of reports may complete more
        /// than one frame. Taking a finished frame first keeps replies in order. A wait that times
        /// out before a frame completes throws.
        /// </summary>
        public void ReadSlip(out byte[] data, int readTimeout)
        {
            data = null;
            byte[] temp = null;

            //There may be leftovers in the decoder from previous communication.
            //Try to get them before receiving more data.
            if (slipDecoder.GetDecoded(out temp))
            {
                data = temp;
                return;
            }

            byte[]? result = null;
            while (receivedData.TryTake(out result, readTimeout))
            {
                slipDecoder.Decode(result);
                if (slipDecoder.GetDecoded(out temp))
                {
                    data = temp;
                    return;
                }
            }
            throw new ProtocolException("Failed reading from device");

        }

        public void ReceivedDataFromDevice(byte[] data)
        {
            receivedData.Add(data);
        }

        /// <summary>
        /// info is cleared first, so a failed query leaves it null instead of stale. The version
        /// arrays are read at indexes 0 to 2. ModeName and Signing stay empty for values they don't
        /// recognize, and trailing NUL padding is trimmed from the hardware string.
        /// </summary>
        public void UpdateInfo()
        {
            info = null;
            ushort protocol;
            ushort[]? bootloaderVersion = null;
            ushort[]? applicationVersion = null;
            GenericVersionReq();
            GenericVersionResp(out protocol, out bootloaderVersion, out applicationVersion, out byte mode);

            byte[]? hardware = null;
            GenericHardwareReq();
            GenericHardwareResp(out hardware);

            GenericVerificationReq();
            GenericVerificationResp(out byte signingType);

            info = new Info();
            info.Protocol = protocol;
            info.Bootloader = new Version(bootloaderVersion[0], bootloaderVersion[1], bootloaderVersion[2]);
            info.Application = new Version(applicationVersion[0], applicationVersion[1], applicationVersion[2]);
            info.Mode = mode;
            if (mode == (byte)EGenericVersionMode.APPLICATION)
            {
                info.ModeName = "APPLICATION";
            }
            else if (mode == (byte)EGenericVersionMode.BOOTLOADER)
            {
                info.ModeName = "BOOTLOADER";
            }
            info.Hardware = Encoding.UTF8.GetString(hardware, 0, hardware.Length).Trim('\0');
            if (signingType == (byte)EGenericVerificationSigning.NONE)
            {
                info.Signing = "none";
            }
            else if (signingType == (byte)EGenericVerificationSigning.RELEASE)
            {
                info.Signing = "release";
            }
            else if (signingType == (byte)EGenericVerificationSigning.DEVELOPER)
            {
                info.Signing = "developer";
            }
        }
        private bool disposed = false;
        /// <summary>
        /// Runs its work only once; later calls do nothing. Close unhooks the handlers before the
        /// driver is disposed and nulled.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Close();
                    usbDriver?.Dispose();
                    usbDriver = null;
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            //disposing
            Dispose(true);
            //No finalizer, so no need for supre.Dispose().
        }
    }
}
