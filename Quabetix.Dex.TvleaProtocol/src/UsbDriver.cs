using System;
using System.Linq;
using Quabetix.Dex.Utilities;
using Quabetix.Dex.UsbGenericHid;

namespace Quabetix.Dex.TvleaProtocol
{
    /// <summary>
    /// This class describes the methods used to interact with a GenericHid usb device.  It sits
    /// on top of the GenericHid device implementation (HidDevice).
    /// </summary>
    public class UsbDriver : IDisposable
    {
        #region events

        public delegate void DelegateDataReceived(byte[] data);

        #endregion

        #region members

        private ushort   usbVid;
        private ushort   usbPid;
        private bool     bOpen;
        private bool     bUsbAttached;
        private HidDevice hidDevice;

        #endregion

        #region properites

        /// <summary>
        /// Tracks attach and detach events, not the open state: Open clears it, and only the
        /// attached event sets it.
        /// </summary>
        public bool Connected { get { return bUsbAttached; } }

        #endregion

        #region eventhandlers

        public event UsbAttachedHandler UsbAttached;
        public event UsbDetachedHandler UsbDetached;
        public event DelegateDataReceived DataReceivedEvent;

        #endregion events

        #region construction

        public UsbDriver(ushort usbVid, ushort usbPid)
        {
            this.usbVid = usbVid;
            this.usbPid = usbPid;
            bOpen = false;
            bUsbAttached = false;
            hidDevice = null;
        }
        #endregion

        #region methods

        /// <summary>
        /// Requires a successful Open; hidDevice is null before that and after Close.
        /// </summary>
        public virtual bool WriteBytes(byte[] data)
        {
            return this.hidDevice.Write(data);
        }

        public virtual byte[] ReadBytes(int bytes)
        {
            return null;
        }

        public virtual int BytesToRead()
        {
            return 0;
        }

        public virtual bool IsOpen()
        {
            return bOpen;
        }

        public virtual void Open()
        {
            if (!bOpen)
            {
                // Assume the USB device isn't attached at this point.  We'll know later on if this is the case.
                bUsbAttached = false;

                // Look for the device of interest
                string vidPattern = string.Format("VID_{0:X4}", usbVid);
                string pidPattern = string.Format("PID_{0:X4}", usbPid);
                // Both patterns use four uppercase hex digits (vid 0x4D8 gives "VID_04D8"), and
                // the instance id is upper-cased first, so the substring match ignores case.
                var usbDevices = Discovery.GetUsbDevices().Where(u => ((u.InstanceId.ToUpperInvariant().Contains(vidPattern)) &&
                                                                       (u.InstanceId.ToUpperInvariant().Contains(pidPattern)))).ToList();

                // Check that we found only one device matching the complete set of arguments
                if (usbDevices.Count == 0)
                {
                    // Close resets the flags and releases any device still held, so a failed Open
                    // leaves the driver closed.
                    Close();
                    throw new UsbDriverException(UsbDriverErrorCode.DeviceNotFound, "Didn't find a usb device matching " + vidPattern + " : " + pidPattern);
                }

                // No device is chosen when several match; the caller must resolve the ambiguity.
                if (usbDevices.Count > 1)
                {
                    Close();
                    throw new UsbDriverException(UsbDriverErrorCode.MultipleDevicesFound, "Found multiple usb devices matching " + vidPattern + " : " + pidPattern);
                }

                // Get the record corresponding to the usb device of interest
                var usbDevice = usbDevices.First();

                // Create the hid device
                hidDevice = new HidDevice(usbDevice);
                hidDevice.DataReceived += DataReceived;
                hidDevice.EventAttached += UsbAttachedHandler;
                hidDevice.EventDetached += UsbDetachedHandler;

                // Open the usb device
                HidDevice.OpenResult openResult = hidDevice.Open();

                // If the usb device was opened, remember this state
                if (openResult == HidDevice.OpenResult.Success)
                {
                    bOpen = true;
                }
                else
                {
                    bOpen = false;
                    // Disposes the device just created and unhooks its handlers, so a retry starts
                    // from scratch.
                    Close();

                    // Throw an exception describing the problem
                    if (openResult == HidDevice.OpenResult.DeviceBusy)
                    {
                        throw new UsbDriverException(UsbDriverErrorCode.DriverBusy, "Failed to open the hid device corresponding to " + usbDevice.InstanceId + " on " + usbDevice.LocationInfo);
                    }
                    else
                    {
                        throw new UsbDriverException(UsbDriverErrorCode.DriverNotOpened, "Failed to open the hid device corresponding to " + usbDevice.InstanceId + " on " + usbDevice.LocationInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false at once when several devices match. Other UsbDriverExceptions are retried
        /// every 250 ms until the timeout is passed, so at least one attempt is always made
        /// (timeoutMs 1000 gives about five). Exceptions of other types propagate.
        /// </summary>
        public bool TryOpen(int timeoutMs)
        {
            // Keep track of the time spent
            var startTime = System.DateTime.Now;

            while (true)
            {
                try
                {
                    // Try to open the usb driver
                    Open();
                    return true;
                }
                catch (UsbDriverException ude)
                {
                    // If we found multiple usb devices, quit now, giving up
                    if (ude.ErrorCode == UsbDriverErrorCode.MultipleDevicesFound)
                    { 
                        return false;
                    }
                    // Otherwise, keep trying
                    else
                    {
                        // Determine the elapsed time
                        var elapsedTime = System.DateTime.Now - startTime;

                        // Give up if we've reached the alloted timeout
                        if (elapsedTime.TotalMilliseconds > timeoutMs)
                        {
                            return false;
                        }

                        // Keep trying
                    }
                }

                // Sleep a bit before attempting to reopen the driver
                System.Threading.Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Can be called repeatedly or before Open; with no device held it only clears the flags.
        /// </summary>
        public virtual void Close()
        {
            // Immediately prevent any new data from being sent/received
            bOpen = false;
            bUsbAttached = false;

            if (hidDevice != null)
            {
                // Unhook our event handlers
                hidDevice.DataReceived -= DataReceived;
                hidDevice.EventAttached -= UsbAttachedHandler;
                hidDevice.EventDetached -= UsbDetachedHandler;

                // Release the device
                hidDevice.Dispose();
                hidDevice = null;
            }
        }
        #endregion methods

        #region dispose

        bool disposed = false;

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // A second Dispose does nothing; Close runs only on the disposing path.
                if (!disposed)
                {
                    if (disposing)
                    {
                        Close();
                    }
                    disposed = true;
                }
            }

        #endregion dispose

        #region eventhandling

        private void UsbAttachedHandler(Object sender, EventArgs args)
        {
            bUsbAttached = true;
            // Raised with this driver as sender rather than the hid device.
            UsbAttached?.Invoke(this, EventArgs.Empty);
        }

        private void UsbDetachedHandler(Object sender, EventArgs args)
        {
            bUsbAttached = false;
            HandleConnectionLost();
        }

        private void StatusEventHandler()
        {
        }

        /// <summary>
        /// The notification carries no payload, so the data is read from the device; a failed read
        /// or null data is dropped without raising DataReceivedEvent.
        /// </summary>
        private void DataReceived(object sender, EventArgs args)
        {
            byte[] data;
            var result = hidDevice.Read(out data);

            if (!result)
            {
                return;
            }

            if (data == null)
            {
                return;
            }

            DataReceivedEvent?.Invoke(data);
        }

        /// <summary>
        /// Runs after bUsbAttached is cleared; derived classes can extend this, and the base only
        /// raises UsbDetached.
        /// </summary>
        protected virtual void HandleConnectionLost()
        {
            UsbDetached?.Invoke(this, EventArgs.Empty);
        }

        #endregion events
    }
}
