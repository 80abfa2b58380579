/*
 * Queues firmware images and flashes them to the attached device on a background thread, reporting
 * status, progress and time estimates through events. Upgrade only enqueues a message; the thread
 * started in the constructor takes each message in turn, records the start time and estimate, and
 * runs UpgradeProcess. UpgradeProcess checks the image, reboots the device into its bootloader if
 * needed, and writes each firmware block with WriteFirmwareImage, which erases sectors and then
 * writes padded pages. It then writes a manifest built by GenerateManifest and asks the device to
 * validate the result. m_startTime and m_estimatedTime are set by the worker loop and read by
 * UpdateEstimate, and Dispose cancels the token that ends the loop.
 */
using System;
using System.Threading;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Quabetix.Dex.Utilities;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.AudiodongleProtocol;

namespace Quabetix.Dex.Audiodongle.Plugin
{
    public class UpgradeAudiodongle : IUpgrade, IDisposable
    {
        /// <summary>
        /// Every device exchange goes through this object as a request call followed by its
        /// matching response call, and the order of the two must be kept.
        /// </summary>
        private Quabetix.Dex.AudiodongleProtocol.Protocol m_protocol;

        /// <summary>
        /// Hands messages from callers of Upgrade to the worker thread, so images are flashed one
        /// at a time in the order they were queued.
        /// </summary>
        private BlockingCollection<UpgradeThreadMessage> m_messageQueue;
        protected Thread m_thread;
        /// <summary>
        /// Cancelled only by Dispose; its token is what lets UpgradeLoop leave a blocking Take.
        /// </summary>
        private CancellationTokenSource m_cts;

        private enum EMessage
        {
            UPGRADE,
        }

        private class UpgradeThreadMessage
        {
            public int id;
            public byte[] data;
        };

        public event UpgradeStatusHandler UpgradeStatus;

        public event UpgradeProgressHandler UpgradeProgress;
        public event UpgradeTimeEstimationHandler UpgradeTimeEstimation;

        /// <summary>
        /// Set by UpgradeLoop just before each UpgradeProcess call and read by UpdateEstimate to
        /// work out elapsed time, remaining time and progress.
        /// </summary>
        private TimeSpan m_estimatedTime;
        private DateTime m_startTime;

        /// <summary>
        /// The worker thread starts here, so the object is live as soon as it is built and needs
        /// Dispose to stop the thread.
        /// </summary>
        public UpgradeAudiodongle(Quabetix.Dex.AudiodongleProtocol.Protocol protocol)
        {
            m_protocol = protocol;
            m_messageQueue = new BlockingCollection<UpgradeThreadMessage>();
            m_cts = new CancellationTokenSource();
            m_thread = new Thread(() => { UpgradeLoop(m_cts.Token); } );
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        /// <summary>
        /// Runs the same two checks that UpgradeProcess makes, but returns false instead of
        /// throwing: the image must pass its own verification, and its board must equal the
        /// device's reported hardware.
        /// </summary>
        public Boolean VerifyImage(byte[] image)
        {
            DexImage dexImage = new DexImage(image);
            if (!dexImage.VerifyImage())
            {
                return false;
            }

            if (dexImage.ReadBoard() != m_protocol.info.Hardware)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as the image is queued; the real outcome arrives later as a SUCCESS
        /// or FAILED UpgradeStatus event raised on the worker thread.
        /// </summary>
        public Boolean Upgrade(byte[] image)
        {
            UpgradeThreadMessage message = new UpgradeThreadMessage();
            message.id = (int)EMessage.UPGRADE;
            message.data = image;

            m_messageQueue.Add(message);

            return true;
        }

        public Boolean UpgradeAvailable()
        {
            return true;
        }

        public Boolean PowerSufficient()
        {
            return true;
        }

        public Boolean Cancel()
        {
            return false;
        }

        public Boolean CancelAvailable()
        {
            return false;
        }

        /// <summary>
        /// Reads the bootloader version as two numbers and returns them as major.minor with a build
        /// of 0, so a reply of {2, 5} gives 2.5.0. Returns null if either step fails or the driver
        /// throws UsbDriverException.
        /// </summary>
        public Version GetMinimalFirmwareVersion()
        {
            try
            {
                Boolean b = m_protocol.GenericBootloaderVersionReq();

                if (!b)
                {
                    return null;
                }

                UInt16[] version;
                b = m_protocol.GenericBootloaderVersionResp(out version);

                if (!b)
                {
                    return null;
                }

                return new Version(version[0], version[1], 0);
            }
            catch (UsbDriverException)
            {
                return null;
            }
        }

        public String GetSigningType()
        {
            // Stays empty if the request fails, the driver throws, or the signing is not 0, 1 or 2.
            String signingType = string.Empty;

            try
            {
                if (!m_protocol.GenericVerificationReq())
                {
                    return signingType;
                }

                Byte signing;

                if (!m_protocol.GenericVerificationResp(out signing))
                {
                    return signingType;
                }

                // Turns the signing byte into a lowercase name; any other value leaves the string
                // empty.
                if (signing == (byte)ProtocolSysDef.EGenericVerificationSigning.RELEASE)
                {
                    signingType = "release";
                }
                else if (signing == (byte)ProtocolSysDef.EGenericVerificationSigning.DEVELOPER)
                {
                    signingType = "developer";
                }
                else if (signing == (byte)ProtocolSysDef.EGenericVerificationSigning.NONE)
                {
                    signingType = "none";
                }
            }
            catch (UsbDriverException)
            {
                return signingType;
            }

            return signingType;
        }

        /// <summary>
        /// Reports FAILED with the last argument true, the same form the worker loop uses for its
        /// own failures.
        /// </summary>
        public void ErrorMessage(String s)
        {
            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, s, true));
        }

        public void OngoingMessage(String s)
        {
            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.ONGOING, s, false));
        }

        /// <summary>
        /// Returns milliseconds, assuming 15000 bytes per second plus a fixed 6000 ms. Example: a
        /// 300000-byte image gives 20 s, so 20000 + 6000 = 26000 ms.
        /// </summary>
        public double EstimateTime(byte[] image)
        {

            double estimatedTime = image.Length / 15000.0;

            return estimatedTime * 1000.0 + 6000.0;
        }

        /// <summary>
        /// Works out time since m_startTime against the estimate. Example: estimate 26000 ms and
        /// 13000 ms elapsed gives 13000 ms remaining and progress 50. Once elapsed time reaches the
        /// estimate, remaining time stays at zero and progress stays at 100.
        /// </summary>
        private void UpdateEstimate()
        {
            DateTime now = DateTime.Now;
            TimeSpan elapsedTimeSpan = now - m_startTime;

            TimeSpan remainingTimeSpan = new TimeSpan(0, 0, 0);
            double progress = 100;

            if (elapsedTimeSpan < m_estimatedTime)
            {
                remainingTimeSpan = m_estimatedTime - elapsedTimeSpan;
                progress = 100 * (elapsedTimeSpan.TotalMilliseconds / m_estimatedTime.TotalMilliseconds);
            }

            UpgradeTimeEstimation?.Invoke(this, elapsedTimeSpan, remainingTimeSpan);
            UpgradeProgress?.Invoke(this, progress);
        }

        /// <summary>
        /// Throws DexException at the first failed check or device reply. UpgradeLoop catches it
        /// and reports the exception message as FAILED.
        /// </summary>
        public void UpgradeProcess(byte[] image)
        {
            DexImage dexImage = new DexImage(image);

            UpdateEstimate();

            if (!dexImage.VerifyImage())
            {
                throw new DexException("Firmware image not verified successfully by device");
            }

            if (dexImage.ReadBoard() != m_protocol.info.Hardware)
            {
                throw new DexException("Firmware image hardware does not match attached device");
            }

            // Flash requests below go to the bootloader, so the device is rebooted into it first
            // unless it already reports bootloader mode.
            if (m_protocol.info.Mode != (byte)ProtocolSysDef.EGenericVersionMode.BOOTLOADER)
            {
                m_protocol.RebootToBootloader(true);
            }

            UInt32 offset = 0;
            // Each search starts after the block just written (headerOffset plus blockSize), so
            // every firmware block is written once and in image order.
            while (dexImage.ImageFindFirmware(image, offset, out UInt32 headerOffset))
            {
                DexImage.ImageHeaderBase headerBase = dexImage.ReadImageHeaderBase(image, headerOffset);
                DexImage.ImageHeaderFirmware headerFirmware = dexImage.ReadImageHeaderFirmware(image, headerOffset);

                // The name field is decoded as UTF-8, and NUL characters are trimmed from both
                // ends.
                String name = System.Text.Encoding.UTF8.GetString(headerFirmware.name, 0, headerFirmware.name.Length).Trim('\0');

                OngoingMessage("Writing firmware " + name);

                WriteFirmwareImage(headerFirmware.data, headerFirmware.address);

                offset = headerOffset + headerBase.blockSize;
            }

            // The manifest is written to this fixed flash address after all the firmware blocks.
            const UInt32 imageHeaderAddress = 0xd3000;
            byte[] fileContent;

            if (!GenerateManifest(out fileContent, image))
            {
                throw new DexException("Could not generate manifest from file");
            }

            OngoingMessage("Writing firmware header");

            WriteFirmwareImage(fileContent, imageHeaderAddress);

            // Validation is requested only after every block and the manifest have been written.
            if (!m_protocol.FwuValidateReq())
            {
                throw new DexException("FwuValidateReq");
            }

            if (!m_protocol.FwuValidateResp(out Byte status))
            {
                throw new DexException("FwuValidateResp");
            }

            if (status != (Byte)ProtocolSysDef.EFwuValidateStatus.OK)
            {
                throw new DexException("EFwuValidateStatus");
            }
        }

        /// <summary>
        /// Each upgrade has its own try block, so one failure does not stop the loop. The outer
        /// catch ends the loop on any other exception.
        /// </summary>
        public void UpgradeLoop(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    UpgradeThreadMessage message;
                    
                    try
                    {
                         // Blocks until a message arrives. Cancelling the token makes Take throw
                         // OperationCanceledException, and the loop ends.
                         message = this.m_messageQueue.Take(token);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }

                    if (message.id == (int)EMessage.UPGRADE)
                    {
                        // Set before UpgradeProcess so its first UpdateEstimate call sees almost
                        // zero elapsed time and progress near 0.
                        this.m_startTime = DateTime.Now;
                        this.m_estimatedTime = TimeSpan.FromMilliseconds(this.EstimateTime(message.data));

                        try
                        {
                            UpgradeProcess(message.data);

                            // Force progress to 100%
                            UpgradeProgress?.Invoke(this, 100);
                            
                            // Progress is forced to 100 first, because the estimate can still
                            // report less than 100 when the device finishes early.
                            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.SUCCESS, "Image was correctly upgraded", true));
                        }
                        catch (Exception ex)
                        {
                            // Failures of every kind are reported as FAILED and the loop goes on
                            // to the next message.
                            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, ex.Message, true));
                        }
                    }
                }
                catch (Exception)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the flash geometry again on each call. It erases every sector the range touches,
        /// then writes whole pages. Empty data returns before any device request is sent.
        /// </summary>
        private void WriteFirmwareImage(byte[] data, UInt32 address)
        {
            if (data.Length == 0)
            {
                return;
            }

            if (!m_protocol.FwuFlashInfoReq())
            {
                throw new DexException("FwuFlashInfoReq");
            }

            if (!m_protocol.FwuFlashInfoResp(out UInt32 size, out UInt32 sectorSize, out UInt16 pageSize))
            {
                throw new DexException("FwuFlashInfoResp");
            }

            if (data.Length > size)
            {
                throw new DexException("Image is larger than flash memory");
            }

            if (pageSize < 1 || pageSize > 512)
            {
                throw new DexException("Flash has invalid page size");
            }

            if (sectorSize < 1)
            {
                throw new DexException("Flash has invalid sector size");
            }

            // Uses integer division, so a sector of 4096 bytes with 256-byte pages holds 16 pages.
            UInt32 pagesPerSector = sectorSize / pageSize;

            // Example: address 4352, 8192 bytes and a 4096-byte sector give start sector 1 and end
            // sector (8192 + 4352 - 1) / 4096 = 3, so sectors 1 to 3 are erased.
            UInt32 sectorStartAddressIndex = address / sectorSize;
            UInt32 sectorEndAddress = ((UInt32)data.Length + address - 1) / sectorSize;

            for (UInt32 sector = sectorStartAddressIndex; sector <= sectorEndAddress; sector++)
            {
                this.UpdateEstimate();

                if (!m_protocol.FwuEraseSectorReq(sector))
                {
                    throw new DexException("FwuEraseSectorReq");
                }

                if (!m_protocol.FwuEraseSectorResp(out Byte status))
                {
                    throw new DexException("FwuEraseSectorResp");
                }

                if (status != (Byte)ProtocolSysDef.EFwuEraseSectorStatus.OK)
                {
                    throw new DexException("EFwuEraseSectorStatus");
                }
            }

            // Example: address 4224, 300 bytes and 256-byte pages give start page 16 and end page
            // 4523 / 256 = 17. That makes 2 pages, a 512-byte buffer and a remainder of 128.
            UInt32 pageStartAddressIndex = address / pageSize;
            UInt32 pageEndAddress = ((UInt32)data.Length + address - 1) / pageSize;

            UInt32 pageCount = pageEndAddress + 1 - pageStartAddressIndex;

            byte[] pageAlignedData = new byte[pageCount * pageSize];

            UInt32 remainder = address % pageSize;

            // Bytes in the first and last page that lie outside data are sent as 0xff. In the
            // example above these are bytes 0 to 127 and 428 to 511 of the buffer.
            for (int i = 0; i < pageAlignedData.Length; i++)
            {
                pageAlignedData[i] = 0xff;
            }

            Array.Copy(data, 0, pageAlignedData, remainder, data.Length);

            UInt32 index = 0;
            for (UInt32 page = pageStartAddressIndex; page <= pageEndAddress; page++)
            {
                this.UpdateEstimate();

                // Page numbers are absolute, so the sector and the page within it come from
                // dividing by pagesPerSector. Example: page 17 with 16 pages per sector is sector
                // 1, offset 1.
                UInt32 sectorIndex = page / pagesPerSector;
                UInt32 pageOffset = page % pagesPerSector;

                byte[] pageData = new byte[pageSize];
                // index counts pages from the start of the buffer, not from absolute page numbers.
                Array.Copy(pageAlignedData, (index * pageSize), pageData, 0, pageSize);

                if (!m_protocol.FwuWritePageReq(sectorIndex, pageOffset, pageData))
                {
                    throw new DexException("FwuWritePageReq");
                }

                if (!m_protocol.FwuWritePageResp(out Byte status))
                {
                    throw new DexException("FwuWritePageResp");
                }

                if (status != (Byte)ProtocolSysDef.EFwuWritePageStatus.OK)
                {
                    throw new DexException("EFwuWritePageStatus");
                }

                index++;
            }
        }

        /// <summary>
        /// Copies length bytes starting at offset into a new array and adds it to the list.
        /// </summary>
        private void AppendSubsection(List<byte[]> bytes, byte[] data, int offset, int length)
        {
            byte[] chunk = new byte[length];
            Array.Copy(data, offset, chunk, 0, length);

            bytes.Add(chunk);
        }

        /// <summary>
        /// Joins the chunks in list order into one array; an empty list gives an empty array.
        /// </summary>
        public byte[] ToBytes(List<byte[]> bytes)
        {
            int length = 0;
            foreach (byte[] b in bytes)
            {
                length += b.Length;
            }

            byte[] res = new byte[length];

            int cpyIndex = 0;
            foreach (byte[] b in bytes)
            {
                Array.Copy(b, 0, res, cpyIndex, b.Length);
                cpyIndex += b.Length;
            }

            return res;
        }

        /// <summary>
        /// Builds a copy of the image in which each firmware block is cut to its first 84 bytes and
        /// every other block is kept whole. The first 6 bytes must carry the magic block id, and
        /// the last 4 bytes are copied as they are. On failure it returns false and leaves manifest
        /// null.
        /// </summary>
        private Boolean GenerateManifest(out byte[] manifest, byte[] image)
        {
            List<byte[]> chunks = new List<byte[]>();

            manifest = null;

            DexImage dexImage = new DexImage(image);

            UInt32 offset = 0;

            DexImage.ImageHeaderBase header = dexImage.ReadImageHeaderBase(image, 0);
            if (header.blockId != (UInt16)DexImage.EBlockId.HeaderTypeMagic)
            {
                return false;
            }

            AppendSubsection(chunks, image, (int)offset, 6);

            offset = 6;
            // These are the bytes between the 6-byte start and the 4-byte end; a 1000-byte image
            // gives 990.
            UInt32 size = (UInt32)(image.Length - 6 - 4);

            // Loops while a full 6-byte block header still fits in the remaining bytes.
            while (size >= 6)
            {
                header = dexImage.ReadImageHeaderBase(image, offset);

                if (header.blockId == (UInt16)DexImage.EBlockId.HeaderTypeFirmware)
                {
                    AppendSubsection(chunks, image, (int)offset, 6 + 72 + 6);
                }
                else
                {
                    AppendSubsection(chunks, image, (int)offset, (int)header.blockSize);
                }

                offset += header.blockSize;
                size -= header.blockSize;
            }

            // A leftover of 1 to 5 bytes means the blocks do not end exactly at the 4-byte
            // trailer, so the image is rejected.
            if (size != 0)
            {
                return false;
            }

            AppendSubsection(chunks, image, (int)offset, 4);

            manifest = ToBytes(chunks);

            return true;
        }

        #region IDisposable Support
        private bool disposed = false; // To detect redundant calls

        /// <summary>
        /// Stops the upgrade thread and releases its resources.
        /// </summary>
        /// <param name="disposing">disposing is true if called from Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call has any effect.
            if (!disposed)
            {
                // An upgrade already running is not cut short, because UpgradeProcess never sees
                // the token. Join can therefore return after one second while the thread is still
                // flashing.
                if (disposing)
                {
                    // Kill the thread
                    this.m_cts.Cancel();
                    // Allow one second for the thread to exit
                    this.m_thread.Join(1000);
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
