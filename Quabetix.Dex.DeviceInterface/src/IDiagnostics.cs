using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Logs kept by a device, each under a key.
    /// </summary>
    #region Public interface IDiagnostics
    public interface IDiagnostics {
        Dictionary<byte, string> LogInfo();
        List<string> LogHeader(byte key);
        List<Diagnostics.LogEntry> LogReadAll(byte key);
        void LogClear(byte key);
    }
    #endregion Public interface IDiagnostics
}
