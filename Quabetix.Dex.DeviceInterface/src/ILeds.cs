using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// The LEDs of a device, addressed by id.
    /// </summary>
    #region Public interface ILeds
    public interface ILeds {
        uint LedCount();
        List<DeveloperLedEntry> Info();
        void Set(uint id, uint value);
        uint Get(uint id);
    }
    #endregion Public interface ILeds
}
