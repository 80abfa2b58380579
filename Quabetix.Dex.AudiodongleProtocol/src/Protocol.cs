/*
 * Carries request/response exchanges with a USB dongle. Each request becomes a datagram of a
 * two-byte length, a two-byte id, the payload and a CRC-16, which is SLIP-encoded and cut into
 * 64-byte reports whose first byte counts the used bytes. Reports coming back lose their count
 * byte in the driver's receive event and are queued. ReadSlip feeds that queue to the SLIP decoder
 * until a whole frame appears, and ReadResponse then checks the frame's length, CRC and id. Open
 * hooks the driver events that fill the queue, then fetches version and hardware data into info.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.AudiodongleProtocol
{
    public class Protocol : ProtocolSysDef, IDisposable
    {
        public const ushort quabetixVid = 0x2E45;
        public const ushort quabetixAdPid = 0x0301;

        /// <summary>
        /// True only between a successful Open and the next Close, so Close never unhooks handlers
        /// twice.
        /// </summary>
        private bool bOpen = false;

        public UsbDriver usbDriver;
        /// <summary>
        /// Filled from the driver's receive event and drained by ReadSlip, whose TryTake can wait
        /// with a timeout.
        /// </summary>
        protected BlockingCollection<byte[]> receivedData = new BlockingCollection<byte[]>();

        /// <summary>
        /// ReadSlip applies this to each wait for a chunk, not to the whole response.
        /// </summary>
        public const int defaultReadTimeoutMs = 5000;

        /// <summary>
        /// The decoder keeps state between chunks, so a frame split over several reports is
        /// rebuilt, and a frame already decoded is handed out on the next ReadSlip.
        /// </summary>
        protected SlipDecoder slipDecoder;
        protected SlipEncoder slipEncoder;

        public Info info;

        public event AudiodongleDetachedHandler AudiodongleDetached;

        bool disposed = false;

        public Protocol()
        {
            slipDecoder = new SlipDecoder();
            slipEncoder = new SlipEncoder();
            usbDriver = new UsbDriver(quabetixVid, quabetixAdPid);
        }

        public Protocol(String usbId)
        {
            slipDecoder = new SlipDecoder();
            slipEncoder = new SlipEncoder();            
            usbDriver = new UsbDriver(quabetixVid, quabetixAdPid, usbId);
        }

        public bool IsOpen()
        {
            return bOpen;
        }

        public void Open()
        {
            // Closing first keeps the receive and detach handlers from being subscribed twice.
            if (bOpen)
            {
                Close();
            }

            // On failure no handler is hooked, so Open can simply be called again.
            if (usbDriver.TryOpen(0) == false)
            {
                bOpen = false;
                throw new AudiodongleException("Failed to open protocol");
            }

            usbDriver.DataReceivedEvent += UsbDriverDataReceivedEvent;
            usbDriver.UsbDetached += DeviceDetachedHandler;

            bOpen = true;

            // This is a full request/response round trip; if it throws, the protocol is still
            // marked open with its handlers hooked.
            UpdateInfo();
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

        public List<string> GetDeviceInstanceList()
        {
            return usbDriver.GetDeviceInstanceList();
        }        

        public void Reboot(bool silent)
        {
            Reboot(EGenericResetBootMode.APPLICATION, silent);
        }

        public void RebootToBootloader(bool silent)
        {
            Reboot(EGenericResetBootMode.BOOTLOADER, silent);
        }

        public void RebootToService(bool silent)
        {
            Reboot(EGenericResetBootMode.SERVICEMODE, silent);
        }

        /// <summary>
        /// With silent set, the detach handler is unhooked for the reset so the expected disconnect
        /// during reboot does not raise AudiodongleDetached, and it is hooked again after the wait.
        /// </summary>
        public void Reboot(EGenericResetBootMode mode, bool silent)
        {
            if (silent)
            {
                usbDriver.UsbDetached -= DeviceDetachedHandler;
            }

            if (GenericResetReq((byte)mode) == false)
            {
                throw new AudiodongleException("GenericResetReq");
            }

            if (GenericResetResp() == false)
            {
                throw new AudiodongleException("GenericResetResp");
            }

            // Gives the device 3000 ms to go through its reset before detach events count again.
            System.Threading.Thread.Sleep(3000);

            if (silent)
            {
                usbDriver.UsbDetached += DeviceDetachedHandler;
            }
        }
        
        /// <summary>
        /// Passes the driver's detach on to subscribers with this as sender and null arguments.
        /// </summary>
        internal void DeviceDetachedHandler(object sender, EventArgs args)
        {
            if (AudiodongleDetached != null)
            {
                AudiodongleDetached(this, null);
            }
        }

        /// <summary>
        /// Only whole 64-byte reports are accepted; byte 0 counts the payload bytes that follow, so
        /// a report starting 0x05 yields bytes 1 to 5. Counts above 63 cannot fit after the count
        /// byte and are dropped.
        /// </summary>
        private void UsbDriverDataReceivedEvent(byte[] data)
        {
            if (data.Length != 64)
            {
                return;
            }

            int subDataLength = data[0];

            if (subDataLength > 0x3F)
            {
                return;
            }

            byte[] subData = new byte[subDataLength];

            Array.Copy(data, 1, subData, 0, subDataLength);

            ReceivedDataFromDevice(subData);
        }

        /// <summary>
        /// Cuts data into pieces of at most 63 bytes, each placed after its length byte in a zeroed
        /// 64-byte report; 130 bytes go out as 63, 63 and 4. The first failed write returns false,
        /// after earlier pieces have gone out, and empty data sends nothing and returns true.
        /// </summary>
        public bool WriteToDevice(byte[] data)
        {
            var sendData = new byte[64];

            int dataLength = data.Length;
            int dataIndex = 0;

            while (dataLength > 0)
            {
                Array.Clear(sendData, 0, sendData.Length);
                int sendLength = dataLength < 63 ? dataLength : 63;
                sendData[0] = (byte)sendLength;
                Array.Copy(data, dataIndex, sendData, 1, sendLength);

                if (usbDriver.WriteBytes(sendData) == false)
                {
                    return false;
                }

                dataLength -= sendLength;
                dataIndex += sendLength;
            }

            return true;
        }

        /// <summary>
        /// Lays out length and requestId little-endian in bytes 0 to 3, then the payload, then the
        /// CRC over those 4 + length bytes, low byte first; a 3-byte payload gives a 9-byte
        /// datagram with the CRC at indexes 7 and 8.
        /// </summary>
        public override bool SendRequest(byte[] request, int requestId)
        {
            byte[] datagram = new byte[request.Length + 6];

            datagram[0] = (byte)(request.Length & 0xFF);
            datagram[1] = (byte)((request.Length >> 8) & 0xFF);

            datagram[2] = (byte)(requestId & 255);
            datagram[3] = (byte)(requestId >> 8);

            for (int i = 0; i < request.Length; i++)
            {
                datagram[i + 4] = request[i];
            }

            ushort crc = Crc16.Compute(datagram, 4 + request.Length, Crc16.CRC16_CCITT_INITIAL);
            datagram[request.Length + 4] = (byte)(crc & 255);
            datagram[request.Length + 5] = (byte)(crc >> 8);

            WriteSlip(datagram);

            return true;
        }

        /// <summary>
        /// Undoes the SendRequest layout and returns false, with responseData left null, when the
        /// frame is under 6 bytes, its length field disagrees with its size, its CRC differs or its
        /// id is not responseId.
        /// </summary>
        public override bool ReadResponse(int responseId, out byte[] responseData)
        {
            responseData = null;
            byte[] datagram = null;

            if (ReadSlip(out datagram, defaultReadTimeoutMs))
            {
                if (datagram.Length < 6)
                {
                    Console.WriteLine("Datagram malformed, not long enough to contain lincoln datagram");
                    return false;
                }

                // For example, a 10-byte datagram must carry length 4.
                int length = datagram[0] | datagram[1] << 8;
                if (length + 6 != datagram.Length)
                {
                    Console.WriteLine("Datagram malformed, length field does not correspond with received data length");
                    return false;
                }

                // The CRC is recomputed over the same 4 + length bytes the sender covered.
                int crcReceived = datagram[length + 4] | datagram[length + 5] << 8;
                int crcCalculated = Crc16.Compute(datagram, 4 + length, Crc16.CRC16_CCITT_INITIAL);
                if (crcCalculated != crcReceived)
                {
                    Console.WriteLine("Datagram has mismatching CRC");
                    return false;
                }

                byte[] responsePayload = new byte[length];
                Array.Copy(datagram, 4, responsePayload, 0, length);

                int responseCode = datagram[2] | datagram[3] << 8;
                if (responseId != responseCode)
                {
                    Console.WriteLine("Unexpected CODE field in datagram, not what user requested");
                    return false;
                }

                responseData = responsePayload;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The encoder may hand back its output in several pieces; each is written in turn until
        /// none remain.
        /// </summary>
        public bool WriteSlip(byte[] data)
        {
            //write to slip encoder. Encode data
            slipEncoder.Encode(data);

            byte[] encodedData = null;
            
            // check if slipEncoder has any encoded data
            while (slipEncoder.GetEncoded(out encodedData, Int32.MaxValue))
            {
                //write encoded byte array to device
                WriteToDevice(encodedData);                
            }

            return true;
        }

        /// <summary>
        /// A frame already decoded from earlier chunks is returned at once. Otherwise each queued
        /// chunk is decoded in turn with a fresh readTimeout per wait, so the total wait can run
        /// longer while partial chunks keep arriving; false means a wait ran out before a frame was
        /// complete.
        /// </summary>
        public bool ReadSlip(out byte[] data, int readTimeout)
        {
            data = null;
            byte[] decodedData = null;

            //check if slip decoder has received and decoded data
            if (slipDecoder.GetDecoded(out decodedData) == true)
            {
                data = decodedData;
                return true;
            }

            //check if there is received data
            byte[] slipData = null;
            while (receivedData.TryTake(out slipData, readTimeout))
            {
                //if so get that data and decode it                
                slipDecoder.Decode(slipData);                

                //check if there is decoded data and give it to user
                if (slipDecoder.GetDecoded(out decodedData) == true)
                {
                    data = decodedData;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs on the driver's receive path; Add wakes a ReadSlip blocked in TryTake.
        /// </summary>
        public void ReceivedDataFromDevice(byte[] data)
        {
            receivedData.Add(data);
        }

        /// <summary>
        /// Clears info first so a failed query leaves it null rather than stale, then runs the
        /// version and hardware exchanges in turn, each request followed by its response, throwing
        /// AudiodongleException named for the step that failed.
        /// </summary>
        public void UpdateInfo()
        {
            info = null;

            if (GenericVersionReq() == false)
            {
                throw new AudiodongleException("GenericVersionReq");
            }

            ushort protocol;
            ushort[] bootloaderArr;
            ushort[] applicationArr;
            byte mode;

            if (GenericVersionResp(out protocol, out bootloaderArr, out applicationArr, out mode) == false)
            {
                throw new AudiodongleException("GenericVersionResp");
            }

            bool okHWReq = GenericHardwareReq();
            if (okHWReq == false)
            {
                throw new AudiodongleException("GenericHardwareReq");
            }

            byte[] hardware;

            bool okHWResp = GenericHardwareResp(out hardware);

            if (okHWResp == false)
            {                
                throw new AudiodongleException("GenericHardwareResp");
            }

            info = new Info();
            info.Protocol = protocol;
            // Each version array must hold at least three elements.
            info.Bootloader = new Version(bootloaderArr[0], bootloaderArr[1], bootloaderArr[2]);
            info.Application = new Version(applicationArr[0], applicationArr[1], applicationArr[2]);
            info.Mode = mode;

            // Any other mode value leaves ModeName empty.
            if (mode == (byte)EGenericVersionMode.APPLICATION)
            {
                info.ModeName = "APPLICATION";
            }
            else if (mode == (byte)EGenericVersionMode.BOOTLOADER)
            {
                info.ModeName = "BOOTLOADER";
            }

            // Trim removes NUL padding from both ends of the decoded text.
            info.Hardware = UTF8Encoding.UTF8.GetString(hardware, 0, hardware.Length).Trim('\0');            
        }

        /// <summary>
        /// Until UpdateInfo fills it, the defaults describe version 0.0.0 in application mode.
        /// </summary>
        public class Info
        {
            public ushort Protocol = 0;
            public Version Bootloader = new Version(0, 0, 0);
            public Version Application = new Version(0, 0, 0);
            public byte Mode = (byte)EGenericVersionMode.APPLICATION;
            public string ModeName = string.Empty;
            public string Hardware = string.Empty;
        }

        
        /// <summary>
        /// A second call does nothing. With disposing true it closes, disposes the driver and drops
        /// the reference; with false it only marks the object disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Free managed resources
                    this.Close();

                    if (this.usbDriver != null)
                    {
                        this.usbDriver.Dispose();
                    }

                    this.usbDriver = null;
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }   
        
    }
}
