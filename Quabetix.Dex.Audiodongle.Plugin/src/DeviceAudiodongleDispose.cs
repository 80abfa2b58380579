using System;

namespace Quabetix.Dex.Audiodongle.Plugin
{
    public partial class DeviceAudiodongle : IDisposable
    {
        /// <summary>
        /// Has Dispose already been called?
        /// </summary>
        private bool disposed = false;

        #region IDispose

        /// <summary>
        /// Dispose-method
        /// </summary>
        /// <param name="disposing">True if managed resources will be disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            // Protect re-entry
            if (!disposed)
            {
                // If disposing is true, the Dispose-method was called
                if (disposing)
                {
                    // Disconnect the plugin
                    Disconnect();

                    // Dispose of the developer
                    m_developer?.Dispose();
                    // Disconnect already cleared this when connected; the null check makes the
                    // repeat harmless.
                    m_developer = null;

                    // Dispose of the settings
                    m_settings?.Dispose();
                    m_settings = null;

                    // Dispose of the upgrade
                    m_upgrade?.Dispose();
                    m_upgrade = null;

                    // Dispose of the protocol
                    m_protocol?.Dispose();
                    // With the protocol gone, this instance cannot be connected again; Connect
                    // would dereference null.
                    m_protocol = null;
                }

                // Hereby it's done
                disposed = true;
            }
        }

        /// <summary>
        /// Dispose this instance of plugin
        /// </summary>
        public void Dispose()
        {
            // Dispose of the plugin
            Dispose(true);

            // Now prevent the GC from finalizing this instance
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
