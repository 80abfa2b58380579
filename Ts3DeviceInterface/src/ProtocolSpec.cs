namespace Ts3DeviceInterface.protocolSpec.log
{
    /// <summary>
    /// The device logs by index, as LOG_COUNT/LOG_INFO number them; the upgrade's apply messages
    /// go to the first.
    /// </summary>
    public enum ELogId
    {
        apply = 0,
    }
}

namespace Ts3DeviceInterface.protocolSpec.generic
{
    /// <summary>
    /// Index of each part in the u16[3] version of GENERIC_BOOTLOADERVERSION_RESP.
    /// </summary>
    public enum EBootloaderVersionResp
    {
        major = 0,
        minor = 1,
    }
}
