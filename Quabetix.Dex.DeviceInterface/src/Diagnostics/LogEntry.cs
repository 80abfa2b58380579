using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface.Diagnostics {
    /// <summary>
    /// One line of a device log: one item per column of IDiagnostics.LogHeader.
    /// </summary>
    #region Public class LogEntry
    public class LogEntry {
        /// <summary>
        /// The column values
        /// </summary>
        public List<string> Items { get; } = new List<string>();
    }
    #endregion Public class LogEntry
}
