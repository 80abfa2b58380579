/*
 * Wraps one USB HID device, matched by vendor and product id, and passes on its received reports
 * and its attach and detach notices as events. Open requires exactly one discovered device whose
 * instance id contains both the VID and the PID pattern. It then builds a HidDevice, hooks that
 * device's data, attach and detach events to the private handlers below, and opens it. TryOpen
 * repeats Open until a timeout. Close unhooks the handlers and disposes the device, and Dispose
 * reaches Close only on its first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Quabetix.Dex.UsbGenericHid;

namespace Quabetix.Dex.AudiodongleProtocol
{
    public class UsbDriver : IDisposable
    {
        public delegate void DelegateDataReceived(byte[] data);

        public event UsbAttachedHandler UsbAttached;
        public event UsbDetachedHandler UsbDetached;
        public event DelegateDataReceived DataReceivedEvent;

        private ushort usbVid;
        private ushort usbPid;

        private bool bOpen;

        /// <summary>
        /// Only the attach handler sets this; Open, Close and detach clear it. So Connected can
        /// read false right after a successful Open until the device raises EventAttached.
        /// </summary>
        private bool bUsbAttached;

        public bool Connected => bUsbAttached;

        private HidDevice hidDevice;

        /// <summary>
        /// Open overwrites this with the matched device's id; the constructor value plays no part
        /// in matching.
        /// </summary>
        private string m_instanceId;

        public UsbDriver(ushort usbVid, ushort usbPid, string instanceId = null)
        {
            this.usbVid = usbVid;
            this.usbPid = usbPid;
            m_instanceId = instanceId;
            bOpen = false;
            bUsbAttached = false;
            hidDevice = null;
        }

        /// <summary>
        /// hidDevice is null before a successful Open and after Close, so this needs an open
        /// driver.
        /// </summary>
        public virtual bool WriteBytes(byte[] data)
        {
            return hidDevice.Write(data);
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
            // Calling Open on a driver that is already open does nothing.
            if (!bOpen)
            {
                bUsbAttached = false;
                // X4 zero-pads to four uppercase hex digits, so usbVid 0x4D8 gives "VID_04D8".
                // Instance ids are upper-cased before Contains, so their case doesn't affect
                // matching.
                string vidPattern = string.Format("VID_{0:X4}", usbVid);
                string pidPattern = string.Format("PID_{0:X4}", usbPid);
                var discoveryRecords = Quabetix.Dex.UsbGenericHid.Discovery.GetUsbDevices().Where(u => u.InstanceId.ToUpperInvariant().Contains(vidPattern) && u.InstanceId.ToUpperInvariant().Contains(pidPattern))
                                                                                         .ToList();

                if (discoveryRecords.Count == 0)
                {
                    // Close resets the flags before the exception reaches the caller.
                    Close();
                    throw new UsbDriverException(UsbDriverErrorCode.DeviceNotFound, $"Didn't find a usb device matching {vidPattern} : {pidPattern}");
                }

                if (discoveryRecords.Count > 1)
                {
                    Close();
                    throw new UsbDriverException(UsbDriverErrorCode.MultipleDevicesFound, $"Found multiple usb devices matching {vidPattern} : {pidPattern}");
                }

                var discoveryRecord = discoveryRecords.First();
                m_instanceId = discoveryRecord.InstanceId;
                hidDevice = new HidDevice(discoveryRecord);
                // These subscriptions are removed again by Close, including on the failure path
                // below.
                hidDevice.DataReceived += DataReceived;

                hidDevice.EventAttached += UsbAttachedHandler;
                hidDevice.EventDetached += UsbDetachedHandler;
                HidDevice.OpenResult result = hidDevice.Open();
                if (result == HidDevice.OpenResult.Success)
                {
                    bOpen = true;
                }
                else
                {
                    bOpen = false;
                    // Closing first unhooks and disposes the device that failed to open, so
                    // hidDevice is null when the exception leaves.
                    Close();
                    // DeviceBusy maps to DriverBusy; every other non-success result maps to
                    // DriverNotOpened.
                    if (result == HidDevice.OpenResult.DeviceBusy)
                    {
                        throw new UsbDriverException(UsbDriverErrorCode.DriverBusy, $"Failed to open the hid device corresponding to {m_instanceId} on {discoveryRecord.LocationInfo}");
                    }
                    else
                    {
                        throw new UsbDriverException(UsbDriverErrorCode.DriverNotOpened, $"Failed to open the hid device corresponding to {m_instanceId} on {discoveryRecord.LocationInfo}");
                    }
                }
            }
        }

        /// <summary>
        /// MultipleDevicesFound ends the attempt at once. Other UsbDriverException codes are
        /// retried every 250 ms, and other exception types propagate.
        /// </summary>
        public bool TryOpen(int timeoutMs)
        {
            const int RESCAN_INTERVAL_MS = 250;

            DateTime start = DateTime.Now;

            while (true)
            {
                try
                {
                    Open();
                    return true;
                }
                catch (UsbDriverException e)
                {
                    switch (e.ErrorCode)
                    {
                        case UsbDriverErrorCode.MultipleDevicesFound:
                            return false; // We don't support plugging in multiple contoller boards at the time
                        default:
                            TimeSpan d = DateTime.Now - start;
                            // Stops when one more sleep would pass the timeout. With timeoutMs
                            // 1000 and 800 ms elapsed, 800 + 250 > 1000, so it returns false. With
                            // timeoutMs 0 only one attempt is made.
                            if (d.TotalMilliseconds + RESCAN_INTERVAL_MS > timeoutMs)
                            {
                                return false;
                            }
                            break;
                    }
                }

                Thread.Sleep(RESCAN_INTERVAL_MS);
            }
        }

        /// <summary>
        /// Can be called repeatedly; once hidDevice is null, later calls only clear the flags.
        /// </summary>
        public virtual void Close()
        {
            bOpen = false;
            bUsbAttached = false;
            if (hidDevice != null)
            {
                hidDevice.DataReceived -= DataReceived;
                hidDevice.EventAttached -= UsbAttachedHandler;
                hidDevice.EventDetached -= UsbDetachedHandler;
                hidDevice.Dispose();
                hidDevice = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. Close runs only when disposing is
        /// true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    Close();
                }
                // Note disposing has been done.
                disposed = true;
            }
        }

        /// <summary>
        /// Uses the same match as Open but returns every matching instance id without opening
        /// anything, so a caller can see whether Open would find none, one or several.
        /// </summary>
        public List<string> GetDeviceInstanceList()
        {
            string vidPattern = string.Format("VID_{0:X4}", usbVid);
            string pidPattern = string.Format("PID_{0:X4}", usbPid);
            var discoveryRecords = Quabetix.Dex.UsbGenericHid.Discovery.GetUsbDevices().Where(u => u.InstanceId.ToUpperInvariant().Contains(vidPattern) && u.InstanceId.ToUpperInvariant().Contains(pidPattern))
                                                                                     .ToList();

            return discoveryRecords.Select(u => u.InstanceId).ToList();
        }

        private void UsbAttachedHandler(object sender, EventArgs args)
        {
            bUsbAttached = true;
            UsbAttached?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clears Connected before UsbDetached is raised, so subscribers already see the
        /// disconnected state. The device is not closed here.
        /// </summary>
        private void UsbDetachedHandler(object sender, EventArgs args)
        {
            bUsbAttached = false;
            HandleConnectionLost();
        }

        private void StatusEventHandler()
        {
        }

        /// <summary>
        /// Pulls the pending report from hidDevice. Failed reads and null buffers are dropped, so
        /// subscribers only receive non-null arrays.
        /// </summary>
        private void DataReceived(object sender, EventArgs args)
        {
            byte[] response;
            bool bSuccess = hidDevice.Read(out response);
            if (!bSuccess)
            {
                return;
            }

            if (response == null)
            {
                return;
            }

            DataReceivedEvent?.Invoke(response);
        }

        /// <summary>
        /// Subclasses can override this to react to a detach; the base only raises UsbDetached with
        /// this driver as sender.
        /// </summary>
        protected virtual void HandleConnectionLost()
        {
            UsbDetached?.Invoke(this, EventArgs.Empty);
        }
    }
}
