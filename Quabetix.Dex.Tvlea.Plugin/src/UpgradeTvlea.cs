/*
 * Runs firmware upgrades on a background thread that the constructor starts. Upgrade only queues
 * the image in a blocking collection and returns at once. The worker takes images one at a time
 * and runs Firmware.Upgrade with a fresh cancellation source, passing Firmware's progress, status
 * and time events on to this class's subscribers. Failures during an upgrade are reported as
 * FAILED through UpgradeStatus instead of being thrown to the caller. Cancel stops the running
 * upgrade, while Dispose stops the worker loop itself.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.TvleaProtocol;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Tvlea.Plugin
{
    public class UpgradeTvlea : IUpgrade, IDisposable
    {
        #region event ops

        public event UpgradeStatusHandler UpgradeStatus;
        public event UpgradeProgressHandler UpgradeProgress;
        public event UpgradeTimeEstimationHandler UpgradeTimeEstimation;

        private void UpgradeStatusChanged(object sender, DeviceInterfaceUpgradeStatusArgs args)
        {
            UpgradeStatus?.Invoke(sender, args);
        }

        private void UpgradeProgressChanged(object sender, double percentage)
        {
            UpgradeProgress?.Invoke(sender, percentage);
        }

        private void UpgradeTimeEstimationChanged(object sender, TimeSpan timePassed, TimeSpan timeRemaining)
        {
            UpgradeTimeEstimation?.Invoke(sender, timePassed, timeRemaining);
        }
        #endregion

        #region interface IUpgrade

        /// <summary>
        /// DexImage performs the check; the image is not sent to the device.
        /// </summary>
        public bool VerifyImage(byte[] image)
        {
            DexImage providedImage = new DexImage(image);

            if (providedImage.VerifyImage() == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true whether or not the upgrade will succeed; the outcome is known only through
        /// the events. Images queued while an upgrade runs wait their turn in order.
        /// </summary>
        public bool Upgrade(byte[] image)
        {
            UpgradeThreadMessage msg = new UpgradeThreadMessage();
            msg.image = image;
            messageQueue.Add(msg);
            return true;
        }

        /// <summary>
        /// Returns false both when the device reports UPGRADING and when the status exchange fails;
        /// a failed exchange also raises a FAILED status event.
        /// </summary>
        public bool UpgradeAvailable()
        {
            // status only required for debug, errors will throw exception
            byte status;
            try
            {
                protocol.FwuStatusReq();
                byte percentage;
                protocol.FwuStatusResp(out status, out percentage);
            }
            catch (ProtocolException)
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, "FWU status request", true));
                return false;
            }

            if (status == (byte)ProtocolSysDef.EFwuStatusState.UPGRADING)
            {
                return false;
            }
            return true;
        }

        public bool PowerSufficient()
        {
            return true;
        }

        public bool Cancel()
        {
            // When no upgrade is running, ctsUpgrade is null and this does nothing. It returns
            // true either way and does not stop the worker thread.
            ctsUpgrade?.Cancel();
            return true;
        }

        public bool CancelAvailable()
        {
            return true;
        }

        public Version GetMinimalFirmwareVersion()
        {
            // Built from the bootloader's major and minor numbers, with build 0.
            return new Version (protocol.info.Bootloader.Major, protocol.info.Bootloader.Minor, 0);
        }

        public string GetSigningType()
        {
            return protocol.info.Signing;
        }

        #endregion

        #region UpgradeThread with Message Queue

        private class UpgradeThreadMessage
        {
            public byte[] image;

            public UpgradeThreadMessage()
            {
            }
        }

        #endregion

        private readonly Protocol protocol;
        private BlockingCollection<UpgradeThreadMessage> messageQueue;
        protected Thread thread;
        /// <summary>
        /// Ends the worker loop. It is separate from ctsUpgrade, which is non-null only while
        /// Firmware.Upgrade runs.
        /// </summary>
        private CancellationTokenSource cts;
        private CancellationTokenSource ctsUpgrade;

        public UpgradeTvlea(Protocol protocol)
        {
            this.protocol = protocol;
            messageQueue = new BlockingCollection<UpgradeThreadMessage>();
            cts = new CancellationTokenSource();
            thread = new Thread(() => {
                UpgradeLoop(cts.Token); });
            thread.IsBackground = true;
            thread.Start();
        }

        public void UpgradeLoop(CancellationToken token)
        {
            Firmware firmware = new Firmware(protocol);
            firmware.UpgradeProgress += UpgradeProgressChanged;
            firmware.UpgradeStatus += UpgradeStatusChanged;
            firmware.UpgradeTimeEstimation += UpgradeTimeEstimationChanged;

            // The token is checked only between upgrades, so an upgrade already inside
            // Firmware.Upgrade runs until that call returns.
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // wait for any incoming upgrade()
                    UpgradeThreadMessage msg;
                    try
                    {
                        // When cts is cancelled, Take throws OperationCanceledException, which
                        // ends the loop below.
                        msg = messageQueue.Take(token); // blocks the thread
                    }
                    catch (OperationCanceledException)
                    {
                        // this is a valid state if the thread is forced to return
                        break;
                    }

                    // create a new cancellation token to cancel Upgrade() independently from quitting the thread
                    try
                    {
                        ctsUpgrade = new CancellationTokenSource();
                        firmware.Upgrade(msg.image, ctsUpgrade);
                        ctsUpgrade.Dispose();
                        ctsUpgrade = null;
                    }
                    catch (Exception ex)
                    {
                        // Errors of every kind are reported through UpgradeStatus and the loop
                        // goes on.
                        ctsUpgrade.Dispose();
                        ctsUpgrade = null;
                        // The exception's message becomes the status text, and the worker goes
                        // back to waiting for the next image.
                        UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus.FAILED, ex.Message, true));
                    }
                }
                catch (Exception) // ThreadAbortException:
                {
                    // quit the thread
                    break;
                }
            }
            // Handlers are detached once the loop ends, so the Firmware instance no longer calls
            // back into this object.
            firmware.UpgradeProgress -= UpgradeProgressChanged;
            firmware.UpgradeStatus -= UpgradeStatusChanged;
            firmware.UpgradeTimeEstimation -= UpgradeTimeEstimationChanged;
        }

        #region IDisposable Support
        private bool disposed = false; // To detect redundant calls
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // when forced to quit, cancel a remaining upgrade as well
                    cts.Cancel();
                    // Waits at most 1000 ms. The worker is a background thread, so it does not
                    // keep the process alive if it is still running.
                    thread.Join(1000);
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
