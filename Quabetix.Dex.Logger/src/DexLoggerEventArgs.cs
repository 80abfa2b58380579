/*
 * Carries one log entry (source identifier, severity and final message text) to handlers of
 * DexLoggerFactory.LogEvent; every property stays settable after construction.
 */
namespace Quabetix.Dex.Logger
{
    using System;

    public class DexLoggerEventArgs : EventArgs
    {
        public DexLoggerEventArgs(string identifier, LogLevel level, string message)
        {
            this.Identifier = identifier;
            this.Level = level;
            this.Message = message;
        }

        public string Identifier { get; set; }

        public LogLevel Level { get; set; }

        public string Message { get; set; }
    }
}
