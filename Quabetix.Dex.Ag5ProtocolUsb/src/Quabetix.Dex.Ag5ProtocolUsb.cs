/*
 * Links a protocol object to one endpoint of a USB driver. ProtocolSys hands itself to a
 * UsbAccessor as the IProtocolBase, and the accessor holds the driver, endpoint and open flag.
 * Incoming data arrives through the driver's HudsonDataReceived event and is passed to the
 * protocol's AddFromDevice. Outgoing bytes go straight to the driver's WriteBytes. Open has to run
 * before writing or resetting, because it is what stores the driver. Reset uses the protocol's
 * request and response functions, then waits for the device to drop off and come back before the
 * driver is reopened.
 */
using System;
using Quabetix.Dex.Driver.UsbDriver;
using Quabetix.Dex.Ag5Protocol;
using System.Threading;

namespace Quabetix.Dex.Ag5ProtocolUsb
{
    public class ProtocolSys : ProtocolSysDef
    {
        UsbAccessor _usbAccessor;

        public ProtocolSys()
        {
            // Passing this means bytes read by the accessor end up in this instance's
            // AddFromDevice.
            _usbAccessor = new UsbAccessor(this);
        }

        public bool IsOpen()
        {
            return _usbAccessor.IsOpen();
        }

        public void Open(UsbDriver usbDriver, byte hudsonEndpoint)
        {
            _usbAccessor.Open(usbDriver, hudsonEndpoint);
        }

        public void Close()
        {
            _usbAccessor.Close();
        }

        public override void WriteToDevice(byte[] bytes)
        {
            _usbAccessor.WriteToDevice(bytes);
        }

        public void Reset(int rebootTimeout = 6000)
        {
            // The inherited GenericResetReq and GenericResetResp are passed as they are, and the
            // accessor throws if either is null. This default of 6000 ms replaces the accessor's
            // own 4000 ms default.
            _usbAccessor.Reset(GenericResetReq, GenericResetResp, rebootTimeout);
        }
    }

    public class UsbAccessor
    {
        UsbDriver _usbDriver;
        byte _hudsonEndpoint;
        IProtocolBase _protocol;
        bool _open;

        private void DeviceAttached(object sender, EventArgs args)
        {
            Console.WriteLine("USB attached");
        }

        private void DeviceDetached(object sender, EventArgs args)
        {
            Console.WriteLine("Connection Lost (Usb Detached)");
        }

        private void HudsonDataReceived(object sender, HudsonDataReceivedEventArgs args)
        {
            // Events for other endpoints are ignored. Only the byte count reported at this moment
            // is read, so bytes that arrive later wait for the next event.
            if (args.HudsonEndpoint == _hudsonEndpoint)
            {
                int count = _usbDriver.BytesToRead(args.HudsonEndpoint);
                byte[] bytes = _usbDriver.ReadBytes(args.HudsonEndpoint, count);
                _protocol.AddFromDevice(bytes);
            }
        }

        public UsbAccessor(IProtocolBase protocol)
        {
            _protocol = protocol;
        }

        public bool IsOpen()
        {
            return _open;
        }

        public void Open(UsbDriver usbDriver, byte hudsonEndpoint)
        {
            // A second Open without a Close throws, which keeps handlers from being subscribed
            // twice.
            if (_open)
            {
                throw new Exception("Trying to open an already open UsbAccessor");
            }
            _open = true;
            // Clearing the buffer drops any bytes left from an earlier session so they are not
            // parsed with new data.
            _protocol.ClearBuffer();
            _usbDriver = usbDriver;
            _hudsonEndpoint = hudsonEndpoint;
            _usbDriver.HudsonDataReceived += HudsonDataReceived;
            _usbDriver.UsbDetached += DeviceDetached;
            _usbDriver.UsbAttached += DeviceAttached;
        }

        public void Close()
        {
            // Close does nothing when the accessor is not open. _usbDriver is kept, so
            // WriteToDevice still reaches the last driver after Close.
            if (_open)
            {
                _open = false;
                _usbDriver.HudsonDataReceived -= HudsonDataReceived;
                _usbDriver.UsbDetached -= DeviceDetached;
                _usbDriver.UsbAttached -= DeviceAttached;
                _protocol.ClearBuffer();
            }
        }

        public void WriteToDevice(byte[] bytes)
        {
            // If Open was never called, _usbDriver is null at this point.
            _usbDriver.WriteBytes(_hudsonEndpoint, bytes);
        }

        public void Reset(Func<bool> resetReq, Func<bool> resetResp, int rebootTimeout = 4000)
        {
            if (resetReq == null || resetResp == null)
            {
                throw new Exception("Reset functions not defined for current instance of protocol base:" + this.GetType()?.ToString());
            }

            if (!_usbDriver.Connected)
            {
                throw new Exception("Driver not connected");
            }

            // The waiters are subscribed before the reset request is sent, so a detach during the
            // request is not missed. Because they are ManualResetEvents, they stay signalled once
            // set.
            ManualResetEvent detachWaiter = new ManualResetEvent(false);
            _usbDriver.UsbDetached += (object o, EventArgs args) =>
            {
                detachWaiter.Set();
            };

            ManualResetEvent attachWaiter = new ManualResetEvent(false);
            _usbDriver.UsbAttached += (object o, EventArgs args) =>
            {
                attachWaiter.Set();
            };

            var hudsonConnectDlg = _usbDriver.ShouldHudsonConnect;
            // Keeps the driver from reconnecting its Hudson side while the device reboots; the
            // saved delegate is put back once the device has reattached. If any step below
            // throws, it is put back before the exception leaves.
            _usbDriver.ShouldHudsonConnect = () => false;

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

                // Clear the buffer so any old Hudson packages are removed.
                _protocol.ClearBuffer();

                // The device must detach within 1500 ms and then reattach within rebootTimeout.
                // For example, ProtocolSys.Reset() with no argument allows 6000 ms.
                bool success = detachWaiter.WaitOne(1500);
                if (!success)
                {
                    throw new Exception("Device didn't detach within 1500 ms");
                }

                success = attachWaiter.WaitOne(rebootTimeout);
                if (!success)
                {
                    throw new Exception("Device didn't reattach within 2000ms after detaching");
                }
            }
            catch
            {
                _usbDriver.ShouldHudsonConnect = hudsonConnectDlg;
                throw;
            }

            // The original delegate is put back before the driver is closed and reopened, so that
            // reopening runs with normal Hudson connection behaviour.
            _usbDriver.ShouldHudsonConnect = hudsonConnectDlg;
            _usbDriver.Close();
            _usbDriver.Open();

        }
    }

}
