namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// DAC tool of a device. No plug-in offers one: IDeveloper.GetDac returns null.
    /// </summary>
    #region Public interface IDac
    public interface IDac {
    }
    #endregion Public interface IDac
}
