using System;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Reports the time an upgrade has taken and the time it is expected to take still.
    /// </summary>
    /// <param name="sender">The upgrade interface</param>
    /// <param name="timePassed">Time since the upgrade started</param>
    /// <param name="timeRemaining">Estimated time left</param>
    #region Public delegate UpgradeTimeEstimationHandler
    public delegate void UpgradeTimeEstimationHandler(object sender, TimeSpan timePassed, TimeSpan timeRemaining);
    #endregion Public delegate UpgradeTimeEstimationHandler
}
