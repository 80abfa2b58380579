/*
 * Drives a firmware upgrade of a device over the Protocol connection and reports status,
 * percentage and time estimates to subscribers through three events. Upgrade is the entry point.
 * It sizes time estimates from the image length, checks the image's CRC, board and RSA signature,
 * confirms the device is not already upgrading and writes a log entry. It then writes the image
 * sector by sector, tells the device to apply it, detaches while the device upgrades, re-attaches
 * and polls until the device reports an end state. The estimate fields are set at the start of
 * Upgrade and read by the three progress reporters, which map each phase onto one shared timeline.
 */
using System;
using System.Text;
using System.Threading;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.TvleaProtocol;
using Quabetix.Dex.Utilities;
using System.Security.Cryptography;
using System.Linq;
using static Quabetix.Dex.TvleaProtocol.ProtocolSysDef;

namespace Quabetix.Dex.Tvlea.Plugin
{
    public class Firmware
    {
        public event UpgradeStatusHandler UpgradeStatus;
        public event UpgradeProgressHandler UpgradeProgress;
        public event UpgradeTimeEstimationHandler UpgradeTimeEstimation;

        #region Signing keys

        // Placeholder: developer signing key modulus (RSA-1024, 128 bytes).
        private byte[] modulusDeveloper = new byte[128];

        // Placeholder: release signing key modulus (RSA-1024, 128 bytes).
        private byte[] modulusRelease = new byte[128];

        /// <summary>
        /// Public exponent shared by both signing moduli; VerifyImageFile pairs it with whichever
        /// modulus the device's signing mode selects.
        /// </summary>
        private byte[] publicExponent = new byte[]
        {
            0x01, 0x00, 0x01
        };
        #endregion

        public Firmware(Protocol protocol)
        {
            this.protocol = protocol;
        }

        #region Messages

        /// <summary>
        /// Each status helper raises UpgradeStatus; SUCCESS and FAILED pass true as the final
        /// argument, ONGOING passes false. Nothing is raised when there are no subscribers.
        /// </summary>
        public void SuccessMessage(string s)
        {
            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.SUCCESS, s, true));
        }

        public void ErrorMessage(string s)
        {
            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, s, true));
        }

        public void OngoingMessage(string s)
        {
            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.ONGOING, s, false));
        }

        public void ProgressMessage(double percentage)
        {
            UpgradeProgress?.Invoke(this, percentage);
        }

        public void TimeEstimationMessage(TimeSpan timePassed, TimeSpan timeRemaining)
        {
            UpgradeTimeEstimation?.Invoke(this, timePassed, timeRemaining);
        }

        #endregion

        #region Time And Progress Estimation

        /// <summary>
        /// Assumed throughput used only for time estimates; Upgrade divides the image length by
        /// these with integer division, so each phase estimate is in whole seconds.
        /// </summary>
        public const int kWritingSpeedBytesPerSecond = 15 * 1000;
        public const int kUpgradingSpeedBytesPerSecond = 20 * 1000;

        /// <summary>
        /// Phase estimates in seconds, set by Upgrade before any reporting. The total is never zero
        /// because verifying is fixed at 20, so the progress formulas below never divide by a zero
        /// total.
        /// </summary>
        int estimatedTimeWriting;
        int estimatedTimeUpgrading;
        int estimatedTimeVerifying;
        int estimatedTimeTotal;

        /// <summary>
        /// Writing occupies the start of the timeline. Example: writing 20 s, upgrading 15 s,
        /// verifying 20 s (total 55); at 5 of 10 sectors timeLapsed is 10, remaining 45 and
        /// progress about 18.2%. A zero total returns without reporting, and completed above total
        /// is clamped to the end of the phase.
        /// </summary>
        void ReportProgressWriting(double completed, double total)
        {
            if (total == 0.0)
            {
                return;
            }

            if (completed > total)
            {
                completed = total;
            }

            var timeLapsed = estimatedTimeWriting * (completed / total);
            var timeRemaining = estimatedTimeTotal - timeLapsed;
            var progress = 100.0 * (timeLapsed / estimatedTimeTotal);

            TimeEstimationMessage(TimeSpan.FromSeconds(timeLapsed), TimeSpan.FromSeconds(timeRemaining));
            ProgressMessage(progress);
        }

        /// <summary>
        /// Upgrading starts after the full writing estimate. With the same numbers, 6 of 15 seconds
        /// gives 20 + 6 = 26 elapsed and about 47.3% progress. A zero upgrading estimate (images
        /// under 20,000 bytes) reports nothing.
        /// </summary>
        void ReportProgressUpgrading(double completed, double total)
        {
            if (total == 0.0)
            {
                return;
            }

            if (completed > total)
            {
                completed = total;
            }

            var elapsed = estimatedTimeUpgrading * (completed / total);
            var timeLapsed = estimatedTimeWriting + elapsed;
            var timeRemaining = estimatedTimeTotal - timeLapsed;
            var progress = 100.0 * (timeLapsed / estimatedTimeTotal);

            TimeEstimationMessage(TimeSpan.FromSeconds(timeLapsed), TimeSpan.FromSeconds(timeRemaining));
            ProgressMessage(progress);
        }

        /// <summary>
        /// Verifying follows writing and upgrading. VerifySuccess keeps counting past the 20-second
        /// estimate, so once the count exceeds it the clamp pins progress at 100% and remaining
        /// time at zero.
        /// </summary>
        void ReportProgressVerifying(double completed, double total)
        {
            if (total == 0.0)
            {
                return;
            }

            if (completed > total)
            {
                completed = total;
            }

            var elapsed = estimatedTimeVerifying * (completed / total);
            var timeLapsed = estimatedTimeWriting + estimatedTimeUpgrading + elapsed;
            var timeRemaining = estimatedTimeTotal - timeLapsed;
            var progress = 100.0 * (timeLapsed / estimatedTimeTotal);

            TimeEstimationMessage(TimeSpan.FromSeconds(timeLapsed), TimeSpan.FromSeconds(timeRemaining));
            ProgressMessage(progress);
        }


        #endregion

        #region Log

        /// <summary>
        /// Stores a NUL-terminated UTF-8 message in device log slot logId and asks the device to
        /// persist it. Devices below protocol 4 have no log, so the method returns true without
        /// sending anything. It returns false only when the device answers ERROR.
        /// </summary>
        bool LogNew(byte logId, string sMessage)
        {
            if (protocol.info.Protocol >= 4)
            {
                byte[] msg = Encoding.UTF8.GetBytes(sMessage + "\0");

                protocol.LogMessageReq(logId, (byte)ELogMessageType.INFO, msg);
                protocol.LogMessageResp(out var status, out var size);
                if (status == (byte)ELogMessageStatus.ERROR)
                {
                    return false;
                }

                protocol.LogPersistReq(logId);
                protocol.LogPersistResp(out status);
                if (status == (byte)ELogPersistStatus.ERROR)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Device Upgrading

        /// <summary>
        /// Asks the device for its firmware-update state and refuses to start only when it reports
        /// UPGRADING; every other state, including ERROR, lets the upgrade proceed.
        /// </summary>
        public void VerifyDeviceReady()
        {
            protocol.FwuStatusReq();
            protocol.FwuStatusResp(out var state, out var percent);

            if (state == (byte)EFwuStatusState.UPGRADING)
            {
                throw new FirmwareUpgradeException("Device is already upgrading");
            }
        }

        /// <summary>
        /// Checks run in order, and each failure throws FirmwareUpgradeException. The order is
        /// image CRC and size, compatibility with the attached hardware, presence of an RSA-1024
        /// signature header, extraction of the signed region, then an RSA-PSS check over the
        /// SHA-256 hash of that region.
        /// </summary>
        public void VerifyImageFile(byte[] image)
        {
            DexImage dexImage = new DexImage(image);
            if (!dexImage.VerifyImage())
            {
                throw new FirmwareUpgradeException("Firmware image has bad CRC or size");
            }

            var isImageForBoard = dexImage.Verify(protocol.info.Hardware);
            if (!isImageForBoard)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Firmware image for '{0}' is not compatible with attached board '{1}'",
                    dexImage.ReadBoard(), protocol.info.Hardware);
                throw new FirmwareUpgradeException(sb.ToString());
            }

            uint offset = 0;
            if (!dexImage.ImageFindRsa1024(image, 0, out offset))
            {
                throw new FirmwareUpgradeException("Firmware image is missing signature");
            }


            var header = dexImage.ReadImageHeaderRsa1024(image, offset);

            byte[] imageToVerify = null;
            var hasImageToVerify = dexImage.GetImageToVerify(out imageToVerify);
            if (!hasImageToVerify)
            {
                throw new FirmwareUpgradeException("Firmware image is malformed");
            }

            // Load public key
            RSA rsa = RSA.Create();
            RSAParameters rsaParameters = new RSAParameters();

            SHA256Managed sha = new SHA256Managed();

            // The device's reported signing mode picks the modulus; any value other than these two
            // exact strings, including null, aborts before any cryptography runs.
            if (protocol.info.Signing == "developer")
            {
                //Developer fwu only...
                rsaParameters.Modulus = modulusDeveloper;
            }
            else if (protocol.info.Signing == "release")
            {
                //Release fwu only...
                rsaParameters.Modulus = modulusRelease;
            }
            else
            {
                throw new FirmwareUpgradeException(
                    "Device does not support any known image signing");
            }
            rsaParameters.Exponent = publicExponent;
            bool verified;
            // Key import and verification share one try block, so a failing import and a signature
            // mismatch both end in the same "expects a ... signature" error.
            try
            {
                rsa.ImportParameters(rsaParameters);

                //Generate hash
                byte[] hash = sha.ComputeHash(imageToVerify);

                //Verify signature
                verified = rsa.VerifyHash(hash, header.signature,
                    HashAlgorithmName.SHA256, RSASignaturePadding.Pss);
            }
            catch (CryptographicException)
            {
                // A key that can't be imported verifies nothing: the image is refused as unsigned.
                verified = false;
            }
            if (!verified)
            {
                var message = string.Format(
                    "The device expects a firmware signed with a {0} signature",
                    protocol.info.Signing);
                throw new FirmwareUpgradeException(message);
            }
        }

        /// <summary>
        /// Reads flash geometry from the device, rejects images larger than flash, then writes
        /// ceil(length / sectorSize) sectors. Example: 10,000 bytes with 4,096-byte sectors gives
        /// (10,000 + 4,095) / 4,096 = 3 sectors, the last holding 1,808 bytes. Cancellation is
        /// checked before each sector, and progress is reported before each sector and once more at
        /// the end so the writing phase closes at its full estimate.
        /// </summary>
        bool WriteImage(byte[] image)
        {
            protocol.FwuFlashInfoReq();
            protocol.FwuFlashInfoResp(out var flashSize, out var sectorSize, out var pageSize);

            if (image.Length > flashSize)
            {
                throw new FirmwareUpgradeException("Image is larger than flash memory.");
            }

            var sectorCount = (uint)((image.Length + sectorSize - 1) / sectorSize);

            for (uint sector = 0, offset = 0; sector < sectorCount; sector++)
            {
                ctsUpgrade?.Token.ThrowIfCancellationRequested();
                ReportProgressWriting(sector, sectorCount);
                WriteSector(image, offset, sectorSize, pageSize, sector);
                offset += sectorSize;
            }

            ReportProgressWriting(sectorCount, sectorCount);
            return true;
        }

        /// <summary>
        /// Makes one sector on the device match the image. The sector is built padded with 0xFF and
        /// its CRC-32 and SHA-256 are compared with what the device reports; a match skips the
        /// sector entirely, so a rerun after an interruption only rewrites differing sectors.
        /// Otherwise the sector is erased unless already ERASED, written page by page, and read
        /// back through the same sector info for a final comparison.
        /// </summary>
        void WriteSector(byte[] data, uint iOffset, uint iSectorSize, uint iPageSize, uint iSector)
        {
            if (iOffset >= data.Length)
            {
                throw new FirmwareUpgradeException("Offset exceeded image length.");
            }

            byte[] outData = new byte[(int)iSectorSize];
            // Write image sector content, pad with 0xFF.
            for (long outIndex = 0; outIndex < iSectorSize; ++outIndex)
            {
                outData[outIndex] = 0xFF;
            }

            // Check maximum number of bytes available
            var dataLeft = data.Length - iOffset;
            var iBytes = Math.Min((int)dataLeft, iSectorSize);

            Array.Copy(data, iOffset, outData, 0, iBytes);

            // Hashes cover the whole padded sector, not just the image bytes, so they match the
            // device only when the unwritten tail reads back as 0xFF.
            uint computedCrc = Crc32.Compute(outData, 0, iSectorSize, 0xffffffff);
            SHA256 shaM = SHA256Managed.Create();
            byte[] computedSha = shaM.ComputeHash(outData);

            byte[] devSha = null;
            protocol.FwuSectorInfoReq(iSector);
            protocol.FwuSectorInfoResp(out byte devStatus, out uint devCrc, out devSha, out byte procStatus);

            if (procStatus == (byte)EFwuSectorInfoStatus.ERROR)
            {
                throw new FirmwareUpgradeException("EFwuSectorInfoStatus error.");
            }

            bool equal =
                (computedCrc == devCrc) &&
                computedSha.SequenceEqual(devSha);

            if (equal)
            {
                //already written..
                return;
            }

            // Check if sector needs erasing
            if (devStatus != (byte)EFwuSectorInfoState.ERASED)
            {
                protocol.FwuEraseSectorReq(iSector);
                protocol.FwuEraseSectorResp(out procStatus);

                if (procStatus == (byte)EFwuEraseSectorStatus.ERROR)
                {
                    throw new FirmwareUpgradeException("EFwuEraseSectorStatus error.");
                }
            }

            // Number of pages to write, round up
            var iPages = ((iBytes + iPageSize) - 1) / iPageSize;

            byte[] outDataPage = new byte[iPageSize];
            for (uint iPage = 0; iPage < iPages; iPage++)
            {
                // Write one page.
                Array.Copy(outData, iPage * iPageSize, outDataPage, 0, iPageSize);

                protocol.FwuWritePageReq(iSector, (ushort)iPage, outDataPage);
                protocol.FwuWritePageResp(out procStatus);

                if (procStatus == (byte)EFwuWritePageStatus.ERROR)
                {
                    throw new FirmwareUpgradeException("Status EFwuWritePageStatus.ERROR.");
                }
            }
            // Verify by computing the checksum and sha of the written data on the device
            protocol.FwuSectorInfoReq(iSector);
            protocol.FwuSectorInfoResp(out devStatus, out uint crc, out devSha, out procStatus);

            if (procStatus == (byte)EFwuSectorInfoStatus.ERROR)
            {
                throw new FirmwareUpgradeException("EFwuSectorInfoStatus error.");
            }

            // A mismatch after writing means the device holds different data than intended, so the
            // whole upgrade stops with the sector number in the message.
            equal =
               (computedCrc == crc) &&
               computedSha.SequenceEqual(devSha);

            if (!equal)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Sector {0} has write errors", iSector);
                throw new FirmwareUpgradeException(sb.ToString());
            }
        }

        /// <summary>
        /// Tells the device to apply the written image; any reply other than OK aborts while the
        /// connection is still open.
        /// </summary>
        void Apply()
        {
            protocol.FwuUpgradeReq();
            protocol.FwuUpgradeResp(out var resp);

            if (resp != (byte)EFwuUpgradeStatus.OK)
            {
                throw new FirmwareUpgradeException("Firmware image is not accepted by device.");
            }
        }

        /// <summary>
        /// Waits a number of seconds equal to the upgrading estimate without contacting the device,
        /// since Upgrade has closed the connection for this phase; cancellation is checked each
        /// second.
        /// </summary>
        bool WaitUpgrade()
        {
            OngoingMessage("Upgrading");
            ReportProgressUpgrading(0, estimatedTimeUpgrading);
            for (int counter = 0; counter < estimatedTimeUpgrading; counter++)
            {
                ctsUpgrade?.Token.ThrowIfCancellationRequested();
                ReportProgressUpgrading(counter, estimatedTimeUpgrading);
                Thread.Sleep(1000);
            }
            return true;
        }

        /// <summary>
        /// Runs only after Upgrade reopens the connection. Cancellation is checked before each
        /// request, which is the only way out of an endless TRANSFER or UPGRADING sequence other
        /// than a state change. ERROR and unrecognised state values throw.
        /// </summary>
        void VerifySuccess()
        {
            OngoingMessage("Waiting for upgrade to finish");
            ReportProgressVerifying(0, estimatedTimeVerifying);

            int counter = 0;
            while (true)
            {
                ctsUpgrade?.Token.ThrowIfCancellationRequested();

                protocol.FwuStatusReq();
                protocol.FwuStatusResp(out var state, out var percent);

                // TRANSFER and UPGRADING keep polling once per second with no upper limit.
                // NA, SUCCESS and WAIT all end the wait as success.
                switch (state)
                {
                    case (byte)EFwuStatusState.ERROR:
                        {
                            throw new FirmwareUpgradeException("Status EFwuStatusState.ERROR.");
                        }
                    case (byte)EFwuStatusState.TRANSFER:
                    case (byte)EFwuStatusState.UPGRADING:
                        {
                            Thread.Sleep(1000);
                            ReportProgressVerifying(counter, estimatedTimeVerifying);
                            counter++;
                        }
                        break;
                    case (byte)EFwuStatusState.NA:
                    case (byte)EFwuStatusState.SUCCESS:
                    case (byte)EFwuStatusState.WAIT:
                        {
                            return;
                        }
                    default:
                        {
                            throw new FirmwareUpgradeException("Status EFwuStatusState unknown.");
                        }
                }
            }
        }

        #endregion


        /// <summary>
        /// Connection shared by every step; Upgrade closes and reopens it in the middle of the
        /// sequence.
        /// </summary>
        Protocol protocol;
        /// <summary>
        /// Cancellation source for the current Upgrade call, checked between sectors and once per
        /// second while waiting; when null, no cancellation checks take place.
        /// </summary>
        CancellationTokenSource ctsUpgrade;

        /// <summary>
        /// The order matters. Estimates come first because the reporters read them, and Apply must
        /// follow a complete write. silentDetach is set before Close and cleared after Open so the
        /// planned disconnect is flagged on the Protocol, and VerifySuccess needs the reopened
        /// connection.
        /// </summary>
        public void Upgrade(byte[] image, CancellationTokenSource cts)
        {
            ctsUpgrade = cts;
            try
            {
                #region Estimates

                // Example: a 300,000-byte image gives 20 s writing, 15 s upgrading, plus 20 s
                // verifying, 55 s in all.
                estimatedTimeWriting = image.Length / kWritingSpeedBytesPerSecond;
                estimatedTimeUpgrading = image.Length / kUpgradingSpeedBytesPerSecond;
                estimatedTimeVerifying = 20;
                estimatedTimeTotal = estimatedTimeWriting + estimatedTimeUpgrading + estimatedTimeVerifying;
                #endregion

                VerifyImageFile(image);

                VerifyDeviceReady();

                // Log slot 0 records the upgrade start time; the result of LogNew does not stop
                // the upgrade.
                string str = string.Format("FWU: {0}", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
                LogNew(0, str);

                OngoingMessage("Writing upgrade image");
                WriteImage(image);

                Apply();

                protocol.silentDetach = true;
                protocol.Close();

                WaitUpgrade();

                // Re-attach
                protocol.Open(30000);
                protocol.silentDetach = false;

                // Verify success
                VerifySuccess();

                OngoingMessage("Completed");
                ProgressMessage(100);
                SuccessMessage("Image was correctly upgraded");
            }
            catch (FirmwareUpgradeException ex)
            {
                // Failures after the device was detached leave the connection closed, so it is
                // reopened before the error is rethrown as a new FirmwareUpgradeException carrying
                // the same message.
                if (!protocol.IsOpen())
                {
                    protocol.Open(30000);
                }

                throw new FirmwareUpgradeException(ex.Message);
            }
            catch (OperationCanceledException)
            {
                // Cancellation reopens the connection the same way and also clears silentDetach,
                // then reports the cancellation as a FirmwareUpgradeException.
                if (!protocol.IsOpen())
                {
                    protocol.Open(30000);
                }
                protocol.silentDetach = false;

                throw new FirmwareUpgradeException("Upgrade was cancelled");
            }
        }

        #region IDisposable

        private bool disposed = false;

        /// <summary>
        /// Only records that disposal happened; nothing else is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
