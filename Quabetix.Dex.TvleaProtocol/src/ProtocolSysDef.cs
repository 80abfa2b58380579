using System;
using System.IO;
using System.Collections.Generic;
using Quabetix.Dex.Utilities;
using Quabetix.Dex.UsbGenericHid;

namespace Quabetix.Dex.TvleaProtocol
{	
	public abstract partial class ProtocolSysDef: ProtocolBase
	{
		/// mode = BOOTLOADER/APPLICATION (current running mode at time of call)
		public void GenericVersionReq()
		{
			// A request with no fields still goes through Typestream, so every request is built
			// and sent the same way.
			Typestream Request = new Typestream();
			
			// SendRequest only transmits. The reply has to be collected separately with
			// GenericVersionResp.
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_VERSION_REQ);
		}
		
		/// <param name="Protocol">Specifies the communication protocol revision number (valid when revision = major*1000 + minor*100 + patch)</param>
		/// <param name="Bootloader">Version numbers listed in the order: major, minor, patch</param>
		/// <param name="Application">Version numbers listed in the order: major, minor, patch</param>
		/// <param name="Mode">BOOTLOADER/APPLICATION (current running mode at time of call)</param>
		public void GenericVersionResp(out ushort Protocol, out ushort[] Bootloader, out ushort[] Application, out byte Mode)
		{			
			// C# requires out parameters to be assigned before use. Each Get below overwrites
			// these defaults.
			Protocol = 0;
			Bootloader = null;
			Application = null;
			Mode = 0;
			
			byte[] RawResponse;
			
			// Blocks until the reply with id 1 is read. The payload bytes are then decoded field
			// by field.
			ReadResponse(PROTOCOL_SYS_GENERIC_VERSION_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Fields are read in wire order: ushort protocol, 3 ushorts, 3 ushorts, then 1 byte.
			// Reordering these Gets misreads every later field.
			Response.Get(out Protocol);
			// Fixed count of 3, in the order major, minor, patch. For 1.2.3 the combined number is
			// 1*1000 + 2*100 + 3 = 1203.
			Response.Get(out Bootloader, 3);
			Response.Get(out Application, 3);
			Response.Get(out Mode);
		}
		
		public void GenericHardwareReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_HARDWARE_REQ);
		}
		
		/// <param name="Board">Defined at development time, single value may not be valid across multiple generations of hardware</param>
		public void GenericHardwareResp(out byte[] Board)
		{			
			Board = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_GENERIC_HARDWARE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// The board field is a fixed 32 bytes, not length-prefixed.
			Response.Get(out Board, 32);
		}
		
		/// mode = BOOTLOADER/APPLICATION (current running mode at time of call)
		public void GenericModeReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_MODE_REQ);
		}
		
		/// <param name="Mode">BOOTLOADER/APPLICATION (current running mode at time of call)</param>
		public void GenericModeResp(out byte Mode)
		{			
			Mode = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_GENERIC_MODE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Mode);
		}
		
		/// returning unique chip id as ascii
		public void GenericUniqueChipIdReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_UNIQUECHIPID_REQ);
		}
		
		/// <param name="ChipId">MSB first</param>
		public void GenericUniqueChipIdResp(out byte[] ChipId)
		{			
			ChipId = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_GENERIC_UNIQUECHIPID_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// The chip id is a fixed 16-byte field, most significant byte first.
			Response.Get(out ChipId, 16);
		}
		
		/// echo data back
		/// <param name="ResponseCount">Number of responses expected</param>
		/// <param name="SendData">Data to be sent to device</param>
		public void GenericEchoReq(uint ResponseCount, byte[] SendData)
		{
			// Layout on the wire: uint response count, uint byte count, then the data bytes.
			Typestream Request = new Typestream();
			// Asks the device to answer with this many echo replies. Call GenericEchoResp once per
			// expected reply.
			Request.Add( ResponseCount );
			// The explicit length prefix lets the device find where SendData ends. SendData must
			// not be null.
			Request.Add( (uint)SendData.Length );
			Request.Add( SendData );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_ECHO_REQ);
		}
		
		/// <param name="ResponseData">Data sent by request</param>
		public void GenericEchoResp(out byte[] ResponseData)
		{			
			ResponseData = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_GENERIC_ECHO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			uint ResponseLength;
			// The uint length comes first and sizes the array that follows. A reply of 0 yields an
			// empty array.
			Response.Get(out ResponseLength);
			Response.Get(out ResponseData, (int)ResponseLength);
		}
		
		/// returning communication protocol revision number
		public void GenericProtocolReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_PROTOCOL_REQ);
		}
		
		/// <param name="Revision">communication protocol revision number (valid when revision = major*1000 + minor*100 + patch)</param>
		public void GenericProtocolResp(out ushort Revision)
		{			
			Revision = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_GENERIC_PROTOCOL_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Revision);
		}
		
		/// <param name="Mode">BOOTLOADER/APPLICATION</param>
		/// <param name="Args">Optional arguments specific to the requested mode</param>
		public void GenericExecuteModeReq(byte Mode, byte[] Args)
		{
			Typestream Request = new Typestream();
			// The Mode byte uses EGenericExecuteModeMode values.
			Request.Add( Mode );
			// The length prefix is a single byte, so Args must be at most 255 bytes for the prefix
			// to match. Pass an empty array, not null, when there are no arguments.
			Request.Add( (byte)Args.Length );
			Request.Add( Args );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_EXECUTEMODE_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void GenericExecuteModeResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_GENERIC_EXECUTEMODE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// returning current bootloader version
		public void GenericBootloaderVersionReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_REQ);
		}
		
		/// <param name="Version">Numbers in the order major, minor, patch meaning: version = major*1000 + minor*100 + patch</param>
		public void GenericBootloaderVersionResp(out ushort[] Version)
		{			
			Version = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Three ushorts: major, minor, patch. Version 2.0.5 gives 2*1000 + 0*100 + 5 = 2005.
			Response.Get(out Version, 3);
		}
		
		/// Reset the device
		public void GenericResetReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_RESET_REQ);
		}
		
		/// <summary>
		/// The reset reply carries no fields.
		/// </summary>
		public void GenericResetResp()
		{			
			byte[] RawResponse;
			
			// Reading the reply is still needed to consume it before the next request's reply is
			// expected. The Typestream built from it is not read.
			ReadResponse(PROTOCOL_SYS_GENERIC_RESET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// Determines if verification is enabled for running applications
		public void GenericVerificationReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_GENERIC_VERIFICATION_REQ);
		}
		
		/// <param name="Signing">Enumeration of verification requirements (NONE/RELEASE/DEVELOPER)</param>
		public void GenericVerificationResp(out byte Signing)
		{			
			Signing = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_GENERIC_VERIFICATION_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Signing);
		}
		
		/// Read back audio alignment status (for debugging)
		public void TestTestAlignmentReq(byte[] Info, uint ReadRate, byte FirstMarginSize, short[] FleepimAlignment, uint WriteRate, byte WriteBlockSamples, uint[] AlignmentStatistics)
		{
			Typestream Request = new Typestream();
			// Info is sent as a fixed 5-element field. The caller supplies it in the slot the
			// device expects.
			Request.Add( Info, 5 );
			Request.Add( ReadRate );
			Request.Add( FirstMarginSize );
			// FleepimAlignment is a fixed 3-element field of shorts.
			Request.Add( FleepimAlignment, 3 );
			Request.Add( WriteRate );
			Request.Add( WriteBlockSamples );
			// The statistics count is a ushort, so at most 65535 entries fit the prefix.
			Request.Add( (ushort)AlignmentStatistics.Length );
			Request.Add( AlignmentStatistics );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_TEST_TESTALIGNMENT_REQ);
		}
		
		/// <summary>
		/// Decodes exactly the layout TestTestAlignmentReq sends, in the same field order.
		/// </summary>
		public void TestTestAlignmentResp(out byte[] Info, out uint ReadRate, out byte FirstMarginSize, out short[] FleepimAlignment, out uint WriteRate, out byte WriteBlockSamples, out uint[] AlignmentStatistics)
		{			
			Info = null;
			ReadRate = 0;
			FirstMarginSize = 0;
			FleepimAlignment = null;
			WriteRate = 0;
			WriteBlockSamples = 0;
			AlignmentStatistics = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_TEST_TESTALIGNMENT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Info, 5);
			Response.Get(out ReadRate);
			Response.Get(out FirstMarginSize);
			Response.Get(out FleepimAlignment, 3);
			Response.Get(out WriteRate);
			Response.Get(out WriteBlockSamples);
			ushort AlignmentStatisticsLength;
			// The ushort count is read before the uint array it sizes.
			Response.Get(out AlignmentStatisticsLength);
			Response.Get(out AlignmentStatistics, (int)AlignmentStatisticsLength);
		}
		
		/// <param name="Line">Debug string which is logged on the shell</param>
		public void TestTracePrintReq(byte[] Line)
		{
			Typestream Request = new Typestream();
			// The trace line length prefix is one byte, so the line must be at most 255 bytes for
			// the prefix to match.
			Request.Add( (byte)Line.Length );
			Request.Add( Line );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_TEST_TRACEPRINT_REQ);
		}
		
		public void TestTracePrintResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_TEST_TRACEPRINT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		public void SystemFactoryResetReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_FACTORYRESET_REQ);
		}
		
		public void SystemFactoryResetResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_FACTORYRESET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// <param name="Type">AC3/PCM/ANALOG</param>
		public void SystemGetNumStreamsReq(byte Type ) // enum ESystemGetNumStreamsType
		{
			Typestream Request = new Typestream();
			// The Type byte uses ESystemGetNumStreamsType values, where 0 is TOTAL.
			Request.Add( Type );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_GETNUMSTREAMS_REQ);
		}
		
		/// <param name="Status">OK, ERROR</param>
		/// <param name="Count"></param>
		public void SystemGetNumStreamsResp(out byte Status, out uint Count)
		{			
			Status = 0;
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_GETNUMSTREAMS_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Status first, then the uint count.
			Response.Get(out Status);
			Response.Get(out Count);
		}
		
		public void SystemLockDebugReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_LOCKDEBUG_REQ);
		}
		
		public void SystemLockDebugResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_LOCKDEBUG_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		public void SystemStateReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_STATE_REQ);
		}
		
		/// <param name="Name">Device specific textual name of the current</param>
		public void SystemStateResp(out byte[] Name)
		{			
			Name = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_STATE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			byte NameLength;
			// The name length is a single byte, so names of up to 255 bytes can be returned.
			Response.Get(out NameLength);
			Response.Get(out Name, (int)NameLength);
		}
		
		public void SystemSelftestReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_SELFTEST_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		/// <param name="Report"></param>
		public void SystemSelftestResp(out byte Status, out byte[] Report)
		{			
			Status = 0;
			Report = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_SELFTEST_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Status precedes the byte-length-prefixed report.
			Response.Get(out Status);
			byte ReportLength;
			Response.Get(out ReportLength);
			Response.Get(out Report, (int)ReportLength);
		}
		
		/// Request sent from master (e.g. PC) to slave (e.g. DEX) to play sine wave
		/// <param name="Interval">ms</param>
		/// <param name="Mixer">LEFT/RIGHT/MONO/STEREO</param>
		public void SystemAudioPlayReq(uint Interval, byte Mixer, byte Synchronization)
		{
			Typestream Request = new Typestream();
			// Interval is in ms, sent as a uint before the Mixer and Synchronization bytes.
			Request.Add( Interval );
			Request.Add( Mixer );
			Request.Add( Synchronization );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_AUDIOPLAY_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void SystemAudioPlayResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_AUDIOPLAY_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		public void SystemAudioStopReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_AUDIOSTOP_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void SystemAudioStopResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_AUDIOSTOP_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Password"></param>
		public void SystemDefaultResetReq(byte[] Password)
		{
			Typestream Request = new Typestream();
			// Password is a fixed 32-byte field.
			Request.Add( Password, 32 );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_DEFAULTRESET_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void SystemDefaultResetResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_DEFAULTRESET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Mode">NORMAL/FORCETOOCOLD/FORCETOOHOT/FORCEGOOD</param>
		public void SystemTemperatureFailConfigureReq(byte Mode)
		{
			Typestream Request = new Typestream();
			// The mode byte uses ESystemTemperatureFailConfigureMode values.
			Request.Add( Mode );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_TEMPERATUREFAILCONFIGURE_REQ);
		}
		
		public void SystemTemperatureFailConfigureResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_TEMPERATUREFAILCONFIGURE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// <param name="Enable">0: Disabled, 1: Enabled</param>
		public void SystemAudioSyncReq(byte Enable)
		{
			Typestream Request = new Typestream();
			Request.Add( Enable );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_AUDIOSYNC_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void SystemAudioSyncResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_AUDIOSYNC_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Check buffer usage
		public void SystemAudioAnalyzeBufferUsageReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_AUDIOANALYZEBUFFERUSAGE_REQ);
		}
		
		public void SystemAudioAnalyzeBufferUsageResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_AUDIOANALYZEBUFFERUSAGE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// <param name="State">OFF/ON</param>
		public void SystemPwmLedsReq(byte State)
		{
			Typestream Request = new Typestream();
			Request.Add( State );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_PWMLEDS_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void SystemPwmLedsResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_PWMLEDS_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Transition">Transition id</param>
		public void SystemTransitionReq(uint Transition)
		{
			Typestream Request = new Typestream();
			// The transition id is sent as an unchecked uint.
			Request.Add( Transition );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_TRANSITION_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void SystemTransitionResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_TRANSITION_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Used to reset codec
		public void SystemResetCodecReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SYSTEM_RESETCODEC_REQ);
		}
		
		public void SystemResetCodecResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SYSTEM_RESETCODEC_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// Start of continuous transmitting test mode
		/// <param name="Power">dB: <0 attenuator, =0 nominal, >0 gain</param>
		/// <param name="TxType">enum ERadioTestTxStartTxType</param>
		/// <param name="Bitrate">enum ERadioTestTxStartBitrate</param>
		public void RadioTestTxStartReq(byte Channel, sbyte Power, byte TxType, byte Bitrate)
		{
			Typestream Request = new Typestream();
			Request.Add( Channel );
			// Power is signed: negative attenuates, 0 is nominal, positive adds gain, in dB.
			Request.Add( Power );
			Request.Add( TxType );
			Request.Add( Bitrate );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RADIOTEST_TXSTART_REQ);
		}
		
		/// <param name="Status">enum ERadioTestTxStartStatus</param>
		/// <param name="Power">ATTENUATOR/NOMINAL/GAIN (dB)</param>
		public void RadioTestTxStartResp(out byte Status, out sbyte Power)
		{			
			Status = 0;
			Power = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RADIOTEST_TXSTART_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			// Power in the reply is also signed dB and is read after Status.
			Response.Get(out Power);
		}
		
		/// Stop radio test mode
		public void RadioTestStopReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RADIOTEST_STOP_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void RadioTestStopResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RADIOTEST_STOP_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Direct Test Mode: Transmit packets and discard result (used when DUT is RX later
		/// <param name="Address">0x8E89BED6 is normal</param>
		/// <param name="Bitrate">enum ERadioTestTransmitBitrate</param>
		public void RadioTestTransmitReq(uint Address, byte Channel, byte Bitrate, byte[] Data)
		{
			Typestream Request = new Typestream();
			// The DTM doc gives 0x8E89BED6 as the usual access address, sent as a uint.
			Request.Add( Address );
			Request.Add( Channel );
			Request.Add( Bitrate );
			// The uint length prefix precedes Data. Data must not be null.
			Request.Add( (uint)Data.Length );
			Request.Add( Data );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RADIOTEST_TRANSMIT_REQ);
		}
		
		/// <param name="Status">enum ERadioTestTransmitStatus</param>
		public void RadioTestTransmitResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RADIOTEST_TRANSMIT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Direct Test Mode: Receive those packets
		/// <param name="Window">Minimal time to wait for packets/events in milliseconds</param>
		/// <param name="Address">0x8E89BED6 is normal</param>
		/// <param name="Bitrate">enum ERadioTestReceiveBitrate</param>
		public void RadioTestReceiveReq(uint Window, uint Address, byte Channel, byte Bitrate)
		{
			Typestream Request = new Typestream();
			// Window is the minimum wait in milliseconds before the device reports.
			Request.Add( Window );
			Request.Add( Address );
			Request.Add( Channel );
			Request.Add( Bitrate );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RADIOTEST_RECEIVE_REQ);
		}
		
		/// <param name="Status">enum ERadioTestReceiveStatus</param>
		/// <param name="Rssi"></param>
		public void RadioTestReceiveResp(out byte Status, out sbyte Rssi, out byte[] Data)
		{			
			Status = 0;
			Rssi = 0;
			Data = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RADIOTEST_RECEIVE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			// Rssi is a signed byte, so readings below zero come back as negative values.
			Response.Get(out Rssi);
			uint DataLength;
			// The uint length precedes the received packet bytes. A reply of 0 gives an empty
			// Data.
			Response.Get(out DataLength);
			Response.Get(out Data, (int)DataLength);
		}
		
		/// 1/2 antenna diversity
		/// <param name="Number"></param>
		public void RadioTestAntennaReq(byte Number)
		{
			Typestream Request = new Typestream();
			// The doc describes values 1 or 2 for antenna diversity.
			Request.Add( Number );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RADIOTEST_ANTENNA_REQ);
		}
		
		/// <param name="Status">enum ERadioTestAntennaStatus</param>
		public void RadioTestAntennaResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RADIOTEST_ANTENNA_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Mux">AUTO/SPDIF/ANALOG/TESTTONE</param>
		/// <param name="Codec">PCM/G722/LC3</param>
		/// <param name="SampleRate">Hz (0 = UNCHANGED)</param>
		/// <param name="Synchronization">enum EDspPlaySynchronization</param>
		/// <param name="SampleSets">Intervals of 10ms</param>
		/// <param name="Channels">CHANNELS1/CHANNELS2</param>
		/// <param name="Mixer">LEFT/RIGHT/MONO/STEREO</param>
		public void DspPlayReq(byte Mux, byte Codec, uint SampleRate, byte Synchronization, ushort SampleSets, byte Channels, byte Mixer)
		{
			Typestream Request = new Typestream();
			// The order below must match the device layout: Mux, Codec, uint SampleRate,
			// Synchronization, ushort SampleSets, Channels, Mixer.
			Request.Add( Mux );
			Request.Add( Codec );
			// A SampleRate of 0 keeps the current rate.
			Request.Add( SampleRate );
			Request.Add( Synchronization );
			// SampleSets counts 10 ms intervals, so 100 requests 1 second.
			Request.Add( SampleSets );
			Request.Add( Channels );
			Request.Add( Mixer );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_PLAY_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspPlayResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_PLAY_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		public void DspStopReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_STOP_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspStopResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_STOP_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Mixer">LEFT/RIGHT/MONO/STEREO</param>
		public void DspMixerReq(byte Mixer)
		{
			Typestream Request = new Typestream();
			Request.Add( Mixer );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_MIXER_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspMixerResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_MIXER_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="FreqLeft">Hz</param>
		/// <param name="SampleRate">Hz (0 = UNCHANGED)</param>
		/// <param name="Effect">NORMAL/PAN</param>
		public void DspTesttoneReq(uint FreqLeft, uint AmpLeft, uint FreqRight, uint AmpRight, uint SampleRate, uint SampleSets, byte Channels, byte Effect)
		{
			Typestream Request = new Typestream();
			// Four uints in left/right frequency-amplitude order, then rate, sets, and two bytes.
			Request.Add( FreqLeft );
			Request.Add( AmpLeft );
			Request.Add( FreqRight );
			Request.Add( AmpRight );
			// A SampleRate of 0 leaves the rate unchanged.
			Request.Add( SampleRate );
			Request.Add( SampleSets );
			Request.Add( Channels );
			Request.Add( Effect );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_TESTTONE_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspTesttoneResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_TESTTONE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Start the LUFS detector
		/// <param name="Duration"></param>
		public void DspLufsStartReq(uint Duration)
		{
			Typestream Request = new Typestream();
			// Duration has no documented unit. Collect the result later with DspLufsResultReq.
			Request.Add( Duration );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_LUFSSTART_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspLufsStartResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_LUFSSTART_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Get the LUFS result after the LUFS detector is done
		public void DspLufsResultReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_LUFSRESULT_REQ);
		}
		
		/// <param name="Status">OK/ONGOING/ERROR</param>
		/// <param name="Lufs0"></param>
		/// <param name="Lufs1"></param>
		public void DspLufsResultResp(out byte Status, out float Lufs0, out float Lufs1)
		{			
			Status = 0;
			Lufs0 = 0;
			Lufs1 = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_LUFSRESULT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			// Lufs0 and Lufs1 are 4-byte floats read after Status. They are meaningful only when
			// Status is OK.
			Response.Get(out Lufs0);
			Response.Get(out Lufs1);
		}
		
		/// Control SPDIF through debug
		/// <param name="Mode">enum EDspSpdifThroughMode</param>
		public void DspSpdifThroughReq(byte Mode)
		{
			Typestream Request = new Typestream();
			Request.Add( Mode );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_SPDIFTHROUGH_REQ);
		}
		
		/// <param name="Status">enum EDspSpdifThroughStatus</param>
		public void DspSpdifThroughResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_SPDIFTHROUGH_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Request sent from master (e.g. PC) to DUT (e.g. DEX) to perform power action to hearing aid
		/// <param name="Action1">NONE/HOLD/RELEASE</param>
		/// <param name="Delay">ms</param>
		/// <param name="Action2">NONE/HOLD/RELEASE</param>
		public void DspPowerReq(byte Action1, uint Delay, byte Action2)
		{
			Typestream Request = new Typestream();
			// Action1, then a uint Delay in ms, then Action2, so the device can run two actions
			// with a gap between them.
			Request.Add( Action1 );
			Request.Add( Delay );
			Request.Add( Action2 );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_POWER_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspPowerResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_POWER_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Request sent from master (e.g. PC) to slave (e.g. DEX) to request IO
		/// <param name="Port">0-4: Ports 0-4</param>
		/// <param name="Pin">Pin 0-7</param>
		/// <param name="Mode">INPUT_READ</param>
		public void DspPioReq(byte Port, byte Pin, byte Mode)
		{
			Typestream Request = new Typestream();
			// Port 0-4 and Pin 0-7 per the doc. Mode 0 (INPUT_READ) is the only defined mode.
			Request.Add( Port );
			Request.Add( Pin );
			Request.Add( Mode );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_PIO_REQ);
		}
		
		/// <param name="Value">0: Low, 1: High</param>
		/// <param name="Status">OK/ERROR</param>
		public void DspPioResp(out byte Value, out byte Status)
		{			
			Value = 0;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_PIO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Value comes before Status here, unlike most replies that put Status first.
			Response.Get(out Value);
			Response.Get(out Status);
		}
		
		/// <param name="Mode">PREAGC/PREDCREMOVAL/POSTAGC/OFF</param>
		public void DspDebugCodecReq(byte Mode)
		{
			Typestream Request = new Typestream();
			Request.Add( Mode );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_DEBUGCODEC_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspDebugCodecResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_DEBUGCODEC_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Period">How often temperature slew is controlled in seconds</param>
		public void DspTempStartReq(uint Period)
		{
			Typestream Request = new Typestream();
			// Period is in seconds.
			Request.Add( Period );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_TEMPSTART_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspTempStartResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_TEMPSTART_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		public void DspTempStopReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_TEMPSTOP_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspTempStopResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_TEMPSTOP_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="BytesPerSample">2 or 3</param>
		public void DspPcmDstReq(byte BytesPerSample)
		{
			Typestream Request = new Typestream();
			// The doc allows only 2 or 3 bytes per sample.
			Request.Add( BytesPerSample );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_PCMDST_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspPcmDstResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_PCMDST_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Mux">AUTO/SPDIF/ANALOG/TESTTONE</param>
		public void DspMuxReq(byte Mux)
		{
			Typestream Request = new Typestream();
			Request.Add( Mux );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DSP_MUX_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void DspMuxResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DSP_MUX_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// returning firmware upgrade info
		public void FwuInfoReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FWU_INFO_REQ);
		}
		
		/// <param name="Bootloader">Version numbers listed in the order: major, minor, patch (version = major*1000 + minor*100 + patch)</param>
		/// <param name="Application">Version numbers listed in the order: major, minor, patch</param>
		/// <param name="Date"></param>
		/// <param name="Time"></param>
		/// <param name="Signing">Enumeration of verification requirements (NONE/RELEASE/DEVELOPER)</param>
		public void FwuInfoResp(out ushort Protocol, out ushort[] Bootloader, out ushort[] Application, out byte[] Date, out byte[] Time, out byte[] Board, out byte Signing)
		{			
			Protocol = 0;
			Bootloader = null;
			Application = null;
			Date = null;
			Time = null;
			Board = null;
			Signing = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FWU_INFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Wire order: ushort protocol, 3+3 ushort versions, 12 date bytes, 9 time bytes, 32
			// board bytes, then signing. These sizes are fixed, not length-prefixed.
			Response.Get(out Protocol);
			Response.Get(out Bootloader, 3);
			Response.Get(out Application, 3);
			// Date and Time are fixed-width text fields of 12 and 9 bytes.
			Response.Get(out Date, 12);
			Response.Get(out Time, 9);
			Response.Get(out Board, 32);
			// The Signing byte uses EFwuInfoSigning values.
			Response.Get(out Signing);
		}
		
		public void FwuStatusReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FWU_STATUS_REQ);
		}
		
		/// <param name="State">Enumeration of state (NA/ERROR/TRANSFER/UPGRADING/SUCCESS)</param>
		/// <param name="Percentage">When upgrading, this provides an indication of progress</param>
		public void FwuStatusResp(out byte State, out byte Percentage)
		{			
			State = 0;
			Percentage = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FWU_STATUS_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out State);
			// Percentage is meaningful while State is UPGRADING.
			Response.Get(out Percentage);
		}
		
		/// Used to obtain flash size and sector/page sizes
		public void FwuFlashInfoReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FWU_FLASHINFO_REQ);
		}
		
		/// <param name="FlashSize"></param>
		/// <param name="SectorSize"></param>
		/// <param name="PageSize"></param>
		public void FwuFlashInfoResp(out uint FlashSize, out uint SectorSize, out ushort PageSize)
		{			
			FlashSize = 0;
			SectorSize = 0;
			PageSize = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FWU_FLASHINFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out FlashSize);
			Response.Get(out SectorSize);
			// PageSize is a ushort, while the flash and sector sizes are uints.
			Response.Get(out PageSize);
		}
		
		/// <param name="Sector"></param>
		public void FwuSectorInfoReq(uint Sector)
		{
			Typestream Request = new Typestream();
			Request.Add( Sector );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FWU_SECTORINFO_REQ);
		}
		
		/// <param name="State">ERASED/WRITTEN</param>
		/// <param name="Status">0: OK/1: ERROR</param>
		public void FwuSectorInfoResp(out byte State, out uint SectorCrc, out byte[] SectorHash, out byte Status)
		{			
			State = 0;
			SectorCrc = 0;
			SectorHash = null;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FWU_SECTORINFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out State);
			Response.Get(out SectorCrc);
			// The sector hash is a fixed 32-byte field between the CRC and Status.
			Response.Get(out SectorHash, 32);
			Response.Get(out Status);
		}
		
		/// <param name="Sector"></param>
		public void FwuEraseSectorReq(uint Sector)
		{
			Typestream Request = new Typestream();
			Request.Add( Sector );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FWU_ERASESECTOR_REQ);
		}
		
		/// <param name="Status"></param>
		public void FwuEraseSectorResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FWU_ERASESECTOR_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Sector"></param>
		/// <param name="Page"></param>
		/// <param name="Data"></param>
		public void FwuWritePageReq(uint Sector, uint Page, byte[] Data)
		{
			Typestream Request = new Typestream();
			// Sector and page are sent as uints before the page data.
			Request.Add( Sector );
			Request.Add( Page );
			// Page data is a fixed 512-element field, unlike FlashWritePageReq, which sends a
			// length prefix.
			Request.Add( Data, 512 );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FWU_WRITEPAGE_REQ);
		}
		
		/// <param name="Status"></param>
		public void FwuWritePageResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FWU_WRITEPAGE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		public void FwuUpgradeReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FWU_UPGRADE_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void FwuUpgradeResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FWU_UPGRADE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Cancels the upgrade state and back to the defined mode
		public void FwuCancelReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FWU_CANCEL_REQ);
		}
		
		public void FwuCancelResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FWU_CANCEL_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// <param name="BlockSize"></param>
		public void RsyncStartReq(ushort BlockSize)
		{
			Typestream Request = new Typestream();
			// BlockSize is a ushort, so blocks can be at most 65535 bytes.
			Request.Add( BlockSize );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RSYNC_START_REQ);
		}
		
		/// <param name="Status">OK/ERROR/BUSY</param>
		/// <param name="BlockCountEstimate">Guess of number of blocks in protocol file - MAY BE ZERO</param>
		/// <param name="MaxIdBuffer">number of id buffers available</param>
		/// <param name="MaxRecipeBuffer">number of recipe buffers available</param>
		public void RsyncStartResp(out byte Status, out ushort BlockCountEstimate, out ushort MaxIdBuffer, out ushort MaxRecipeBuffer)
		{			
			Status = 0;
			BlockCountEstimate = 0;
			MaxIdBuffer = 0;
			MaxRecipeBuffer = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RSYNC_START_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			// BlockCountEstimate may be 0. Do not size loops or divide by it without checking.
			Response.Get(out BlockCountEstimate);
			Response.Get(out MaxIdBuffer);
			Response.Get(out MaxRecipeBuffer);
		}
		
		public void RsyncReadWeakHashReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RSYNC_READWEAKHASH_REQ);
		}
		
		/// <param name="Status">IDLE/BUSY/DONE</param>
		/// <param name="FirstId">Identifier for the first hash</param>
		/// <param name="Hash"></param>
		public void RsyncReadWeakHashResp(out ushort Status, out ushort FirstId, out uint[] Hash)
		{			
			Status = 0;
			FirstId = 0;
			Hash = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RSYNC_READWEAKHASH_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Status here is a ushort using ERsyncReadWeakHashStatus values, not a byte.
			Response.Get(out Status);
			Response.Get(out FirstId);
			ushort HashLength;
			// The ushort count is the number of uint hashes, so 10 means 40 payload bytes.
			Response.Get(out HashLength);
			Response.Get(out Hash, (int)HashLength);
		}
		
		/// <param name="Ids">The identifiers for the target hashes, 0 meaning not used</param>
		public void RsyncComputeStrongHashReq(ushort[] Ids)
		{
			Typestream Request = new Typestream();
			// The count is a ushort. Ids equal to 0 are sent but mark unused slots.
			Request.Add( (ushort)Ids.Length );
			Request.Add( Ids );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RSYNC_COMPUTESTRONGHASH_REQ);
		}
		
		/// <param name="Progress">Progress of calculation</param>
		/// <param name="IdleIdBuffers">Number of free identifier buffers</param>
		/// <param name="IdleRecipeBuffers">Number of free recipe buffers</param>
		/// <param name="HashPairs">Stream of id (ushort) and hash (16 bytes) entries</param>
		public void RsyncComputeStrongHashResp(out uint Progress, out ushort IdleIdBuffers, out ushort IdleRecipeBuffers, out byte[] HashPairs)
		{			
			Progress = 0;
			IdleIdBuffers = 0;
			IdleRecipeBuffers = 0;
			HashPairs = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RSYNC_COMPUTESTRONGHASH_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Progress);
			Response.Get(out IdleIdBuffers);
			Response.Get(out IdleRecipeBuffers);
			ushort HashPairsLength;
			Response.Get(out HashPairsLength);
			// The HashPairs length is in bytes. Each pair is a 2-byte id plus a 16-byte hash, so 3
			// pairs take 54 bytes.
			Response.Get(out HashPairs, (int)HashPairsLength);
		}
		
		/// <param name="Offset"></param>
		public void RsyncRecipeStartReq(uint Offset)
		{
			Typestream Request = new Typestream();
			Request.Add( Offset );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RSYNC_RECIPESTART_REQ);
		}
		
		public void RsyncRecipeStartResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RSYNC_RECIPESTART_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// <param name="RawData"></param>
		public void RsyncRecipeDataReq(byte[] RawData)
		{
			Typestream Request = new Typestream();
			// The uint byte count precedes the raw recipe data.
			Request.Add( (uint)RawData.Length );
			Request.Add( RawData );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RSYNC_RECIPEDATA_REQ);
		}
		
		/// <param name="Progress">Progress of calculation</param>
		/// <param name="IdleIdBuffers">Number of free identifier buffers</param>
		/// <param name="IdleRecipeBuffers">Number of free recipe buffers</param>
		/// <param name="HashPairs">Stream of id (ushort) and hash (16 bytes) entries</param>
		public void RsyncRecipeDataResp(out uint Progress, out ushort IdleIdBuffers, out ushort IdleRecipeBuffers, out byte[] HashPairs)
		{			
			Progress = 0;
			IdleIdBuffers = 0;
			IdleRecipeBuffers = 0;
			HashPairs = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEDATA_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Progress);
			Response.Get(out IdleIdBuffers);
			Response.Get(out IdleRecipeBuffers);
			ushort HashPairsLength;
			Response.Get(out HashPairsLength);
			Response.Get(out HashPairs, (int)HashPairsLength);
		}
		
		/// <param name="BlockIds">Entries with 0 are blocks which are equal</param>
		public void RsyncRecipeBlocksReq(ushort[] BlockIds)
		{
			Typestream Request = new Typestream();
			// This count prefix is a uint, while RsyncComputeStrongHashReq uses a ushort for the
			// same kind of id list.
			Request.Add( (uint)BlockIds.Length );
			Request.Add( BlockIds );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_REQ);
		}
		
		/// <param name="Progress">Progress of calculation</param>
		/// <param name="IdleIdBuffers">Number of free identifier buffers</param>
		/// <param name="IdleRecipeBuffers">Number of free recipe buffers</param>
		/// <param name="HashPairs">Stream of id (ushort) and hash (16 bytes) entries</param>
		public void RsyncRecipeBlocksResp(out uint Progress, out ushort IdleIdBuffers, out ushort IdleRecipeBuffers, out byte[] HashPairs)
		{			
			Progress = 0;
			IdleIdBuffers = 0;
			IdleRecipeBuffers = 0;
			HashPairs = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Progress);
			Response.Get(out IdleIdBuffers);
			Response.Get(out IdleRecipeBuffers);
			ushort HashPairsLength;
			Response.Get(out HashPairsLength);
			Response.Get(out HashPairs, (int)HashPairsLength);
		}
		
		/// <param name="Mix">DATA/IDS/REQSTRONG</param>
		public void RsyncRecipeReq(byte[] Mix)
		{
			Typestream Request = new Typestream();
			Request.Add( (uint)Mix.Length );
			Request.Add( Mix );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RSYNC_RECIPE_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		/// <param name="Progress">Progress of calculation</param>
		/// <param name="IdleIdBuffers">Number of free identifier buffers</param>
		/// <param name="IdleRecipeBuffers">Number of free recipe buffers</param>
		/// <param name="HashPairs">Stream of id (ushort) and hash (16 bytes) entries</param>
		public void RsyncRecipeResp(out byte Status, out uint Progress, out ushort IdleIdBuffers, out ushort IdleRecipeBuffers, out byte[] HashPairs)
		{			
			Status = 0;
			Progress = 0;
			IdleIdBuffers = 0;
			IdleRecipeBuffers = 0;
			HashPairs = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RSYNC_RECIPE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// This reply alone of the recipe replies starts with a Status byte before Progress.
			Response.Get(out Status);
			Response.Get(out Progress);
			Response.Get(out IdleIdBuffers);
			Response.Get(out IdleRecipeBuffers);
			ushort HashPairsLength;
			Response.Get(out HashPairsLength);
			Response.Get(out HashPairs, (int)HashPairsLength);
		}
		
		public void RsyncRecipeEndReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_RSYNC_RECIPEEND_REQ);
		}
		
		/// <param name="Progress">Progress of calculation</param>
		/// <param name="Status">Status for recipe IDLE/BUSY</param>
		public void RsyncRecipeEndResp(out uint Progress, out ushort Status)
		{			
			Progress = 0;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEEND_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Progress is read first, then a ushort Status using ERsyncRecipeEndStatus values.
			Response.Get(out Progress);
			Response.Get(out Status);
		}
		
		/// <param name="Control">0: RESET, 1: SET UPPER, 2: SET PHY, 3: SELECT MODULATION, 9: READ SUPPORTED MODULATION</param>
		/// <param name="Parameter">Parameter for the command defined in @CONTROL</param>
		public void DtmSetupReq(byte Control, byte Parameter)
		{
			Typestream Request = new Typestream();
			// The Control byte uses EDtmSetupControl values. Parameter's meaning depends on it.
			Request.Add( Control );
			Request.Add( Parameter );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DTM_SETUP_REQ);
		}
		
		/// <param name="Response">The response from controller. This corresponds to the received event from the controller minus the event code and length info.See the response section of exch command and the events section in the spec for the response formats.</param>
		/// <param name="Status">See EStatus</param>
		public void DtmSetupResp(out ushort Response, out byte Status)
		{			
			Response = 0;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DTM_SETUP_RESP, out RawResponse);
			
			// Named Response_ because the out parameter already takes the name Response.
			Typestream Response_ = new Typestream(RawResponse);
			
			// A ushort controller response, then the Status byte.
			Response_.Get(out Response);
			Response_.Get(out Status);
		}
		
		/// PRBS9/0X0F/0X55/0XFF
		/// <param name="Frequency">2402 MHz + (Frequency * 2) ranging from 2402 to 2480 Hz</param>
		/// <param name="Length">Test data length</param>
		/// <param name="PacketType">See EPacketType</param>
		public void DtmTransmitReq(byte Frequency, byte Length, byte PacketType)
		{
			Typestream Request = new Typestream();
			// The channel is 2402 + 2*Frequency MHz: Frequency 0 gives 2402 and Frequency 39 gives
			// 2480.
			Request.Add( Frequency );
			Request.Add( Length );
			Request.Add( PacketType );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DTM_TRANSMIT_REQ);
		}
		
		/// <param name="Response">The response from controller. This corresponds to the received event from the controller minus the event code and length info.See the response section of exch command and the events section in the spec for the response formats.</param>
		/// <param name="Status">See EStatus</param>
		public void DtmTransmitResp(out ushort Response, out byte Status)
		{			
			Response = 0;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DTM_TRANSMIT_RESP, out RawResponse);
			
			Typestream Response_ = new Typestream(RawResponse);
			
			Response_.Get(out Response);
			Response_.Get(out Status);
		}
		
		/// PRBS9/0X0F/0X55/0XFF
		/// <param name="Frequency">2402 MHz + (Frequency * 2) ranging from 2402 to 2480 Hz</param>
		/// <param name="Length">Test data length</param>
		/// <param name="PacketType">See EPacketType</param>
		public void DtmReceiveReq(byte Frequency, byte Length, byte PacketType)
		{
			Typestream Request = new Typestream();
			// The same frequency rule as transmit: 2402 + 2*Frequency, so 19 gives 2440.
			Request.Add( Frequency );
			Request.Add( Length );
			Request.Add( PacketType );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DTM_RECEIVE_REQ);
		}
		
		/// <param name="Response">The response from controller. This corresponds to the received event from the controller minus the event code and length info.See the response section of exch command and the events section in the spec for the response formats.</param>
		/// <param name="Status">See EStatus</param>
		public void DtmReceiveResp(out ushort Response, out byte Status)
		{			
			Response = 0;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DTM_RECEIVE_RESP, out RawResponse);
			
			Typestream Response_ = new Typestream(RawResponse);
			
			Response_.Get(out Response);
			Response_.Get(out Status);
		}
		
		/// <param name="Control">end a running test</param>
		/// <param name="Parameter">Parameter for the command defined in @CONTROL</param>
		public void DtmEndReq(byte Control, byte Parameter)
		{
			Typestream Request = new Typestream();
			Request.Add( Control );
			Request.Add( Parameter );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DTM_END_REQ);
		}
		
		/// <param name="PacketCount"></param>
		/// <param name="Status">See EStatus</param>
		public void DtmEndResp(out ushort PacketCount, out byte Status)
		{			
			PacketCount = 0;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DTM_END_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// PacketCount is a ushort read before Status.
			Response.Get(out PacketCount);
			Response.Get(out Status);
		}
		
		/// <param name="Command">HCI command payload. This is sent from host to controller. The command payloadconsists of 2 bytes op-code and length of the command parameters, followed by nbytes of command parameters</param>
		public void DtmRawReq(ushort Command)
		{
			Typestream Request = new Typestream();
			// Only a single ushort is sent as the command.
			Request.Add( Command );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DTM_RAW_REQ);
		}
		
		/// <param name="Response">The response from controller. This corresponds to the received event from the controller minus the event code and length info.See the response section of exch command and the events section in the spec for the response formats.</param>
		/// <param name="Status">See EStatus</param>
		public void DtmRawResp(out ushort Response, out byte Status)
		{			
			Response = 0;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DTM_RAW_RESP, out RawResponse);
			
			Typestream Response_ = new Typestream(RawResponse);
			
			Response_.Get(out Response);
			Response_.Get(out Status);
		}
		
		/// <param name="TxCount">Number of message to be sent during CW test, 0xFFFF means infinite</param>
		public void DtmConfigReq(ushort TxCount, ushort Reserved1, ushort Reserved2, byte Reserved3, byte Reserved4)
		{
			Typestream Request = new Typestream();
			// A TxCount of 0xFFFF requests an unending transmission. The reserved fields are still
			// sent in full to keep the layout fixed.
			Request.Add( TxCount );
			Request.Add( Reserved1 );
			Request.Add( Reserved2 );
			Request.Add( Reserved3 );
			Request.Add( Reserved4 );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_DTM_CONFIG_REQ);
		}
		
		/// <param name="Response">0x0000 - Success 0x00XX - Configuration not sent (Refer IEEE 802.15.4-2015 Annex)</param>
		/// <param name="Status">See EStatus</param>
		public void DtmConfigResp(out ushort Response, out byte Status)
		{			
			Response = 0;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_DTM_CONFIG_RESP, out RawResponse);
			
			Typestream Response_ = new Typestream(RawResponse);
			
			// A Response of 0x0000 means the configuration was applied.
			Response_.Get(out Response);
			Response_.Get(out Status);
		}
		
		public void ComlogChannelCountReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_COMLOG_CHANNELCOUNT_REQ);
		}
		
		/// <param name="Count">Number of communication log channels</param>
		public void ComlogChannelCountResp(out byte Count)
		{			
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_COMLOG_CHANNELCOUNT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
		}
		
		/// <param name="Channel">0..UintMax</param>
		public void ComlogChannelInfoReq(byte Channel)
		{
			Typestream Request = new Typestream();
			// The channel is sent as one byte, so only channels 0-255 can be addressed.
			Request.Add( Channel );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_COMLOG_CHANNELINFO_REQ);
		}
		
		/// <param name="Type">UART/I2C/RADIO</param>
		public void ComlogChannelInfoResp(out byte Type, out byte[] Name, out byte[] Protocol)
		{			
			Type = 0;
			Name = null;
			Protocol = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_COMLOG_CHANNELINFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Type);
			// The name is a fixed 32 bytes. Protocol follows with a one-byte length prefix.
			Response.Get(out Name, 32);
			byte ProtocolLength;
			Response.Get(out ProtocolLength);
			Response.Get(out Protocol, (int)ProtocolLength);
		}
		
		public void ComlogReadReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_COMLOG_READ_REQ);
		}
		
		/// Peek at the data stream on the logging channel (without changing it)
		/// <param name="Data"></param>
		/// <param name="RemainingSize">Number of bytes left in the stream</param>
		public void ComlogReadResp(out byte[] Data, out uint RemainingSize)
		{			
			Data = null;
			RemainingSize = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_COMLOG_READ_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// RemainingSize is read before Data even though Data is the first out parameter.
			Response.Get(out RemainingSize);
			uint DataLength;
			// The uint length prefix sizes Data. A reply of 0 means nothing was read.
			Response.Get(out DataLength);
			Response.Get(out Data, (int)DataLength);
		}
		
		/// Request the number of flash devices present in the system
		public void FlashCountReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FLASH_COUNT_REQ);
		}
		
		/// <param name="Count">Number of flash devices</param>
		public void FlashCountResp(out byte Count)
		{			
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FLASH_COUNT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
		}
		
		/// <param name="Device">First device is 0</param>
		/// <param name="Sector">randomly selected sample sector that is popuated with random data</param>
		public void FlashInfoReq(byte Device, uint Sector)
		{
			Typestream Request = new Typestream();
			// Device numbering starts at 0.
			Request.Add( Device );
			Request.Add( Sector );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FLASH_INFO_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		/// <param name="SectorCount">Number of sectors</param>
		/// <param name="SectorSize">Number of bytes according to data sheet</param>
		/// <param name="PageCount">Number of pages</param>
		/// <param name="PageSize">Number of bytes according to data sheet</param>
		/// <param name="Name">Name of device</param>
		public void FlashInfoResp(out byte Status, out uint SectorCount, out uint SectorSize, out uint PageCount, out uint PageSize, out byte[] Name)
		{			
			Status = 0;
			SectorCount = 0;
			SectorSize = 0;
			PageCount = 0;
			PageSize = 0;
			Name = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FLASH_INFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			Response.Get(out SectorCount);
			Response.Get(out SectorSize);
			Response.Get(out PageCount);
			Response.Get(out PageSize);
			// Name is length-prefixed with a uint, after four fixed uints.
			uint NameLength;
			Response.Get(out NameLength);
			Response.Get(out Name, (int)NameLength);
		}
		
		/// <param name="Device">First device is 0</param>
		/// <param name="Sector"></param>
		public void FlashEraseSectorReq(byte Device, uint Sector)
		{
			Typestream Request = new Typestream();
			Request.Add( Device );
			Request.Add( Sector );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FLASH_ERASESECTOR_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void FlashEraseSectorResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FLASH_ERASESECTOR_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Device">First device is 0</param>
		/// <param name="Sector"></param>
		/// <param name="Page"></param>
		/// <param name="Data"></param>
		public void FlashWritePageReq(byte Device, uint Sector, uint Page, byte[] Data)
		{
			Typestream Request = new Typestream();
			Request.Add( Device );
			Request.Add( Sector );
			Request.Add( Page );
			// Here the page data carries its own uint length, unlike the fixed 512-byte FWU page.
			Request.Add( (uint)Data.Length );
			Request.Add( Data );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FLASH_WRITEPAGE_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void FlashWritePageResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FLASH_WRITEPAGE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Device">First device is 0</param>
		/// <param name="Sector"></param>
		/// <param name="Page"></param>
		public void FlashReadPageReq(byte Device, uint Sector, uint Page)
		{
			Typestream Request = new Typestream();
			Request.Add( Device );
			Request.Add( Sector );
			Request.Add( Page );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FLASH_READPAGE_REQ);
		}
		
		/// <param name="Status">OK/ERROR/NA</param>
		public void FlashReadPageResp(out byte Status, out byte[] Data)
		{			
			Status = 0;
			Data = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FLASH_READPAGE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			// The returned page length comes from the reply, not from PageSize.
			uint DataLength;
			Response.Get(out DataLength);
			Response.Get(out Data, (int)DataLength);
		}
		
		/// <param name="Device">First device is 0</param>
		public void FlashCheckReq(byte Device)
		{
			Typestream Request = new Typestream();
			Request.Add( Device );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FLASH_CHECK_REQ);
		}
		
		/// <param name="Status">OK/ERROR_NA/ERROR_OPEN/ERROR_CHECK</param>
		public void FlashCheckResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FLASH_CHECK_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Device">First device is 0</param>
		public void FlashEraseReq(byte Device)
		{
			Typestream Request = new Typestream();
			Request.Add( Device );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_FLASH_ERASE_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void FlashEraseResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_FLASH_ERASE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		public void LedCountReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LED_COUNT_REQ);
		}
		
		/// <param name="Count">Number of LEDs in list</param>
		public void LedCountResp(out uint Count)
		{			
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LED_COUNT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
		}
		
		/// <param name="Id"></param>
		public void LedInfoReq(uint Id)
		{
			Typestream Request = new Typestream();
			Request.Add( Id );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LED_INFO_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		/// <param name="Mode">NORMAL/TEST</param>
		/// <param name="Color">RED/GREEN/BLUE/WHITE</param>
		/// <param name="Group"></param>
		/// <param name="Value"></param>
		/// <param name="Min"></param>
		/// <param name="Max"></param>
		public void LedInfoResp(out byte Status, out byte Mode, out byte Color, out uint Group, out uint Value, out uint Min, out uint Max, out byte[] Name)
		{			
			Status = 0;
			Mode = 0;
			Color = 0;
			Group = 0;
			Value = 0;
			Min = 0;
			Max = 0;
			Name = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LED_INFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			Response.Get(out Mode);
			Response.Get(out Color);
			// Group, Value, Min and Max are four uints, in this order.
			Response.Get(out Group);
			Response.Get(out Value);
			Response.Get(out Min);
			Response.Get(out Max);
			uint NameLength;
			// The uint length precedes the LED name.
			Response.Get(out NameLength);
			Response.Get(out Name, (int)NameLength);
		}
		
		/// <param name="Id"></param>
		/// <param name="Value"></param>
		/// <param name="Mode">NORMAL/TEST</param>
		public void LedSetReq(uint Id, uint Value, byte Mode)
		{
			Typestream Request = new Typestream();
			Request.Add( Id );
			Request.Add( Value );
			// The Mode byte uses ELedSetMode values.
			Request.Add( Mode );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LED_SET_REQ);
		}
		
		public void LedSetResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LED_SET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// <param name="Id"></param>
		public void LedGetReq(uint Id)
		{
			Typestream Request = new Typestream();
			Request.Add( Id );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LED_GET_REQ);
		}
		
		/// <param name="Value"></param>
		public void LedGetResp(out uint Value)
		{			
			Value = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LED_GET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Value);
		}
		
		/// <param name="Id"></param>
		/// <param name="Value"></param>
		public void LedSetIntensityReq(uint Id, byte Value)
		{
			Typestream Request = new Typestream();
			Request.Add( Id );
			// Intensity is a single byte, range 0-255.
			Request.Add( Value );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LED_SETINTENSITY_REQ);
		}
		
		public void LedSetIntensityResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LED_SETINTENSITY_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// <param name="Id">0: Off, 1: Bell, 2: Warning, 3: Done, 4-10: Booting, 11: Strobe, 12: RGB test sequence</param>
		public void LedPatternReq(byte Id)
		{
			Typestream Request = new Typestream();
			// Per the doc, 0 turns the LED off and 12 runs the RGB test sequence.
			Request.Add( Id );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LED_PATTERN_REQ);
		}
		
		/// <param name="Status">OK/NO SUCH PATTERN</param>
		public void LedPatternResp(out byte Status, out byte[] Name)
		{			
			Status = 0;
			Name = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LED_PATTERN_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			// The pattern name has a uint length. NOSUCHPATTERN may still carry a name field.
			uint NameLength;
			Response.Get(out NameLength);
			Response.Get(out Name, (int)NameLength);
		}
		
		public void LogCountReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_COUNT_REQ);
		}
		
		/// <param name="Count">Number of logs</param>
		public void LogCountResp(out uint Count)
		{			
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_COUNT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
		}
		
		/// <param name="Log"></param>
		public void LogInfoReq(byte Log)
		{
			Typestream Request = new Typestream();
			Request.Add( Log );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_INFO_REQ);
		}
		
		/// <param name="Name">Name of the requested log</param>
		public void LogInfoResp(out ushort IdFirst, out ushort IdLast, out byte[] Name)
		{			
			IdFirst = 0;
			IdLast = 0;
			Name = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_INFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// IdFirst and IdLast are ushorts bounding the ids currently held in the log.
			Response.Get(out IdFirst);
			Response.Get(out IdLast);
			uint NameLength;
			Response.Get(out NameLength);
			Response.Get(out Name, (int)NameLength);
		}
		
		/// <param name="Log">One of the log lists in the system</param>
		/// <param name="Type">FATAL/ERROR/WARNING/INFO/BINARY</param>
		/// <param name="Message"></param>
		public void LogMessageReq(byte Log, byte Type, byte[] Message)
		{
			Typestream Request = new Typestream();
			Request.Add( Log );
			Request.Add( Type );
			// The uint length precedes the message bytes.
			Request.Add( (uint)Message.Length );
			Request.Add( Message );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_MESSAGE_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		/// <param name="Id">Unique ID of the message</param>
		public void LogMessageResp(out byte Status, out ushort Id)
		{			
			Status = 0;
			Id = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_MESSAGE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			Response.Get(out Id);
		}
		
		/// <param name="Log">Log to expect the message</param>
		/// <param name="Id">Unique id of the message, 0 MEANS NOT FOUND</param>
		public void LogIdGetReq(byte Log, ushort Id)
		{
			Typestream Request = new Typestream();
			Request.Add( Log );
			// An Id of 0 is reserved to mean not found.
			Request.Add( Id );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_IDGET_REQ);
		}
		
		/// <param name="Status">OK/NOTFOUND</param>
		/// <param name="Type">FATAL/ERROR/WARNING/INFO/BINARY</param>
		/// <param name="Message"></param>
		public void LogIdGetResp(out byte Status, out byte Type, out byte[] Message)
		{			
			Status = 0;
			Type = 0;
			Message = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_IDGET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			Response.Get(out Type);
			uint MessageLength;
			Response.Get(out MessageLength);
			Response.Get(out Message, (int)MessageLength);
		}
		
		/// <param name="Log">Index of transfer buffer</param>
		public void LogCopyRawReq(byte Log)
		{
			Typestream Request = new Typestream();
			Request.Add( Log );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_COPYRAW_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		/// <param name="Size">Number of bytes in the transfer buffer</param>
		/// <param name="Format">BOOTLOG0</param>
		public void LogCopyRawResp(out byte Status, out uint Size, out byte Format)
		{			
			Status = 0;
			Size = 0;
			Format = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_COPYRAW_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			// Size is the byte count later read back in chunks with LogReadRawReq.
			Response.Get(out Size);
			Response.Get(out Format);
		}
		
		/// Returns up to EResponseMax bytes of copied raw log data starting at Offset Count
		/// <param name="Count">Number of bytes</param>
		/// <param name="Offset">Offset into transfer buffer</param>
		public void LogReadRawReq(uint Count, uint Offset)
		{
			Typestream Request = new Typestream();
			// Count comes before Offset. Loop Offset from 0 up to the Size from LogCopyRawResp.
			Request.Add( Count );
			Request.Add( Offset );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_READRAW_REQ);
		}
		
		/// <param name="Data"></param>
		public void LogReadRawResp(out byte[] Data)
		{			
			Data = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_READRAW_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Always decoded as 512 elements, whatever Count was asked for.
			Response.Get(out Data, 512);
		}
		
		/// <param name="Log">Reference to the log to be cleared</param>
		/// <param name="Count">Number of lines in the log to move into flash</param>
		public void LogFlushReq(byte Log, uint Count)
		{
			Typestream Request = new Typestream();
			Request.Add( Log );
			// Count is the number of log lines moved into flash.
			Request.Add( Count );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_FLUSH_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void LogFlushResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_FLUSH_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// Stores the state of the log between bootups
		/// <param name="Log">Reference to the log to be persisted</param>
		public void LogPersistReq(byte Log)
		{
			Typestream Request = new Typestream();
			Request.Add( Log );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_PERSIST_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void LogPersistResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_PERSIST_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Log">Reference to the log to be cleared</param>
		public void LogClearReq(byte Log)
		{
			Typestream Request = new Typestream();
			Request.Add( Log );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_LOG_CLEAR_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void LogClearResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_LOG_CLEAR_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Target">See @ref List of targets</param>
		/// <param name="Name">See @ref list of names</param>
		/// <param name="Count">Number of elements in table, must be 1 for single line value</param>
		/// <param name="Type">Must match the type specified in the setting descriptor on the receving (Dex) side, see EType.</param>
		/// <param name="Value">Memory block of Count*sizeof(Type) stored in network byte order (or whatever Dex is running)</param>
		public void SettingSetReq(byte[] Target, byte[] Name, uint Count, byte Type, byte[] Value)
		{
			Typestream Request = new Typestream();
			// Target and Name are fixed 32-byte fields.
			Request.Add( Target, 32 );
			Request.Add( Name, 32 );
			Request.Add( Count );
			Request.Add( Type );
			// Value length is sent in bytes and should equal Count*size of Type. For example,
			// Count 2 of INT32 gives 8.
			Request.Add( (uint)Value.Length );
			Request.Add( Value );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SETTING_SET_REQ);
		}
		
		/// <param name="Status">OK/ERROR_TARGET/ERROR_NAME/ERROR_COUNT/ERROR_RANGE/ERROR_TYPE/ERROR_READONLY/ERROR_INTERNAL/ERROR_LOCKED</param>
		public void SettingSetResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SETTING_SET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Target">See @ref List of targets</param>
		/// <param name="Name">See @ref list of names</param>
		public void SettingGetReq(byte[] Target, byte[] Name)
		{
			Typestream Request = new Typestream();
			Request.Add( Target, 32 );
			Request.Add( Name, 32 );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SETTING_GET_REQ);
		}
		
		/// <param name="Status">0:OK, 1: ERROR-TARGET, 2: ERROR-NAME, 3: ERROR-LENGTH, ERROR-INTERNAL</param>
		/// <param name="Count">number of elements in table, is always at least one</param>
		/// <param name="Type">Data type of the value, will match the type in the descriptor on the transmitting (Dex) side, see EType.</param>
		/// <param name="Value">Memory block filled with Count*sizeof(Type) bytes</param>
		public void SettingGetResp(out byte Status, out uint Count, out byte Type, out byte[] Value)
		{			
			Status = 0;
			Count = 0;
			Type = 0;
			Value = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SETTING_GET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			// Count is at least 1. A single value still arrives with Count = 1.
			Response.Get(out Count);
			Response.Get(out Type);
			uint ValueLength;
			// The uint byte length sizes the raw Value block that follows.
			Response.Get(out ValueLength);
			Response.Get(out Value, (int)ValueLength);
		}
		
		public void SettingTargetsinfoReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SETTING_TARGETSINFO_REQ);
		}
		
		/// <param name="Count">Number of targets</param>
		/// <param name="Namelist">First and last entries are 32 bytes, null terminated</param>
		public void SettingTargetsinfoResp(out uint Count, out byte[] Namelist)
		{			
			Count = 0;
			Namelist = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SETTING_TARGETSINFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
			uint NamelistLength;
			// The name list length is in bytes, not in names. Count gives the number of targets.
			Response.Get(out NamelistLength);
			Response.Get(out Namelist, (int)NamelistLength);
		}
		
		/// <param name="Target"></param>
		public void SettingSettingsinfoReq(byte[] Target)
		{
			Typestream Request = new Typestream();
			Request.Add( Target, 32 );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SETTING_SETTINGSINFO_REQ);
		}
		
		/// <param name="Count">Number of available settings</param>
		public void SettingSettingsinfoResp(out uint Count)
		{			
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SETTING_SETTINGSINFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
		}
		
		/// <param name="Target"></param>
		/// <param name="Index">0..number of settings -1 for that sender</param>
		public void SettingDescriptorReq(byte[] Target, uint Index)
		{
			Typestream Request = new Typestream();
			Request.Add( Target, 32 );
			// Index runs from 0 to the count from SettingSettingsinfoResp minus 1.
			Request.Add( Index );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_SETTING_DESCRIPTOR_REQ);
		}
		
		/// <param name="Status">0: OK, 1: ERROR_TARGET, 2: ERROR_RANGE, ERROR_UNSUPPORTED</param>
		/// <param name="Type">Recommended parameter type for get/set</param>
		/// <param name="Count">Number of elements to be stored in the memory pointed to by the value pointer</param>
		/// <param name="Min">Only UINT32/INT32 support min</param>
		/// <param name="Max">0 means not used (only UINT32/INT32)</param>
		/// <param name="Permission">READONLY/READWRITE</param>
		/// <param name="Name">Null-terminated ansi-c string giving the destination name of the informative parameter</param>
		public void SettingDescriptorResp(out byte Status, out byte Type, out uint Count, out int Min, out uint Max, out byte Permission, out byte[] Name)
		{			
			Status = 0;
			Type = 0;
			Count = 0;
			Min = 0;
			Max = 0;
			Permission = 0;
			Name = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_SETTING_DESCRIPTOR_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			Response.Get(out Type);
			Response.Get(out Count);
			// Min is signed and Max unsigned. A Max of 0 means no maximum.
			Response.Get(out Min);
			Response.Get(out Max);
			Response.Get(out Permission);
			// Name is a fixed 32-byte field.
			Response.Get(out Name, 32);
		}
		
		public void PioPortCountReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_PIO_PORTCOUNT_REQ);
		}
		
		/// <param name="Count">Number of ports</param>
		public void PioPortCountResp(out byte Count)
		{			
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_PIO_PORTCOUNT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
		}
		
		/// <param name="Port"></param>
		public void PioPortStateReq(byte Port)
		{
			Typestream Request = new Typestream();
			Request.Add( Port );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_PIO_PORTSTATE_REQ);
		}
		
		/// <param name="Status">OK/ERROR_NA/ERROR_PORT</param>
		/// <param name="PinCount">Number of pins in port</param>
		/// <param name="InputPins">LSB first</param>
		/// <param name="OutputPins">LSB first</param>
		/// <param name="Configuration">NA for undefined pins</param>
		public void PioPortStateResp(out byte Status, out byte PinCount, out uint InputPins, out uint OutputPins, out byte[] Configuration)
		{			
			Status = 0;
			PinCount = 0;
			InputPins = 0;
			OutputPins = 0;
			Configuration = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_PIO_PORTSTATE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			Response.Get(out PinCount);
			// Input and output states are uint bit masks, with bit 0 as pin 0.
			Response.Get(out InputPins);
			Response.Get(out OutputPins);
			// Configuration is a fixed 32 bytes, one per pin, with NA (7) for pins beyond
			// PinCount.
			Response.Get(out Configuration, 32);
		}
		
		/// <param name="Port"></param>
		/// <param name="Pin">From 0-n where n depends on port pin count</param>
		public void PioPinOutputSetReq(byte Port, byte Pin)
		{
			Typestream Request = new Typestream();
			Request.Add( Port );
			Request.Add( Pin );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_PIO_PINOUTPUTSET_REQ);
		}
		
		/// <param name="Status">OK/ERROR_NA/ERROR_PORT</param>
		public void PioPinOutputSetResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_PIO_PINOUTPUTSET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Port"></param>
		/// <param name="Pin">From 0-n where n depends on port pin count</param>
		public void PioPinOutputClearReq(byte Port, byte Pin)
		{
			Typestream Request = new Typestream();
			Request.Add( Port );
			Request.Add( Pin );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_REQ);
		}
		
		/// <param name="Status">OK/ERROR_NA/ERROR_PORT</param>
		public void PioPinOutputClearResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Port"></param>
		/// <param name="Pin">From 0-n where n depends on port pin count</param>
		/// <param name="Configuration">INPUT_FLOATING/INPUT_PULLUP/INPUT_PULLDOWN/OUTPUT/OUTPUT_OPENDRAIN/OUTPUT_OPENDRAIN_PULLUP</param>
		public void PioPinConfigureReq(byte Port, byte Pin, byte Configuration)
		{
			Typestream Request = new Typestream();
			Request.Add( Port );
			Request.Add( Pin );
			Request.Add( Configuration );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_PIO_PINCONFIGURE_REQ);
		}
		
		/// <param name="Status">OK/ERROR_NA/ERROR_PORT/ERROR_PIN/ERROR_CONFIGURATION</param>
		public void PioPinConfigureResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_PIO_PINCONFIGURE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		public void ButtonsCountReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_BUTTONS_COUNT_REQ);
		}
		
		/// <param name="Count">Number of buttons in system</param>
		public void ButtonsCountResp(out byte Count)
		{			
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_BUTTONS_COUNT_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
		}
		
		/// <param name="Id"></param>
		public void ButtonsReadReq(byte Id)
		{
			Typestream Request = new Typestream();
			Request.Add( Id );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_BUTTONS_READ_REQ);
		}
		
		/// <param name="Status"></param>
		/// <param name="Position">PRESSED/RELEASED</param>
		/// <param name="Name">Use as key for init file generation</param>
		public void ButtonsReadResp(out byte Status, out byte Position, out byte[] Name)
		{			
			Status = 0;
			Position = 0;
			Name = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_BUTTONS_READ_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
			Response.Get(out Position);
			byte NameLength;
			// The name length is one byte here, unlike the uint prefixes used for most names.
			Response.Get(out NameLength);
			Response.Get(out Name, (int)NameLength);
		}
		
		/// <param name="State">0: Button events are handled internally, 1: Button events are handled externally</param>
		public void ButtonsOverrideReq(byte State)
		{
			Typestream Request = new Typestream();
			// When State is 1, the device's button events are left to the external side.
			Request.Add( State );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_BUTTONS_OVERRIDE_REQ);
		}
		
		public void ButtonsOverrideResp()
		{			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_BUTTONS_OVERRIDE_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
		}
		
		/// <param name="Id"></param>
		/// <param name="State">RELEASED/PRESSED</param>
		public void ButtonsSetReq(byte Id, byte State)
		{
			Typestream Request = new Typestream();
			// The State byte uses EButtonsSetState, where PRESSED is 1.
			Request.Add( Id );
			Request.Add( State );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_BUTTONS_SET_REQ);
		}
		
		/// <param name="Status"></param>
		public void ButtonsSetResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_BUTTONS_SET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		public void MonitorInfoReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_MONITOR_INFO_REQ);
		}
		
		/// <param name="GroupCount">Number of groups</param>
		/// <param name="DescriptorCount">Number of descriptors</param>
		public void MonitorInfoResp(out byte GroupCount, out byte DescriptorCount)
		{			
			GroupCount = 0;
			DescriptorCount = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_MONITOR_INFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out GroupCount);
			// Both counts are bytes, so there are at most 255 groups and 255 descriptors.
			Response.Get(out DescriptorCount);
		}
		
		/// <param name="Group">0..GroupCount-1</param>
		public void MonitorGroupInfoReq(byte Group)
		{
			Typestream Request = new Typestream();
			Request.Add( Group );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_MONITOR_GROUPINFO_REQ);
		}
		
		/// <param name="GroupName"></param>
		/// <param name="Descriptor"></param>
		/// <param name="Code"></param>
		public void MonitorGroupInfoResp(out byte[] GroupName, out byte Descriptor, out byte Code)
		{			
			GroupName = null;
			Descriptor = 0;
			Code = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_MONITOR_GROUPINFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Descriptor and Code are read before the group name even though GroupName is the
			// first out parameter.
			Response.Get(out Descriptor);
			Response.Get(out Code);
			uint GroupNameLength;
			Response.Get(out GroupNameLength);
			Response.Get(out GroupName, (int)GroupNameLength);
		}
		
		/// <param name="Descriptor">0..DescriptorListMax-1</param>
		public void MonitorDescriptorInfoReq(byte Descriptor)
		{
			Typestream Request = new Typestream();
			Request.Add( Descriptor );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_MONITOR_DESCRIPTORINFO_REQ);
		}
		
		/// <param name="Count">Number of items in list</param>
		public void MonitorDescriptorInfoResp(out byte Count)
		{			
			Count = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_MONITOR_DESCRIPTORINFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Count);
		}
		
		/// <param name="Descriptor">0..DescriptorMax-1</param>
		/// <param name="Offset">0..Count-1</param>
		public void MonitorDescriptorReq(byte Descriptor, byte Offset)
		{
			Typestream Request = new Typestream();
			Request.Add( Descriptor );
			// Offset runs from 0 to the Count from MonitorDescriptorInfoResp minus 1.
			Request.Add( Offset );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_MONITOR_DESCRIPTOR_REQ);
		}
		
		/// <param name="Unit"></param>
		/// <param name="Type"></param>
		/// <param name="Interval"></param>
		/// <param name="Code"></param>
		/// <param name="Count"></param>
		/// <param name="Names"></param>
		public void MonitorDescriptorResp(out byte[] Unit, out byte[] Type, out byte[] Interval, out byte[] Code, out byte Count, out byte[] Names)
		{			
			Unit = null;
			Type = null;
			Interval = null;
			Code = null;
			Count = 0;
			Names = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_MONITOR_DESCRIPTOR_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			// Unit, Type, Interval and Code are each fixed 16-element byte fields.
			Response.Get(out Unit, 16);
			Response.Get(out Type, 16);
			Response.Get(out Interval, 16);
			Response.Get(out Code, 16);
			Response.Get(out Count);
			uint NamesLength;
			Response.Get(out NamesLength);
			// The names are length-prefixed with a uint after the Count byte.
			Response.Get(out Names, (int)NamesLength);
		}
		
		/// <param name="Group"></param>
		/// <param name="Indices"></param>
		public void MonitorReadReq(byte Group, byte[] Indices)
		{
			Typestream Request = new Typestream();
			Request.Add( Group );
			// The uint count of index bytes precedes the indices.
			Request.Add( (uint)Indices.Length );
			Request.Add( Indices );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_MONITOR_READ_REQ);
		}
		
		/// <param name="Values"></param>
		public void MonitorReadResp(out byte[] Values)
		{			
			Values = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_MONITOR_READ_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			uint ValuesLength;
			Response.Get(out ValuesLength);
			// Values are returned as raw bytes. Decoding them needs the descriptor Type for each
			// index.
			Response.Get(out Values, (int)ValuesLength);
		}
		
		public void StreamInfoReq()
		{
			Typestream Request = new Typestream();
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_STREAM_INFO_REQ);
		}
		
		/// <param name="Names">List of null terminated ascii names, first name is 32 bytes</param>
		public void StreamInfoResp(out byte[] Names)
		{			
			Names = null;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_STREAM_INFO_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			uint NamesLength;
			Response.Get(out NamesLength);
			// The names are a single byte block of null-terminated strings, sized by the uint
			// length.
			Response.Get(out Names, (int)NamesLength);
		}
		
		/// <param name="Name"></param>
		public void StreamResetReq(byte[] Name)
		{
			Typestream Request = new Typestream();
			// The stream name is length-prefixed with a uint. It is not a fixed 32-byte field.
			Request.Add( (uint)Name.Length );
			Request.Add( Name );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_STREAM_RESET_REQ);
		}
		
		/// <param name="Status">OK/ERROR</param>
		public void StreamResetResp(out byte Status)
		{			
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_STREAM_RESET_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Status);
		}
		
		/// <param name="Name"></param>
		public void StreamReadReq(byte[] Name)
		{
			Typestream Request = new Typestream();
			Request.Add( (uint)Name.Length );
			Request.Add( Name );
			
			SendRequest( Request.ToBytes() , PROTOCOL_SYS_STREAM_READ_REQ);
		}
		
		/// <param name="Blocks">Number of blocks currently in stream</param>
		/// <param name="Data"></param>
		/// <param name="Status">OK/ERROR</param>
		public void StreamReadResp(out uint Blocks, out byte[] Data, out byte Status)
		{			
			Blocks = 0;
			Data = null;
			Status = 0;
			
			byte[] RawResponse;
			
			ReadResponse(PROTOCOL_SYS_STREAM_READ_RESP, out RawResponse);
			
			Typestream Response = new Typestream(RawResponse);
			
			Response.Get(out Blocks);
			// Status is read before Data even though Data is the earlier out parameter. The wire
			// order here is Blocks, Status, length, data.
			Response.Get(out Status);
			uint DataLength;
			Response.Get(out DataLength);
			Response.Get(out Data, (int)DataLength);
		}
	}
}
