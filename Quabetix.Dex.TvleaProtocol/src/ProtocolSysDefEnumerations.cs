/*
 * Names the byte codes that the ProtocolSysDef request and response methods send and receive, one
 * enumeration for each command field, named after the command and the field. The methods
 * themselves take and return plain byte or ushort values, so callers cast in both directions. For
 * example, (byte)EDspMuxMux.TESTTONE sends 3, and casting a received 1 to EDspLufsResultStatus
 * gives ONGOING. The enumerations are declared as int, but each value listed is at most 21, so it
 * fits a byte field. Codes are local to their enumeration: the same name can carry different
 * numbers in two enumerations, so values must not be carried from one set to another.
 */
namespace Quabetix.Dex.TvleaProtocol
{
	public abstract partial class ProtocolSysDef: ProtocolBase
	{					
		/// <summary>
		/// GenericVersionResp reads this as its last byte, after the protocol ushort and two
		/// three-element version arrays.
		/// </summary>
		public enum EGenericVersionMode : int
		{
			BOOTLOADER = 0, ///current running mode
			APPLICATION = 1,
		}
		
		/// <summary>
		/// Has the same numbers as EGenericVersionMode, for the single Mode byte that
		/// GenericModeResp reads.
		/// </summary>
		public enum EGenericModeMode : int
		{
			BOOTLOADER = 0, ///current running mode
			APPLICATION = 1,
		}
		
		public enum EGenericExecuteModeStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EGenericExecuteModeMode : int
		{
			BOOTLOADER = 0,
			APPLICATION = 1,
		}
		
		/// <summary>
		/// GenericVerificationResp reads this as its Signing byte. EFwuInfoSigning uses the same
		/// numbers but names 0 NA instead of NONE.
		/// </summary>
		public enum EGenericVerificationSigning : int
		{
			NONE = 0,
			RELEASE = 1,
			DEVELOPER = 2,
		}
		
		public enum ESystemGetNumStreamsStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		/// <summary>
		/// SystemGetNumStreamsReq sends this as its only Type byte. TOTAL at 0 is an extra value
		/// beyond the AC3/PCM/ANALOG set listed on that method.
		/// </summary>
		public enum ESystemGetNumStreamsType : int
		{
			TOTAL = 0,
			AC3 = 1,
			PCM = 2,
			ANALOG = 3,
		}
		
		public enum ESystemLockDebugStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ESystemSelftestStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ESystemAudioPlayStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ESystemAudioPlayMixer : int
		{
			LEFT = 0,
			RIGHT = 1,
			MONO = 2,
			STEREO = 3,
		}
		
		public enum ESystemAudioPlaySynchronization : int
		{
			NONE = 0,
			PIN = 1,
		}
		
		public enum ESystemAudioStopStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ESystemDefaultResetStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		/// <summary>
		/// Gives the Mode byte for SystemTemperatureFailConfigureReq; here 0 is named ACTUALTEMP.
		/// </summary>
		public enum ESystemTemperatureFailConfigureMode : int
		{
			ACTUALTEMP = 0,
			FORCETOOCOLD = 1,
			FORCETOOHOT = 2,
			FORCEGOOD = 3,
		}
		
		public enum ESystemAudioSyncStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ESystemPwmLedsState : int
		{
			OFF = 0,
			ON = 1,
		}
		
		public enum ESystemPwmLedsStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ESystemTransitionStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ERadioTestTxStartStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ERadioTestTxStartTxType : int
		{
			CW = 0,
		}
		
		public enum ERadioTestTxStartBitrate : int
		{
			BITRATE_1MBIT = 0,
			BITRATE_2MBIT = 1,
		}
		
		public enum ERadioTestStopStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ERadioTestTransmitStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ERadioTestTransmitBitrate : int
		{
			BITRATE_1MBIT = 0,
			BITRATE_2MBIT = 1,
		}
		
		/// <summary>
		/// Unlike the other radio-test status sets, this one has three error codes after ERROR. A
		/// caller checking a received Status should therefore compare it with OK, not with ERROR
		/// alone.
		/// </summary>
		public enum ERadioTestReceiveStatus : int
		{
			OK = 0,
			ERROR = 1,
			ERROR_SYNC_MISSED = 2,
			ERROR_CRC_FAILED = 3,
			ERROR_MISSED = 4,
		}
		
		public enum ERadioTestReceiveBitrate : int
		{
			BITRATE_1MBIT = 0,
			BITRATE_2MBIT = 1,
		}
		
		public enum ERadioTestAntennaStatus : int
		{
			OK = 0,
			ERROR = 1,
		}

		public enum EDspPlayStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		/// <summary>
		/// Mux codes for DspPlayReq. Here SPDIF is 2 and ANALOG is 3, while EDspMuxMux uses 1 and
		/// 2, so the two sets cannot be swapped for each other.
		/// </summary>
		public enum EDspPlayMux : int
		{
			OFF = 0,
			SPI = 1,
			SPDIF = 2,
			ANALOG = 3,
			TESTMUSIC = 4,
			TESTLC3 = 5,
			TESTTONE = 6,
		}
		
		public enum EDspPlayCodec : int
		{
			PCM = 0,
			G722 = 1,
			LC3 = 2,
			OFF = 3,
		}
		
		public enum EDspPlaySynchronization : int
		{
			NONE = 0,
			PIN = 1,
		}
		
		/// <summary>
		/// Starts at 1, so a Channels byte of 0 has no name in this set.
		/// </summary>
		public enum EDspPlayChannels : int
		{
			CHANNELS1 = 1,
			CHANNELS2 = 2,
		}
		
		public enum EDspPlayMixer : int
		{
			LEFT = 0,
			RIGHT = 1,
			MONO = 2,
			STEREO = 3,
		}
		
		public enum EDspStopStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspMixerStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspMixerMixer : int
		{
			LEFT = 0,
			RIGHT = 1,
			MONO = 2,
			STEREO = 3,
		}
		
		public enum EDspTesttoneStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspTesttoneEffect : int
		{
			NORMAL = 0,
			PAN = 1,
		}
		
		public enum EDspLufsStartStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		/// <summary>
		/// ONGOING marks a DspLufsResultResp that came before the detector had finished. Lufs0 and
		/// Lufs1 are read from the same response whatever the status is.
		/// </summary>
		public enum EDspLufsResultStatus : int
		{
			OK = 0,
			ONGOING = 1,
			ERROR = 2,
		}
		
		public enum EDspSpdifThroughStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspSpdifThroughMode : int
		{
			OFF = 0,
			ON = 1,
			AUTOMATIC = 2,
		}
		
		public enum EDspPowerStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		/// <summary>
		/// DspPowerReq sends Action1, then a uint Delay in milliseconds, then Action2.
		/// EDspPowerAction2 numbers the second action the same way.
		/// </summary>
		public enum EDspPowerAction1 : int
		{
			NONE = 0,
			POWER_ON = 1,
			POWER_OFF = 2,
			REBOOT = 3,
			UPGRADE = 4,
			RESET_HOLD = 5,
			RESET_RELEASE = 6,
		}
		
		public enum EDspPowerAction2 : int
		{
			NONE = 0,
			POWER_ON = 1,
			POWER_OFF = 2,
			REBOOT = 3,
			UPGRADE = 4,
			RESET_HOLD = 5,
			RESET_RELEASE = 6,
		}
		
		public enum EDspPioStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspPioMode : int
		{
			INPUT_READ = 0,
		}
		
		public enum EDspDebugCodecStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspDebugCodecMode : int
		{
			PREAGC = 0,
			PREDCREMOVAL = 1,
			POSTAGC = 2,
			OFF = 3,
		}
		
		public enum EDspTempStartStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspTempStopStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspPcmDstStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspMuxStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EDspMuxMux : int
		{
			AUTO = 0,
			SPDIF = 1,
			ANALOG = 2,
			TESTTONE = 3,
		}
		
		/// INFO - NOT USED BY DEX, ONLY TO PROVIDE INFORMATION TO THE MASTER ABOUT DEX
		public enum EFwuInfoSigning : int
		{
			NA = 0,
			RELEASE = 1,
			DEVELOPER = 2,
		}
		
		/// <summary>
		/// FwuStatusResp reads this State byte followed by a Percentage byte. WAIT at 5 is not
		/// among the values listed in that method's parameter doc.
		/// </summary>
		public enum EFwuStatusState : int
		{
			NA = 0,
			ERROR = 1,
			TRANSFER = 2,
			UPGRADING = 3,
			SUCCESS = 4,
			WAIT = 5,
		}
		
		public enum EFwuSectorInfoState : int
		{
			ERASED = 0,
			WRITTEN = 1,
		}
		
		public enum EFwuSectorInfoStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EFwuEraseSectorStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EFwuWritePageStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EFwuUpgradeStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ERsyncStartStatus : int
		{
			OK = 0,
			ERROR = 1,
			BUSY = 2,
		}
		
		/// <summary>
		/// RsyncReadWeakHashResp reads this status as a ushort, not a byte, so the cast starts from
		/// ushort. RsyncRecipeEndResp reads ERsyncRecipeEndStatus the same way.
		/// </summary>
		public enum ERsyncReadWeakHashStatus : int
		{
			IDLE = 0,
			BUSY = 1,
			DONE = 2,
		}
		
		public enum ERsyncRecipeMix : int
		{
			DATA = 0,
			IDS = 1,
			REQSTRONG = 2,
		}
		
		public enum ERsyncRecipeStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ERsyncRecipeEndStatus : int
		{
			IDLE = 0,
			BUSY = 1,
		}
		
		/// <summary>
		/// Control codes for DtmSetupReq: here 0x04 is READ_SUPPORTED and 0x09 is TRANSMIT_POWER.
		/// </summary>
		public enum EDtmSetupControl : int
		{
			RESET = 0x00,
			SET_UPPER = 0x01,
			SET_PHY = 0x02,
			SELECT_MODULATION = 0x03,
			READ_SUPPORTED = 0x04,
			READ_MAX = 0x05,
			CONSTANT_TONE = 0x06,
			CONSTANT_TONE_SLOT = 0x07,
			ANTENNA_ARRAY = 0x08,
			TRANSMIT_POWER = 0x09,
		}
		
		/// <summary>
		/// All six DTM status enumerations share the same codes, 0x00 SUCCESS, 0x01 ERROR and 0x02
		/// ERROR_NOT_READY, for the byte read after each DTM response's leading ushort.
		/// </summary>
		public enum EDtmSetupStatus : int
		{
			SUCCESS = 0x00,
			ERROR = 0x01,
			ERROR_NOT_READY = 0x02,
		}
		
		public enum EDtmTransmitPacketType : int
		{
			PKT_PRBS9 = 0x00,
			PKT_0X0F = 0x01,
			PKT_0X55 = 0x02,
			PKT_0XFF = 0x03,
		}
		
		public enum EDtmTransmitStatus : int
		{
			SUCCESS = 0x00, 
			ERROR = 0x01,
			ERROR_NOT_READY = 0x02,
		}
		
		public enum EDtmReceivePacketType : int
		{
			PKT_PRBS9 = 0x00,
			PKT_0X0F = 0x01,
			PKT_0X55 = 0x02,
			PKT_0XFF = 0x03,
		}
		
		public enum EDtmReceiveStatus : int
		{
			SUCCESS = 0x00, 
			ERROR = 0x01,
			ERROR_NOT_READY = 0x02
		}
		
		public enum EDtmEndStatus : int
		{
			SUCCESS = 0x00,
			ERROR = 0x01,
			ERROR_NOT_READY = 0x02
		}
		
		public enum EDtmRawStatus : int
		{
			SUCCESS = 0x00, 
			ERROR = 0x01,
			ERROR_NOT_READY = 0x02
		}
		
		public enum EDtmConfigStatus : int
		{
			SUCCESS = 0x00, 
			ERROR = 0x01,
			ERROR_NOT_READY = 0x02
		}
		
		public enum EComlogChannelInfoType : int
		{
			UNKNOWN = 0,
			ASCII = 1,
			BINARY = 2,
			LINCOLN = 3, ///Lincoln binary protocol
		}
		
		public enum EFlashCheckStatus : int
		{
			OK = 0,
			ERROR_NA = 1,
			ERROR_OPEN = 2,
			ERROR_CHECK = 3,
		}
		
		public enum EFlashEraseSectorStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EFlashWritePageStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EFlashReadPageStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EFlashEraseStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum EFlashInfoStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ELedInfoStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ELedInfoColor : int
		{
			RED = 0,
			GREEN = 1,
			BLUE = 2,
			WHITE = 3,
		}
		
		public enum ELedInfoMode : int
		{
			NORMAL = 0,
			TEST = 1,
		}
		
		public enum ELedSetMode : int
		{
			NORMAL = 0,
			TEST = 1,
		}
		
		public enum ELedPatternStatus : int
		{ 
			OK = 0,
			NOSUCHPATTERN = 1,
		}
		
		public enum ELogClearStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ELogCopyRawFormat : int
		{
			BOOTLOG0 = 0,
		}
		
		public enum ELogIdGetStatus : int
		{
			OK = 0,
			NOTFOUND = 1,
		}
		
		public enum ELogFlushStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ELogPersistStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		/// <summary>
		/// ELogIdGetType uses the same numbers, so a Type value sent with LogMessageReq maps to the
		/// same name when it is read through LogIdGetResp.
		/// </summary>
		public enum ELogMessageType : int
		{
			FATAL = 0,
			ERROR = 1,
			WARNING = 2,
			INFO = 3,
			BINARY = 4,
		}
		
		public enum ELogMessageStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ELogCopyRawStatus : int
		{
			OK = 0,
			ERROR = 1,
		}
		
		public enum ELogIdGetType : int
		{
			FATAL = 0,
			ERROR = 1,
			WARNING = 2,
			INFO = 3,
			BINARY = 4,
		}
		
		/// <summary>
		/// Adds PERIPHERAL (6) and NA (7) to the six configurations that
		/// EPioPinConfigureConfiguration can set, so a state read back may hold values that
		/// PioPinConfigureReq cannot send. PioPortStateResp reads Configuration as a fixed block of
		/// 32 bytes.
		/// </summary>
		public enum EPioPortStateConfiguration : int
		{
			INPUT_FLOATING = 0,
			INPUT_PULLUP = 1,
			INPUT_PULLDOWN = 2,
			OUTPUT = 3,
			OUTPUT_OPENDRAIN = 4,
			OUTPUT_OPENDRAIN_PULLUP = 5,			
			PERIPHERAL = 6,
			NA = 7,
		}
		
		/// <summary>
		/// Has no ERROR_PIN, because PioPortStateReq names only a port. The pin-level status sets
		/// add ERROR_PIN at 3.
		/// </summary>
		public enum EPioPortStateStatus : int
		{
			OK = 0,
			ERROR_NA = 1,
			ERROR_PORT = 2,
		}
		
		public enum EPioPinOutputSetStatus : int
		{
			OK = 0,
			ERROR_NA = 1,
			ERROR_PORT = 2,
			ERROR_PIN = 3,
		}
		
		public enum EPioPinOutputClearStatus : int
		{
			OK = 0,
			ERROR_NA = 1,
			ERROR_PORT = 2,
			ERROR_PIN = 3,
		}
		
		public enum EPioPinConfigureStatus : int
		{
			OK = 0,
			ERROR_NA = 1,
			ERROR_PORT = 2,
			ERROR_PIN = 3,
			ERROR_CONFIGURATION = 4,
		}
		
		public enum EPioPinConfigureConfiguration : int
		{
			INPUT_FLOATING = 0,
			INPUT_PULLUP = 1,
			INPUT_PULLDOWN = 2,
			OUTPUT = 3,
			OUTPUT_OPENDRAIN = 4,
			OUTPUT_OPENDRAIN_PULLUP = 5,			
		}
		
		public enum EButtonsReadStatus : int
		{
			SUCCESS = 0,
			FAILED = 1,
		}
		
		/// <summary>
		/// Numbered the opposite way to EButtonsSetState: a read PRESSED is 0, but ButtonsSetReq
		/// takes PRESSED as 1. A Position that was read must therefore be mapped by name, not
		/// passed on as the same byte.
		/// </summary>
		public enum EButtonsReadPosition : int
		{
			PRESSED = 0,
			RELEASED = 1,
		}
		
		public enum EButtonsOverrideState : int
		{
			DISABLED = 0, //Button events nobody implements
			ENABLED = 1, //Button events need to be handled immediatly
		}
		
		public enum EButtonsSetStatus : int
		{
			OK = 0,
			INVALID_ID = 1,
			INVALID_STATE = 2,
		}
		
		public enum EButtonsSetState : int
		{
			RELEASED = 0,
			PRESSED = 1,
		}
		
		public enum EMonitorDescriptorUnit : int
		{
			NONE = 0,
			VOLT = 1,
			AMPERE = 2,
			WATT = 3,
			SECONDS = 4,
			CELSIUS = 5,
			KELVIN = 6,
			PERCENT = 7,
			BOOLEAN = 8,
			CYCLES = 9,
			MILLIVOLT = 10,
			MILLIAMPERE = 11,
			MILLIWATT = 12,
			MILLISECONDS = 13,
			MICROSECONDS = 14,
			NANOSECONDS = 15,
			BITS = 16,
			BYTES = 17,
			KILOBYTES = 18,
			MEGABYTES = 19,
			WATTHOURS = 20,
			MILLIWATTHOURS = 21,
		}
		
		/// <summary>
		/// Numbers FLOAT as 6, whereas the setting type sets use 6 for STRING and 7 for FLOAT.
		/// </summary>
		public enum EMonitorDescriptorType : int
		{
			UINT8 = 0,
			UINT16 = 1,
			UINT32 = 2,
			INT8 = 3,
			INT16 = 4,
			INT32 = 5,
			FLOAT = 6,
			BOOL = 7,
		}
		
		public enum EMonitorDescriptorInterval: int
		{
			TIME_CONST = 0,
			TIME_1MS = 1,
			TIME_10MS = 2,
			TIME_100MS = 3,
			TIME_1S = 4,
			TIME_10S = 5,
		}
		
		/// <summary>
		/// SettingSetReq sends this Type byte along with Count, and sends the Value length as a
		/// separate uint. For example, 3 INT32 elements give a length of 3 * 4 = 12 bytes.
		/// </summary>
		public enum ESettingSetType: int
		{
			UINT8  = 0,
			UINT16 = 1,
			UINT32 = 2,
			INT8   = 3,
			INT16  = 4,
			INT32  = 5,
			STRING = 6,
			FLOAT  = 7,
		}
		
		/// <summary>
		/// ERROR_INTERNAL is 7 here but 4 in ESettingGetStatus, so set and get statuses must be
		/// decoded with their own enumeration.
		/// </summary>
		public enum ESettingSetStatus: int
		{
			OK = 0,
			ERROR_TARGET = 1,
			ERROR_NAME = 2,
			ERROR_COUNT = 3,
			ERROR_RANGE = 4,
			ERROR_TYPE = 5,
			ERROR_READONLY = 6,
			ERROR_INTERNAL = 7,
			ERROR_LOCKED = 8,
		}
		
		public enum ESettingGetType: int
		{
			UINT8  = 0,
			UINT16 = 1,
			UINT32 = 2,
			INT8   = 3,
			INT16  = 4,
			INT32  = 5,
			STRING = 6,
			FLOAT  = 7,
		}
		
		public enum ESettingGetStatus: int
		{
			OK = 0,
			ERROR_TARGET = 1,
			ERROR_NAME = 2,
			ERROR_LENGTH = 3,
			ERROR_INTERNAL = 4,
		}
		
		public enum ESettingDescriptorType: int
		{
			UINT8  = 0,
			UINT16 = 1,
			UINT32 = 2,
			INT8   = 3,
			INT16  = 4,
			INT32  = 5,
			STRING = 6,
			FLOAT  = 7,
		}
		
		/// <summary>
		/// Code 2 is named ERROR_INDEX, which matches the Index field that SettingDescriptorReq
		/// sends.
		/// </summary>
		public enum ESettingDescriptorStatus: int
		{
			OK = 0,
			ERROR_TARGET = 1,
			ERROR_INDEX = 2,
			ERROR_UNSUPPORTED = 3,
		}
		
		public enum ESettingDescriptorPermission: int
		{
			READONLY = 0,
			READWRITE = 1,
		}
		
		public enum EStreamResetStatus: int
		{
			OK = 0,
			ERROR = 1,
		}
		
		/// <summary>
		/// StreamReadResp reads Blocks, then this Status byte, then a uint length and Data, even
		/// though its out parameters list Data before Status.
		/// </summary>
		public enum EStreamReadStatus: int
		{
			OK = 0,
			ERROR = 1,
		}
	}
}
