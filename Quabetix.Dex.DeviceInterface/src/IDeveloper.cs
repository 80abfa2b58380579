using System;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Developer tools of a device. Each getter returns null for a tool the device lacks.
    /// </summary>
    #region Public interface IDeveloper
    public interface IDeveloper : IDisposable {
        IDiagnostics GetDiagnostics();
        IMonitor GetMonitor();
        IPins GetPins();
        ILeds GetLeds();
        IIndicators GetIndicators();
        IComlog GetComlog();
        IDac GetDac();
        IBluetooth GetBluetooth();
    }
    #endregion Public interface IDeveloper
}
