using System;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Event data of IUpgrade.UpgradeStatus.
    /// </summary>
    #region Public class DeviceInterfaceUpgradeStatusArgs
    public class DeviceInterfaceUpgradeStatusArgs : EventArgs {
        /// <summary>
        /// Create the DeviceInterfaceUpgradeStatusArgs
        /// </summary>
        /// <param name="status">Upgrade status</param>
        /// <param name="message">Text for the user</param>
        /// <param name="finished">True when the upgrade has ended, with success or failure</param>
        #region Public method DeviceInterfaceUpgradeStatusArgs
        public DeviceInterfaceUpgradeStatusArgs(EUpgradeStatus status, string message, bool finished) {
            Status = status;
            Message = message;
            Finished = finished;
        }
        #endregion Public method DeviceInterfaceUpgradeStatusArgs

        /// <summary>
        /// Upgrade status
        /// </summary>
        public EUpgradeStatus Status { get; }

        /// <summary>
        /// Text for the user
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// True when the upgrade has ended
        /// </summary>
        public bool Finished { get; }
    }
    #endregion Public class DeviceInterfaceUpgradeStatusArgs
}
