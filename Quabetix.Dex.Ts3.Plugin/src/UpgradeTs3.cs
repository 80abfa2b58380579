/*
 * Runs a TS3 firmware upgrade on its own background thread, driving the device through the
 * protocol object taken from the driver. Upgrade checks the image against the device's hardware
 * codename on the caller's thread, then queues it. UpgradeLoop takes it from the queue and runs
 * three stages in a fixed order: write the image into device pages, switch the device to upgrade
 * mode and reboot it with a driver reopen, then poll status until the device reports done. Every
 * stage reports through the status, progress and time-estimation events, with progress derived
 * from fixed per-stage time estimates. Dispose cancels the token that ends the loop.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Ts3DeviceInterface;
using Quabetix.Dex.DeviceInterface;
using ts3 = Ts3DeviceInterface;
using Quabetix.Dex.Driver.UsbDriver;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Ts3.Plugin
{
    /// <summary>
    /// Implements IUpgrade for a TS3 device; the events below are raised from the background
    /// upgrade thread, except the one raised by UpgradeAvailable.
    /// </summary>
    public class UpgradeTs3 : IUpgrade, IDisposable
    {
        ProtocolSys m_protocolSys;
        ts3.ILincolnDriver m_driver;
        DeviceTs3 m_deviceTs3;
        /// <summary>
        /// Per-stage time estimates in execution order; both time helpers walk this list in order,
        /// so its order defines the progress timeline.
        /// </summary>
        private List<ProgressItem> m_progressList;
        /// <summary>
        /// Cancelled only by Dispose; the token ends UpgradeLoop and unblocks its wait on the
        /// queue.
        /// </summary>
        CancellationTokenSource cts;
        private bool disposed = false;

        /// <summary>
        /// Status byte the device returns when it accepts the upgrade-mode request; any other value
        /// fails the rebooting stage.
        /// </summary>
        private const byte UPGRADE_REQUEST_ACCEPTED = 0;

        public event UpgradeStatusHandler UpgradeStatus;
        public event UpgradeProgressHandler UpgradeProgress;
        public event UpgradeTimeEstimationHandler UpgradeTimeEstimation;

        /// <summary>
        /// Request handed from Upgrade to the loop thread: id holds an ECommMessage value and data
        /// holds the image bytes.
        /// </summary>
        class UpgradeThreadMessage
        {
            public int id;
            public byte[] data;
        }

        /// <summary>
        /// Sums all stage estimates; with the constructor's list this is 25 + 10 + 36 = 71 seconds,
        /// the denominator for every overall percentage.
        /// </summary>
        private TimeSpan TimeEstimatedTotal()
        {
            TimeSpan timeEstimated = new TimeSpan(0);

            foreach (ProgressItem progressItem in m_progressList)
            {
                timeEstimated += progressItem.timeEstimated;
            }

            return timeEstimated;
        }

        /// <summary>
        /// Adds the full estimate of each stage listed before the given one, plus the given
        /// percentage of that stage's own estimate. Example: REBOOTING at 50 gives 25 + 5 = 30
        /// seconds. If the identifier is absent, the sum reaches the total. Percentages are not
        /// clamped, so a value above 100 runs past the stage's share.
        /// </summary>
        private TimeSpan TimeEstimatedPassed(ProgressItem.EIdentifier eIdentifier, double percentage)
        {
            TimeSpan timeEstimated = new TimeSpan(0);

            foreach (ProgressItem progressItem in m_progressList)
            {
                if (progressItem.eIdentifier == eIdentifier)
                {
                    double seconds = progressItem.timeEstimated.TotalSeconds;
                    timeEstimated += TimeSpan.FromSeconds((seconds * percentage) / 100);
                    break;
                }

                timeEstimated += progressItem.timeEstimated;
            }

            return timeEstimated;
        }

        /// <summary>
        /// Hands upgrade requests from the caller's thread to the single UpgradeLoop thread, so
        /// only one upgrade runs at a time and further requests wait in order.
        /// </summary>
        BlockingCollection<UpgradeThreadMessage> messageQueue;
        private enum ECommMessage
        {
            UPGRADE
        }

        /// <summary>
        /// Builds the stage timeline and starts the worker thread immediately, so the instance is
        /// ready to accept upgrades once constructed. The thread is a background thread and will
        /// not keep the process alive.
        /// </summary>
        public UpgradeTs3(ts3.ILincolnDriver driver, DeviceTs3 deviceTs3)
        {
            m_driver = driver;
            m_protocolSys = m_driver.Protocol;
            m_deviceTs3 = deviceTs3;

            m_progressList = new List<ProgressItem>();
            m_progressList.Add(new ProgressItem(ProgressItem.EIdentifier.WRITING, new TimeSpan(0, 0, 25), "Writing firmware"));
            m_progressList.Add(new ProgressItem(ProgressItem.EIdentifier.REBOOTING, new TimeSpan(0, 0, 10), "Rebooting TS3"));
            m_progressList.Add(new ProgressItem(ProgressItem.EIdentifier.UPGRADING, new TimeSpan(0, 0, 36), "Upgrading TS3"));

            messageQueue = new BlockingCollection<UpgradeThreadMessage>();
            cts = new CancellationTokenSource();
            // The thread stays blocked in Take until a message arrives or cts is cancelled.
            new Thread(() => UpgradeLoop(cts.Token)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Verifies if an image is an upgrade image valid and compatible.
        /// </summary>
        public bool VerifyImage(byte[] image)
        {
            // Without an open driver no codename can be read, so the image is rejected without any
            // device traffic.
            if (!m_driver.IsOpen())
            {
                return false;
            }

            if (!m_protocolSys.GenericHardwareReq())
            {
                return false;
            }

            byte[] data = null; ;
            if (!m_protocolSys.GenericHardwareResp(out data))
            {
                return false;
            }

            // The hardware response is decoded as UTF-8 and trailing or leading NUL padding is
            // trimmed, so the codename string compares cleanly in DexImage.Verify.
            String codename = Encoding.UTF8.GetString(data, 0, data.Length).Trim('\0');
            DexImage dexImage = new DexImage(image);
            if (!dexImage.Verify(codename))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Attempts to upgrade with the given image.
        /// </summary>
        public bool Upgrade(byte[] image)
        {
            // Verification happens here synchronously so a bad image is refused with false; true
            // only means the image was queued, and the outcome arrives later through the events.
            if(!VerifyImage(image))
            {
                return false;
            }

            UpgradeThreadMessage message = new UpgradeThreadMessage();
            message.id = (int)ECommMessage.UPGRADE;
            message.data = image;
            messageQueue.Add(message);

            return true;
        }

        /// <summary>
        /// Does a log of sMessage
        /// </summary>
        /// <param name="logId"></param>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        private bool LogNew(byte logId, string sMessage)
        {
            // A terminating NUL is appended to the UTF-8 bytes before sending.
            Byte[] sMessageBytes = Encoding.UTF8.GetBytes(sMessage + "\0"); 

            // Returns false if the request cannot be sent, the response cannot be read, or the
            // device answers with the ERROR status; the param output is not examined.
            if (!m_protocolSys.LogMessageReq(logId, (byte)ProtocolSys.ELogMessageType.INFO, sMessageBytes))
            {
                return false;
            }

            byte res;
            ushort param;
            if (!m_protocolSys.LogMessageResp(out res, out param))
            {
                return false;
            }

            if(res == (byte)ProtocolSys.ELogMessageStatus.ERROR)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Write the upgrade image into the ta.
        /// </summary>
        private bool SubsectionWriting(byte[] image)
        {
            // Writing is the first stage, so time used starts at zero and the first progress
            // report is 0 of the 71-second total.
            TimeSpan timeTotal = this.TimeEstimatedTotal();

            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.ONGOING, "Verify image", false));
            UpgradeProgress?.Invoke(this, 0.0);
            TimeSpan timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.WRITING, 0.0);
            UpgradeTimeEstimation?.Invoke(this, timeUsed, timeTotal - timeUsed);

            // The image is verified again here on the loop thread, immediately before anything is
            // written to the device.
            if (!VerifyImage(image))
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Image was not a valid and compatible firmwareupgrade image", true));
                return false;
            }

            if (!m_protocolSys.UpgradeStatusReq())
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade upgrade status request", true));
                return false;
            }

            byte status;
            byte progress;
            if (!m_protocolSys.UpgradeStatusResp(out status, out progress))
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade failed to receive response", true));
                return false;
            }

            // An upgrade is refused while the device already reports UPGRADING, so a second image
            // is not written over one still being applied.
            if (status == (byte)ProtocolSys.EUpgradeStatusStatus.UPGRADING)
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Device is already upgrading", true));
                return false;
            }

            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.ONGOING, "Copying upgrade image into device", false));
            // The image goes out in 512-byte sections, 128 sections per page, so each page covers
            // 65536 bytes; page and section address every request.
            uint imageSizeRemain = (uint)image.Length;
            uint pageMax = 128;
            uint imageOffset = 0;
            uint page = 0;
            uint section = 0;
            uint i = 0;
            const uint REQUEST_SIZE = 512;
            byte[] request = new byte[REQUEST_SIZE];
            double percentageProcessed = 0.0;
            double percentageCalculated = 0.0;
            while (imageSizeRemain > 0)
            {
                // Progress is only reported every 20 sections to limit event traffic; i counts
                // sent sections.
                if (i % 20 == 0)
                {
                    // The expression is evaluated in integer arithmetic, so the percentage is
                    // truncated to a whole number. Example: a 1000-byte image with 488 bytes left
                    // gives 100 * 512 / 1000 = 51.
                    percentageProcessed = (((100 * (image.Length - imageSizeRemain)) / image.Length));
                    timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.WRITING, percentageProcessed);
                    // Converts stage progress to overall progress. Example: writing at 50 percent
                    // is 12.5 seconds of 71, about 17.6 percent.
                    percentageCalculated = 100 * (timeUsed.TotalSeconds / timeTotal.TotalSeconds);
                    UpgradeProgress?.Invoke(this, percentageCalculated);
                    TimeSpan timeRemain = timeTotal - timeUsed;
                    UpgradeTimeEstimation?.Invoke(this, timeUsed, timeRemain);
                }
                i++;

                // A page is erased only when its first section is about to be written, so each
                // page is erased exactly once before it is filled.
                if (section == 0)
                {
                    if (!m_protocolSys.UpgradeEraseReq(page))
                    {
                        UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade erase error", true));
                        return false;
                    }
                    // A missing erase response and an ERROR status are both treated as failure.
                    if (!m_protocolSys.UpgradeEraseResp(out status) || status == (byte)ProtocolSys.EUpgradeEraseStatus.ERROR)
                    {
                        UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade erase status error", true));
                        return false;
                    }
                }

                // The buffer is refilled with 0xFF every time so the final partial section is
                // padded rather than carrying leftover bytes. Example: a 1300-byte image is sent
                // as 512, 512 and 276 bytes followed by 236 bytes of 0xFF; every request is a full
                // 512 bytes.
                for (uint j = 0; j < REQUEST_SIZE; j++)
                {
                    request[j] = 0xFF;
                }

                UInt32 noBytesToCopy = imageSizeRemain < REQUEST_SIZE ? imageSizeRemain : REQUEST_SIZE;
                Array.Copy(image, imageOffset, request, 0, noBytesToCopy);
                if (!m_protocolSys.UpgradeWritepageReq(page, section, request))
                {
                    UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade write error", true));
                    return false;
                }

                if (!m_protocolSys.UpgradeWritepageResp(out status))
                {
                    UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade write response error", true));
                    return false;
                }

                if (status == (byte)ProtocolSys.EUpgradeWritepageStatus.ERROR)
                {
                    UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade write status error", true));
                    return false;
                }

                imageSizeRemain -= noBytesToCopy;
                imageOffset += noBytesToCopy;
                section++;
                // After 128 sections the address wraps to section 0 of the next page, which
                // triggers that page's erase on the next pass.
                if (section >= pageMax)
                {
                    section = 0;
                    page++;
                }
            }

            // Writing finished reports 25 of 71 seconds, about 35.2 percent overall.
            timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.WRITING, 100);
            percentageCalculated = 100 * (timeUsed.TotalSeconds / timeTotal.TotalSeconds);
            UpgradeProgress?.Invoke(this, percentageCalculated);
            UpgradeTimeEstimation?.Invoke(this, timeUsed, timeTotal - timeUsed);

            return true;
        }

        /// <summary>
        /// Reset the device placing it in the upgrade mode
        /// </summary>
        private bool SubsectionRebooting()
        {
            // Puts the device into upgrade mode, resets it, waits, and reopens the driver; any
            // failure raises FAILED and returns false.
            TimeSpan timeTotal = TimeEstimatedTotal();

            byte status;
            if (!m_protocolSys.UpgradeRequestReq((byte)ProtocolSys.EUpgradeRequestMode.UPGRADE))
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade upgrade request", true));
                return false;
            }

            if (!m_protocolSys.UpgradeRequestResp(out status))
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade upgrade request", true));
                return false;
            }

            if (status != UPGRADE_REQUEST_ACCEPTED)
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade upgrade request status " , true));
                return false;
            }

            if (!m_protocolSys.GenericVersionReq())
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade version request", true));
                return false;
            }

            UInt16[] versionArray = null;
            if (!m_protocolSys.GenericVersionResp(out versionArray))
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade version response", true));
                return false;
            }

            // Log before upgrade.
            LogNew((byte)ts3.protocolSpec.log.ELogId.apply, "APPLY: " + DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));

            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.ONGOING, "Rebooting device", false));
            TimeSpan timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.REBOOTING, 0);
            double percentageCalculated = 100 * (timeUsed.TotalSeconds / timeTotal.TotalSeconds);
            UpgradeProgress?.Invoke(this, percentageCalculated);
            UpgradeTimeEstimation?.Invoke(this, timeUsed, timeTotal - timeUsed);

            if (!m_protocolSys.UpgradeResetReq())
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade reset request", true));
                return false;
            }

            if (!m_protocolSys.UpgradeResetResp())
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade reset response", true));
                return false;
            }

            // The protocol and driver are closed and the detach handler removed before the device
            // drops off the bus, so the disconnect caused by the reset is not delivered to
            // DetachedHandler.
            m_protocolSys.Close();
            m_driver.Close();
            m_driver.DetachedEvent -= m_deviceTs3.DetachedHandler;

            // Fixed 10-second wait with one progress report per second; i runs from 0 to 9, so
            // integer percentages go 0, 10 up to 90 and the stage's final share is reported by the
            // UPGRADING-zero report below.
            const int TIMEOUT_SECONDS = 10;
            for (int i = 0; i < TIMEOUT_SECONDS; i++)
            {
                Thread.Sleep(1000);
                timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.REBOOTING, (100 * i) / TIMEOUT_SECONDS);
                percentageCalculated = 100 * (timeUsed.TotalSeconds / timeTotal.TotalSeconds);
                UpgradeProgress?.Invoke(this, percentageCalculated);
                UpgradeTimeEstimation?.Invoke(this, timeUsed, timeTotal - timeUsed);
            }

            // If the device cannot be reopened, DetachedHandler is called directly with null args
            // so the device is handled as detached even though the handler was unsubscribed.
            if (!m_driver.TryOpen(20000))
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade usb driver open", true));
                m_deviceTs3.DetachedHandler(this, null);
                return false;
            }
            // The handler is reattached only after a successful reopen, so detach handling resumes
            // for the reopened connection.
            m_driver.DetachedEvent += m_deviceTs3.DetachedHandler;

            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.ONGOING, "Applying upgrade image in the device", false));
            // Upgrading starts after 25 + 10 = 35 seconds of the 71-second timeline, about 49.3
            // percent.
            timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, 0);
            percentageCalculated = 100 * (timeUsed.TotalSeconds / timeTotal.TotalSeconds);
            UpgradeProgress?.Invoke(this, percentageCalculated);
            UpgradeTimeEstimation?.Invoke(this, timeUsed, timeTotal - timeUsed);

            return true;
        }

        /// <summary>
        /// Wait till progress is reporting there's been an reset.
        /// </summary>
        private bool SubsectionUpgrading()
        {
            // Polls the device once per second until it reports DONE. There is no timeout here:
            // the loop keeps going as long as the device answers with UPGRADING or NA.
            TimeSpan timeTotal = this.TimeEstimatedTotal();
            TimeSpan timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, 0.0);

            for (;;)
            {
                if (!m_protocolSys.UpgradeStatusReq())
                {
                    UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade upgrade status request", true));
                    return false;
                }

                byte status;
                byte progress;
                if (m_protocolSys.UpgradeStatusResp(out status, out progress) == false)
                {
                    UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade failed missing status", true));
                    return false;
                }

                if (status == (byte)ProtocolSys.EUpgradeStatusStatus.ERROR)
                {
                    UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade failed when attempting to apply in the device ", true));
                    return false;
                }
                else if (status == (byte)ProtocolSys.EUpgradeStatusStatus.UPGRADING)
                {
                    // The device's progress byte is used as the percentage of the upgrading stage.
                    // Example: progress 50 gives 35 + 18 = 53 seconds, about 74.6 percent overall.
                    timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, progress);
                    double percentageCalculated = 100 * (timeUsed.TotalSeconds / timeTotal.TotalSeconds);
                    UpgradeProgress?.Invoke(this, percentageCalculated);
                    UpgradeTimeEstimation?.Invoke(this, timeUsed, timeTotal - timeUsed);
                }
                else if (status == (byte)ProtocolSys.EUpgradeStatusStatus.DONE)
                {
                    timeUsed = TimeEstimatedPassed(ProgressItem.EIdentifier.UPGRADING, 100);
                    double percentageCalculated = 100 * (timeUsed.TotalSeconds / timeTotal.TotalSeconds);
                    UpgradeProgress?.Invoke(this, percentageCalculated);
                    UpgradeTimeEstimation?.Invoke(this, timeUsed, timeTotal - timeUsed);
                    break;
                }
                else if (status == (byte)ProtocolSys.EUpgradeStatusStatus.NA)
                {
                    // do nothing and repeat
                }
                else
                {
                    // Any status outside ERROR, UPGRADING, DONE and NA ends the upgrade as failed.
                    UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade failed unknown status", true));
                    return false;
                }
                Thread.Sleep(1000);
            }

            return true;
        }

        /// <summary>
        /// Upgrade process runs a couple of subsections, split in three.
        ///     writing
        ///     rebooting
        ///     upgrading
        /// </summary>
        private bool UpgradeBegin(byte[] image)
        {
            if (!SubsectionWriting(image))
            {
                return false;
            }

            if (!SubsectionRebooting())
            {
                return false;
            }

            if (!SubsectionUpgrading())
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Runs on the thread started by the constructor and processes queued requests one at a
        /// time until the token is cancelled.
        /// </summary>
        public void UpgradeLoop(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // Take blocks until a message arrives; when the token is cancelled it throws,
                    // which the outer catch turns into leaving the loop.
                    UpgradeThreadMessage message = messageQueue.Take(token);
                    switch ((ECommMessage)message.id)
                    {
                        case ECommMessage.UPGRADE:
                            {
                                try
                                {
                                    // On success the loop sends a final 100 percent and SUCCESS;
                                    // on a false result the stage has already reported FAILED and
                                    // nothing more is raised.
                                    if (UpgradeBegin(message.data))
                                    {
                                        UpgradeProgress?.Invoke(this, 100);
                                        UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.SUCCESS, "Image was correctly upgraded", true));
                                    }
                                }
                                catch (Exception)
                                {
                                    // Exceptions thrown during an upgrade are reported as FAILED
                                    // and caught here, so the loop survives to take the next
                                    // request.
                                    UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade failed", true));
                                }
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                    // Any exception outside an upgrade, including cancellation, ends the thread.
                    break;
                }
            }
        }
        /// <summary>
        /// Check during TS3 operation if upgrade is available.
        /// </summary>
        public bool UpgradeAvailable()
        {
            // Only a failed status request raises a FAILED event; a failed response or an
            // UPGRADING status simply returns false.
            if (m_protocolSys.UpgradeStatusReq() == false)
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "Upgrade upgrade status request", true));
                return false;
            }

            byte status;
            byte progress;
            if (m_protocolSys.UpgradeStatusResp(out status, out progress) == false)
            {
                return false;
            }

            if (status == (byte)ProtocolSys.EUpgradeStatusStatus.UPGRADING)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check if power is sufficient.
        /// </summary>
        public bool PowerSufficient()
        {
            // No logic needed, always return true
            return (true);
        }

        /// <summary>
        /// Returns false without touching cts, so a queued or running upgrade is not stopped by
        /// this call.
        /// </summary>
        public bool Cancel()
        {
            // No logic needed, always return false
            return (false);
        }

        public bool CancelAvailable()
        {
            // No logic needed, always return false
            return (false);
        }

        /// <summary>
        /// Get minimal firmwareupgrade version required.
        /// </summary>
        public Version GetMinimalFirmwareVersion()
        {
            // Reads the bootloader version from the device and turns it into major.minor.0,
            // indexing the array by the protocol specification's enum.
            try
            {
                if (!m_protocolSys.GenericBootloaderVersionReq())
                {
                    return null;
                }

                UInt16[] version;
                if (!m_protocolSys.GenericBootloaderVersionResp(out version))
                {
                    return null;
                }

                return new Version(version[(int)ts3.protocolSpec.generic.EBootloaderVersionResp.major], version[(int)ts3.protocolSpec.generic.EBootloaderVersionResp.minor], 0);
            }
            catch (UsbDriverException)
            {
                // Only UsbDriverException is mapped to null here; request or response failure also
                // gives null, and other exception types propagate to the caller.
                return null;
            }
        }

        /// <summary>
        /// Get firmwareupgrade type signing
        /// </summary>
        public string GetSigningType()
        {
            return string.Empty;
        }

        /// <summary>
        /// In order to be able to free used resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    // Cancelling ends UpgradeLoop at its next wait on the queue; an upgrade
                    // already running is not interrupted, because the stages do not check the
                    // token.
                    cts.Cancel();
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            // Checking for disposing.
            Dispose(true);
        }

        /// <summary>
        /// One entry of the stage timeline: which stage it is, its estimated duration and a display
        /// name.
        /// </summary>
        class ProgressItem
        {
            public ProgressItem(EIdentifier eIdentifier, TimeSpan timeEstimated, string name)
            {
                this.eIdentifier = eIdentifier;
                this.timeEstimated = timeEstimated;
                this.name = name;
            }

            public TimeSpan timeEstimated;
            public string name;
            public EIdentifier eIdentifier;

            public enum EIdentifier
            {
                WRITING,
                REBOOTING,
                UPGRADING
            }
        }
    }
}
