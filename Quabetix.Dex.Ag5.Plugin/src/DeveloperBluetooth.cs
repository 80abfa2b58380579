/*
 * Sends Bluetooth control commands to the device through a shared ProtocolSys object, one public
 * method per command. Each command method sends a request, then at once reads the matching
 * response. If either step returns false, it throws a DexException whose message names the
 * protocol call that failed. Radio state changes share one request that takes a state byte.
 * Hands-free commands share another request that takes a command byte, and audio playback shares a
 * third that takes a configuration byte. Pairing, unpairing, audio stop and the media-control
 * commands each use their own request with no argument.
 */
using System;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.DeviceInterface;

namespace Quabetix.Dex.Ag5.Plugin
{
	public class DeveloperBluetooth : IBluetooth, IDisposable
	{
	    /// <summary>
	    /// Protocol channel shared by every command method. Each method uses it for one request
	    /// followed by its response, so calls made from several threads at once could interleave
	    /// those pairs.
	    /// </summary>
	    private ProtocolSys m_protocol;

        /// <summary>
        /// Stores the reference without checking it, so a null protocol only shows up as a
        /// NullReferenceException on the first command.
        /// </summary>
        public DeveloperBluetooth(ProtocolSys protocol)
        {
            m_protocol = protocol;
        }

		public void RadioReset()
		{
            // The enum member is cast to a byte because the radio request takes the state as a raw
            // byte; the response below completes the exchange.
            if (!m_protocol.BluetoothRadioReq((byte)ProtocolSys.EBluetoothRadioState.RESET))
            {
                throw new DexException("BluetoothRadioReq");
            }
            byte status;
            // The response is read straight after the request, keeping the two halves of this
            // exchange adjacent on the shared protocol object. The out status byte is received but
            // the method returns nothing.
            if (!m_protocol.BluetoothRadioResp(out status))
            {
                throw new DexException("BluetoothRadioResp");
            }
		}

		/// <summary>
		/// Same request and response sequence as RadioReset, with the ENABLE state byte.
		/// </summary>
		public void RadioEnable()
		{
            if (!m_protocol.BluetoothRadioReq((byte)ProtocolSys.EBluetoothRadioState.ENABLE))
            {
                throw new DexException("BluetoothRadioReq");
            }
            byte status;
            if (!m_protocol.BluetoothRadioResp(out status))
            {
                throw new DexException("BluetoothRadioResp");
            }
		}

		/// <summary>
		/// Same sequence with the DISABLE state byte.
		/// </summary>
		public void RadioDisable()
		{
            if (!m_protocol.BluetoothRadioReq((byte)ProtocolSys.EBluetoothRadioState.DISABLE))
            {
                throw new DexException("BluetoothRadioReq");
            }
            byte status;
            if (!m_protocol.BluetoothRadioResp(out status))
            {
                throw new DexException("BluetoothRadioResp");
            }
		}

		/// <summary>
		/// Same sequence with the CONNECT state byte.
		/// </summary>
		public void RadioConnect()
		{
            if (!m_protocol.BluetoothRadioReq((byte)ProtocolSys.EBluetoothRadioState.CONNECT))
            {
                throw new DexException("BluetoothRadioReq");
            }
            byte status;
            if (!m_protocol.BluetoothRadioResp(out status))
            {
                throw new DexException("BluetoothRadioResp");
            }
		}

		/// <summary>
		/// Same sequence with the DISCONNECT state byte.
		/// </summary>
		public void RadioDisconnect()
		{
            if (!m_protocol.BluetoothRadioReq((byte)ProtocolSys.EBluetoothRadioState.DISCONNECT))
            {
                throw new DexException("BluetoothRadioReq");
            }
            byte status;
            if (!m_protocol.BluetoothRadioResp(out status))
            {
                throw new DexException("BluetoothRadioResp");
            }
		}

		/// <summary>
		/// Pairing has its own request with no argument instead of a radio state byte, and its
		/// response also yields a status byte.
		/// </summary>
		public void RadioPairing()
		{
            if (!m_protocol.BluetoothEnablePairingReq())
            {
                throw new DexException("BluetoothEnablePairingReq");
            }
            byte status;
            if (!m_protocol.BluetoothEnablePairingResp(out status))
            {
                throw new DexException("BluetoothEnablePairingResp");
            }
		}

		/// <summary>
		/// Unpairing likewise uses a dedicated request and a response with a status byte.
		/// </summary>
		public void RadioClearPairing()
		{
            if (!m_protocol.BluetoothUnpairReq())
            {
                throw new DexException("BluetoothUnpairReq");
            }
            byte status;
            if (!m_protocol.BluetoothUnpairResp(out status))
            {
                throw new DexException("BluetoothUnpairResp");
            }
		}

		public void HfpAccept()
		{
            // The hands-free request takes a command byte plus a second byte, which every Hfp
            // method here sets to 0. Its response carries only the success flag.
            if (!m_protocol.BluetoothHfpCommandReq((byte)ProtocolSys.EBluetoothHfpCommandCommand.ACCEPT, (byte)0))
            {
                throw new DexException("BluetoothHfpCommandReq");
            }
            if (!m_protocol.BluetoothHfpCommandResp())
            {
                throw new DexException("BluetoothHfpCommandResp");
            }
		}

		public void HfpReject()
		{
            if (!m_protocol.BluetoothHfpCommandReq((byte)ProtocolSys.EBluetoothHfpCommandCommand.REJECT, (byte)0))
            {
                throw new DexException("BluetoothHfpCommandReq");
            }
            if (!m_protocol.BluetoothHfpCommandResp())
            {
                throw new DexException("BluetoothHfpCommandResp");
            }
		}

		public void HfpTerminate()
		{
            if (!m_protocol.BluetoothHfpCommandReq((byte)ProtocolSys.EBluetoothHfpCommandCommand.TERMINATE, (byte)0))
            {
                throw new DexException("BluetoothHfpCommandReq");
            }
            if (!m_protocol.BluetoothHfpCommandResp())
            {
                throw new DexException("BluetoothHfpCommandResp");
            }
		}

		public void HfpTransfer()
		{
            if (!m_protocol.BluetoothHfpCommandReq((byte)ProtocolSys.EBluetoothHfpCommandCommand.TRANSFER, (byte)0))
            {
                throw new DexException("BluetoothHfpCommandReq");
            }
            if (!m_protocol.BluetoothHfpCommandResp())
            {
                throw new DexException("BluetoothHfpCommandResp");
            }
		}

		public void HfpVoice()
		{
            if (!m_protocol.BluetoothHfpCommandReq((byte)ProtocolSys.EBluetoothHfpCommandCommand.VOICE, (byte)0))
            {
                throw new DexException("BluetoothHfpCommandReq");
            }
            if (!m_protocol.BluetoothHfpCommandResp())
            {
                throw new DexException("BluetoothHfpCommandResp");
            }
		}

		public void HfpLastNumber()
		{
            if (!m_protocol.BluetoothHfpCommandReq((byte)ProtocolSys.EBluetoothHfpCommandCommand.LAST_NUMBER, (byte)0))
            {
                throw new DexException("BluetoothHfpCommandReq");
            }
            if (!m_protocol.BluetoothHfpCommandResp())
            {
                throw new DexException("BluetoothHfpCommandResp");
            }
		}

		/// <summary>
		/// Audio playback methods differ only in the configuration byte sent; the response carries
		/// no data.
		/// </summary>
		public void AudioA2dp()
		{
            if (!m_protocol.BluetoothAudioPlayReq((byte)ProtocolSys.EBluetoothAudioPlayConfiguration.A2DP))
            {
                throw new DexException("BluetoothAudioPlayReq");
            }
            if (!m_protocol.BluetoothAudioPlayResp())
            {
                throw new DexException("BluetoothAudioPlayResp");
            }
		}

		public void AudioPhonecall()
		{
            if (!m_protocol.BluetoothAudioPlayReq((byte)ProtocolSys.EBluetoothAudioPlayConfiguration.PHONECALL))
            {
                throw new DexException("BluetoothAudioPlayReq");
            }
            if (!m_protocol.BluetoothAudioPlayResp())
            {
                throw new DexException("BluetoothAudioPlayResp");
            }
		}

		public void AudioTelecoil()
		{
            if (!m_protocol.BluetoothAudioPlayReq((byte)ProtocolSys.EBluetoothAudioPlayConfiguration.TELECOIL))
            {
                throw new DexException("BluetoothAudioPlayReq");
            }
            if (!m_protocol.BluetoothAudioPlayResp())
            {
                throw new DexException("BluetoothAudioPlayResp");
            }
		}

		/// <summary>
		/// Stopping audio uses a separate request with no configuration argument.
		/// </summary>
		public void AudioStop()
		{
            if (!m_protocol.BluetoothAudioStopReq())
            {
                throw new DexException("BluetoothAudioStopReq");
            }
            if (!m_protocol.BluetoothAudioStopResp())
            {
                throw new DexException("BluetoothAudioStopResp");
            }
		}

		/// <summary>
		/// Each media-control command has its own argument-free request and response pair.
		/// </summary>
		public void AvrcpPausePlay()
		{
            if (!m_protocol.BluetoothAvrcpPausePlayReq())
            {
                throw new DexException("BluetoothAvrcpPausePlayReq");
            }
            if (!m_protocol.BluetoothAvrcpPausePlayResp())
            {
                throw new DexException("BluetoothAvrcpPausePlayResp");
            }
		}

		public void AvrcpNextTrack()
		{
            if (!m_protocol.BluetoothAvrcpNextTrackReq())
            {
                throw new DexException("BluetoothAvrcpNextTrackReq");
            }
            if (!m_protocol.BluetoothAvrcpNextTrackResp())
            {
                throw new DexException("BluetoothAvrcpNextTrackResp");
            }
		}

		public void AvrcpPrevTrack()
		{
            if (!m_protocol.BluetoothAvrcpPrevTrackReq())
            {
                throw new DexException("BluetoothAvrcpPrevTrackReq");
            }
            if (!m_protocol.BluetoothAvrcpPrevTrackResp())
            {
                throw new DexException("BluetoothAvrcpPrevTrackResp");
            }
		}

		/// <summary>
		/// Set by the first Dispose call so that later calls return at once.
		/// </summary>
		private bool disposed;

		/// <summary>
		/// Only records that disposal happened; the disposing argument is not examined and
		/// m_protocol is left as it is.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
			{
				return;
			}

			// Note disposing has been done.
			disposed = true;
		}

		/// <summary>
		/// Releases all resource used by this <see cref="DeveloperBluetooth"/> object.
		/// </summary>
		public void Dispose()
		{
			// Routes the public Dispose through the virtual overload so that a subclass override
			// also runs.
			Dispose(true);
		}
	}
}
