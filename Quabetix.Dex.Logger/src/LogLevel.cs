/*
 * Severities from most to least severe; higher values are more verbose.
 */
namespace Quabetix.Dex.Logger
{
    public enum LogLevel
    {
        Error,
        Warning,
        Info,
        Debug,
        Trace,
    }
}
