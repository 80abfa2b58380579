/*
 * Drives a device firmware upgrade over a request/response protocol. It checks the image against
 * the attached board and confirms the device is not already upgrading. It then reads the flash
 * geometry, skips leading sectors whose CRC32 and SHA-256 already match, and writes the remaining
 * sectors page by page with a read-back check. After that it commits the image, waits out a reboot
 * with the driver closed, reconnects and polls until the device finishes. Subclasses supply the
 * reporting and driver hooks, and progress is reported as a share of a fixed three-phase time
 * budget held in m_progressList. One cancellation token source per run is shared by all loops;
 * cancelling sends the device a cancel request and reopens the driver if it was closed.
 */
using System.Text;
using Quabetix.Dex.Utilities;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using System.Threading;

namespace Quabetix.Dex.Ag5Protocol
{
    /// <summary>
    /// Every Req call here is followed by its matching Resp call before the next request, and a
    /// failed exchange throws FirmwareUpgradeException instead of returning false. CancelUpgrade
    /// takes effect at the next ThrowIfCancellationRequested in the fast-forward, write, reboot or
    /// upgrade loops.
    /// </summary>
    public abstract class FirmwareUpgrade
    {
        /// <summary>
        /// Replaced at the start of each UpgradeProcess or DownloadProcess call, and disposed and
        /// set to null when that run completes or is cancelled; CancelUpgrade and the loops that
        /// check it need a run in progress.
        /// </summary>
        private CancellationTokenSource m_upgradeCancelationTokenSource;
        private ProtocolSysDef m_protocol;

        /// <summary>
        /// Phase order matters: TimeEstimatedPassed adds every phase listed before the named one,
        /// so reordering entries changes every progress figure.
        /// </summary>
        public List<ProgressItem> m_progressList;

        /// <summary>
        /// ErrorMessage is called for a board or image mismatch and on cancellation; OngoingMessage
        /// names the current step; ProgressMessage receives a percentage of the whole budget, not
        /// of one phase.
        /// </summary>
        public abstract void ErrorMessage(string s);
        public abstract void OngoingMessage(string s);
        public abstract void ProgressMessage(double percentage);
        public abstract void TimeEstimationMessage(TimeSpan timePassed, TimeSpan timeRemaining);
        /// <summary>
        /// UpgradeProcess calls CloseDriver and RemoveDetachedHandler before the reboot wait, and
        /// calls OpenDriver (through Reconnecting) and AddDetachedHandler after it or in the cancel
        /// handler.
        /// </summary>
        public abstract void AddDetachedHandler();
        public abstract void RemoveDetachedHandler();
        public abstract void Disconnected();
        public abstract void CloseDriver();
        public abstract void OpenDriver();

        /// <summary>
        /// One phase of the time budget; eIdentifier is the key TimeEstimatedPassed looks for and
        /// timeEstimated its expected length.
        /// </summary>
        public class ProgressItem
        {
            public enum EIdentifier
            {
                WRITING,
                REBOOTING,
                UPGRADING
            }
            public ProgressItem(EIdentifier eIdentifier, TimeSpan timeEstimated, string name)
            {
                this.eIdentifier = eIdentifier;
                this.timeEstimated = timeEstimated;
                this.name = name;
            }
            public TimeSpan timeEstimated;
            public string name;
            public EIdentifier eIdentifier;
        }

        /// <summary>
        /// The budget totals 1:30 + 0:30 + 2:15 = 4:15, that is 255 seconds, and every percentage
        /// reported during a run is a fraction of it.
        /// </summary>
        public FirmwareUpgrade(ProtocolSysDef protocol)
        {
            m_protocol = protocol;
            m_progressList = new List<ProgressItem>();
            m_progressList.Add(new ProgressItem(ProgressItem.EIdentifier.WRITING, new TimeSpan(hours: 0, minutes: 1, seconds: 30), "Writing firmware"));
            m_progressList.Add(new ProgressItem(ProgressItem.EIdentifier.REBOOTING, new TimeSpan(hours: 0, minutes:00, seconds: 30), "Rebooting"));
            m_progressList.Add(new ProgressItem(ProgressItem.EIdentifier.UPGRADING, new TimeSpan(hours: 0, minutes: 2, seconds: 15), "Upgrading"));
        }




        /// <summary>
        /// Sum of all phase estimates; 255 s with the list built by the constructor.
        /// </summary>
        public TimeSpan TimeEstimatedTotal()
        {
            TimeSpan res = new TimeSpan(0);
            foreach (var progress in m_progressList)
            {
                res += progress.timeEstimated;
            }
            return res;
        }

        /// <summary>
        /// Adds each whole phase before the named one plus the given percentage of that phase, then
        /// stops. Example: REBOOTING at 50% gives 90 + 15 = 105 s, which callers turn into 105 /
        /// 255 ≈ 41.2% overall. An identifier not in the list yields the full total.
        /// </summary>
        public TimeSpan TimeEstimatedPassed(ProgressItem.EIdentifier eIdentifier, double percentage)
        {
            TimeSpan res = new TimeSpan(0);
            foreach (var progress in m_progressList)
            {
                if(progress.eIdentifier != eIdentifier)
                {
                    res += progress.timeEstimated;
                }
                else
                {
                    double seconds = progress.timeEstimated.TotalSeconds;
                    res += TimeSpan.FromSeconds(seconds * percentage / 100);
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Sends the text as a zero-terminated UTF-8 INFO entry under logId and waits for the
        /// reply; a failed send, a failed receive or an ERROR status each throw.
        /// </summary>
        private void LogNew(byte logId, string sMessage)
        {
            byte[] message = Encoding.UTF8.GetBytes(sMessage + "\0");

            bool status1 = m_protocol.LogMessageReq(logId, (byte)ProtocolSysDef.ELogMessageType.INFO, message);
            if (!status1)
            {
                throw new FirmwareUpgradeException("Failed to send LogMessageReq.");
            }

            byte status;
            ushort logIdOut;
            bool status2 = m_protocol.LogMessageResp(out status, out logIdOut);
            if (!status2)
            {
                throw new FirmwareUpgradeException("Failed to receive LogMessageResp.");
            }

            if (status == (byte)ProtocolSysDef.ELogMessageStatus.ERROR)
            {
                throw new FirmwareUpgradeException("Status ELogMessageStatus.ERROR.");
            }
        }

        /// <summary>
        /// Reads the attached board's name from the device, then lets DexImage check the image
        /// itself and its compatibility with that board. Mismatches are reported through
        /// ErrorMessage and return false, while a failed device exchange throws.
        /// </summary>
        public bool VerifyImage(byte[] image)
        {
            // Check EFwuVerifyImageState
            bool status1 = m_protocol.FwuInfoReq();
            if (!status1)
            {
                throw new FirmwareUpgradeException("Failed to send FwuInfoReq.");
            }

            UInt16 iMajor;
            UInt16 iMinor;
            UInt16 iBuild;
            byte iProtocol;
            byte[] cDate = null;
            byte[] cTime = null;
            byte[] cBoard = null;
            bool status2 = m_protocol.FwuInfoResp(out iMajor, out iMinor, out iBuild, out iProtocol, out cDate, out cTime, out cBoard);
            if (!status2)
            {
                throw new FirmwareUpgradeException("Failed to receive FwuInfoResp.");
            }
            // NUL padding is trimmed from both ends so the name compares as plain text.
            string board = Encoding.UTF8.GetString(cBoard, 0, cBoard.Length).Trim('\0');

            DexImage dfu_image = new DexImage(image);

            bool status3 = dfu_image.VerifyImage();
            if (!status3)
            {
                ErrorMessage("Firmware image not verified successfully by device");
                return false;
            }

            bool status4 = dfu_image.Verify(board);
            if (!status4)
            {
                StringBuilder sb = new StringBuilder();
                // The message names both the board the image is built for and the attached board.
                sb.AppendFormat("Firmware image for '{0}' is not compatible with attached board '{1}'", dfu_image.ReadBoard(), board);
                ErrorMessage(sb.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the device reports it is already upgrading, which stops a new
        /// run before anything is written; every other status counts as ready.
        /// </summary>
        public bool CheckStatus()
        {
            // Check EFwuStatusState
            bool status1 = m_protocol.FwuStatusReq();
            if (!status1)
            {
                throw new FirmwareUpgradeException("Failed to send FwuStatusReq.");
            }

            byte status2, iProgress;
            bool status3 = m_protocol.FwuStatusResp(out status2, out iProgress);
            if (!status3)
            {
                throw new FirmwareUpgradeException("Failed to receive FwuStatusResp.");
            }

            if (status2 == (byte)EDexFwuStatus.upgrading)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the device for iHashCount CRC32 and SHA-256 pairs, each covering iSectorsInHash
        /// consecutive sectors starting at iSector, and compares them with the same groups computed
        /// from the image. Returns the number of leading groups that match, from 0 to iHashCount.
        /// </summary>
        private int FastForwardSector(
            byte[] image, FwuInfo info, int iSector, int iHashCount, int iSectorsInHash)
        {
            // Each reply entry is a 4-byte CRC32 followed by a 32-byte SHA-256, so 11 groups take
            // at most 396 bytes.
            int hashBytes = (4 + 32) * iHashCount;
            // Bytes hashed per entry; for example 3 sectors of 4096 bytes give 12288.
            int sector_bytes = iSectorsInHash * (int)info.m_iSectorSize;

            bool status1 = m_protocol.FwuSectorInfoDataReq((UInt32)iSector, (byte)iHashCount, (byte)iSectorsInHash);
            if (!status1)
            {
                throw new FirmwareUpgradeException("Failed to send FwuSectorInfoDataReq.");
            }

            byte status2;
            byte[] hashData;
            bool status3 = m_protocol.FwuSectorInfoDataResp(out status2, out hashData);
            if (!status3)
            {
                throw new FirmwareUpgradeException("Failed to receive FwuSectorInfoDataResp.");
            }

            if (status2 != 0)
            {
                throw new FirmwareUpgradeException("Device returned error.");
            }

            // Only a reply larger than iHashCount entries is rejected here.
            if (hashData.Length > hashBytes)
            {
                throw new FirmwareUpgradeException("Unexpected FwuSectorInfoDataResp blob size.");
            }

            // Read in step with the loop below: one checksum, then one hash, per group.
            Typestream ts = new Typestream(hashData);

            // One buffer serves every group, because each pass fills it completely with image
            // bytes and then padding.
            byte[] sector = new byte[sector_bytes];
            int sect_idx = 0;
            for (; sect_idx < iHashCount; sect_idx++)
            {
                UInt32 chk = UInt32.MaxValue;

                SHA256 sha = SHA256.Create();

                // Byte offset of this group. Example: iSector 10, group 2, 3 sectors per hash and
                // 4096-byte sectors give (10 + 6) * 4096 = 65536.
                int offset = (iSector + sect_idx * iSectorsInHash) * (int)info.m_iSectorSize;
                int len = image.Length - offset;
                // Near the end of the image fewer bytes remain, and the rest of the buffer becomes
                // 0xFF, padded the same way WriteSector pads its last sector.
                int len_stride = Math.Min(len, sector_bytes);
                Array.Copy(image, offset, sector, 0, len_stride);
                for (int idx = len_stride; idx < sector_bytes; idx++)
                {
                    sector[idx] = 0xFF;
                }

                // Seeded with 0xFFFFFFFF, the same seed WriteSector uses, so both sides hash
                // identical data the same way.
                chk = Crc32.Compute(sector, 0, sector_bytes, chk);
                byte[] hash = sha.ComputeHash(sector);

                UInt32 chk_ref;
                ts.Get(out chk_ref);
                byte[] hash_ref;
                ts.Get(out hash_ref, hash.Length);

                // The first mismatch ends the scan without checking later groups, so the caller
                // resumes writing at this group.
                if (chk_ref != chk || !hash_ref.SequenceEqual(hash))
                {
                    break;
                }
            }

            // Counts groups, not sectors; the caller multiplies by iSectorsInHash.
            return sect_idx;
        }

        /// <summary>
        /// Builds the 0xFF-padded sector at iOffset and asks the device for that sector's state,
        /// CRC32 and SHA-256, returning early if they already match. Otherwise it erases the sector
        /// unless it reports ERASED, writes only the pages that hold image bytes, and reads the
        /// sector info again; a checksum or hash that still differs throws.
        /// </summary>
        private void WriteSector(byte[] data, uint iOffset, uint iSectorSize, uint iPageSize,
            UInt32 iSector)
        {
            // WriteImage always passes an offset below the image length, since its last sector
            // starts before the image end.
            if (iOffset >= data.Length)
            {
                throw new FirmwareUpgradeException("Offset exceeded image length.");
            }

            byte[] sector = new byte[iSectorSize];
            for (long idx = 0; idx < iSectorSize; idx++)
            {
                sector[idx] = 0xFF;
            }

            long len = data.Length - iOffset;
            // Image bytes in this sector; only the last sector of the image can be shorter than
            // iSectorSize.
            UInt32 len_stride = (UInt32)Math.Min(len, iSectorSize);
            Array.Copy(data, iOffset, sector, 0, len_stride);

            // Hash over the whole padded sector, matching what FastForwardSector computes for a
            // one-sector group.
            UInt32 chk = Crc32.Compute(sector, 0, iSectorSize, UInt32.MaxValue);
            SHA256 sha = SHA256.Create();
            byte[] hash = sha.ComputeHash(sector);

            bool status1 = m_protocol.FwuSectorInfoReq(iSector);
            if (!status1)
            {
                throw new FirmwareUpgradeException("Failed to send FwuSectorInfoReq.");
            }

            byte iStatus, iWriteState;
            UInt32 iChecksum;
            byte[] cSectorHash = null;
            bool status2 = m_protocol.FwuSectorInfoResp(out iWriteState, out iChecksum, out cSectorHash, out iStatus);
            if (!status2 || iStatus == (byte)ProtocolSysDef.EFwuSectorInfoStatus.ERROR)
            {
                throw new FirmwareUpgradeException("Failed to receive FwuSectorInfoResp.");
            }

            // An identical sector is left alone, which also makes a repeated run cheap when
            // FastForwardImage was not used.
            if (iChecksum == chk && hash.SequenceEqual(cSectorHash))
            {
                // sector already updated
                return;
            }

            // erase not needed i the sector is erased
            if (iWriteState != (byte)ProtocolSysDef.EFwuSectorInfoState.ERASED)
            {
                bool status4 = m_protocol.FwuEraseSectorReq(iSector);
                if (!status4)
                {
                    throw new FirmwareUpgradeException("Failed to send FwuEraseSectorReq.");
                }

                bool status5 = m_protocol.FwuEraseSectorResp(out iStatus);
                if (!status5 || iStatus == (byte)ProtocolSysDef.EFwuEraseSectorStatus.ERROR)
                {
                    throw new FirmwareUpgradeException("Failed to receive FwuEraseSectorResp.");
                }
            }

            // Rounds up to whole pages holding image bytes; for example 1000 bytes with 256-byte
            // pages gives 4 pages. Pages after that are not written, and the final check compares
            // the device against the padded sector.
            UInt32 iPages = (len_stride + iPageSize - 1) / iPageSize;

            byte[] page = new byte[iPageSize];

            for (UInt32 idx = 0; idx < iPages; idx++)
            {
                // Checked per page, so a cancel can stop in the middle of a sector.
                m_upgradeCancelationTokenSource.Token.ThrowIfCancellationRequested();
                // Every copy takes a full page, so the last one stays inside the sector only when
                // iSectorSize is a multiple of iPageSize.
                Array.Copy(sector, idx * iPageSize, page, 0, iPageSize);

                // The page index is sent as 16 bits, limiting a sector to 65536 pages.
                bool writePageSent = m_protocol.FwuWritePageReq(iSector, (UInt16)idx, page);
                if (!writePageSent)
                {
                    throw new FirmwareUpgradeException("Failed to send FwuWritePageReq.");
                }

                bool status7 = m_protocol.FwuWritePageResp(out iStatus);
                if (!status7)
                {
                    throw new FirmwareUpgradeException("Failed to receive FwuWritePageResp.");
                }

                if (iStatus == (byte)ProtocolSysDef.EFwuWritePageStatus.ERROR)
                {
                    throw new FirmwareUpgradeException("Status EFwuWritePageStatus.ERROR.");
                }
            }

            // Read-back check: the sector is verified against the same CRC32 and SHA-256 that were
            // computed before writing.
            bool verifyInfoSent = m_protocol.FwuSectorInfoReq(iSector);
            if (!verifyInfoSent)
            {
                throw new FirmwareUpgradeException("Failed to send FwuSectorInfoReq.");
            }

            bool verifyInfoReceived = m_protocol.FwuSectorInfoResp(out iWriteState, out iChecksum, out cSectorHash, out iStatus);
            if (!verifyInfoReceived || iStatus == (byte)ProtocolSysDef.EFwuSectorInfoStatus.ERROR)
            {
                throw new FirmwareUpgradeException("Failed to receive FwuSectorInfoResp.");
            }

            if (iChecksum != chk || !hash.SequenceEqual(cSectorHash))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Sector {0} has write errors", iSector);
                throw new FirmwareUpgradeException(sb.ToString());
            }
        }

        /// <summary>
        /// Reads the protocol version and sends FwuCancel only to devices reporting a version above
        /// 4; for version 4 and below it returns after the version exchange. Both process methods
        /// call it after a cancellation.
        /// </summary>
        public void DownloadModeCancel()
        {
            bool status1 = m_protocol.GenericProtocolReq();
            if (!status1)
            {
                throw new FirmwareUpgradeException("Failed to send GenericProtocolReq.");
            }

            UInt16 iAg5ProtocolVersion;
            bool status2 = m_protocol.GenericProtocolResp(out iAg5ProtocolVersion);
            if (!status2)
            {
                throw new FirmwareUpgradeException("Failed to receive GenericProtocolResp.");
            }

            if (iAg5ProtocolVersion <= 4)
            {
                return;
            }

            bool status3 = m_protocol.FwuCancelReq();
            if (!status3)
            {
                throw new FirmwareUpgradeException("Failed to send FwuCancelReq.");
            }

            bool status4 = m_protocol.FwuCancelResp();
            if (!status4)
            {
                throw new FirmwareUpgradeException("Failed to receive FwuCancelResp.");
            }
        }

        /// <returns>
        /// Returns the byte offset where image writing should continue
        /// </returns>
        public int FastForwardImage(byte[] image, FwuInfo info)
        {
            // Walks the image from sector 0 in groups, resizing each request so a round trip takes
            // about one second, and stops at the first group the device reports as different. The
            // returned offset is always a whole number of sectors, which is what WriteImage
            // requires.
            OngoingMessage("Skipping already downloaded part of image");

            // Callers only reach this for protocol 11 or above; older devices are written from
            // offset 0.
            if (info.m_iProtocol < 11)
            {
                throw new FirmwareUpgradeException("New style fastforward is not allowed on old protocol.");
            }

            if (image.Length > info.m_iFlashSize)
            {
                throw new FirmwareUpgradeException("Image is larger than flash memory.");
            }

            // Rounds up: a 10000-byte image with 4096-byte sectors is 3 sectors.
            int sectors_total = (int)((image.Length + info.m_iSectorSize - 1) / info.m_iSectorSize);

            double percentage = 0;
            TimeSpan timeEstimatedTotal = TimeEstimatedTotal();

            ProgressMessage(0);
            TimeSpan timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.WRITING, 0);
            TimeEstimationMessage(timePassed, timeEstimatedTotal - timePassed);

            // first sector group counts
            int sectors_checked = 0;
            // The first request is one hash over one sector; the scaling step grows both from the
            // first measured round trip.
            int hash_count = 1;
            int sectors_in_hash = 1;

            Stopwatch sw = new Stopwatch();
            while (sectors_checked < sectors_total)
            {
                // Integer division, so 1 of 3 sectors reports 33 and progress moves in whole
                // percent.
                percentage = 100 * sectors_checked / sectors_total;

                timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.WRITING, percentage);
                // Converts to a share of the whole budget; WRITING at 50% gives 45 / 255 ≈ 17.6%.
                double ongoing_percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
                ProgressMessage(ongoing_percentage);
                TimeSpan timeRemaining = timeEstimatedTotal - timePassed;
                TimeEstimationMessage(timePassed, timeRemaining);

                m_upgradeCancelationTokenSource.Token.ThrowIfCancellationRequested();

                // Keep hash_count x sectors_in_hash at roughly constant size
                int sectors_left = sectors_total - sectors_checked;
                // Shrinks the batch to fit the sectors left. Example: 5 left with 4 hashes of 3
                // sectors: sectors_in_hash becomes 2 and hash_count 5 / 2 = 2, covering 4 sectors.
                while (sectors_left < hash_count * sectors_in_hash)
                {
                    sectors_in_hash = (sectors_in_hash + 1) / 2;
                    hash_count = sectors_left / sectors_in_hash;
                    if (hash_count == 0)
                        hash_count = 1;
                }

                // At most 11 groups per request, the same bound applied after scaling.
                hash_count = Math.Min(hash_count, 11);

                sw.Reset();
                sw.Start();
                int sectors_ok = FastForwardSector(image, info,
                    sectors_checked, hash_count, sectors_in_hash);
                // At least 1 ms, so a reply within the millisecond does not divide by zero.
                int millis = Math.Max(1, (int)sw.Elapsed.TotalMilliseconds);

                // Advances over the matching groups only, never into the mismatching one.
                sectors_checked += sectors_ok * sectors_in_hash;

                // Fewer matches than requested means a differing group was found, so writing
                // starts at its first sector.
                if (sectors_ok != hash_count)
                {
                    break;
                }

                // Keep communication duration roughly constant
                const double TARGET_DURATION_MS = 1000;
                // Scales the batch toward a 1 s round trip. Example: 200 ms gives sqrt(1200/400) ≈
                // 1.73.
                double mult = Math.Pow((TARGET_DURATION_MS + millis) / (2 * millis), 0.5);
                // Rounded to the nearest integer and clamped to 1..11.
                hash_count = (int)(mult * hash_count + 0.5);
                if (hash_count < 1)
                    hash_count = 1;
                if (hash_count > 11)
                    hash_count = 11;

                // sectors_in_hash has no upper clamp; only the shrink loop limits it as the end of
                // the image approaches.
                sectors_in_hash = (int)(mult * sectors_in_hash + 0.5);
                if (sectors_in_hash < 1)
                    sectors_in_hash = 1;
            }
            return sectors_checked * (int)info.m_iSectorSize;
        }

        /// <returns>
        /// Returns true if the image was successfully written into the device
        /// </returns>
        public bool WriteImage(byte[] image, FwuInfo info, uint iOffset)
        {
            // Writes each sector from iOffset / sector size up to the end of the image through
            // WriteSector, reporting progress before each one. It returns true whenever it
            // completes, since failures throw and cancellation raises OperationCanceledException.
            OngoingMessage("Copying upgrade image into device");

            if (image.Length > info.m_iFlashSize)
            {
                throw new FirmwareUpgradeException("Image is larger than flash memory.");
            }

            // The offset must be sector-aligned; FastForwardImage always returns an aligned one.
            if (iOffset % info.m_iSectorSize != 0)
            {
                throw new FirmwareUpgradeException("Illegal flash offset.");
            }

            UInt32 iSectors = (UInt32)((image.Length + info.m_iSectorSize - 1) / info.m_iSectorSize);
            UInt32 iSector = iOffset / info.m_iSectorSize;
            double percentage = 0;
            double ongoing_percentage = 0;
            TimeSpan timeEstimatedTotal = TimeEstimatedTotal();
            // Write sectors
            TimeSpan timePassed;
            for (; iSector < iSectors; iSector++)
            {
                // Unsigned integer division, as in FastForwardImage, so the percentage moves in
                // whole steps.
                percentage = 100 * iSector / iSectors;

                timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.WRITING, percentage);
                ongoing_percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
                ProgressMessage(ongoing_percentage);
                TimeSpan timeRemaining = timeEstimatedTotal - timePassed;
                TimeEstimationMessage(timePassed, timeRemaining);
                m_upgradeCancelationTokenSource.Token.ThrowIfCancellationRequested();
                WriteSector(image, iOffset, info.m_iSectorSize, info.m_iPageSize, iSector);

                iOffset += info.m_iSectorSize;
            }
            // Final report at the end of the writing phase: 90 / 255 ≈ 35.3% overall.
            timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.WRITING, 100);
            ongoing_percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
            ProgressMessage(ongoing_percentage);
            TimeEstimationMessage(timePassed, timeEstimatedTotal - timePassed);

            return true;
        }

        /// <summary>
        /// Writes a timestamped applog entry, then sends the commit request and throws on any state
        /// other than OK. UpgradeProcess calls it only after WriteImage returns.
        /// </summary>
        private bool Apply()
        {
            OngoingMessage("Applying firmware");

            string logMessage = "FWU: " + System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
            LogNew((byte)EDexLogId.applog, logMessage);

            // Commit
            bool status1 = m_protocol.FwuUpgradeReq();
            if (!status1)
            {
                throw new FirmwareUpgradeException("Failed to send FwuUpgradeReq.");
            }

            byte iState;
            bool status2 = m_protocol.FwuUpgradeResp(out iState);
            if (!status2)
            {
                throw new FirmwareUpgradeException("Failed to receive FwuUpgradeResp.");
            }

            // Any answer other than OK means the device refused to commit the image.
            if (iState != (byte)ProtocolSysDef.EFwuUpgradeStatus.OK)
            {
                throw new FirmwareUpgradeException("Firmware image is not accepted by device.");
            }

            return true;
        }

        /// <summary>
        /// Waits a fixed 30 seconds in one-second steps while the driver is closed, moving progress
        /// through the REBOOTING phase without talking to the device. The last step reports 29/30
        /// of the phase, and Upgrade's first report continues from the end of it.
        /// </summary>
        private bool Reboot()
        {
            OngoingMessage("Rebooting");

            TimeSpan timeEstimatedTotal = TimeEstimatedTotal();
            TimeSpan timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.REBOOTING, 0);
            double percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
            ProgressMessage(percentage);
            TimeEstimationMessage(TimeEstimatedPassed(ProgressItem.EIdentifier.REBOOTING, 0), timeEstimatedTotal - timePassed);

            int loops = 30;
            for (int i = 0; i < loops; i++)
            {
                m_upgradeCancelationTokenSource.Token.ThrowIfCancellationRequested();
                System.Threading.Thread.Sleep(1000);
                timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.REBOOTING, 100.0 * i / loops);
                percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
                ProgressMessage(percentage);
                TimeEstimationMessage(timePassed, timeEstimatedTotal - timePassed);
            }

            return true;
        }

        /// <summary>
        /// Reopens the driver after the reboot wait and returns true once OpenDriver returns.
        /// </summary>
        public bool Reconnecting()
        {
            OngoingMessage("Reconnecting");

            OpenDriver();
            return true;
        }


        /// <summary>
        /// Polls the device status once a second. It ends at 100% of the phase on
        /// abort_previous_custom, abort_timeout or ok_awaiting, updates progress on upgrading,
        /// keeps polling silently on abort_crc, and throws on error or any unlisted state.
        /// </summary>
        private bool Upgrade()
        {
            TimeSpan timeEstimatedTotal = TimeEstimatedTotal();


            OngoingMessage("Applying upgrade image in the device");
            TimeSpan timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, 0);
            double percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
            ProgressMessage(percentage);
            TimeEstimationMessage(timePassed, timeEstimatedTotal - timePassed);

            for (;;)
            {
                m_upgradeCancelationTokenSource.Token.ThrowIfCancellationRequested();

                bool status1 = m_protocol.FwuStatusReq();
                if (!status1)
                {
                    throw new FirmwareUpgradeException("Failed to send FwuStatusReq.");
                }
                byte status2, iProgress;
                bool status3 = m_protocol.FwuStatusResp(out status2, out iProgress);
                if (status3)
                {
                    if (status2 == (byte)EDexFwuStatus.error)
                    {
                        throw new FirmwareUpgradeException("Status EFwuStatusState.ERROR.");
                    }
                    else if (status2 == (byte)EDexFwuStatus.upgrading)
                    {
                        // The device's progress byte is taken as a percentage of the UPGRADING
                        // phase: 40 gives 90 + 30 + 54 = 174 s, about 68% of 255 s.
                        timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, iProgress);
                        percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
                        ProgressMessage(percentage);
                        TimeEstimationMessage(timePassed, timeEstimatedTotal - timePassed);
                    }
                    else if (status2 == (byte)EDexFwuStatus.abort_previous_custom)
                    {
                        timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, 100);
                        percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
                        ProgressMessage(percentage);
                        TimeEstimationMessage(timePassed, timeEstimatedTotal - timePassed);
                        break;
                    }
                    else if (status2 == (byte)EDexFwuStatus.abort_crc)
                    {
                        // keep polling
                    }
                    else if (status2 == (byte)EDexFwuStatus.abort_timeout)
                    {
                        timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, 100);
                        percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
                        ProgressMessage(percentage);
                        TimeEstimationMessage(timePassed, timeEstimatedTotal - timePassed);
                        break;
                    }
                    else if (status2 == (byte)EDexFwuStatus.ok_awaiting)
                    {
                        timePassed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, 100);
                        percentage = 100 * (timePassed.TotalSeconds / timeEstimatedTotal.TotalSeconds);
                        ProgressMessage(percentage);
                        TimeEstimationMessage(timePassed, timeEstimatedTotal - timePassed);
                        break;
                    }
                    else
                    {
                        throw new FirmwareUpgradeException("Status EFwuStatusState unknown.");
                    }
                }
                else
                {
                    throw new FirmwareUpgradeException("Failed to receive FwuStatusResp.");
                }

                // Reached only for states that keep polling, so the device is asked once per
                // second.
                System.Threading.Thread.Sleep(1000);
            }

            return true;
        }

        /// <summary>
        /// Only signals the token; the running process notices at its next check and does its own
        /// cleanup in its cancel handler.
        /// </summary>
        public bool CancelUpgrade()
        {
            m_upgradeCancelationTokenSource.Cancel();
            return true;           
        }

        /// <summary>
        /// Runs the full sequence: verify, status check, flash info, optional fast-forward, write,
        /// apply, close the driver, wait for the reboot, reconnect, and poll to completion. Returns
        /// false on a reported refusal or a cancellation; protocol failures propagate as
        /// FirmwareUpgradeException.
        /// </summary>
        public bool UpgradeProcess(byte[] image)
        {
            m_upgradeCancelationTokenSource = new CancellationTokenSource();
            // Marks the window between closing and reopening the driver, so a cancel during the
            // reboot wait reopens it before sending the cancel request.
            bool driverClosed = false;

            try
            {
                if (!VerifyImage(image))
                {
                    return false;
                }

                if (!CheckStatus())
                {
                    return false;
                }

                FwuInfo info = new FwuInfo();
                info.Get(m_protocol);

                uint iOffset = 0;
                if (info.m_iProtocol >= 11)
                {
                    // explicitly use new style fastforward
                    iOffset = (uint)FastForwardImage(image, info);
                }

                if (!WriteImage(image, info, iOffset))
                {
                    return false;
                }

                if (!Apply())
                {
                    return false;
                }
                // The driver is closed and detach handling removed before the reboot wait;
                // driverClosed records this for the cancel handler.
                CloseDriver();
                RemoveDetachedHandler();
                driverClosed = true;
                if (!Reboot())
                {
                    return false;
                }
                if (!Reconnecting())
                {
                    Disconnected();
                    return false;
                }
                AddDetachedHandler();
                // From here on the driver is open again, so a cancel leaves it as it is.
                driverClosed = false;
                if (!Upgrade())
                {
                    return false;
                }
            }
            catch (OperationCanceledException)
            {
                ErrorMessage("Upgrade was cancelled");
                // Disposed before DownloadModeCancel, which sends plain requests and does not
                // check the token.
                m_upgradeCancelationTokenSource.Dispose();
                m_upgradeCancelationTokenSource = null;
                if (driverClosed)
                {
                    OpenDriver();
                    AddDetachedHandler();
                }
                // Sent after any reopening of the driver, so the request has an open driver to go
                // through.
                DownloadModeCancel();
                return false;
            }

            m_upgradeCancelationTokenSource.Dispose();
            m_upgradeCancelationTokenSource = null;
            return true;
        }

        /// <summary>
        /// Same first half as UpgradeProcess: writes the image but does not apply it, reboot or
        /// poll, and on cancel only sends the cancel request.
        /// </summary>
        public bool DownloadProcess(byte[] image)
        {
            m_upgradeCancelationTokenSource = new CancellationTokenSource();

            try
            {
                if (!VerifyImage(image))
                {
                    return false;
                }

                if (!CheckStatus())
                {
                    return false;
                }

                FwuInfo info = new FwuInfo();
                info.Get(m_protocol);

                uint iOffset = 0;
                if (info.m_iProtocol >= 11)
                {
                    // explicitly use new style fastforward
                    iOffset = (uint)FastForwardImage(image, info);
                }

                if (!WriteImage(image, info, iOffset))
                {
                    return false;
                }

            }
            catch (OperationCanceledException)
            {
                ErrorMessage("Download was cancelled");
                m_upgradeCancelationTokenSource.Dispose();
                m_upgradeCancelationTokenSource = null;
                DownloadModeCancel();
                return false;
            }

            m_upgradeCancelationTokenSource.Dispose();
            m_upgradeCancelationTokenSource = null;
            return true;
        }

        /// <summary>
        /// Flash geometry and firmware identity from the device; Get must run before
        /// FastForwardImage or WriteImage use the sizes.
        /// </summary>
        public class FwuInfo
        {
            public UInt32 m_iFlashSize;
            public UInt32 m_iSectorSize;
            public UInt16 m_iPageSize;
            public UInt16 m_iMajor;
            public UInt16 m_iMinor;
            public UInt16 m_iBuild;
            public byte m_iProtocol;
            public byte[] m_Date;
            public byte[] m_Time;
            public string m_sBoard;

            public void Get(ProtocolSysDef protocol)
            {
                bool status1 = protocol.FwuFlashInfoReq();
                if (!status1)
                {
                    throw new FirmwareUpgradeException("Failed to receive FwuFlashInfoReq.");
                }

                bool status2 = protocol.FwuFlashInfoResp(out m_iFlashSize, out m_iSectorSize, out m_iPageSize);
                if (!status2)
                {
                    throw new FirmwareUpgradeException("Failed to receive FwuFlashInfoResp.");
                }
                // Page size must be 1..512; zero would divide by zero in WriteSector's page count.
                if (m_iPageSize == 0 || m_iPageSize > 512)
                {
                    throw new FirmwareUpgradeException("Flash has invalid page size.");
                }

                bool status3 = protocol.FwuInfoReq();
                if (!status3)
                {
                    throw new FirmwareUpgradeException("Failed to send FwuInfoReq.");
                }

                byte[] cBoard = null;
                bool status4 = protocol.FwuInfoResp(out m_iMajor, out m_iMinor, out m_iBuild, out m_iProtocol, out m_Date, out m_Time, out cBoard);
                if (!status4)
                {
                    throw new FirmwareUpgradeException("Failed to receive FwuInfoResp.");
                }

                // NUL padding is trimmed from both ends, as in VerifyImage.
                m_sBoard = Encoding.UTF8.GetString(cBoard, 0, cBoard.Length).Trim('\0');
            }
        }
    }
}
