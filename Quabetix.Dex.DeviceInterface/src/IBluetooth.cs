/*
 * Each Bluetooth command is a parameterless call with no return value, so a caller gets no result
 * or error back from any of them. IDeveloper.GetBluetooth hands this interface out and returns
 * null when the device lacks it.
 */
namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Bluetooth radio, hands-free, audio and remote control commands of a device.
    /// </summary>
    #region Public interface IBluetooth
    public interface IBluetooth {
        void RadioReset();
        void RadioEnable();
        void RadioDisable();
        void RadioConnect();
        void RadioDisconnect();
        void RadioPairing();
        void RadioClearPairing();
        void HfpAccept();
        void HfpReject();
        void HfpTerminate();
        void HfpTransfer();
        void HfpVoice();
        void HfpLastNumber();
        void AudioA2dp();
        void AudioPhonecall();
        void AudioTelecoil();
        void AudioStop();
        void AvrcpPausePlay();
        void AvrcpNextTrack();
        void AvrcpPrevTrack();
    }
    #endregion Public interface IBluetooth
}
