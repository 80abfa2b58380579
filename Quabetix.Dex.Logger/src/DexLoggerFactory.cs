/*
 * Central dispatcher: loggers forward entries here, each is dropped unless its level is at or
 * below CurrentLevel, and the rest are raised as LogEvent with a null sender.
 */
namespace Quabetix.Dex.Logger
{
    using System;

    public static class DexLoggerFactory
    {
        public static event EventHandler<DexLoggerEventArgs> LogEvent;

        /// <summary>
        /// Defaults to Error, the enum's zero value, so only errors pass until it is raised.
        /// </summary>
        public static LogLevel CurrentLevel { get; set; }

        public static DexLogger GetLogger(string identifier)
        {
            return new DexLogger(identifier);
        }

        internal static void Log(string identifier, LogLevel level, Func<string> messageFunc)
        {
            if (level <= CurrentLevel)
            {
                string message = null;

                try
                {
                    message = messageFunc();
                }
                catch (Exception ex)
                {
                    // A throwing formatter still yields an entry containing the exception text
                    // instead of propagating it.
                    message = $"Deferred message creator threw exeption {ex}";
                }

                LogEvent?.Invoke(null, new DexLoggerEventArgs(identifier, level, message));
            }
        }

        internal static void Log(string identifier, LogLevel level, string message)
        {
            if (level <= CurrentLevel)
            {
                LogEvent?.Invoke(null, new DexLoggerEventArgs(identifier, level, message));
            }
        }
    }
}
