namespace Quabetix.Dex.Ag5Protocol
{
    /// <summary>
    /// The device logs by index, as LOG COUNT/INFO number them; the application log comes first.
    /// </summary>
    public enum EDexLogId
    {
        applog,
    }
}
