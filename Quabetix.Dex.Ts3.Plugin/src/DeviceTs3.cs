using System;
using Ts3DeviceInterface;
using System.Collections.Generic;
using Quabetix.Dex.DeviceInterface;

namespace Quabetix.Dex.Ts3.Plugin
{
    public class DeviceTs3 : IDevice, IDisposable
    {
        private ILincolnDriver m_driver = null;
        private ProtocolSys m_protocolSys = null;

        private const ushort m_ts3UsbPid = 288;
        private const ushort m_ts3TestUsbPid = 304;
        
        private IUpgrade m_upgrade = null;
        private IDeveloper m_developer = null;

        private bool m_bConnected = false;

        public event DisconnectedHandler DisconnectedEvent;

        public DeviceTs3()
        {
            m_protocolSys = new ProtocolSys();
            m_driver = new LincolnUsbDriver(m_ts3UsbPid, m_protocolSys);
        }
        
        private void UsbAttachedHandler(object sender, EventArgs args)
        {
        }

        internal void DetachedHandler(object sender, EventArgs args)
        {
            // Subscribers receive null instead of EventArgs.
            DisconnectedEvent?.Invoke(this, null);
        }
        
        #region IDevice interface

        public bool IsAttached()
        {
            // This reports the connection flag, not whether the interface is physically present on
            // USB.
            return IsConnected();
        }
        
        /// <summary>
        /// Connects to the TS3 interface
        /// </summary>
        /// <returns>True if the connection was successful</returns>
        public bool Connect()
        {
            // This early return keeps a repeated Connect from opening the driver again or adding a
            // second DetachedEvent subscription.
            if(IsConnected())
            {
                return true;
            }

            if(!m_driver.Open())
            {
                return false;
            }
            // The handler is subscribed only after a successful open, so a failed open leaves
            // nothing to unsubscribe.
            m_driver.DetachedEvent += new DetachedHandler(DetachedHandler);
            m_developer = new DeveloperTs3(m_driver);
            m_upgrade = new UpgradeTs3(m_driver, this);
            m_bConnected = true;
            return true;
        }
        
        public bool Connect(string parameter)
        {
            // Callers must use the parameterless Connect or TryConnect.
            throw new NotSupportedException("TS3 does not support string parameter on connect");
        }
        
        public bool TryConnect(uint timeoutMs)
        {
            if (IsConnected())
            {
                return true;
            }

            if(!m_driver.TryOpen(timeoutMs))
            {
                return false;
            }
            // As in Connect, this path creates the upgrade module, so GetUpgradeInterface is
            // available after connecting here.
            m_driver.DetachedEvent += new DetachedHandler(DetachedHandler);
            m_developer = new DeveloperTs3(m_driver);
            m_upgrade = new UpgradeTs3(m_driver, this);
            m_bConnected = true;
            return true;
        }

        /// <summary>
        /// Disconnects the device
        /// </summary>
        public void Disconnect()
        {
            if (!IsConnected())
            {
                return;
            }
            // The flag is cleared before the modules and the driver are released, so the guard
            // above stops a second call from closing them again.
            m_bConnected = false;
            m_developer?.Dispose();
            m_developer = null;
            m_upgrade?.Dispose();
            m_upgrade = null;
   

            if(m_protocolSys.IsOpen())
            {
                m_protocolSys.Close();
            }

            if (m_driver.IsOpen())
            {
                m_driver.Close();
            }
            // Removing a new delegate for the same method and target unsubscribes the handler
            // added on connect, so a later Connect does not leave two subscriptions.
            m_driver.DetachedEvent -= new DetachedHandler(DetachedHandler);
        }

        /// <summary>
        /// Is this DEX object connected
        /// </summary>
        /// <returns>True if connected</returns>
        public bool IsConnected()
        {
            return m_bConnected;
        }

        /// <summary>
        /// Try to hardware reset the Ts3 device
        /// </summary>
        public void Reset()
        {
            // The response is read only when the request was sent; otherwise the reset is silently
            // skipped.
            if (!m_protocolSys.UpgradeResetReq())
            {
                return;
            }
            m_protocolSys.UpgradeResetResp();
        }

        /// <summary>
        /// Get the product name
        /// </summary>
        /// <returns>TS3</returns>
        public string GetProductName()
        {
            return "TS3";
        }

        /// <summary>
        /// Get the firmware version of the device
        /// </summary>
        /// <returns>Version of firmware</returns>
        public Version GetFirmwareVersion()
        {
            m_protocolSys.GenericVersionReq();
            ushort[] version = null;
            // On a failed response this returns 0.0.0 and does not throw. The first three response
            // words become major, minor and build.
            if (!m_protocolSys.GenericVersionResp(out version))
            {
                return new Version(0, 0, 0);
            }
            return new Version(version[0], version[1], version[2]);
        }

        /// <summary>
        /// Get the hardware name of the device
        /// </summary>
        /// <returns>Hardware name of device</returns>
        public string GetHardwareName()
        {
            var success = m_protocolSys.GenericHardwareReq();
            if (!success)
            {
                return "";
            }

            Byte[] rawData = null;
            var gotData = m_protocolSys.GenericHardwareResp(out rawData);
            if (!gotData)
            {
                return "";
            }

            // Hardware name might have unwanted null characters (\0) at both ends
            return System.Text.Encoding.UTF8.GetString(rawData, 0, rawData.Length).Trim('\0');
        }

        /// <summary>
        /// Returns the device mode (BOOTLOADER or APPLICATION).
        /// If an error occurs, an empty string is returned.
        /// </summary>
        /// <returns>Device mode</returns>
        public string GetDeviceMode()
        {
            bool reqOk = m_protocolSys.GenericModeReq();
            if (!reqOk)
            {
                return "";
            }

            Byte deviceMode;
            bool respOk = m_protocolSys.GenericModeResp(out deviceMode);
            if (!respOk)
            {
                return "";
            }

            string ret = "UNDEFINED";
            // Only 1 and 0 are known modes; any other byte gives "UNDEFINED". A communication
            // failure gives "" instead, so callers can tell the two cases apart.
            if (deviceMode == 1)
            {
                ret = "APPLICATION";
            }
            else if (deviceMode == 0)
            {
                ret = "BOOTLOADER";
            }

            return ret;
        }

        /// <summary>
        /// Get a list of available devices; TS3 reports none
        /// </summary>
        /// <param name="defaultText">Default text</param>
        /// <returns>List of available devices</returns>
        public List<string> GetAvailableDevices(out string defaultText)
        {
            defaultText = string.Empty;
            return new List<string>();
        }

        /// <summary>
        /// Get interface to the upgrade module
        /// </summary>
        /// <returns>Upgrade interface</returns>
        public IUpgrade GetUpgradeInterface()
        {
            return m_upgrade;
        }

        /// <summary>
        /// Get interface to developer module
        /// </summary>
        /// <returns>Developer interface</returns>
        public IDeveloper GetDeveloperInterface()
        {
            return m_developer;
        }

        /// <summary>
        /// Get interface to localization
        /// </summary>
        /// <returns>Localization interface</returns>
        public ILocalization GetLocalizationInterface()
        {
            return null;
        }

        /// <summary>
        /// Get interface to settings
        /// </summary>
        /// <returns>Settings interface</returns>
        public ISettings GetSettingsInterface()
        {
            return null;
        }

        #endregion


        #region IDisposable

        bool disposed;

        protected virtual void Dispose(bool disposing)
        {
            // This flag makes further Dispose calls no-ops.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Disconnect already disposes and nulls the modules when connected, so the
                    // null-conditional calls below only matter when it returned early.
                    Disconnect();
                    m_upgrade?.Dispose();
                    m_upgrade = null;
                    m_developer?.Dispose();
                    m_developer = null;
                    
                    m_driver?.Dispose();
                    m_driver = null;
                }
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
