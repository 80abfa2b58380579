/*
 * Runs firmware upgrades on a dedicated background thread fed by a blocking queue. Upgrade
 * verifies the image and enqueues it, and UpgradeLoop takes each message and runs the base class's
 * UpgradeProcess. The overridden callbacks turn progress, status and time reports into this
 * object's events. The driver overrides open, close and detach-handle the USB driver, ProtocolSys
 * and the device object. Query methods such as UpgradeAvailable, GetMinimalFirmwareVersion and
 * GetSigningType run on the caller's thread against the same ProtocolSys. Dispose cancels the
 * queue wait and gives the thread up to one second to end.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using System.Diagnostics;
using Quabetix.Dex.Utilities;
using Quabetix.Dex.Ag5Protocol;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.Driver.UsbDriver;
using Quabetix.Dex.UsbGenericHid;
using Quabetix.Dex.DeviceInterface;


namespace Quabetix.Dex.Ag5.Plugin
{
    public class UpgradeAg5 : FirmwareUpgrade, IUpgrade, IDisposable
    {
        private enum ECommMessage
        {
            UPGRADE = 0x00
        };

        private class UpgradeThreadMessage
        {
            public Int32 id;
            public byte[] data;
        }


        /// <summary>
        /// The worker thread starts here as a background thread, so it does not keep the process
        /// alive. It runs until Dispose cancels the token or an unexpected exception ends the loop.
        /// </summary>
        public UpgradeAg5(UsbDriver usbDriver, ProtocolSys protocolSys, DeviceAg5 deviceAg5) : base(protocolSys)
        {
            m_usbDriver = usbDriver;
            m_protocolSys = protocolSys;
            m_deviceAg5 = deviceAg5;

            messageQueue = new BlockingCollection<UpgradeThreadMessage>();

            cts = new CancellationTokenSource();
            thread = new Thread(() => UpgradeLoop(cts.Token));
            thread.IsBackground = true;
            thread.Start();
        }

        public event UpgradeStatusHandler UpgradeStatus;
        public event UpgradeProgressHandler UpgradeProgress;
        public event UpgradeTimeEstimationHandler UpgradeTimeEstimation;

        BlockingCollection<UpgradeThreadMessage> messageQueue;
        ProtocolSys m_protocolSys;
        UsbDriver m_usbDriver;
        DeviceAg5 m_deviceAg5;


        /// <summary>
        /// Declared with new, so it hides the base method instead of overriding it. Calls made
        /// through a FirmwareUpgrade reference skip the open-driver check.
        /// </summary>
        public new bool VerifyImage(byte[] image)
        {
            if (m_usbDriver.IsOpen() == false)
            {
                return false;
            }

            return base.VerifyImage(image);
        }

        /// <summary>
        /// Returns true once the image is queued, not when the upgrade finishes; the outcome
        /// arrives later through the events, raised on the worker thread. Images queued back to
        /// back are upgraded one after another.
        /// </summary>
        public bool Upgrade(byte[] image)
        {
            if (VerifyImage(image) == false)
            {
                return false;
            }

            UpgradeThreadMessage threadMessage = new UpgradeThreadMessage();
            threadMessage.id = (Int32)ECommMessage.UPGRADE;
            threadMessage.data = image;
            messageQueue.Add(threadMessage);
            return true;
        }


        private bool LogNew(byte logId, string sMessage)
        {
            const byte messageType = (byte)ProtocolSys.ELogMessageType.INFO;

            // The message is sent with a terminating NUL appended.
            var aMessage = Encoding.UTF8.GetBytes(sMessage + "\0");

            if (m_protocolSys.LogMessageReq(logId, messageType, aMessage) == false)
            {
                return false;
            }

            byte logResult;
            UInt16 unused;
            if (m_protocolSys.LogMessageResp(out logResult, out unused) == false)
            {
                return false;
            }
            // Only an error result counts as failure.
            if (logResult == (byte)ProtocolSys.ELogMessageStatus.ERROR)
            {
                return false;
            }
            return true;
        }

        public override void ErrorMessage(string s)
        {
            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(
                                    EUpgradeStatus.FAILED, s, true));
        }

        public override void OngoingMessage(string s)
        {
            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(
                                    EUpgradeStatus.ONGOING, s, false));
        }

        public override void ProgressMessage(double percentage)
        {
            UpgradeProgress?.Invoke(this, percentage);
        }

        public override void TimeEstimationMessage(TimeSpan timePassed, TimeSpan timeRemaining)
        {
            UpgradeTimeEstimation?.Invoke(this, timePassed, timeRemaining);
        }


        public override void AddDetachedHandler()
        {
            m_usbDriver.UsbDetached += m_deviceAg5.UsbDetachedHandler;
        }

        public override void RemoveDetachedHandler()
        {
            m_usbDriver.UsbDetached -= m_deviceAg5.UsbDetachedHandler;
        }

        public override void Disconnected()
        {
            // Calls the device's detach handler directly, with this object as sender and null
            // event args, as if the USB driver had reported a detach.
            m_deviceAg5.UsbDetachedHandler(this, null);
        }

        public override void OpenDriver()
        {
            // If opening fails, this reports through ErrorMessage and returns without opening
            // m_protocolSys, so the caller gets no exception.
            if (m_usbDriver.TryOpen(20000) == false)
            {
                ErrorMessage("Upgrade usb driver open");

                return;
            }

            m_protocolSys.Open(m_usbDriver, 0x00);
        }


        public override void CloseDriver()
        {
            // The protocol is closed before the driver it runs on.
            m_protocolSys.Close();
            m_usbDriver.Close();
        }


        public void UpgradeLoop(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    UpgradeThreadMessage threadMessage;

                    try
                    {
                        // Blocks until a message arrives; cancelling the token wakes it and ends
                        // the loop.
                        threadMessage = messageQueue.Take(token);

                    }
                    catch (OperationCanceledException)
                    {
                        // thread shutting down
                        break;
                    }

                    if (threadMessage.id == (Int32)ECommMessage.UPGRADE)
                    {
                        try
                        {
                            // A false result raises nothing here. Only true produces the 100%
                            // progress event followed by SUCCESS, in that order.
                            if (UpgradeProcess(threadMessage.data) == true)
                            {
                                UpgradeProgress?.Invoke(this, 100d);
                                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(
                                            EUpgradeStatus.SUCCESS,
                                            "Image was correctly upgraded",
                                            true));
                            }
                        }
                        catch (Exception)
                        {
                            // Failures of every kind are reported as a FAILED status and the loop
                            // keeps serving.
                            UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(
                                        EUpgradeStatus.FAILED,
                                        "Upgrade failed",
                                        true));
                        }
                    }

                }
                // something unexpected happened
                catch (Exception e)
                {
                    // An exception that escapes the inner handlers, such as one thrown by an event
                    // subscriber while failure is reported, ends the loop. Images queued after
                    // that are not processed.
                    Debug.Print("Fatal exception '{0}' in upgradeLoop", e.Message);
                    break;
                }
            }
        }



        public bool UpgradeAvailable()
        {
            // Only a failed request raises a FAILED event; a failed response just returns false.
            if (m_protocolSys.FwuStatusReq() == false)
            {
                UpgradeStatus?.Invoke(this, new DeviceInterfaceUpgradeStatusArgs(
                                    EUpgradeStatus.FAILED,
                                    "FWU status request",
                                    true));
                return false;
            }

            byte state, percentage;
            if (m_protocolSys.FwuStatusResp(out state, out percentage) == false)
            {
                return false;
            }

            // Any state but UPGRADING counts as available, whatever the second byte
            // (the percentage) says.
            if (state == (byte)ProtocolSys.EFwuStatusState.UPGRADING)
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
            return CancelUpgrade();
        }

        public bool CancelAvailable()
        {
            return true;
        }

        public Version GetMinimalFirmwareVersion()
        {
            try
            {
                // USB driver exceptions give null like a failed call; other exception types
                // propagate.
                if (m_protocolSys.GenericBootloaderVersionReq() == false)
                {
                    return null;
                }

                UInt16[] version;
                if (m_protocolSys.GenericBootloaderVersionResp(out version) == false)
                {
                    return null;
                }

                // The first two words become major and minor, with the build number fixed at 0.
                return new Version(version[0], version[1], 0);
            }
            catch (UsbDriverException) { } // we need some flexibility in this code; check for a failure
            return null;
        }


        public string GetSigningType()
        {
            string result = String.Empty;
            // Stays empty when the revision is below 5, when either protocol call fails, on a USB
            // driver exception, or when the device reports an unrecognised signing value.
            try
            {
                //  Fetch the supported protocol revision
                int protocolRevision = m_deviceAg5.GetProtocolRevision();

                //  Protocol revision 5 and higher has information about the signing type
                if (protocolRevision >= 5)
                {
                    //  Request FWU signing
                    if (m_protocolSys.FwuSigningReq() == false)
                    {
                        return result;
                    }

                    //  Wait for response
                    byte signing;
                    if (m_protocolSys.FwuSigningResp(out signing) == false)
                    {
                        return result;
                    }

                    //  Interpret the signing format
                    if (signing == (byte)ProtocolSys.EFwuSigningType.RELEASE)
                    {
                        result = "release";
                    }
                    else if (signing == (byte)ProtocolSys.EFwuSigningType.DEVELOPER)
                    {
                        result = "developer";
                    }
                }
            }
            catch (UsbDriverException) { } // we need some flexibility in this code; check for a failure
            return result;
        }
        /*  dispose  */
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // The token is only checked between queued messages, so an upgrade already
                    // running is not interrupted. Join waits at most 1000 ms, and disposal carries
                    // on even if the thread is still busy.
                    cts.Cancel();
                    thread.Join(1000);
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected Thread thread;

        private CancellationTokenSource cts;
        private bool disposed = false;
    }
}
