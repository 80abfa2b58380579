namespace Quabetix.Dex.Ag5Protocol
{
    /// <summary>
    /// How FirmwareUpgrade reads the state byte of FWU STATUS (ProtocolSysDef.EFwuStatusState):
    /// error fails, upgrading is under way, transfer keeps polling, and an upgrade that ended
    /// (success, nothing pending or waiting) counts as done.
    /// </summary>
    public enum EDexFwuStatus
    {
        error = ProtocolSysDef.EFwuStatusState.ERROR,
        upgrading = ProtocolSysDef.EFwuStatusState.UPGRADING,
        abort_previous_custom = ProtocolSysDef.EFwuStatusState.NA,
        abort_crc = ProtocolSysDef.EFwuStatusState.TRANSFER,
        abort_timeout = ProtocolSysDef.EFwuStatusState.SUCCESS,
        ok_awaiting = ProtocolSysDef.EFwuStatusState.WAIT,
    }
}
