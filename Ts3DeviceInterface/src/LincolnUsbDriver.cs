/*
 * Adapts a USB driver to ILincolnDriver by binding all reads and writes to the single Hudson
 * endpoint taken from Ts3HudsonEndpointMap. Open and TryOpen open the USB link, then the protocol,
 * and only on success subscribe to detach events so that DetachedEvent is forwarded; Close undoes
 * these steps. HudsonDataReceived forwards data events for that endpoint only. ResetDevice drives
 * a protocol reset, waits for the device to leave and return, and then reopens the link.
 */
using System;
using Quabetix.Dex.Driver.UsbDriver;
using Constants = Quabetix.Dex.Driver.UsbDriver.Constants;
using Quabetix.Dex.Hudson;

namespace Ts3DeviceInterface
{
    public class LincolnUsbDriver : ILincolnDriver, IDisposable
    {
        private byte hudsonEndpoint;
        private UsbDriver usbDriver;
        private ProtocolSys protocol;
        public event DataReceivedHandler DataReceivedEvent;
        public event DetachedHandler DetachedEvent;

        [Obsolete("Please use one of the other constructors")]
        public LincolnUsbDriver(Constants.QuabetixPid quabetixPid, ProtocolSys protocol)
        {
            HudsonChannelConfiguration channelConfig = Ts3HudsonEndpointMap.TS3_COMM_CHANNELID_USB_SYSTEM;
            usbDriver = new UsbDriver(quabetixPid, Constants.EDeviceMode.eBlueTooth, new HudsonChannelConfiguration[] { channelConfig });
            hudsonEndpoint = channelConfig.hudsonEndpoint;
            usbDriver.HudsonDataReceived += HudsonDataReceived;
            this.protocol = protocol;
        }

        /// <summary>
        /// Creates a new LincolnUsbDriver instance
        /// </summary>
        /// <param name="quabetixPid">The quabetix product id</param>
        /// <param name="protocol">The protocol instance to use</param>
        public LincolnUsbDriver(ushort quabetixPid, ProtocolSys protocol)
        {
            HudsonChannelConfiguration channelConfig = Ts3HudsonEndpointMap.TS3_COMM_CHANNELID_USB_SYSTEM;
            usbDriver = new UsbDriver(quabetixPid, Constants.EDeviceMode.eBlueTooth, new HudsonChannelConfiguration[] { channelConfig });
            hudsonEndpoint = channelConfig.hudsonEndpoint;
            usbDriver.HudsonDataReceived += HudsonDataReceived;
            this.protocol = protocol;
        }

        public ProtocolSys Protocol => protocol;
        public void WriteBytes(byte[] bytes) => this.usbDriver.WriteBytes(hudsonEndpoint, bytes);
        public byte[] ReadBytes(int bytes) => this.usbDriver.ReadBytes(hudsonEndpoint, bytes);
        public int BytesToRead() => this.usbDriver.BytesToRead(hudsonEndpoint);
        public bool IsOpen() => this.usbDriver.IsOpen();
        /// <summary>
        /// Any exception from opening the USB link or the protocol yields false, and in that case
        /// the detach handler is not added.
        /// </summary>
        public bool Open()
        {
            try
            {
                this.usbDriver.Open();
                this.protocol.Open(this);
            }
            catch (System.Exception)
            {
                return false;
            }

            usbDriver.UsbDetached += UsbDetachedHandler;
            return true;
        }

        /// <summary>
        /// Unlike Open, this method does not catch exceptions thrown by the USB or protocol open.
        /// </summary>
        public bool TryOpen(uint timeoutMs)
        {
            if (this.usbDriver.TryOpen(timeoutMs))
            {
                this.protocol.Open(this);
                usbDriver.UsbDetached += UsbDetachedHandler;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the detach handler first, then closes the protocol before the USB link it runs
        /// over.
        /// </summary>
        public void Close()
        {
            usbDriver.UsbDetached -= UsbDetachedHandler;
            this.protocol.Close();
            this.usbDriver.Close();
        }

        internal void UsbDetachedHandler(object sender, EventArgs args)
        {
            DetachedEvent?.Invoke(this, null);
        }

        /// <summary>
        /// Execute reset method (resets into bootloader).
        /// </summary>
        public void ResetDevice(int rebootTimeout = 2000)
        {
            if (!this.usbDriver.Connected)
            {
                throw new Exception("Driver not connected");
            }

            // Both waiters are subscribed before the reset request is sent, so a detach or attach
            // that happens quickly is still caught.
            System.Threading.ManualResetEvent detachWaiter = new System.Threading.ManualResetEvent(false);
            usbDriver.UsbDetached += (object o, EventArgs args) =>
            {
                detachWaiter.Set();
            };
            System.Threading.ManualResetEvent attachWaiter = new System.Threading.ManualResetEvent(false);
            usbDriver.UsbAttached += (object o, EventArgs args) =>
            {
                attachWaiter.Set();
            };
            // The original ShouldHudsonConnect delegate is kept here so it can be restored after
            // reattach, or when a step below throws.
            Func<bool> resetReq = protocol.UpgradeResetReq;
            Func<bool> resetResp = protocol.UpgradeResetResp;
            Func<bool> hudsonShouldConnect = usbDriver.ShouldHudsonConnect;
            usbDriver.ShouldHudsonConnect = () => false;
            try
            {
                if (!resetReq())
                {
                    throw new Exception("Couldn't send reset command to protocol sys");
                }

                if (!resetResp())
                {
                    throw new Exception("Didn't get a response to the reset request for protocol sys");
                }

                // Protocol data buffered before the reset is discarded once the reset is
                // acknowledged.
                protocol.ClearBuffer();

                // The detach wait is fixed at 1500 ms, while the attach wait uses rebootTimeout
                // (2000 ms by default) and starts only after the detach is seen.
                const int detachTimeoutMs = 1500;
                bool isDetached = detachWaiter.WaitOne(detachTimeoutMs);
                if (!isDetached)
                {
                    throw new Exception($"Device didn't detach within {detachTimeoutMs} ms");
                }

                bool isAttached = attachWaiter.WaitOne(rebootTimeout);
                if (!isAttached)
                {
                    throw new Exception($"Device didn't reattach within {rebootTimeout}ms after detaching");
                }
            }
            finally
            {
                usbDriver.ShouldHudsonConnect = hudsonShouldConnect;
            }

            // Closing, pausing one second and opening again reconnects the driver to the
            // reattached device.
            usbDriver.Close();
            System.Threading.Thread.Sleep(1000);

            //This must be done after a reset, because the acting PID may have changed
            usbDriver.Open();
        }

        /// <summary>
        /// Events for other endpoints are dropped, and the original sender is passed on with null
        /// arguments.
        /// </summary>
        private void HudsonDataReceived(object sender, HudsonDataReceivedEventArgs args)
        {
            if (args.HudsonEndpoint == hudsonEndpoint)
            {
                DataReceivedEvent?.Invoke(sender, null);
            }
        }

        private bool disposed;

        /// <summary>
        /// Unsubscribes from data events before closing and disposing the USB driver, and later
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    usbDriver.HudsonDataReceived -= HudsonDataReceived;
                    usbDriver.Close();
                    usbDriver.Dispose();
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
