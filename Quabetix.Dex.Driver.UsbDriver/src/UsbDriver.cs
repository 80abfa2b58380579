using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Quabetix.Dex.Logger;
using Quabetix.Dex.UsbGenericHid;
using Quabetix.Dex.Hudson;

namespace Quabetix.Dex.Driver.UsbDriver
{
    // **************************************************************************
    /// <summary>
    /// USB abstraction layer implementing a USB connection. When connected to a device,  
    /// USB Hudson communication can be performed.
    /// </summary>
    public class UsbDriver: IDisposable
    {
        // **************************************************************************
        #region Private fields

        private static string m_vidPattern = string.Format("VID_{0:X4}", Constants.QuabetixVid);
        private Constants.EDeviceMode    m_eDeviceMode;
        private ushort                   m_usbPid;
        private Constants.DeviceString   m_eDeviceString;
        private string                   m_usbPidPattern;
        private string                   m_instanceId;
        private bool                     m_failOnMultiple;
        private bool                     bOpen;
        private bool                     bUsbAttached;

        private HidDevice                m_hidDevice;    // This guy knows how to interface to a usb hid device
        private Hudson.Hudson               m_hudson;          // This guy knows hudson
        private IEnumerable<HudsonChannelConfiguration> m_hudsonEndpointConfiguration;

        /// <summary>
        /// One event per configured endpoint, keyed by endpoint number. Set when Hudson reports
        /// that endpoint connected, reset on Close.
        /// </summary>
        private Dictionary<byte, ManualResetEvent> m_endpointConnectionState;
        private ManualResetEvent m_hudsonWaiter;
        private bool disposed = false;
        #endregion

        // **************************************************************************
        #region Properties
        public bool Connected
        {
            // Reflects only the USB attach state, not whether any Hudson endpoint has connected.
            get { return bUsbAttached; }
        }

        // **************************************************************************
        #endregion Properties

        public event HudsonDataReceivedHandler  HudsonDataReceived;
        public event HudsonConnectedHandler     HudsonConnected;
        public event HudsonErrorHandler         HudsonError;
        public event UsbAttachedHandler         UsbAttached;
        public event UsbDetachedHandler         UsbDetached;

        // **************************************************************************
        #region Construction

        private void Init(ushort pid, string instanceId, Constants.DeviceString eDeviceString, bool failOnMultiple, Constants.EDeviceMode deviceMode, IEnumerable<HudsonChannelConfiguration> hudsonEndpoints)
        {
            m_log.Info(string.Format("Initialize UsbDriver 'Pid {0}, device {1}' with the following hudson endpoints ", pid, eDeviceString) +
                        string.Join(", ", hudsonEndpoints.Select(e => e.hudsonEndpoint)));

            m_hudsonEndpointConfiguration = hudsonEndpoints;

            m_eDeviceMode       = deviceMode; 
            m_usbPid            = pid;
            m_eDeviceString     = eDeviceString;
            m_failOnMultiple    = failOnMultiple;
            m_instanceId        = instanceId;
            // X4 pads to four uppercase hex digits, e.g. pid 0x00A1 gives "PID_00A1", matching how
            // instance ids are compared after ToUpperInvariant.
            m_usbPidPattern     = string.Format("PID_{0:X4}", m_usbPid);

            m_endpointConnectionState = new Dictionary<byte, ManualResetEvent>();
            foreach (var endpoint in hudsonEndpoints)
            {
                // Dictionary.Add throws ArgumentException when two configurations share an
                // endpoint number.
                m_endpointConnectionState.Add(endpoint.hudsonEndpoint, new ManualResetEvent(false));
                m_log.Debug(string.Format("Endpoint config [{0}], crc8 {1}, ", endpoint.hudsonEndpoint, endpoint.bCrc8)+
                            string.Format("reliable {0}, slip {1}, retryMax {2}, ", endpoint.bReliable, endpoint.bSlip, endpoint.iRetryMaxCount)+
                            string.Format("retryTimeout {0}", endpoint.iRetryTimeout));
            }

            bOpen               = false;
            bUsbAttached        = false;

            m_hidDevice         = null;
            m_hudson            = null; 
        }

        /// <summary>
        /// Delegate which can be used to determine whether or not to connect hudson during a connection
        /// this can be used for production tools where we echo eg. HAPI events, which doesn't use Hudson
        /// 
        /// Default behaviour is to always open hudson
        /// </summary>
        public Func<bool> ShouldHudsonConnect = new Func<bool>( () => true);

        /// <summary>
        /// Field initializers run before any constructor body, so the logger is ready when Init
        /// uses it, even though it is declared below Init.
        /// </summary>
        private DexLogger m_log = DexLoggerFactory.GetLogger("UsbDriver");

        /// <summary>
        /// Initializes a new instance of the UsbDriver class.
        /// </summary>
        /// <param name="sUsbPid">A parameter <see cref="Constants.QuabetixPid"/></param>
        /// <param name="deviceMode"></param>
        /// <param name="hudsonEndpoints"></param>
        public UsbDriver(Constants.QuabetixPid quabetixPid, Constants.EDeviceMode deviceMode, IEnumerable<HudsonChannelConfiguration> hudsonEndpoints )
        {
            // No instance id, device string Na, and failure when more than one device matches.
            Init((ushort)quabetixPid, null, Constants.DeviceString.Na, true, deviceMode, hudsonEndpoints);
        }

        /// <summary>
        /// Initializes a new instance of the UsbDriver class.
        /// </summary>
        /// <param name="pid"></param>
        /// <param name="deviceMode"></param>
        /// <param name="hudsonEndpoints"></param>
        public UsbDriver(ushort pid, Constants.EDeviceMode deviceMode, IEnumerable<HudsonChannelConfiguration> hudsonEndpoints)
        {
            Init(pid, null, Constants.DeviceString.Na, true, deviceMode, hudsonEndpoints);
        }

        /// <summary>
        /// This one is used to open specific hid device instance
        /// </summary>
        /// <param name="eDeviceString"></param>
        /// <param name="instanceId"></param>
        /// <param name="failOnMultiple"> Used to open first hid device with Vid/Pid, no matter how many there is instanaces of hid devices.</param> 
        /// <param name="deviceMode"></param>
        /// <param name="hudsonEndpoints"></param>
        public UsbDriver(ushort pid, Constants.DeviceString eDeviceString, string instanceId, bool failOnMultiple, Constants.EDeviceMode deviceMode, IEnumerable<HudsonChannelConfiguration> hudsonEndpoints) 
        {
            Init(pid, instanceId, eDeviceString, failOnMultiple, deviceMode, hudsonEndpoints);
        }

        /// <summary>
        /// Initializes a new instance of the UsbDriver class.
        /// </summary>
        /// <param name="?"></param>
        /// <param name="deviceMode"></param>
        /// <param name="hudsonEndpoints"></param>
        /// <param name="failOnmultiple"></param>
        /// <param name="hudsonEndpoints"></param>
        public UsbDriver(ushort quabetixPid, Constants.DeviceString deviceString, bool failOnMultiple, Constants.EDeviceMode deviceMode, IEnumerable<HudsonChannelConfiguration> hudsonEndpoints)
        {
            Init(quabetixPid, null, deviceString, failOnMultiple, deviceMode, hudsonEndpoints); 
        }

        /// <summary>
        /// Initializes a new instance of the UsbDriver class.
        /// </summary>
        /// <param name="sUsbPid">A parameter <see cref="Constants.QuabetixVid"/></param>
        /// <param name="deviceMode"></param>
        /// <param name="hudsonEndpoints"></param>
        public UsbDriver(Constants.QuabetixPid quabetixPid, Constants.DeviceString deviceString, bool failOnMultiple, Constants.EDeviceMode deviceMode, IEnumerable<HudsonChannelConfiguration> hudsonEndpoints)
        {
            Init((ushort)quabetixPid, null, deviceString, failOnMultiple, deviceMode, hudsonEndpoints);
        }

        /// <summary>
        /// The cast to ushort keeps only the low 16 bits of the int, e.g. 70000 becomes 4464.
        /// </summary>
        [Obsolete("Please use one of the other constructors")]
        public UsbDriver(int quabetixPid, Constants.EDeviceMode deviceMode, IEnumerable<HudsonChannelConfiguration> hudsonEndpoints) :
            this((Constants.QuabetixPid)(ushort)quabetixPid, deviceMode, hudsonEndpoints)
        {
        }
        #endregion Construction

        // **************************************************************************
        #region Public methods


        /// <summary>
        /// Write the array of bytes to hudsonEndpoint.
        /// </summary>
        public virtual void WriteBytes(byte hudsonEndpoint, byte[] bytes)
        {
            // Writing requires a current USB attach, not just an open driver. Between Open and the
            // attach event this throws DeviceNotAttached.
            if (bUsbAttached==false)
            {
                throw new UsbDriverException(UsbDriverErrorCode.DeviceNotAttached);
            }
            else
            {
                if (m_hudson == null)
                {
                    throw new UsbDriverException(UsbDriverErrorCode.HudsonNotConnected);
                }
                else
                {
                    m_hudson.WriteBytes(hudsonEndpoint, bytes);
                }
            }
        }

        /// <summary>
        /// Reads number of bytes from hudsonEndpoint.
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public virtual byte[] ReadBytes(byte hudsonEndpoint, int bytes)
        {
            // Unlike WriteBytes, reads require only that Hudson exists, not that USB is attached.
            // Data buffered before a detach can still be read until Close.
            if (m_hudson == null)
            {
                throw new UsbDriverException(UsbDriverErrorCode.HudsonNotConnected);
            }
            return m_hudson.ReadBytes(hudsonEndpoint, bytes);
        }

        /// <summary>
        /// Returns number of bytes currently in the buffer from hudsonEndpoint.
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        public virtual int BytesToRead(byte hudsonEndpoint)
        {
            if (m_hudson == null)
            {
                throw new UsbDriverException(UsbDriverErrorCode.HudsonNotConnected);
            }
            return m_hudson.BytesToRead(hudsonEndpoint);
        }

        /// <summary>
        /// Returns the state of the driver.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsOpen()
        {
            return this.bOpen;
        }

        public virtual void Open()
        {
            this.Open(true);
        }

        /// <summary>
        /// Matching is a case-insensitive substring test. The instance id must contain the fixed
        /// VID pattern and the PID pattern, and the device string must contain the pattern for
        /// eDeviceString.
        /// </summary>
        public static List<DiscoveryRecord> GetDeviceList(ushort pid, Constants.DeviceString eDeviceString)
        {
            var pidPattern = string.Format("PID_{0:X4}", pid);
            var deviceStringPattern = Constants.DeviceStringPatterns[eDeviceString];

            var hidDevices = Discovery.GetUsbDevices()
                                      .Where(u => u.InstanceId.ToUpperInvariant().Contains(m_vidPattern) &&
                                                  u.InstanceId.ToUpperInvariant().Contains(pidPattern) &&
                                                  u.DeviceString.ToUpperInvariant().Contains(deviceStringPattern)).ToList();

            return hidDevices;
        }

        /// <summary>
        /// Opens an usb port.
        /// </summary>
        /// <param name="bWaitForHudsonConnection">A parameter <see cref="bool"/></param>
        public virtual void Open(bool waitForHudsonConnection)
        {
            // Calling Open on an already open driver does nothing, including not waiting for the
            // endpoints again.
            if(!bOpen)
            {
                // A fresh Hudson and waiter are created on every Open. Each failure path below
                // calls Close before throwing, so they are released again.
                m_hudson = new Hudson.Hudson();
                bUsbAttached = false;
                m_hudsonWaiter = new ManualResetEvent(false);
                
                foreach (var endpoint in m_hudsonEndpointConfiguration)
                {
                    m_hudson.AddEndpoint(endpoint.hudsonEndpoint,
                                         endpoint.bSlip,
                                         endpoint.bCrc8,
                                         endpoint.bReliable,
                                         endpoint.iRetryTimeout,
                                         endpoint.iRetryMaxCount);
                }

                // Hudson is fully configured and wired before the HID device is opened, because
                // the attach and receive handlers call straight into m_hudson.
                m_hudson.TxDataToDeviceCallback = TxDataFromHudsonHandler;
                m_hudson.RxDataToApplication += PayloadReceiveHandler;
                m_hudson.StatusEvent += StatusEventHandler;
                m_hudson.ConnectedEvent += ConnectedEventHandler;
                m_hudson.ErrorEvent     += ErrorEventHandler;

                var hidDevices = GetDeviceList(m_usbPid, m_eDeviceString);
                if (m_instanceId != null)
                {
                    // The instance id is matched exactly and case-sensitively, and only among
                    // devices that already passed the VID, PID and device-string filter.
                    hidDevices = hidDevices.FindAll(u => u.InstanceId == m_instanceId);
                }

                string errorMessage = string.Empty;
                if (hidDevices.Count == 0)
                {
                    Close();
                    if (m_instanceId != null)
                    {
                        errorMessage = "Didn't find a usb device matching " + m_instanceId + " : " + Constants.DeviceStringPatterns[m_eDeviceString];
                    }
                    else
                    {
                        errorMessage = "Didn't find a usb device matching " + m_vidPattern + " : " + m_usbPidPattern + " : " + Constants.DeviceStringPatterns[m_eDeviceString];
                    }
                    m_log.Info(errorMessage);
                    throw new UsbDriverException(UsbDriverErrorCode.DeviceNotFound, errorMessage);
                }
                else if (m_failOnMultiple && hidDevices.Count > 1)
                {
                    Close();
                    errorMessage = "Found multiple usb devices matching " + m_vidPattern + " : " + m_usbPidPattern + " : " + Constants.DeviceStringPatterns[m_eDeviceString];
                    m_log.Info(errorMessage);
                    throw new UsbDriverException(UsbDriverErrorCode.MultipleDevicesFound, errorMessage);
                }

                // When failOnMultiple is false and several devices match, the first one in
                // discovery order is used.
                var record = hidDevices.First();
                m_hidDevice = new HidDevice(record);

                m_hidDevice.DataReceived += RxDataFromDeviceToHudson;
                m_hidDevice.EventAttached += UsbAttachedHandler;
                m_hidDevice.EventDetached += UsbDetachedHandler;

                var result = m_hidDevice.Open();
                if (result == HidDevice.OpenResult.Success)
                {
                    // bOpen is set before the endpoints are awaited. If they do not connect, Close
                    // clears it again before the exception is thrown.
                    bOpen = true;
                }
                else
                {
                    bOpen = false;
                    Close();
                    m_log.Error(string.Format("Failed to open hid device {0} on {1} due to {2}", record.InstanceId, record.LocationInfo, result));
                    if (result == HidDevice.OpenResult.DeviceBusy)
                    {
                        throw new UsbDriverException(UsbDriverErrorCode.DriverBusy, "Failed to open the hid device corresponding to " + record.InstanceId + " on " + record.LocationInfo);
                    }
                    else
                    {
                        throw new UsbDriverException(UsbDriverErrorCode.DriverNotOpened, "Failed to open the hid device corresponding to " + record.InstanceId + " on " + record.LocationInfo);
                    }
                }

                // With no endpoints configured there is nothing to wait for, and Open returns as
                // soon as the HID device is open.
                if (waitForHudsonConnection && 
                    m_endpointConnectionState.Count > 0)
                {
                    m_log.Debug("Waiting for hudson to connect");

                    // The ManualResetEvent.WaitAll doesn't honor TimeOuts if there's too many endpoints, so we'll have to do it manually
                    // TL;DR - Just use normal ManualResetEvent.WaitOne per event and return false if one doesn't connect within timeout

                    // Timeout after 5 seconds merges a lot of the WaitAll to WaitOne here, because we return true / false based on return values
                    // with WaitAll, we would have returned true / false based on exceptions, 
                    // according to eg: http://msdn.microsoft.com/en-us/library/cc189907(v=vs.90).aspx : "WaitAny and WaitAll do not have the following behavior if the specified timeout elapses. However, if WaitAny or WaitAll is called with a nonzero timeout and the specified timeout elapses before the event handles are signaled, these methods will throw a TimeoutException exception."
                    // NOTICE, I haven't been able to find any other evidence in .Net sources that a TimeOutexception is thrown from WaitAll despite this. 
                    var connected = m_endpointConnectionState.First().Value.WaitOne(5000);
                    // Endpoints are waited for one after another, each for up to 5000 ms, so the
                    // worst case grows with the count: three silent endpoints take up to 15 s. An
                    // endpoint already signalled returns at once. The &= does not short-circuit,
                    // so every endpoint is still waited for after one has failed.
                    foreach (var kv in m_endpointConnectionState.Skip(1))
                    {
                        connected &= kv.Value.WaitOne(5000);
                    }

                    if (!connected)
                    {
                        // The list of missing endpoints must be taken before Close, because Close
                        // resets every endpoint event and afterwards all endpoints would read as
                        // not connected.
                        var hudsonEndpointsMissing = m_endpointConnectionState.Where(kv => !IsConnected(kv.Key)).Select(kv => kv.Key).ToList();
                        Close();
                        m_log.Warning("Hudson endpoints " + string.Join(", ", hudsonEndpointsMissing) + " didn't connect");
                        throw new UsbDriverException(UsbDriverErrorCode.HudsonNotConnected, "Hudson endpoints " + string.Join(", ", hudsonEndpointsMissing) + " didn't connect");
                    }
                }

            }
        }

        /// <summary>
        /// Opens an usb port. And it'll try to open the port several times before returning values.
        /// </summary>
        /// <param name="bWaitForHudsonConnection"></param>
        /// <param name="timeoutMs">Time from startb of the try, until function gives up.</param>
        /// <returns></returns>
        public virtual bool TryOpen(bool bWaitForHudsonConnection, uint timeoutMs)
        {
            bool result;
            DateTime start = DateTime.Now;

            while(true)
            { 
                try
                {
                    Open(bWaitForHudsonConnection);
                    result = true;
                    break;
                }
                catch(UsbDriverException ex)
                {
                    // Multiple matching devices end the loop at once with false. Every other
                    // UsbDriverException, including not found, busy and endpoints not connecting,
                    // is retried every 250 ms until the deadline. Exceptions of other types
                    // propagate.
                    if (ex.ErrorCode == UsbDriverErrorCode.MultipleDevicesFound )
                    {
                        m_log.Error("Multiple devices found");
                        result = false;
                        break;
                    }
                    else
                    {
                        if (ex.ErrorCode == UsbDriverErrorCode.DriverBusy)
                        {
                            m_log.Error("Device is busy");
                        }

                        // check for timeout condition 
                        TimeSpan dt = DateTime.Now - start;
                        // The deadline is checked only after an attempt fails, so an attempt that
                        // started in time always runs to the end. With the connection wait an
                        // attempt can take 5 s per endpoint, and the total can overrun timeoutMs.
                        // A timeoutMs of 0 still makes exactly one attempt.
                        if (dt.TotalMilliseconds > timeoutMs)
                        {
                            result = false;
                            break;
                        }
                    }
                }

                System.Threading.Thread.Sleep(250);
            }
            return result;
        }

        /// <summary>
        /// Opens an usb port. And it'll try to open the port several times before returning values.
        /// Wait for hudson Connection too.
        /// </summary>
        /// <param name="timeoutMs">Time from startb of the try, until function gives up.</param>
        /// <returns></returns>
        public virtual bool TryOpen(uint timeoutMs)
        {
            return TryOpen(true, timeoutMs);
        }

        /// <summary>
        /// Closes an usb port.
        /// </summary>
		public virtual void Close()
        {
            if (m_hudson != null)
            {
                m_hudson.Disconnect();
                // Disconnect runs while the transmit callback and the HID device are still
                // attached. They are detached only after this pause.
                System.Threading.Thread.Sleep(50);
            }

            bOpen = false;
            bUsbAttached = false;

            // handle hudson object
            if (m_hudson != null)
            {
                // All Hudson handlers are unhooked before Hudson is disposed below, so a late
                // event finds no handler.
                m_hudson.TxDataToDeviceCallback = null;
                m_hudson.RxDataToApplication -= PayloadReceiveHandler;
                m_hudson.StatusEvent -= StatusEventHandler;
                m_hudson.ConnectedEvent -= ConnectedEventHandler;
                m_hudson.ErrorEvent -= ErrorEventHandler;
            }

            // handle hid device object
            if (m_hidDevice != null)
            {
                // The HID handlers are removed before Dispose, so no attach, detach or receive
                // callback reaches this driver after the device is gone.
                m_hidDevice.DataReceived -= RxDataFromDeviceToHudson;
                m_hidDevice.EventAttached -= UsbAttachedHandler;
                m_hidDevice.EventDetached -= UsbDetachedHandler;

                m_hidDevice.Dispose();
                m_hidDevice = null;
            }

            if (m_hudson != null)
            {
                m_hudson.Dispose();
                m_hudson = null;
            }

            if (m_hudsonWaiter != null)
            {
                m_hudsonWaiter.Dispose();
                m_hudsonWaiter = null;
            }
            // Close can be called repeatedly and on a driver that never opened, because every step
            // checks for null first.
            if (m_endpointConnectionState != null)
            {
                var hudsonEndpoints = m_endpointConnectionState.Keys.ToList(); 
                foreach (var ep in hudsonEndpoints)
                {
                    // The endpoint events are reset, not disposed. They are created once in Init
                    // and reused by every later Open, so a reopen starts with all endpoints
                    // unconnected.
                    m_endpointConnectionState[ep].Reset();
                }
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if(!disposed) 
            {
                if (disposing) 
                {
                    // Release disposable objects used by this instance here.
                    Close();
                }
                // No finalizer is declared, so this runs only through Dispose(). Later calls do
                // nothing.
                disposed = true;
            } 
        }
        #endregion Public methods
        //---------------------------

        // **************************************************************************
        #region Event handlers

        private void UsbAttachedHandler(object sender, EventArgs args)
        {
            m_log.Debug("Usb Attached");
            // When the delegate returns false, Hudson is not connected, but the driver still
            // counts as attached, so WriteBytes is passed through to m_hudson.
            if (ShouldHudsonConnect())
            {
                m_hudson.Connect();
            }
            bUsbAttached = true;

            if (UsbAttached != null)
            {
                UsbAttached(this, EventArgs.Empty);
            }
        }

        private void UsbDetachedHandler(object sender, EventArgs args)
        {
            m_log.Debug("Usb Detached");
            bUsbAttached = false;
            // A detach does not reset the endpoint events, so IsConnected stays true for endpoints
            // that connected earlier until Close is called.
            HandleConnectionLost();
        }

        private void StatusEventHandler()
        {
        }


        private void RxDataFromDeviceToHudson(object sender, EventArgs args)
        {
            byte[] buffer;
            bool success = m_hidDevice.Read(out buffer);
            if (!success)
            {
                m_log.Warning("UsbDataReceivedHandler failed to read from hid device");
                if (HudsonError != null)
                {
                    // HID read failures are reported through HudsonError with 255 as both endpoint
                    // and code. The frame is dropped and never reaches Hudson.
                    HudsonError(this, new HudsonErrorEventArgs(255, 255u,
                                                               "UsbGenericHid driver failed on read"));
                }
                return;
            }
            else if(buffer == null)
            {
                m_log.Warning("UsbDataReceivedHandler read from hid device returned null"); 
                if (HudsonError != null)
                {
                    HudsonError(this, new HudsonErrorEventArgs(255, 255u, "UsbGenericHid driver didn't return buffer on read"));
                }
                return; 
            }
            // Only a successful, non-null read is passed on to Hudson for decoding.
            m_hudson.HandleReceiveEvent(buffer);
        }

        private bool TxDataFromHudsonHandler(byte[] buffer)
        {
            // The result of the HID write is returned to Hudson as its transmit result.
            return m_hidDevice.Write(buffer);
        }

        /// <summary>
        /// Called at the HUDSON_TYPE_PAYLOAD_RECEIVE receive event from HUDSON.
        /// At this point the receive data is available from application via the GetData method.
        /// </summary>
        /// <param name="hudsonEndpoint"></param>
        /// <param name="bytesReceived"></param>
        protected virtual void PayloadReceiveHandler(byte hudsonEndpoint, int bytesReceived)
        {
            if (HudsonDataReceived != null)
            {
                HudsonDataReceived(this, new HudsonDataReceivedEventArgs(hudsonEndpoint, bytesReceived));
            }
        }

        #endregion Event handlers

        // **************************************************************************
        #region Hudson nonsense
        
        /// <summary>
        /// Determines whether or not the hudson endpoint has connected
        /// </summary>
        /// <param name="hudsonEndpoint"></param>
        /// <returns></returns>
        public bool IsConnected(byte hudsonEndpoint)
        {
            // Only endpoints passed to the constructor can be queried; any other number throws.
            if(!m_endpointConnectionState.ContainsKey(hudsonEndpoint))
                throw new ArgumentException(string.Format("Hudson endpoint {0} isn't wasn't defined for this driver", hudsonEndpoint));

            // WaitOne(0) tests the event without blocking.
            return m_endpointConnectionState[hudsonEndpoint].WaitOne(0);
        }

        /// <summary>
        /// Waits for a hudson endpoint to connect
        /// </summary>
        /// <param name="hudsonEndpoint"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public bool WaitForHudson(byte hudsonEndpoint, int timeout)
        {
            if (!m_endpointConnectionState.ContainsKey(hudsonEndpoint))
                throw new ArgumentException(string.Format("Hudson endpoint {0} isn't wasn't defined for this driver", hudsonEndpoint));

            m_log.Trace(string.Format("Waiting for hudson endpoint {0} to connect", hudsonEndpoint));
            // timeout is in milliseconds; Timeout.Infinite (-1) waits indefinitely. Returns at
            // once if the endpoint already connected.
            return m_endpointConnectionState[hudsonEndpoint].WaitOne(timeout);
        }

        /// <summary>
        /// Called when we detect a connection loss
        /// Object should act in whatever way we expect the calling code to behave, ie probably invoke the UsbDetached even
        /// </summary>
        protected virtual void HandleConnectionLost()
        {
            if (UsbDetached != null)
            {
                UsbDetached(this, EventArgs.Empty);
            }
        }

        private void ConnectedEventHandler(byte hudsonEndpoint)
        {
            m_log.Debug(string.Format("Hudson endpoint {0} connected", hudsonEndpoint));
            // An endpoint that was not configured still raises HudsonConnected, but no connection
            // state is kept for it.
            if (m_endpointConnectionState.ContainsKey(hudsonEndpoint))
            {
                m_endpointConnectionState[hudsonEndpoint].Set();
            }
            if (HudsonConnected != null)
            {
                HudsonConnected(this, new HudsonConnectedEventArgs(hudsonEndpoint));
            }
        }

        private void ErrorEventHandler(byte hudsonEndpoint, Hudson.HudsonCommon.EHudsonErrorCodes eErrorCode, string errorMessage)
        {
            if (HudsonError != null)
                HudsonError(this, new HudsonErrorEventArgs(hudsonEndpoint, (uint)eErrorCode, errorMessage));
        }

        #endregion Hudson nonsense
    }
}
