/*
 * Groups the developer features available for this device behind IDeveloper. Diagnostics and pins
 * are built at construction over the same driver, and every other feature getter returns null.
 * Dispose disposes both helpers once and clears their references.
 */
using System;
using Quabetix.Dex.DeviceInterface;

namespace Quabetix.Dex.Ts3.Plugin
{
    public class DeveloperTs3 : IDeveloper, IDisposable
    {
        #region Private Fields

        //====================================================================
        // PRIVATE

        private Ts3DeviceInterface.ProtocolSys m_protocolSys;
        private Ts3DeviceInterface.ILincolnDriver m_driver;
        private DeveloperDiagnostics m_diagnostics;
        private DeveloperPins m_pins;

        private bool disposed = false;

        #endregion

        #region Public Methods

        /// <summary>
        /// Both helpers receive the same driver, so they share its Protocol object. A null driver
        /// throws here.
        /// </summary>
        public DeveloperTs3(Ts3DeviceInterface.ILincolnDriver driver)
        {
            m_driver = driver;
            m_protocolSys = m_driver.Protocol;
            m_diagnostics = new DeveloperDiagnostics(m_driver);
            m_pins = new DeveloperPins(m_driver);

        }

        public IDiagnostics GetDiagnostics()
        {
            return m_diagnostics;
        }

        /// <summary>
        /// Features with no implementation here return null, so callers must check each getter's
        /// result before using it.
        /// </summary>
        public IMonitor GetMonitor()
        {
            return null;
        }

        public IPins GetPins()
        {
            return m_pins;
        }

        public ILeds GetLeds()
        {
            return null;
        }

        public IIndicators GetIndicators()
        {
            return null;
        }

        public IComlog GetComlog()
        {
            return null;
        }

        public IDac GetDac()
        {
            return null;
        }

        public IBluetooth GetBluetooth()
        {
            return null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Disposes the pins and diagnostics helpers only when disposing is true, then clears both
        /// fields. After Dispose, GetPins and GetDiagnostics return null, and later calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    m_pins?.Dispose();
                    m_pins = null;
                    m_diagnostics?.Dispose();
                    m_diagnostics = null;
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

    }
}
