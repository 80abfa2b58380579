/*
 * Wraps one USB-attached device behind the IDevice contract. Connect opens a UsbDriver set up with
 * a single channel configuration, then opens ProtocolSys over it on that channel's endpoint. It
 * then builds the upgrade, developer, settings and localization interfaces, which share the same
 * driver and protocol object. Each query method sends a request through ProtocolSys and reads the
 * matching response, turning failures into neutral values. The m_bConnected flag gates Connect,
 * TryConnect and Disconnect, so repeated calls return early, and Disconnect tears down helpers
 * first, then the protocol, then the driver.
 */
namespace Quabetix.Dex.Ag5.Plugin
{
    #region <Using Directives>
    using System;
    using Quabetix.Dex.DeviceInterface;
    using System.Collections.Generic;
    using Quabetix.Dex.Ag5ProtocolUsb;
    using Quabetix.Dex.Driver.UsbDriver;
    using Quabetix.Dex.Hudson;
    #endregion
    public class DeviceAg5 : IDevice, IDisposable
    {
        #region <<HUDSON>>
        /// <summary>
        /// Created by Connect or Connect(string) and set to null by Disconnect. A null here means
        /// no driver has been chosen yet, and Connect(string) only picks a specific device instance
        /// while this is null.
        /// </summary>
        private UsbDriver m_usbDriver = null;
        #endregion

        #region <<HUDSON_odd_PROTOCOLS>>
        /// <summary>
        /// Copied from the configuration in the constructor so that ProtocolSys.Open uses the same
        /// endpoint the driver was given.
        /// </summary>
        private byte m_hudsonEndpoint = 0;
        /// <summary>
        /// The single channel configuration handed to every UsbDriver this class creates: no SLIP,
        /// no CRC8 and not reliable, with a retry timeout of 500 and at most 10 retries as passed
        /// to the driver.
        /// </summary>
        private HudsonChannelConfiguration m_hudsonConfiguration = new HudsonChannelConfiguration
        {
            hudsonEndpoint = 0,
            bSlip = false,
            bCrc8 = false,
            bReliable = false,
            iRetryTimeout = 500,
            iRetryMaxCount = 10,

        };
        #endregion

        #region <<SYS_PROTOCOL>>

        // Protocol Object
        private ProtocolSys m_protocolSys = null;
        #endregion

        #region <<SYS_DATA>>
        /// <summary>
        /// Passed both to the UsbDriver constructors and to GetDeviceList, so discovery and opening
        /// select the same set of devices.
        /// </summary>
        private const ushort m_ag5UsbPid = 0x0150;
        #endregion

        #region <<INTERFACES>>
        /// <summary>
        /// Settings and localization are only created when the device reports APPLICATION mode.
        /// They stay null otherwise and after TryConnect, so callers of the getters must handle
        /// null.
        /// </summary>
        private ILocalization m_localization = null;
        private ISettings m_settings = null;
        private IUpgrade m_upgrade = null;
        private IDeveloper m_developer = null;
        #endregion

        #region <<EVENTS>>
        public event DisconnectedHandler DisconnectedEvent;
        /// <summary>
        /// Set only after a whole connect sequence succeeds and cleared at the start of Disconnect.
        /// IsConnected and IsAttached both report only this flag and never query the USB layer.
        /// </summary>
        private bool m_bConnected = false;
        /// <summary>
        /// Passed to the UsbDriver constructor, which decides what happens when several matching
        /// devices are present.
        /// </summary>
        private bool m_failOnMultiple = true;
        #endregion

        private void UsbAttachedHandler(object sender, EventArgs args)
        {

        }

        /// <summary>
        /// Subscribed to the driver's UsbDetached event and raised with null EventArgs. The
        /// connected flag stays true until Disconnect is called.
        /// </summary>
        internal void UsbDetachedHandler(object sender, EventArgs args)
        {
            if (DisconnectedEvent != null)
            {
                DisconnectedEvent(this, null);
            }
        }
        public DeviceAg5(bool bFailOnMultiple = true)
        {
            m_failOnMultiple = bFailOnMultiple;
            m_hudsonEndpoint = m_hudsonConfiguration.hudsonEndpoint;

            // ProtocolSys is created once here and reused across connect and disconnect cycles;
            // only the driver and the helper interfaces are rebuilt.
            m_protocolSys = new ProtocolSys();
        }
        /// <summary>
        /// IDevice method.
        /// This operation checks if the device is attached or not.
        /// </summary>
        /// <returns>Boolean</returns>
        public bool IsAttached()
        {
            return IsConnected();
        }

        /// <summary>
        /// IDevice method.
        /// This operation connects a device.
        /// </summary>
        /// <returns>Boolean</returns>
        public bool Connect()
        {
            if (IsConnected())
            {
                return true;
            }
            try
            {
                // Reuses a driver already chosen by Connect(string); otherwise it creates one with
                // no instance id.
                if (m_usbDriver == null)
                    m_usbDriver = new UsbDriver(m_ag5UsbPid,
                            Constants.DeviceString.Na,
                            m_failOnMultiple,
                            Constants.EDeviceMode.APPLICATION,
                            new HudsonChannelConfiguration[] { m_hudsonConfiguration });
                m_usbDriver.Open();
            }
            catch (UsbDriverException)
            {
                // On UsbDriverException the driver is discarded so the next Connect builds a fresh
                // one, and false is returned with m_bConnected unchanged.
                m_usbDriver.Dispose();
                m_usbDriver = null;
                return false;
            }
            m_usbDriver.UsbDetached += UsbDetachedHandler;
            // The protocol must be open before the revision and mode queries below, because both
            // send their requests through it.
            m_protocolSys.Open(m_usbDriver, m_hudsonEndpoint);

            // A failed read gives -1, which is then compared with
            // LocalizationAg5.SupportedProtocolRevision. For example, if the device reports 2 and
            // the supported revision is 3, no localization interface is created.
            int iProtocol = GetProtocolRevision();
     
            m_upgrade = new UpgradeAg5(m_usbDriver, m_protocolSys, this);
            m_developer = new DeveloperAg5(m_usbDriver, m_protocolSys, this);
            // A failed mode query returns an empty string, so settings and localization are
            // skipped in that case just as in BOOTLOADER mode.
            if (GetDeviceMode() == "APPLICATION")
            {
                m_settings = new SettingsAg5(m_protocolSys);
                if (iProtocol >= LocalizationAg5.SupportedProtocolRevision)
                {
                    m_localization = new LocalizationAg5(m_protocolSys);
                }
            }           
            m_bConnected = true;
            return true;
        }

        private bool FindDeviceMatch(Quabetix.Dex.UsbGenericHid.DiscoveryRecord dev, string matchStr)
        {
            // String.Equals here is an ordinal, case-sensitive comparison. A match on any one of
            // the four fields is enough.
            if (dev.DeviceDescription.Equals(matchStr) || dev.DeviceString.Equals(matchStr) || dev.InstanceId.Equals(matchStr) || dev.LocationInfo.Equals(matchStr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// IDevice method.
        /// This operation connects a device matching a specified string.
        /// </summary>
        /// <param name="match">String to match with device description, instance path or location</param>
        /// <returns>Boolean</returns>
        public bool Connect(string match)
        {
            // When a driver is already held, the match string is ignored and Connect continues
            // with that driver.
            if (m_usbDriver == null)
            {
                List<Quabetix.Dex.UsbGenericHid.DiscoveryRecord> deviceList = UsbDriver.GetDeviceList(
                        m_ag5UsbPid,
                        Constants.DeviceString.Na);

                // Find returns the first match in list order. If nothing matches, the record is
                // null and Connect falls back to a driver with no instance id, that is, any device
                // with this product id.
                Quabetix.Dex.UsbGenericHid.DiscoveryRecord record = deviceList.Find(o => FindDeviceMatch(o, match));
                                
                if (record != null)
                {
                    m_usbDriver = new UsbDriver(m_ag5UsbPid,
                    Constants.DeviceString.Na,
                    record.InstanceId,
                    m_failOnMultiple,
                    Constants.EDeviceMode.APPLICATION,
                    new HudsonChannelConfiguration[] { m_hudsonConfiguration });
                }
            }

            return Connect();
        }


        /// <summary>
        /// Opens with the driver's timeout-bounded TryOpen and skips the revision and mode queries,
        /// so only the developer interface is built. m_usbDriver is dereferenced without being
        /// created here, so a driver must already exist, for example one set up by Connect(string).
        /// </summary>
        public bool TryConnect(uint timeoutMs)
        {
            if (IsConnected())
            {
                return true;
            }
            if (!m_usbDriver.TryOpen(timeoutMs))
            {
                return false;
            }
            m_usbDriver.UsbDetached += UsbDetachedHandler;
            m_protocolSys.Open(m_usbDriver, m_hudsonEndpoint);

            m_developer = new DeveloperAg5(m_usbDriver, m_protocolSys, this);            
            m_bConnected = true;
            return true;
        }

        /// <summary>
        /// IDevice method.
        /// This operation disconnects a device.
        /// </summary>
        public void Disconnect()
        {
            if (IsConnected() == false)
            {
                return;
            }

            // Clearing the flag first means IsConnected reports false during teardown, and a
            // second call returns at once.
            m_bConnected = false;
            // Make sure to stop all low-level processes...
            if (m_developer != null)
            {
                m_developer.Dispose();
                m_developer = null;
            }
            if (m_upgrade != null)
            {
                m_upgrade.Dispose();
                m_upgrade = null;
            }
            if (m_localization != null)
            {
                m_localization.Dispose();
                m_localization = null;
            }
            // The protocol is closed before the driver because it runs over it.
            if (m_protocolSys.IsOpen())
            {
                m_protocolSys.Close();
            }
            if (m_usbDriver.IsOpen())
            {
                m_usbDriver.Close();
            }
            // Unsubscribing stops a later detach of this driver from raising DisconnectedEvent.
            // m_settings is left in place here, and Dispose releases it.
            m_usbDriver.UsbDetached -= UsbDetachedHandler;
            m_usbDriver = null;
        }

        /// <summary>
        /// IDevice method.
        /// This operation checks if the device is connected or not.
        /// </summary>
        /// <returns>Boolean</returns>
        public bool IsConnected()
        {
            return m_bConnected;
        }

        /// <summary>
        /// IDevice method.
        /// This operation resets the device.
        /// </summary>
        public void Reset()
        {
            // The response is only read if the request succeeded, and the outcome is not reported
            // to the caller.
            if (m_protocolSys.GenericResetReq())
            {
                m_protocolSys.GenericResetResp();
            }
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the product name.
        /// </summary>
        /// <returns>An ASCII string</returns>
        public string GetProductName()
        {
            return "AG5";
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the firmware version.
        /// </summary>
        /// <returns>Version object</returns>
        public Version GetFirmwareVersion()
        {
            // The request result is not checked, and a failed response yields version 0.0.0. A
            // response of [1, 4, 2] gives 1.4.2, and at least three elements are indexed.
            m_protocolSys.GenericVersionReq();
            ushort[] arVersion = null;

            if (m_protocolSys.GenericVersionResp(out arVersion) == false)
            {
                return new Version(0, 0, 0);
            }

            return new Version(arVersion[0], arVersion[1], arVersion[2]);
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the hardware name.
        /// </summary>
        /// <returns>An ASCII string</returns>
        public string GetHardwareName()
        {
            bool bOK = m_protocolSys.GenericHardwareReq();

            if (!bOK)
            {
                return "";
            }

            byte[] arBytes = null;

            bool bRes = m_protocolSys.GenericHardwareResp(out arBytes);

            if (!bRes)
            {
                return "";
            }

            // Decodes the bytes as UTF-8 and strips NUL padding from both ends. For example, the
            // bytes 'A', 'B', 0, 0 give "AB".
            return System.Text.Encoding.UTF8.GetString(arBytes, 0, arBytes.Length).Trim('\0');
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the device mode.
        /// </summary>
        /// <returns>An ASCII string</returns>
        public string GetDeviceMode()
        {
            bool bOK = m_protocolSys.GenericModeReq();

            if (!bOK)
            {
                return "";
            }

            byte iMode;

            bool bRes = m_protocolSys.GenericModeResp(out iMode);

            if (!bRes)
            {
                return "";
            }

            // A failed exchange returns an empty string, while a successful one with an unknown
            // mode code returns "UNDEFINED".
            string sMode = "UNDEFINED";

            if (iMode == (byte)ProtocolSys.EGenericModeMode.APPLICATION)
            {
                sMode = "APPLICATION";
            }
            else if (iMode == (byte)ProtocolSys.EGenericModeMode.BOOTLOADER)
            {
                sMode = "BOOTLOADER";
            }

            return sMode;
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns a list of attached devices.
        /// </summary>
        /// <returns>String List</returns>
        public List<string> GetAvailableDevices(out string defaultText)
        {
            // Look for available device(s)
            List<string> deviceList = new List<string>();

            // Get a list of devices matching the PID and device string.
            List<Quabetix.Dex.UsbGenericHid.DiscoveryRecord> deviceInstPaths = Quabetix.Dex.Driver.UsbDriver.UsbDriver.GetDeviceList(
                    m_ag5UsbPid,
                    Constants.DeviceString.Na);

            foreach (Quabetix.Dex.UsbGenericHid.DiscoveryRecord dev in deviceInstPaths)
            {
                // Only LocationInfo is listed, and it is one of the fields Connect(string) accepts
                // as a match.
                deviceList.Add(dev.LocationInfo);
            }

            // A single device becomes the default choice. Zero or several devices give the prompt
            // text instead.
            if (deviceList.Count == 1)
            {
                defaultText = deviceList[0];
            }
            else
            {
                defaultText = "Select device";
            }

            return deviceList;
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the HUDSON protocol revision.
        /// </summary>
        /// <returns>Integer</returns>
        public int GetProtocolRevision()
        {
            m_protocolSys.GenericProtocolReq();

            ushort iMajor;

            // Only the major revision is returned, and -1 marks a failed response.
            if (m_protocolSys.GenericProtocolResp(out iMajor) == false)
            {
                return -1;
            }

            return iMajor;
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the developer interface.
        /// </summary>
        /// <returns>IDeveloper instance</returns>
        public IDeveloper GetDeveloperInterface()
        {
            // Returns null before the first Connect and after Disconnect.
            return m_developer;
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the localization interface.
        /// </summary>
        /// <returns>ILocalization instance</returns>
        public ILocalization GetLocalizationInterface()
        {
            return m_localization;
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the settings interface.
        /// </summary>
        /// <returns>ISettings instance</returns>
        public ISettings GetSettingsInterface()
        {
            return m_settings;
        }

        /// <summary>
        /// IDevice method.
        /// This operation returns the upgrade interface.
        /// </summary>
        /// <returns>IUpgrade instance</returns>
        public IUpgrade GetUpgradeInterface()
        {
            return m_upgrade;
        }

        #region Dispose
        private bool disposed = false;

        /// <summary>
        /// Calls Disconnect first, then releases anything still held. This covers settings, which
        /// Disconnect keeps, and a driver that Connect(string) created without a successful
        /// Connect. With disposing false, the method only marks the object disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    Disconnect();
                    if (m_localization != null)
                    {
                        m_localization.Dispose();
                        m_localization = null;
                    }
                    if (m_settings != null)
                    {
                        m_settings.Dispose();
                        m_settings = null;
                    }
                    if (m_upgrade != null)
                    {
                        m_upgrade.Dispose();
                        m_upgrade = null;
                    }
                    if (m_developer != null)
                    {
                        m_developer.Dispose();
                        m_developer = null;
                    }
                    if (m_usbDriver != null)
                    {
                        m_usbDriver.Dispose();
                        m_usbDriver = null;
                    }
                }

                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // No finalizer is declared in this class, so this only affects any finalizer a derived
            // type might add.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
