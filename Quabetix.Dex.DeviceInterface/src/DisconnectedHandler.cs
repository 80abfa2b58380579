using System;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Raised by an IDevice when its device is detached.
    /// The plug-ins pass null as the event data.
    /// </summary>
    /// <param name="sender">The device</param>
    /// <param name="args">Unused</param>
    #region Public delegate DisconnectedHandler
    public delegate void DisconnectedHandler(object sender, EventArgs args);
    #endregion Public delegate DisconnectedHandler
}
