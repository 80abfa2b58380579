using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// The communication log of a device: its channels and the messages it has buffered.
    /// </summary>
    #region Public interface IComlog
    public interface IComlog {
        Dictionary<byte, DeveloperComlogInfo> Info();
        List<DeveloperComlogEntry> Read();
    }
    #endregion Public interface IComlog
}
