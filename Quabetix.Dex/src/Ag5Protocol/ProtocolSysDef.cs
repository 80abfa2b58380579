/*
 * Builds and parses the payloads of a numbered request/response message set, on top of the
 * SendRequest and ReadResponse calls that ProtocolSysDef inherits from ProtocolBase. Each request
 * method packs its arguments in a fixed order into a new Typestream, then hands the bytes and a
 * request ID to SendRequest. The matching response method first sets every out value to 0 or null,
 * then asks ReadResponse for the ID one above the request's, and on success reads the fields back
 * in the device's order. Arrays travel either behind a length field or at a fixed width that both
 * sides must agree on. The nested enums name the byte codes that these methods carry as plain
 * bytes.
 */
using System;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Ag5Protocol
{
   public abstract partial class ProtocolSysDef : ProtocolBase
   {
      /// <summary>
      /// The methods below take and return raw bytes, so a caller converts with casts such as
      /// (byte)EBluetoothAudioPlayConfiguration.TELECOIL, which is 2. Members are numbered from 0
      /// in declaration order, so adding a member anywhere but the end shifts the codes that follow
      /// it. A2DP is 0 here but 1 in ESystemSetAudioConfigurationConfiguration, so codes from the
      /// two enums are not interchangeable.
      /// </summary>
      public enum EBluetoothAudioPlayConfiguration
      {
         A2DP,
         PHONECALL,
         TELECOIL,
      }

      /// <summary>
      /// Pin codes for the byte sent by BluetoothCsrPinClearReq: FM_ENABLE is 0 and BT_MAIN is 1.
      /// EBluetoothCsrPinSetPin uses the same numbering, so one byte value names the same pin for
      /// both set and clear.
      /// </summary>
      public enum EBluetoothCsrPinClearPin
      {
         FM_ENABLE,
         BT_MAIN,
      }

      /// <summary>
      /// Codes for the Status byte of BluetoothCsrPinClearResp: OK is 0, then ERROR_NA, ERROR_PORT,
      /// ERROR_PIN and ERROR_CONFIGURATION as 1 to 4. These five values match
      /// EBluetoothCsrPinSetStatus and EPioPinConfigureStatus value for value.
      /// </summary>
      public enum EBluetoothCsrPinClearStatus
      {
         OK,
         ERROR_NA,
         ERROR_PORT,
         ERROR_PIN,
         ERROR_CONFIGURATION,
      }

      /// <summary>
      /// Same two codes as EBluetoothCsrPinClearPin, FM_ENABLE 0 and BT_MAIN 1, for the single byte
      /// that BluetoothCsrPinSetReq sends.
      /// </summary>
      public enum EBluetoothCsrPinSetPin
      {
         FM_ENABLE,
         BT_MAIN,
      }

      /// <summary>
      /// Codes for the Status byte of BluetoothCsrPinSetResp, numbered 0 to 4 exactly as in
      /// EBluetoothCsrPinClearStatus, so one switch over the numeric code can handle both replies.
      /// </summary>
      public enum EBluetoothCsrPinSetStatus
      {
         OK,
         ERROR_NA,
         ERROR_PORT,
         ERROR_PIN,
         ERROR_CONFIGURATION,
      }

      /// <summary>
      /// SUCCESS is 0 and ERROR is 1 for the Status byte that BluetoothDfuProgressResp reads ahead
      /// of its UInt32 Progress. Progress is read whatever this byte holds.
      /// </summary>
      public enum EBluetoothDfuProgressStatus
      {
         SUCCESS,
         ERROR,
      }

      /// <summary>
      /// Codes for the single Status byte of BluetoothDfuResp: SUCCESS 0, ERROR 1.
      /// </summary>
      public enum EBluetoothDfuStatus
      {
         SUCCESS,
         ERROR,
      }

      /// <summary>
      /// Mode codes for the byte sent by BluetoothDtmReq: OFF 0, BT 1, NRF 2. BluetoothDtmResp
      /// reads no fields, so the reply does not echo back which mode was applied.
      /// </summary>
      public enum EBluetoothDtmMode
      {
         OFF,
         BT,
         NRF,
      }

      /// <summary>
      /// OK 0 and ERROR 1 for the one byte read by BluetoothEnableDutModeResp.
      /// </summary>
      public enum EBluetoothEnableDutModeStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// The explicit values put SUCCESS at 0 and FAILED at 1 even though FAILED is written first.
      /// Declaration order therefore tells nothing about numeric order here: a Status byte of 0
      /// from BluetoothEnablePairingResp casts to SUCCESS.
      /// </summary>
      public enum EBluetoothEnablePairingStatus
      {
         FAILED=1,
         SUCCESS=0,
      }

      /// <summary>
      /// Command codes for the first byte of BluetoothHfpCommandReq, from ACCEPT 0 up to
      /// LAST_NUMBER 5. The second byte of that request comes from EBluetoothHfpCommandLink.
      /// </summary>
      public enum EBluetoothHfpCommandCommand
      {
         ACCEPT,
         REJECT,
         TERMINATE,
         TRANSFER,
         VOICE,
         LAST_NUMBER,
      }

      /// <summary>
      /// Link codes for the second byte of BluetoothHfpCommandReq. INVALID takes 0, so a zero byte
      /// selects INVALID and not PRIMARY (1) or SECONDARY (2).
      /// </summary>
      public enum EBluetoothHfpCommandLink
      {
         INVALID,
         PRIMARY,
         SECONDARY,
      }

      /// <summary>
      /// SUCCESS 0 and ERROR 1 for the Status byte of BluetoothPrePairingResp.
      /// </summary>
      public enum EBluetoothPrePairingStatus
      {
         SUCCESS,
         ERROR,
      }

      /// <summary>
      /// OK 0 and ERROR 1 for the status byte of BluetoothPskeycloseResp. The open, get and set
      /// pskey status enums use the same two codes.
      /// </summary>
      public enum EBluetoothPskeycloseStatus
      {
         OK,
         ERROR,
      }

      public enum EBluetoothPskeygetStatus
      {
         OK,
         ERROR,
      }

      public enum EBluetoothPskeyopenStatus
      {
         OK,
         ERROR,
      }

      public enum EBluetoothPskeysetStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// Unlike the other pskey enums, this one has three values instead of OK and ERROR: CLOSED 0,
      /// BUSY 1, OPEN 2, for the byte that BluetoothPskeystatusResp reads.
      /// </summary>
      public enum EBluetoothPskeystatusStatus
      {
         CLOSED,
         BUSY,
         OPEN,
      }

      /// <summary>
      /// State codes 0 to 4 for the byte sent by BluetoothRadioReq: DISABLE 0, ENABLE 1, RESET 2,
      /// DISCONNECT 3, CONNECT 4.
      /// </summary>
      public enum EBluetoothRadioState
      {
         DISABLE,
         ENABLE,
         RESET,
         DISCONNECT,
         CONNECT,
      }

      /// <summary>
      /// As in EBluetoothEnablePairingStatus, the explicit values give SUCCESS 0 and ERROR 1 even
      /// though ERROR is declared first.
      /// </summary>
      public enum EBluetoothRadioStatus
      {
         ERROR=1,
         SUCCESS=0,
      }

      /// <summary>
      /// Here OK is 2, not 0: ERROR is 0 and PENDING is 1. A Status of 0 from BluetoothRssiResp,
      /// including the default left when ReadResponse fails, therefore maps to ERROR. The Int16
      /// Rssi after it is read regardless of the status.
      /// </summary>
      public enum EBluetoothRssiStatus
      {
         ERROR,
         PENDING,
         OK,
      }

      /// <summary>
      /// SUCCESS 0 and ERROR 1 for the Status byte of BluetoothUnpairResp.
      /// </summary>
      public enum EBluetoothUnpairStatus
      {
         SUCCESS,
         ERROR,
      }

      /// <summary>
      /// DISABLED 0 and ENABLED 1 for the State byte of ButtonsOverrideReq. ButtonsOverrideResp
      /// reads no fields back.
      /// </summary>
      public enum EButtonsOverrideState
      {
         DISABLED,
         ENABLED,
      }

      /// <summary>
      /// PRESSED is 0 and RELEASED is 1 for the Position byte of ButtonsReadResp. EButtonsSetState
      /// numbers them the other way round. A position read back therefore cannot be passed
      /// unchanged to ButtonsSetReq: a pressed button reads as 0, but a 0 sent to ButtonsSetReq
      /// selects RELEASED.
      /// </summary>
      public enum EButtonsReadPosition
      {
         PRESSED,
         RELEASED,
      }

      /// <summary>
      /// SUCCESS 0 and FAILED 1 for the first byte of ButtonsReadResp.
      /// </summary>
      public enum EButtonsReadStatus
      {
         SUCCESS,
         FAILED,
      }

      /// <summary>
      /// RELEASED 0 and PRESSED 1 for the State byte of ButtonsSetReq. This is the reverse of
      /// EButtonsReadPosition.
      /// </summary>
      public enum EButtonsSetState
      {
         RELEASED,
         PRESSED,
      }

      /// <summary>
      /// OK 0, INVALID_ID 1, INVALID_STATE 2. The two error codes carry the names of
      /// ButtonsSetReq's Id and State arguments.
      /// </summary>
      public enum EButtonsSetStatus
      {
         OK,
         INVALID_ID,
         INVALID_STATE,
      }

      /// <summary>
      /// Codes for the Type byte that ComlogChannelInfoResp reads first. A zero byte, including the
      /// failure default, maps to UNKNOWN; ASCII is 1, BINARY 2, LINCOLN 3.
      /// </summary>
      public enum EComlogChannelInfoType
      {
         UNKNOWN,
         ASCII,
         BINARY,
         LINCOLN,
      }

      /// <summary>
      /// Cmd byte for DspEraseMicCalibrationReq: ERASE 0 or QUERY 1. Both commands use the same
      /// request ID, so the single byte is all that tells them apart.
      /// </summary>
      public enum EDspEraseMicCalibrationCmd
      {
         ERASE,
         QUERY,
      }

      /// <summary>
      /// OK 0, INPROGRESS 1, BUSY 2, ERROR 3 for the Status byte of DspEraseMicCalibrationResp.
      /// </summary>
      public enum EDspEraseMicCalibrationStatus
      {
         OK,
         INPROGRESS,
         BUSY,
         ERROR,
      }

      /// <summary>
      /// BOOTLOADER 0 and APPLICATION 1, the same layout as EGenericModeMode and
      /// EGenericExecuteModeMode. Used for the ActiveImage byte that DspGetActiveImageResp reads
      /// after its Status.
      /// </summary>
      public enum EDspGetActiveImageActiveImage
      {
         BOOTLOADER,
         APPLICATION,
      }

      public enum EDspGetActiveImageStatus
      {
         OK,
         ERROR,
      }

      public enum EDspGetDspControlStateNameStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// Four values, LOADED 0 to NOT_PRESENT 3, for the one byte that DspGetMicCaliLoadStateResp
      /// reads. Unlike most status enums here, 0 is LOADED rather than OK, so the failure default
      /// of 0 also reads as LOADED unless the return value is checked.
      /// </summary>
      public enum EDspGetMicCaliLoadStateStatus
      {
         LOADED,
         CRC_ERROR,
         INVALID,
         NOT_PRESENT,
      }

      /// <summary>
      /// IDLE 0, ONGOING 1, ERROR 2 for the Status byte in front of the float Lufs in
      /// DspLufsMeasureResultResp. Lufs is read whatever this byte holds.
      /// </summary>
      public enum EDspLufsMeasureResultStatus
      {
         IDLE,
         ONGOING,
         ERROR,
      }

      public enum EDspLufsMeasureStatus
      {
         OK,
         ERROR,
      }

      public enum EDspMicMeasureCancelStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// DONE 0, NOT_STARTED 1, CANCEL 2, ONGOING 3, the same numbering as
      /// EDspTelecoilMeasureResultStatus. DspMicMeasureResultResp reads Duration and the three
      /// float arrays after this byte whatever its value.
      /// </summary>
      public enum EDspMicMeasureResultStatus
      {
         DONE,
         NOT_STARTED,
         CANCEL,
         ONGOING,
      }

      public enum EDspMicMeasureStatus
      {
         OK,
         ERROR,
      }

      public enum EDspTelecoilMeasureCancelStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// LEFT 0 and RIGHT 1 for the Channel byte, the second field of DspTelecoilMeasureReq after
      /// the UInt32 Duration.
      /// </summary>
      public enum EDspTelecoilMeasureChannel
      {
         LEFT,
         RIGHT,
      }

      /// <summary>
      /// HIGHPASS 0 and BANDPASS 1 for the Filter byte, the last field of DspTelecoilMeasureReq.
      /// </summary>
      public enum EDspTelecoilMeasureFilter
      {
         HIGHPASS,
         BANDPASS,
      }

      public enum EDspTelecoilMeasureResultStatus
      {
         DONE,
         NOT_STARTED,
         CANCEL,
         ONGOING,
      }

      public enum EDspTelecoilMeasureStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// DISABLED 0, FORK 1, EXP 2 for the single byte of DspTelecoilNoiseReq. This is a separate
      /// code set from EDspTelecoilMeasureFilter, where 1 means BANDPASS.
      /// </summary>
      public enum EDspTelecoilNoiseFilter
      {
         DISABLED,
         FORK,
         EXP,
      }

      public enum EDspTelecoilNoiseStatus
      {
         OK,
         ERROR,
      }

      public enum EDspTestUartStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// Six codes numbered by position, not by the digits in their names: DEG000 is 0, DEG060 is 1
      /// and DEG300 is 5. Sending (byte)EDspVicdspSetDirection.DEG120 puts 2 in the first byte of
      /// DspVicdspSetReq.
      /// </summary>
      public enum EDspVicdspSetDirection
      {
         DEG000,
         DEG060,
         DEG120,
         DEG180,
         DEG240,
         DEG300,
      }

      /// <summary>
      /// DISABLED 0, TABLE 1, PARTNER 2 for the Mode byte, which DspVicdspSetReq writes after
      /// Direction.
      /// </summary>
      public enum EDspVicdspSetMode
      {
         DISABLED,
         TABLE,
         PARTNER,
      }

      public enum EDspVicdspSetStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// IDLE 0 and BUSY 1 for the State byte that DspWriteMicCalibrationResp reads after its
      /// Status.
      /// </summary>
      public enum EDspWriteMicCalibrationState
      {
         IDLE,
         BUSY,
      }

      public enum EDspWriteMicCalibrationStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// OK 0, then ERROR_NA, ERROR_OPEN and ERROR_CHECK as 1 to 3, for the byte read by
      /// FlashCheckResp.
      /// </summary>
      public enum EFlashCheckStatus
      {
         OK,
         ERROR_NA,
         ERROR_OPEN,
         ERROR_CHECK,
      }

      public enum EFlashEraseSectorStatus
      {
         OK,
         ERROR,
      }

      public enum EFlashEraseStatus
      {
         OK,
         ERROR,
      }

      public enum EFlashInfoStatus
      {
         OK,
         ERROR,
      }

      public enum EFlashReadPageStatus
      {
         OK,
         ERROR,
      }

      public enum EFlashWritePageStatus
      {
         OK,
         ERROR,
      }

      public enum EFwuEraseSectorStatus
      {
         OK,
         ERROR,
      }

      public enum EFwuSectorInfoDataStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// ERASED 0 and WRITTEN 1 for the State byte at the front of FwuSectorInfoResp. That reply
      /// also carries a separate Status byte at its end.
      /// </summary>
      public enum EFwuSectorInfoState
      {
         ERASED,
         WRITTEN,
      }

      public enum EFwuSectorInfoStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// NA 0, RELEASE 1, DEVELOPER 2 for the Type byte of FwuSigningResp. A failed read leaves
      /// Type at 0, which casts to NA.
      /// </summary>
      public enum EFwuSigningType
      {
         NA,
         RELEASE,
         DEVELOPER,
      }

      /// <summary>
      /// Six states, NA 0 through WAIT 5, for the State byte that FwuStatusResp reads before
      /// Percentage. A zero byte, including the default left when ReadResponse fails, maps to NA.
      /// </summary>
      public enum EFwuStatusState
      {
         NA,
         ERROR,
         TRANSFER,
         UPGRADING,
         SUCCESS,
         WAIT,
      }

      /// <summary>
      /// NO_REASON 0 and BATTERY_TOO_LOW 1 for the Reason byte that FwuUpgradeReadyStatusResp reads
      /// after Status.
      /// </summary>
      public enum EFwuUpgradeReadyStatusReason
      {
         NO_REASON,
         BATTERY_TOO_LOW,
      }

      /// <summary>
      /// DEVICE_READY_FOR_UPGRADE is 0. The default Status left by a failed
      /// FwuUpgradeReadyStatusResp therefore casts to the ready value, and the method's return
      /// value has to be checked before this code is trusted.
      /// </summary>
      public enum EFwuUpgradeReadyStatusStatus
      {
         DEVICE_READY_FOR_UPGRADE,
         DEVICE_NOT_READY_FOR_UPGRADE,
      }

      public enum EFwuUpgradeStatus
      {
         OK,
         ERROR,
      }

      public enum EFwuWritePageStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// BOOTLOADER 0 and APPLICATION 1 for the Mode byte of GenericExecuteModeReq. The numbering
      /// matches EGenericModeMode, so a mode read with GenericModeResp uses the same codes.
      /// </summary>
      public enum EGenericExecuteModeMode
      {
         BOOTLOADER,
         APPLICATION,
      }

      /// <summary>
      /// OK 0 and ERROR 1 for the Status byte of GenericExecuteModeResp.
      /// </summary>
      public enum EGenericExecuteModeStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// BOOTLOADER 0 and APPLICATION 1 for the Mode byte that GenericModeResp reads.
      /// </summary>
      public enum EGenericModeMode
      {
         BOOTLOADER,
         APPLICATION,
      }

      /// <summary>
      /// BOTH is 0, LEFT 1, RIGHT 2, as in EHaDisconnectSide. A zero Side byte in HaConnectReq
      /// selects BOTH.
      /// </summary>
      public enum EHaConnectSide
      {
         BOTH,
         LEFT,
         RIGHT,
      }

      /// <summary>
      /// OK 0, ERROR 1, ERROR_NA 2, ERROR_CONNECTION_ID 3 for the Status byte of HaConnectResp.
      /// </summary>
      public enum EHaConnectStatus
      {
         OK,
         ERROR,
         ERROR_NA,
         ERROR_CONNECTION_ID,
      }

      /// <summary>
      /// DISCONNECTED 0, SCANNING 1, CONNECTION 2, identical to EHaReceiverInfoConnectionStatus,
      /// for the connection-status bytes that the HA replies carry.
      /// </summary>
      public enum EHaConnectionStatusConnectionStatus
      {
         DISCONNECTED,
         SCANNING,
         CONNECTION,
      }

      /// <summary>
      /// Seven codes, NONE 0 through UNMUTE 6, for the RemoteControl byte of HaControlReq. A zero
      /// byte selects NONE.
      /// </summary>
      public enum EHaControlRemoteControl
      {
         NONE,
         VOLUME_UP,
         VOLUME_DOWN,
         PROGRAM_CHANGE,
         STACK_CHANGE,
         MUTE,
         UNMUTE,
      }

      public enum EHaControlStatus
      {
         OK,
         ERROR,
      }

      public enum EHaDisconnectSide
      {
         BOTH,
         LEFT,
         RIGHT,
      }

      public enum EHaDisconnectStatus
      {
         OK,
         ERROR,
      }

      public enum EHaMoveConnectionStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// HA0 0 and HA1 1 for the Connection byte of HaReceiverInfoReq.
      /// </summary>
      public enum EHaReceiverInfoConnection
      {
         HA0,
         HA1,
      }

      public enum EHaReceiverInfoConnectionStatus
      {
         DISCONNECTED,
         SCANNING,
         CONNECTION,
      }

      /// <summary>
      /// NA is 0 and UNDEFINED is 6; they are distinct codes for the AudioContent byte of
      /// HaSetAudioContentReq. PHONE to PARTNER_MIC take 1 to 5.
      /// </summary>
      public enum EHaSetAudioContentAudioContent
      {
         NA,
         PHONE,
         MULTI_MEDIA,
         TELECOIL,
         TABLE_MIC,
         PARTNER_MIC,
         UNDEFINED,
      }

      public enum EHaSetAudioContentStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// Codes are positions, not the numbers in the names: AUDIOINTERVAL_10000 is 0,
      /// AUDIOINTERVAL_7500 is 1, AUDIOINTERVAL_5000 is 2 and AUDIOINTERVAL_2500 is 3. The byte
      /// fills the second slot of HaStartStreamReq.
      /// </summary>
      public enum EHaStartStreamAudioInterval
      {
         AUDIOINTERVAL_10000,
         AUDIOINTERVAL_7500,
         AUDIOINTERVAL_5000,
         AUDIOINTERVAL_2500,
      }

      /// <summary>
      /// CHANNELS_MONO 0 and CHANNELS_STEREO 1 for the fifth and last byte of HaStartStreamReq.
      /// </summary>
      public enum EHaStartStreamChannels
      {
         CHANNELS_MONO,
         CHANNELS_STEREO,
      }

      /// <summary>
      /// CODEC_G722 0, CODEC_LC3 1, CODEC_LC3PLUS 2, CODEC_PCM 3 for the fourth byte of
      /// HaStartStreamReq.
      /// </summary>
      public enum EHaStartStreamCodec
      {
         CODEC_G722,
         CODEC_LC3,
         CODEC_LC3PLUS,
         CODEC_PCM,
      }

      /// <summary>
      /// DIVIDER_1000 is 0 and DIVIDER_1024 is 1, for the first byte of HaStartStreamReq. A byte of
      /// 1 therefore means DIVIDER_1024, not the number 1024.
      /// </summary>
      public enum EHaStartStreamDivider
      {
         DIVIDER_1000,
         DIVIDER_1024,
      }

      /// <summary>
      /// SAMPLERATE_16000 is 0, up to SAMPLERATE_48000 at 4, for the third byte of
      /// HaStartStreamReq. Asking for SAMPLERATE_32000 sends 3.
      /// </summary>
      public enum EHaStartStreamSamplerate
      {
         SAMPLERATE_16000,
         SAMPLERATE_20000,
         SAMPLERATE_24000,
         SAMPLERATE_32000,
         SAMPLERATE_48000,
      }

      public enum EHaStartStreamStatus
      {
         OK,
         ERROR,
      }

      public enum EHaStopStreamStatus
      {
         OK,
         ERROR,
      }

      public enum EHaVolumeStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// Seven codes, SUCCESS 0 through FAILED_BUSY 6, shared value for value with
      /// EI2cWriteReadStatus and EI2cWriteStatus. One mapping can decode the Status byte of all
      /// three I2C replies.
      /// </summary>
      public enum EI2cReadStatus
      {
         SUCCESS,
         FAILED_ID,
         FAILED_NACK,
         FAILED_TIMEOUT,
         FAILED_UNKNOWN,
         FAILED_LENGTH,
         FAILED_BUSY,
      }

      public enum EI2cWriteReadStatus
      {
         SUCCESS,
         FAILED_ID,
         FAILED_NACK,
         FAILED_TIMEOUT,
         FAILED_UNKNOWN,
         FAILED_LENGTH,
         FAILED_BUSY,
      }

      public enum EI2cWriteStatus
      {
         SUCCESS,
         FAILED_ID,
         FAILED_NACK,
         FAILED_TIMEOUT,
         FAILED_UNKNOWN,
         FAILED_LENGTH,
         FAILED_BUSY,
      }

      public enum EIndicatorInfoEffectStatus
      {
         OK,
         ERROR,
      }

      public enum EIndicatorInfoIndicatorStatus
      {
         OK,
         ERROR,
      }

      public enum EIndicatorInfoPatternStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// SINGLESHOT 0 and LOOP 1 for the Mode byte, which IndicatorOverlayTestStartReq writes last.
      /// EIndicatorTestStartMode is numbered the same.
      /// </summary>
      public enum EIndicatorOverlayTestStartMode
      {
         SINGLESHOT,
         LOOP,
      }

      public enum EIndicatorTestStartMode
      {
         SINGLESHOT,
         LOOP,
      }

      /// <summary>
      /// RED 0, GREEN 1, BLUE 2, WHITE 3 for the Color byte, the third field of LedInfoResp.
      /// </summary>
      public enum ELedInfoColor
      {
         RED,
         GREEN,
         BLUE,
         WHITE,
      }

      /// <summary>
      /// NORMAL 0 and TEST 1, identical to ELedSetMode, for the Mode byte of LedInfoResp. A mode
      /// read there can be sent back unchanged through LedSetReq.
      /// </summary>
      public enum ELedInfoMode
      {
         NORMAL,
         TEST,
      }

      public enum ELedInfoStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// NORMAL 0 and TEST 1 for the Mode byte that LedSetReq writes after Id and Value.
      /// </summary>
      public enum ELedSetMode
      {
         NORMAL,
         TEST,
      }

      public enum ELogClearStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// A single member, BOOTLOG0 = 0, for the Format byte at the end of LogCopyRawResp. This is
      /// also the value left there when the read fails.
      /// </summary>
      public enum ELogCopyRawFormat
      {
         BOOTLOG0,
      }

      public enum ELogCopyRawStatus
      {
         OK,
         ERROR,
      }

      public enum ELogFlushStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// OK 0 and NOTFOUND 1 for the Status byte of LogIdGetResp.
      /// </summary>
      public enum ELogIdGetStatus
      {
         OK,
         NOTFOUND,
      }

      /// <summary>
      /// FATAL 0 to BINARY 4, value for value the same as ELogMessageType. The Type byte written by
      /// LogMessageReq and the one read by LogIdGetResp use one code set.
      /// </summary>
      public enum ELogIdGetType
      {
         FATAL,
         ERROR,
         WARNING,
         INFO,
         BINARY,
      }

      public enum ELogMessageStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// Codes for the Type byte of LogMessageReq, which sits between the Log byte and the message
      /// length.
      /// </summary>
      public enum ELogMessageType
      {
         FATAL,
         ERROR,
         WARNING,
         INFO,
         BINARY,
      }

      public enum ELogPersistStatus
      {
         OK,
         ERROR,
      }

      public enum EMockSetStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// INT32 0 and FLOAT 1 for the Type byte of MockSetReq. Both are 4-byte types, which fits the
      /// width of 4 that MockSetReq passes for Value.
      /// </summary>
      public enum EMockSetType
      {
         INT32,
         FLOAT,
      }

      public enum EMockUnsetStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// TIME_CONST 0, then TIME_1MS through TIME_10S as 1 to 5.
      /// </summary>
      public enum EMonitorDescriptorInterval
      {
         TIME_CONST,
         TIME_1MS,
         TIME_10MS,
         TIME_100MS,
         TIME_1S,
         TIME_10S,
      }

      /// <summary>
      /// UINT8 0 to BOOL 7. The first six codes match the setting type enums, but FLOAT is 6 here
      /// and 7 there, where 6 is STRING. A type code must be cast to the enum of the message it
      /// came from.
      /// </summary>
      public enum EMonitorDescriptorType
      {
         UINT8,
         UINT16,
         UINT32,
         INT8,
         INT16,
         INT32,
         FLOAT,
         BOOL,
      }

      /// <summary>
      /// 22 units numbered 0 to 21 by position, so MILLIVOLT is 10 and MILLIWATTHOURS is 21.
      /// Inserting a member anywhere but the end would shift every later code.
      /// </summary>
      public enum EMonitorDescriptorUnit
      {
         NONE,
         VOLT,
         AMPERE,
         WATT,
         SECONDS,
         CELSIUS,
         KELVIN,
         PERCENT,
         BOOLEAN,
         CYCLES,
         MILLIVOLT,
         MILLIAMPERE,
         MILLIWATT,
         MILLISECONDS,
         MICROSECONDS,
         NANOSECONDS,
         BITS,
         BYTES,
         KILOBYTES,
         MEGABYTES,
         WATTHOURS,
         MILLIWATTHOURS,
      }

      /// <summary>
      /// INPUT_FLOATING 0 to OUTPUT_OPENDRAIN_PULLUP 5 for the Configuration byte, the third field
      /// of PioPinConfigureReq after Port and Pin.
      /// </summary>
      public enum EPioPinConfigureConfiguration
      {
         INPUT_FLOATING,
         INPUT_PULLUP,
         INPUT_PULLDOWN,
         OUTPUT,
         OUTPUT_OPENDRAIN,
         OUTPUT_OPENDRAIN_PULLUP,
      }

      /// <summary>
      /// OK 0, then ERROR_NA, ERROR_PORT, ERROR_PIN and ERROR_CONFIGURATION as 1 to 4, for
      /// PioPinConfigureResp.
      /// </summary>
      public enum EPioPinConfigureStatus
      {
         OK,
         ERROR_NA,
         ERROR_PORT,
         ERROR_PIN,
         ERROR_CONFIGURATION,
      }

      /// <summary>
      /// OK 0, ERROR_NA 1, ERROR_PORT 2, ERROR_PIN 3 for PioPinOutputClearResp. The same codes
      /// appear in EPioPinOutputSetStatus.
      /// </summary>
      public enum EPioPinOutputClearStatus
      {
         OK,
         ERROR_NA,
         ERROR_PORT,
         ERROR_PIN,
      }

      public enum EPioPinOutputSetStatus
      {
         OK,
         ERROR_NA,
         ERROR_PORT,
         ERROR_PIN,
      }

      /// <summary>
      /// The first six codes match EPioPinConfigureConfiguration, and PERIPHERAL 6 and NA 7 are
      /// added. A configuration byte from a port-state reply may therefore have no counterpart that
      /// PioPinConfigureReq can send.
      /// </summary>
      public enum EPioPortStateConfiguration
      {
         INPUT_FLOATING,
         INPUT_PULLUP,
         INPUT_PULLDOWN,
         OUTPUT,
         OUTPUT_OPENDRAIN,
         OUTPUT_OPENDRAIN_PULLUP,
         PERIPHERAL,
         NA,
      }

      /// <summary>
      /// OK 0, ERROR_NA 1, ERROR_PORT 2. There is no ERROR_PIN because PioPortStateReq sends only a
      /// port.
      /// </summary>
      public enum EPioPortStateStatus
      {
         OK,
         ERROR_NA,
         ERROR_PORT,
      }

      /// <summary>
      /// BATTERY_VOLTAGE 0 to INPUT_CURRENT 4 for the Id byte of PmuAnalogSensorReq. The reading
      /// comes back as a float from PmuAnalogSensorResp.
      /// </summary>
      public enum EPmuAnalogSensorId
      {
         BATTERY_VOLTAGE,
         TEMPERATURE,
         CHARGE_CURRENT,
         INPUT_VOLTAGE,
         INPUT_CURRENT,
      }

      /// <summary>
      /// SUCCESS 0 and FAILED 1 for the Status byte in front of the float in PmuAnalogSensorResp.
      /// The other PMU status enums below use the same two codes.
      /// </summary>
      public enum EPmuAnalogSensorStatus
      {
         SUCCESS,
         FAILED,
      }

      public enum EPmuBattery_levelStatus
      {
         SUCCESS,
         FAILED,
      }

      public enum EPmuDisable_chargingStatus
      {
         SUCCESS,
         FAILED,
      }

      public enum EPmuIchgStatus
      {
         SUCCESS,
         FAILED,
      }

      public enum EPmuIinStatus
      {
         SUCCESS,
         FAILED,
      }

      public enum EPmuTemperatureStatus
      {
         SUCCESS,
         FAILED,
      }

      public enum EPmuVinStatus
      {
         SUCCESS,
         FAILED,
      }

      public enum ERecordEraseStatus
      {
         OK,
         ERROR,
      }

      public enum ERecordHeaderStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// NA 0, READY 1, RECORDING 2, ERASING 3, FULL 4, NOT_MOUNTED 5 for the State byte that
      /// RecordInfoResp reads first.
      /// </summary>
      public enum ERecordInfoState
      {
         NA,
         READY,
         RECORDING,
         ERASING,
         FULL,
         NOT_MOUNTED,
      }

      /// <summary>
      /// OK 0 and ERROR 1, then ERROR_TIME 2 and ERROR_SOURCE 3, which carry the names of
      /// RecordStartReq's Time and Source arguments.
      /// </summary>
      public enum ERecordStartStatus
      {
         OK,
         ERROR,
         ERROR_TIME,
         ERROR_SOURCE,
      }

      public enum ERecordStopStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// IDLE 0, BUSY 1, DONE 2. RsyncReadWeakHashResp reads its Status as a UInt16, so these codes
      /// arrive in a 16-bit field rather than a byte.
      /// </summary>
      public enum ERsyncReadWeakHashStatus
      {
         IDLE,
         BUSY,
         DONE,
      }

      /// <summary>
      /// IDLE 0 and BUSY 1, also delivered in the UInt16 Status of RsyncRecipeEndResp.
      /// </summary>
      public enum ERsyncRecipeEndStatus
      {
         IDLE,
         BUSY,
      }

      /// <summary>
      /// OK 0, ERROR 1, BUSY 2. RsyncStartResp reads this status as a byte, unlike the 16-bit
      /// statuses of the other rsync replies.
      /// </summary>
      public enum ERsyncStartStatus
      {
         OK,
         ERROR,
         BUSY,
      }

      /// <summary>
      /// NOT_RUN 0 to FAILED 3, identical to ESelfTestStateState. It is used for the State byte of
      /// SelfTestInfoResp.
      /// </summary>
      public enum ESelfTestInfoState
      {
         NOT_RUN,
         RUNNING,
         PASSED,
         FAILED,
      }

      public enum ESelfTestInfoStatus
      {
         OK,
         ERROR,
      }

      public enum ESelfTestResultStatus
      {
         OK,
         ERROR,
      }

      public enum ESelfTestRunStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// Same four states as ESelfTestInfoState, used for the State byte that SelfTestStateResp
      /// reads after Status.
      /// </summary>
      public enum ESelfTestStateState
      {
         NOT_RUN,
         RUNNING,
         PASSED,
         FAILED,
      }

      public enum ESelfTestStateStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// The explicit values make FREE_FALL_NOT_DETECTED 0 and FREE_FALL_DETECTED 1, whatever the
      /// order in which they are written.
      /// </summary>
      public enum ESensorsAccelerometerReadFreeFallState
      {
         FREE_FALL_DETECTED=1,
         FREE_FALL_NOT_DETECTED=0,
      }

      /// <summary>
      /// DEVICE_MOTION_STILL 0 to DEVICE_MOTION_UNSUPPORTED 3 for the MotionState byte of
      /// SensorsAccelerometerReadResp.
      /// </summary>
      public enum ESensorsAccelerometerReadMotionState
      {
         DEVICE_MOTION_STILL,
         DEVICE_MOTION_DETECTED,
         DEVICE_MOTION_UNDEFINED,
         DEVICE_MOTION_UNSUPPORTED,
      }

      /// <summary>
      /// TOP_IS_UP is 0 and ORIENTATION_UNKNOWN is 6. A zero Orientation byte, including the
      /// failure default, reads as TOP_IS_UP, not as unknown.
      /// </summary>
      public enum ESensorsAccelerometerReadOrientation
      {
         TOP_IS_UP,
         BOTTOM_IS_UP,
         FRONT_IS_UP,
         REAR_IS_UP,
         LEFT_IS_UP,
         RIGHT_IS_UP,
         ORIENTATION_UNKNOWN,
      }

      public enum ESensorsAccelerometerReadRawStatus
      {
         SUCCESS,
         FAILED,
      }

      public enum ESensorsAccelerometerReadStatus
      {
         SUCCESS,
         FAILED,
      }

      /// <summary>
      /// READONLY 0 and READWRITE 1 for the permission byte that SettingDescriptorResp reads just
      /// before the name.
      /// </summary>
      public enum ESettingDescriptorPermission
      {
         READONLY,
         READWRITE,
      }

      /// <summary>
      /// OK 0, ERROR_TARGET 1, ERROR_INDEX 2, ERROR_UNSUPPORTED 3. The middle two carry the names
      /// of SettingDescriptorReq's target and index arguments.
      /// </summary>
      public enum ESettingDescriptorStatus
      {
         OK,
         ERROR_TARGET,
         ERROR_INDEX,
         ERROR_UNSUPPORTED,
      }

      /// <summary>
      /// UINT8 0 through STRING 6 and FLOAT 7, identical to ESettingGetType and ESettingSetType. A
      /// type read from a descriptor can be sent unchanged in SettingSetReq.
      /// </summary>
      public enum ESettingDescriptorType
      {
         UINT8,
         UINT16,
         UINT32,
         INT8,
         INT16,
         INT32,
         STRING,
         FLOAT,
      }

      /// <summary>
      /// OK 0, ERROR_TARGET 1, ERROR_LOCKED 2, ERROR_INTERNAL 3, the same as ESettingResetStatus.
      /// </summary>
      public enum ESettingEraseStatus
      {
         OK,
         ERROR_TARGET,
         ERROR_LOCKED,
         ERROR_INTERNAL,
      }

      /// <summary>
      /// ERROR_INTERNAL is 4 here, 3 in the erase and reset status enums and 7 in
      /// ESettingSetStatus. Each reply's status has to be decoded with its own enum.
      /// </summary>
      public enum ESettingGetStatus
      {
         OK,
         ERROR_TARGET,
         ERROR_NAME,
         ERROR_LENGTH,
         ERROR_INTERNAL,
      }

      /// <summary>
      /// Codes for the type byte that SettingGetResp reads between count and the length-prefixed
      /// value.
      /// </summary>
      public enum ESettingGetType
      {
         UINT8,
         UINT16,
         UINT32,
         INT8,
         INT16,
         INT32,
         STRING,
         FLOAT,
      }

      /// <summary>
      /// UNLOCK 0 and LOCK 1 for the Mode byte that SettingLockReq writes before the password.
      /// </summary>
      public enum ESettingLockMode
      {
         UNLOCK,
         LOCK,
      }

      public enum ESettingLockStatus
      {
         OK,
         ERROR,
      }

      public enum ESettingResetStatus
      {
         OK,
         ERROR_TARGET,
         ERROR_LOCKED,
         ERROR_INTERNAL,
      }

      /// <summary>
      /// Nine codes from OK 0 to ERROR_LOCKED 8. ERROR_LOCKED is 8 here but 2 in the erase and
      /// reset status enums.
      /// </summary>
      public enum ESettingSetStatus
      {
         OK,
         ERROR_TARGET,
         ERROR_NAME,
         ERROR_COUNT,
         ERROR_RANGE,
         ERROR_TYPE,
         ERROR_READONLY,
         ERROR_INTERNAL,
         ERROR_LOCKED,
      }

      /// <summary>
      /// Codes for the type byte of SettingSetReq, sent after count and before the value's length
      /// prefix: STRING is 6 and FLOAT is 7.
      /// </summary>
      public enum ESettingSetType
      {
         UINT8,
         UINT16,
         UINT32,
         INT8,
         INT16,
         INT32,
         STRING,
         FLOAT,
      }

      /// <summary>
      /// BLE 0, DSP 1, BT 2 and NUM 3 for the Chip byte of SystemAliveStartReq.
      /// </summary>
      public enum ESystemAliveStartChip
      {
         BLE,
         DSP,
         BT,
         NUM,
      }

      /// <summary>
      /// FALSE 0 and TRUE 1 for the Ready byte that SystemAliveStatusResp reads first.
      /// </summary>
      public enum ESystemAliveStatusReady
      {
         FALSE,
         TRUE,
      }

      /// <summary>
      /// DEAD 0, ALIVE 1, UNKNOWN 2.
      /// </summary>
      public enum ESystemAliveStatusStatus
      {
         DEAD,
         ALIVE,
         UNKNOWN,
      }

      public enum ESystemAudioFadeStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// CHARGING 0 to LEVEL_DEAD 5, identical to ESystemBatteryStateState, for the State byte of
      /// SystemBatteryStateExtResp.
      /// </summary>
      public enum ESystemBatteryStateExtState
      {
         CHARGING,
         FULLY_CHARGED,
         LEVEL_OK,
         LEVEL_LOW,
         LEVEL_VERY_LOW,
         LEVEL_DEAD,
      }

      public enum ESystemBatteryStateExtStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// Same six states, used for the State byte that SystemBatteryStateResp reads between Status
      /// and Percent.
      /// </summary>
      public enum ESystemBatteryStateState
      {
         CHARGING,
         FULLY_CHARGED,
         LEVEL_OK,
         LEVEL_LOW,
         LEVEL_VERY_LOW,
         LEVEL_DEAD,
      }

      public enum ESystemBatteryStateStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// OK 0 and ERROR_NA 1. SystemCsrVersionResp reads its three-element Version even when the
      /// status is ERROR_NA.
      /// </summary>
      public enum ESystemCsrVersionStatus
      {
         OK,
         ERROR_NA,
      }

      public enum ESystemFileCloseStatus
      {
         OK,
         ERROR,
      }

      public enum ESystemFileOpenStatus
      {
         OK,
         ERROR,
      }

      public enum ESystemLpcVersionStatus
      {
         OK,
         ERROR_NA,
      }

      /// <summary>
      /// LDO 0 and DCDC 1. All four regulator-mode enums share this numbering, so the two bytes
      /// from SystemNrfDcdcGetResp can be sent back unchanged through SystemNrfDcdcSetReq.
      /// </summary>
      public enum ESystemNrfDcdcGetRegulator0Mode
      {
         LDO,
         DCDC,
      }

      public enum ESystemNrfDcdcGetRegulator1Mode
      {
         LDO,
         DCDC,
      }

      public enum ESystemNrfDcdcSetRegulator0Mode
      {
         LDO,
         DCDC,
      }

      public enum ESystemNrfDcdcSetRegulator1Mode
      {
         LDO,
         DCDC,
      }

      public enum ESystemNrfLockJtagStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// DISABLE 0 and ENABLE 1 for the State byte of SystemNrfPcmClockReq.
      /// </summary>
      public enum ESystemNrfPcmClockState
      {
         DISABLE,
         ENABLE,
      }

      public enum ESystemNrfPcmClockStatus
      {
         OK,
         ERROR,
      }

      public enum ESystemPlaySampleStatus
      {
         OK,
         ERROR,
      }

      public enum ESystemRequestPowerOffStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// 19 codes numbered by position from NULL at 0. The digits in the longer names are not the
      /// codes: TONE_10000_16000_G722_STEREO is 13 and TONE_06144_15625_G722_MONO is 18. The byte
      /// goes to SystemSetAudioConfigurationReq.
      /// </summary>
      public enum ESystemSetAudioConfigurationConfiguration
      {
         NULL,
         A2DP,
         TELECOIL,
         MIC,
         TONE_A2DP,
         MICLL,
         A2DPHQ,
         TONE_MIC,
         TONE_MICLL,
         TONE_A2DPHQ,
         TONE_TELECOIL,
         TONE_PHONECALL,
         TONE_A2DP_RECORD,
         TONE_10000_16000_G722_STEREO,
         TONE_10000_16000_G722_MONO,
         TONE_10240_15625_G722_STEREO,
         TONE_10240_15625_G722_MONO,
         TONE_07500_16000_G722_MONO,
         TONE_06144_15625_G722_MONO,
      }

      public enum ESystemSetAudioConfigurationStatus
      {
         OK,
         ERROR,
      }

      /// <summary>
      /// SETTING 0, DISABLE 1, ENABLE 2 for the Mode byte of SystemSetAudioEncryptionReq. A zero
      /// byte selects SETTING, not DISABLE.
      /// </summary>
      public enum ESystemSetAudioEncryptionMode
      {
         SETTING,
         DISABLE,
         ENABLE,
      }

      public enum ESystemSetAudioEncryptionStatus
      {
         OK,
         ERROR,
      }

      public enum ESystemSetToneGeneratorConfigurationStatus
      {
         OK,
         ERROR,
      }

      // Generic

      public const int PROTOCOL_SYS_GENERIC_VERSION_REQ = 0;
      /// <summary>
      /// Generic IDs run from 0 to 33. Commands here are 4 apart and each response is its request
      /// plus one, so VERSION_REQ 0 pairs with VERSION_RESP 1 and RESET_REQ 32 pairs with
      /// RESET_RESP 33.
      /// </summary>
      public const int PROTOCOL_SYS_GENERIC_VERSION_RESP = 1;
      public const int PROTOCOL_SYS_GENERIC_HARDWARE_REQ = 4;
      public const int PROTOCOL_SYS_GENERIC_HARDWARE_RESP = 5;
      public const int PROTOCOL_SYS_GENERIC_MODE_REQ = 8;
      public const int PROTOCOL_SYS_GENERIC_MODE_RESP = 9;
      public const int PROTOCOL_SYS_GENERIC_UNIQUECHIPID_REQ = 12;
      public const int PROTOCOL_SYS_GENERIC_UNIQUECHIPID_RESP = 13;
      public const int PROTOCOL_SYS_GENERIC_ECHO_REQ = 16;
      public const int PROTOCOL_SYS_GENERIC_ECHO_RESP = 17;
      public const int PROTOCOL_SYS_GENERIC_PROTOCOL_REQ = 20;
      public const int PROTOCOL_SYS_GENERIC_PROTOCOL_RESP = 21;
      public const int PROTOCOL_SYS_GENERIC_EXECUTEMODE_REQ = 24;
      public const int PROTOCOL_SYS_GENERIC_EXECUTEMODE_RESP = 25;
      public const int PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_REQ = 28;
      public const int PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_RESP = 29;
      public const int PROTOCOL_SYS_GENERIC_RESET_REQ = 32;
      public const int PROTOCOL_SYS_GENERIC_RESET_RESP = 33;

      /// <summary>
      /// Shows the pattern every parameterless request follows: a new stream with nothing added,
      /// sent under its request ID. The bool returned is SendRequest's result passed through
      /// unchanged; the reply is read separately by GenericVersionResp.
      /// </summary>
      public bool GenericVersionReq()
      {
         // A fresh stream per call, so no bytes from an earlier request can leak into this
         // payload.
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_VERSION_REQ);
      }

      public bool GenericHardwareReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_HARDWARE_REQ);
      }

      public bool GenericModeReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_MODE_REQ);
      }

      public bool GenericUniqueChipIdReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_UNIQUECHIPID_REQ);
      }

      /// <summary>
      /// Writes ResponseCount, then the data length as a UInt32, then the bytes. For SendData {1,
      /// 2, 3} the fields are ResponseCount, 3, 1, 2, 3. An empty array sends a length of 0 and no
      /// data.
      /// </summary>
      public bool GenericEchoReq(UInt32 ResponseCount, byte[] SendData)
      {
         var s = new Typestream();

         s.Add(ResponseCount);
         // The length is read from the array before anything is sent, so a null SendData throws
         // NullReferenceException here and no request goes out. GenericEchoResp reads the same
         // UInt32-then-bytes shape back.
         s.Add((UInt32)SendData.Length);
         s.Add(SendData);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_ECHO_REQ);
      }

      public bool GenericProtocolReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_PROTOCOL_REQ);
      }

      /// <summary>
      /// Sends the Mode byte (an EGenericExecuteModeMode code), then a one-byte count of Args, then
      /// the Args bytes.
      /// </summary>
      public bool GenericExecuteModeReq(byte Mode, byte[] Args)
      {
         var s = new Typestream();

         s.Add(Mode);
         // The count is cast to byte, so it is exact only for at most 255 arguments. Under C#'s
         // default unchecked conversion, a 300-byte Args is announced as 44 while all 300 bytes
         // are still appended.
         s.Add((byte)Args.Length);
         s.Add(Args);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_EXECUTEMODE_REQ);
      }

      public bool GenericBootloaderVersionReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_REQ);
      }

      public bool GenericResetReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_GENERIC_RESET_REQ);
      }

      // Flash

      public const int PROTOCOL_SYS_FLASH_COUNT_REQ = 1024;
      /// <summary>
      /// Flash IDs sit in the block starting at 1024 (4 × 256): seven commands from COUNT_REQ 1024
      /// to ERASE_REQ 1048, each 4 apart, with responses one above.
      /// </summary>
      public const int PROTOCOL_SYS_FLASH_COUNT_RESP = 1025;
      public const int PROTOCOL_SYS_FLASH_INFO_REQ = 1028;
      public const int PROTOCOL_SYS_FLASH_INFO_RESP = 1029;
      public const int PROTOCOL_SYS_FLASH_ERASESECTOR_REQ = 1032;
      public const int PROTOCOL_SYS_FLASH_ERASESECTOR_RESP = 1033;
      public const int PROTOCOL_SYS_FLASH_WRITEPAGE_REQ = 1036;
      public const int PROTOCOL_SYS_FLASH_WRITEPAGE_RESP = 1037;
      public const int PROTOCOL_SYS_FLASH_READPAGE_REQ = 1040;
      public const int PROTOCOL_SYS_FLASH_READPAGE_RESP = 1041;
      public const int PROTOCOL_SYS_FLASH_CHECK_REQ = 1044;
      public const int PROTOCOL_SYS_FLASH_CHECK_RESP = 1045;
      public const int PROTOCOL_SYS_FLASH_ERASE_REQ = 1048;
      public const int PROTOCOL_SYS_FLASH_ERASE_RESP = 1049;

      public bool FlashCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FLASH_COUNT_REQ);
      }

      /// <summary>
      /// Sends Device then Sector. FlashInfoResp returns a status, four geometry values and a
      /// length-prefixed Name for that pair.
      /// </summary>
      public bool FlashInfoReq(byte Device, UInt32 Sector)
      {
         var s = new Typestream();

         s.Add(Device);
         s.Add(Sector);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FLASH_INFO_REQ);
      }

      /// <summary>
      /// Same two fields as FlashInfoReq, Device then Sector, under the erase-sector ID. The
      /// outcome comes back in the Status byte of FlashEraseSectorResp.
      /// </summary>
      public bool FlashEraseSectorReq(byte Device, UInt32 Sector)
      {
         var s = new Typestream();

         s.Add(Device);
         s.Add(Sector);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FLASH_ERASESECTOR_REQ);
      }

      /// <summary>
      /// Device, Sector and Page address the write, and Data goes last behind its own UInt32 count.
      /// The size of Data is not fixed here, unlike FwuWritePageReq, which always passes a width of
      /// 512. A null Data throws at Data.Length before sending.
      /// </summary>
      public bool FlashWritePageReq(byte Device, UInt32 Sector, UInt32 Page, byte[] Data)
      {
         var s = new Typestream();

         s.Add(Device);
         s.Add(Sector);
         s.Add(Page);
         s.Add((UInt32)Data.Length);
         s.Add(Data);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FLASH_WRITEPAGE_REQ);
      }

      /// <summary>
      /// Same address fields as FlashWritePageReq without the data. FlashReadPageResp returns
      /// Status and a length-prefixed Data.
      /// </summary>
      public bool FlashReadPageReq(byte Device, UInt32 Sector, UInt32 Page)
      {
         var s = new Typestream();

         s.Add(Device);
         s.Add(Sector);
         s.Add(Page);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FLASH_READPAGE_REQ);
      }

      /// <summary>
      /// Sends only the Device byte. FlashCheckResp answers with one of the four EFlashCheckStatus
      /// codes.
      /// </summary>
      public bool FlashCheckReq(byte Device)
      {
         var s = new Typestream();

         s.Add(Device);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FLASH_CHECK_REQ);
      }

      public bool FlashEraseReq(byte Device)
      {
         var s = new Typestream();

         s.Add(Device);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FLASH_ERASE_REQ);
      }


      // LED

      public const int PROTOCOL_SYS_LED_COUNT_REQ = 1280;
      /// <summary>
      /// LED IDs occupy 1280 (5 × 256) to 1297, five commands 4 apart.
      /// </summary>
      public const int PROTOCOL_SYS_LED_COUNT_RESP = 1281;
      public const int PROTOCOL_SYS_LED_INFO_REQ = 1284;
      public const int PROTOCOL_SYS_LED_INFO_RESP = 1285;
      public const int PROTOCOL_SYS_LED_SET_REQ = 1288;
      public const int PROTOCOL_SYS_LED_SET_RESP = 1289;
      public const int PROTOCOL_SYS_LED_GET_REQ = 1292;
      public const int PROTOCOL_SYS_LED_GET_RESP = 1293;
      public const int PROTOCOL_SYS_LED_SETINTENSITY_REQ = 1296;
      public const int PROTOCOL_SYS_LED_SETINTENSITY_RESP = 1297;

      public bool LedCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LED_COUNT_REQ);
      }

      /// <summary>
      /// The LED Id is a UInt32 here and in the set, get and set-intensity requests.
      /// </summary>
      public bool LedInfoReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LED_INFO_REQ);
      }

      /// <summary>
      /// Sends Id, Value and then Mode (an ELedSetMode code). LedSetResp reads no fields, so the
      /// reply confirms only that a response with ID 1289 arrived.
      /// </summary>
      public bool LedSetReq(UInt32 Id, UInt32 Value, byte Mode)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(Value);
         s.Add(Mode);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LED_SET_REQ);
      }

      public bool LedGetReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LED_GET_REQ);
      }

      /// <summary>
      /// Value is a byte here, while LedSetReq and LedGetResp carry Value as a UInt32. The two IDs
      /// are not interchangeable ways of setting the same field width.
      /// </summary>
      public bool LedSetIntensityReq(UInt32 Id, byte Value)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(Value);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LED_SETINTENSITY_REQ);
      }

      // Setting

      public const int PROTOCOL_SYS_SETTING_SET_REQ = 1536;
      /// <summary>
      /// Setting IDs run from 1536 (6 × 256) to 1565, eight commands 4 apart.
      /// </summary>
      public const int PROTOCOL_SYS_SETTING_SET_RESP = 1537;
      public const int PROTOCOL_SYS_SETTING_GET_REQ = 1540;
      public const int PROTOCOL_SYS_SETTING_GET_RESP = 1541;
      public const int PROTOCOL_SYS_SETTING_TARGETSINFO_REQ = 1544;
      public const int PROTOCOL_SYS_SETTING_TARGETSINFO_RESP = 1545;
      public const int PROTOCOL_SYS_SETTING_SETTINGSINFO_REQ = 1548;
      public const int PROTOCOL_SYS_SETTING_SETTINGSINFO_RESP = 1549;
      public const int PROTOCOL_SYS_SETTING_DESCRIPTOR_REQ = 1552;
      public const int PROTOCOL_SYS_SETTING_DESCRIPTOR_RESP = 1553;
      public const int PROTOCOL_SYS_SETTING_LOCK_REQ = 1556;
      public const int PROTOCOL_SYS_SETTING_LOCK_RESP = 1557;
      public const int PROTOCOL_SYS_SETTING_RESET_REQ = 1560;
      public const int PROTOCOL_SYS_SETTING_RESET_RESP = 1561;
      public const int PROTOCOL_SYS_SETTING_ERASE_REQ = 1564;
      public const int PROTOCOL_SYS_SETTING_ERASE_RESP = 1565;

      /// <summary>
      /// target and name are written with an explicit width of 32 and no length field. count and
      /// type (an ESettingSetType code) follow, and then value behind a UInt32 length prefix. A
      /// null value throws at value.Length before the send.
      /// </summary>
      public bool SettingSetReq(byte[] target, byte[] name, UInt32 count, byte type, byte[] value)
      {
         var s = new Typestream();

         // 32 is the width handed to Typestream for target. SettingGetReq, SettingSettingsinfoReq
         // and SettingDescriptorReq use the same 32, while SettingResetReq and SettingEraseReq
         // pass 64.
         s.Add(target, 32);
         s.Add(name, 32);
         s.Add(count);
         s.Add(type);
         s.Add((UInt32)value.Length);
         s.Add(value);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SETTING_SET_REQ);
      }

      /// <summary>
      /// The same two 32-wide fields as SettingSetReq, without count, type or value. SettingGetResp
      /// returns those three.
      /// </summary>
      public bool SettingGetReq(byte[] target, byte[] name)
      {
         var s = new Typestream();

         s.Add(target, 32);
         s.Add(name, 32);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SETTING_GET_REQ);
      }

      public bool SettingTargetsinfoReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SETTING_TARGETSINFO_REQ);
      }

      /// <summary>
      /// Sends only the 32-wide target. SettingSettingsinfoResp answers with a single UInt32 count.
      /// </summary>
      public bool SettingSettingsinfoReq(byte[] target)
      {
         var s = new Typestream();

         s.Add(target, 32);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SETTING_SETTINGSINFO_REQ);
      }

      /// <summary>
      /// The 32-wide target, then a UInt32 index. ESettingDescriptorStatus has ERROR_INDEX for an
      /// index the device rejects.
      /// </summary>
      public bool SettingDescriptorReq(byte[] target, UInt32 index)
      {
         var s = new Typestream();

         s.Add(target, 32);
         s.Add(index);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SETTING_DESCRIPTOR_REQ);
      }

      /// <summary>
      /// Mode (an ESettingLockMode code) goes first, then the password at a width of 16 with no
      /// length field.
      /// </summary>
      public bool SettingLockReq(byte Mode, byte[] Password)
      {
         var s = new Typestream();

         s.Add(Mode);
         s.Add(Password, 16);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SETTING_LOCK_REQ);
      }

      /// <summary>
      /// Target is written at a width of 64, twice the width the set, get, info and descriptor
      /// requests use for their target.
      /// </summary>
      public bool SettingResetReq(byte[] Target)
      {
         var s = new Typestream();

         s.Add(Target, 64);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SETTING_RESET_REQ);
      }

      /// <summary>
      /// Same single 64-wide Target field as SettingResetReq, under the erase ID. SettingEraseResp
      /// returns an ESettingEraseStatus code.
      /// </summary>
      public bool SettingEraseReq(byte[] Target)
      {
         var s = new Typestream();

         s.Add(Target, 64);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SETTING_ERASE_REQ);
      }

      // System

      public const int PROTOCOL_SYS_SYSTEM_CSRVERSION_REQ = 1792;
      /// <summary>
      /// System IDs run from 1792 (7 × 256) to 1877: 22 commands 4 apart with no gaps, each
      /// response one above its request.
      /// </summary>
      public const int PROTOCOL_SYS_SYSTEM_CSRVERSION_RESP = 1793;
      public const int PROTOCOL_SYS_SYSTEM_LPCVERSION_REQ = 1796;
      public const int PROTOCOL_SYS_SYSTEM_LPCVERSION_RESP = 1797;
      public const int PROTOCOL_SYS_SYSTEM_NRFDCDCGET_REQ = 1800;
      public const int PROTOCOL_SYS_SYSTEM_NRFDCDCGET_RESP = 1801;
      public const int PROTOCOL_SYS_SYSTEM_NRFDCDCSET_REQ = 1804;
      public const int PROTOCOL_SYS_SYSTEM_NRFDCDCSET_RESP = 1805;
      public const int PROTOCOL_SYS_SYSTEM_NRFPCMCLOCK_REQ = 1808;
      public const int PROTOCOL_SYS_SYSTEM_NRFPCMCLOCK_RESP = 1809;
      public const int PROTOCOL_SYS_SYSTEM_ALIVESTART_REQ = 1812;
      public const int PROTOCOL_SYS_SYSTEM_ALIVESTART_RESP = 1813;
      public const int PROTOCOL_SYS_SYSTEM_ALIVESTATUS_REQ = 1816;
      public const int PROTOCOL_SYS_SYSTEM_ALIVESTATUS_RESP = 1817;
      public const int PROTOCOL_SYS_SYSTEM_REQUESTPOWEROFF_REQ = 1820;
      public const int PROTOCOL_SYS_SYSTEM_REQUESTPOWEROFF_RESP = 1821;
      public const int PROTOCOL_SYS_SYSTEM_NRFOFF_REQ = 1824;
      public const int PROTOCOL_SYS_SYSTEM_NRFOFF_RESP = 1825;
      public const int PROTOCOL_SYS_SYSTEM_NRFLOCKJTAG_REQ = 1828;
      public const int PROTOCOL_SYS_SYSTEM_NRFLOCKJTAG_RESP = 1829;
      public const int PROTOCOL_SYS_SYSTEM_STATE_REQ = 1832;
      public const int PROTOCOL_SYS_SYSTEM_STATE_RESP = 1833;
      public const int PROTOCOL_SYS_SYSTEM_SETAUDIOCONFIGURATION_REQ = 1836;
      public const int PROTOCOL_SYS_SYSTEM_SETAUDIOCONFIGURATION_RESP = 1837;
      public const int PROTOCOL_SYS_SYSTEM_PLAYSAMPLE_REQ = 1840;
      public const int PROTOCOL_SYS_SYSTEM_PLAYSAMPLE_RESP = 1841;
      public const int PROTOCOL_SYS_SYSTEM_BATTERYSTATE_REQ = 1844;
      public const int PROTOCOL_SYS_SYSTEM_BATTERYSTATE_RESP = 1845;
      public const int PROTOCOL_SYS_SYSTEM_FILECOUNT_REQ = 1848;
      public const int PROTOCOL_SYS_SYSTEM_FILECOUNT_RESP = 1849;
      public const int PROTOCOL_SYS_SYSTEM_FILEINFO_REQ = 1852;
      public const int PROTOCOL_SYS_SYSTEM_FILEINFO_RESP = 1853;
      public const int PROTOCOL_SYS_SYSTEM_BATTERYSTATEEXT_REQ = 1856;
      public const int PROTOCOL_SYS_SYSTEM_BATTERYSTATEEXT_RESP = 1857;
      public const int PROTOCOL_SYS_SYSTEM_SETTONEGENERATORCONFIGURATION_REQ = 1860;
      public const int PROTOCOL_SYS_SYSTEM_SETTONEGENERATORCONFIGURATION_RESP = 1861;
      public const int PROTOCOL_SYS_SYSTEM_SETAUDIOENCRYPTION_REQ = 1864;
      public const int PROTOCOL_SYS_SYSTEM_SETAUDIOENCRYPTION_RESP = 1865;
      public const int PROTOCOL_SYS_SYSTEM_FILEOPEN_REQ = 1868;
      public const int PROTOCOL_SYS_SYSTEM_FILEOPEN_RESP = 1869;
      public const int PROTOCOL_SYS_SYSTEM_FILECLOSE_REQ = 1872;
      public const int PROTOCOL_SYS_SYSTEM_FILECLOSE_RESP = 1873;
      public const int PROTOCOL_SYS_SYSTEM_AUDIOFADE_REQ = 1876;
      public const int PROTOCOL_SYS_SYSTEM_AUDIOFADE_RESP = 1877;

      public bool SystemCsrVersionReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_CSRVERSION_REQ);
      }

      public bool SystemLpcVersionReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_LPCVERSION_REQ);
      }

      public bool SystemNrfDcdcGetReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_NRFDCDCGET_REQ);
      }

      /// <summary>
      /// Two mode bytes, regulator 0 then regulator 1, each LDO 0 or DCDC 1. SystemNrfDcdcSetResp
      /// reads no fields, so reading the modes back requires SystemNrfDcdcGetReq.
      /// </summary>
      public bool SystemNrfDcdcSetReq(byte Regulator0Mode, byte Regulator1Mode)
      {
         var s = new Typestream();

         s.Add(Regulator0Mode);
         s.Add(Regulator1Mode);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_NRFDCDCSET_REQ);
      }

      public bool SystemNrfPcmClockReq(byte State)
      {
         var s = new Typestream();

         s.Add(State);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_NRFPCMCLOCK_REQ);
      }

      /// <summary>
      /// Chip is an ESystemAliveStartChip code. The reply SystemAliveStartResp reads no fields, and
      /// the state is fetched separately with SystemAliveStatusReq.
      /// </summary>
      public bool SystemAliveStartReq(byte Chip)
      {
         var s = new Typestream();

         s.Add(Chip);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_ALIVESTART_REQ);
      }

      public bool SystemAliveStatusReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_ALIVESTATUS_REQ);
      }

      public bool SystemRequestPowerOffReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_REQUESTPOWEROFF_REQ);
      }

      public bool SystemNrfOffReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_NRFOFF_REQ);
      }

      public bool SystemNrfLockJtagReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_NRFLOCKJTAG_REQ);
      }

      public bool SystemStateReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_STATE_REQ);
      }

      /// <summary>
      /// The single byte is an ESystemSetAudioConfigurationConfiguration code, for example 3 for
      /// MIC.
      /// </summary>
      public bool SystemSetAudioConfigurationReq(byte Configuration)
      {
         var s = new Typestream();

         s.Add(Configuration);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_SETAUDIOCONFIGURATION_REQ);
      }

      public bool SystemPlaySampleReq(byte Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_PLAYSAMPLE_REQ);
      }

      public bool SystemBatteryStateReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_BATTERYSTATE_REQ);
      }

      public bool SystemFileCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_FILECOUNT_REQ);
      }

      /// <summary>
      /// Asks for one file by UInt32 Id. SystemFileCountResp reports a UInt32 count of the same
      /// width.
      /// </summary>
      public bool SystemFileInfoReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_FILEINFO_REQ);
      }

      public bool SystemBatteryStateExtReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_BATTERYSTATEEXT_REQ);
      }

      /// <summary>
      /// The four floats go in the order frequency left, frequency right, amplitude left, amplitude
      /// right. They are grouped by quantity, not by side, so swapping two arguments of the same
      /// type silently changes their meaning.
      /// </summary>
      public bool SystemSetToneGeneratorConfigurationReq(float ToneFrequencyLeft, float ToneFrequencyRight, float ToneAmplitudeLeft, float ToneAmplitudeRight)
      {
         var s = new Typestream();

         s.Add(ToneFrequencyLeft);
         s.Add(ToneFrequencyRight);
         s.Add(ToneAmplitudeLeft);
         s.Add(ToneAmplitudeRight);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_SETTONEGENERATORCONFIGURATION_REQ);
      }

      /// <summary>
      /// The Mode byte is an ESystemSetAudioEncryptionMode code, where 0 is SETTING.
      /// </summary>
      public bool SystemSetAudioEncryptionReq(byte Mode)
      {
         var s = new Typestream();

         s.Add(Mode);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_SETAUDIOENCRYPTION_REQ);
      }

      /// <summary>
      /// Open and close both take the same UInt32 Id as SystemFileInfoReq.
      /// </summary>
      public bool SystemFileOpenReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_FILEOPEN_REQ);
      }

      public bool SystemFileCloseReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_FILECLOSE_REQ);
      }

      /// <summary>
      /// Level first, then Time, both as floats. SystemAudioFadeResp returns one status byte.
      /// </summary>
      public bool SystemAudioFadeReq(float Level, float Time)
      {
         var s = new Typestream();

         s.Add(Level);
         s.Add(Time);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SYSTEM_AUDIOFADE_REQ);
      }

      // Log

      public const int PROTOCOL_SYS_LOG_COUNT_REQ = 2304;
      /// <summary>
      /// Log IDs run from 2304 (9 × 256) to 2337, nine commands 4 apart.
      /// </summary>
      public const int PROTOCOL_SYS_LOG_COUNT_RESP = 2305;
      public const int PROTOCOL_SYS_LOG_INFO_REQ = 2308;
      public const int PROTOCOL_SYS_LOG_INFO_RESP = 2309;
      public const int PROTOCOL_SYS_LOG_MESSAGE_REQ = 2312;
      public const int PROTOCOL_SYS_LOG_MESSAGE_RESP = 2313;
      public const int PROTOCOL_SYS_LOG_IDGET_REQ = 2316;
      public const int PROTOCOL_SYS_LOG_IDGET_RESP = 2317;
      public const int PROTOCOL_SYS_LOG_COPYRAW_REQ = 2320;
      public const int PROTOCOL_SYS_LOG_COPYRAW_RESP = 2321;
      public const int PROTOCOL_SYS_LOG_READRAW_REQ = 2324;
      public const int PROTOCOL_SYS_LOG_READRAW_RESP = 2325;
      public const int PROTOCOL_SYS_LOG_FLUSH_REQ = 2328;
      public const int PROTOCOL_SYS_LOG_FLUSH_RESP = 2329;
      public const int PROTOCOL_SYS_LOG_PERSIST_REQ = 2332;
      public const int PROTOCOL_SYS_LOG_PERSIST_RESP = 2333;
      public const int PROTOCOL_SYS_LOG_CLEAR_REQ = 2336;
      public const int PROTOCOL_SYS_LOG_CLEAR_RESP = 2337;

      public bool LogCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_COUNT_REQ);
      }

      /// <summary>
      /// The log is picked by a single byte here and in the message, id-get, copy-raw, flush and
      /// clear requests. LogCountResp reports the count as a UInt32.
      /// </summary>
      public bool LogInfoReq(byte Log)
      {
         var s = new Typestream();

         s.Add(Log);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_INFO_REQ);
      }

      /// <summary>
      /// Sends Log, Type (an ELogMessageType code), then a UInt32 length and the message bytes.
      /// LogMessageResp answers with a status and the UInt16 Id given to the entry.
      /// </summary>
      public bool LogMessageReq(byte Log, byte Type, byte[] Message)
      {
         var s = new Typestream();

         s.Add(Log);
         s.Add(Type);
         s.Add((UInt32)Message.Length);
         s.Add(Message);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_MESSAGE_REQ);
      }

      /// <summary>
      /// The Id is a UInt16, the same width as the Id from LogMessageResp and the IdFirst and
      /// IdLast values from LogInfoResp.
      /// </summary>
      public bool LogIdGetReq(byte Log, UInt16 Id)
      {
         var s = new Typestream();

         s.Add(Log);
         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_IDGET_REQ);
      }

      public bool LogCopyRawReq(byte Log)
      {
         var s = new Typestream();

         s.Add(Log);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_COPYRAW_REQ);
      }

      /// <summary>
      /// Carries Count and Offset but no Log byte. LogReadRawResp always reads exactly 512 bytes,
      /// whatever Count asked for.
      /// </summary>
      public bool LogReadRawReq(UInt32 Count, UInt32 Offset)
      {
         var s = new Typestream();

         s.Add(Count);
         s.Add(Offset);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_READRAW_REQ);
      }

      /// <summary>
      /// Log byte, then a UInt32 Count. LogFlushResp answers with a single status byte.
      /// </summary>
      public bool LogFlushReq(byte Log, UInt32 Count)
      {
         var s = new Typestream();

         s.Add(Log);
         s.Add(Count);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_FLUSH_REQ);
      }

      public bool LogPersistReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_PERSIST_REQ);
      }

      public bool LogClearReq(byte Log)
      {
         var s = new Typestream();

         s.Add(Log);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOG_CLEAR_REQ);
      }

      // Pio

      public const int PROTOCOL_SYS_PIO_PORTCOUNT_REQ = 2560;
      /// <summary>
      /// PIO IDs run from 2560 (10 × 256) to 2577, five commands.
      /// </summary>
      public const int PROTOCOL_SYS_PIO_PORTCOUNT_RESP = 2561;
      public const int PROTOCOL_SYS_PIO_PORTSTATE_REQ = 2564;
      public const int PROTOCOL_SYS_PIO_PORTSTATE_RESP = 2565;
      public const int PROTOCOL_SYS_PIO_PINOUTPUTSET_REQ = 2568;
      public const int PROTOCOL_SYS_PIO_PINOUTPUTSET_RESP = 2569;
      public const int PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_REQ = 2572;
      public const int PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_RESP = 2573;
      public const int PROTOCOL_SYS_PIO_PINCONFIGURE_REQ = 2576;
      public const int PROTOCOL_SYS_PIO_PINCONFIGURE_RESP = 2577;

      public bool PioPortCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PIO_PORTCOUNT_REQ);
      }

      /// <summary>
      /// Sends one Port byte. PioPortStateResp returns the pin count, two 32-bit pin masks and a
      /// 32-entry configuration block.
      /// </summary>
      public bool PioPortStateReq(byte Port)
      {
         var s = new Typestream();

         s.Add(Port);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PIO_PORTSTATE_REQ);
      }

      /// <summary>
      /// Port then Pin. The clear request uses the same two-byte layout under a different ID.
      /// </summary>
      public bool PioPinOutputSetReq(byte Port, byte Pin)
      {
         var s = new Typestream();

         s.Add(Port);
         s.Add(Pin);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PIO_PINOUTPUTSET_REQ);
      }

      public bool PioPinOutputClearReq(byte Port, byte Pin)
      {
         var s = new Typestream();

         s.Add(Port);
         s.Add(Pin);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_REQ);
      }

      /// <summary>
      /// Port, Pin and then the Configuration byte, an EPioPinConfigureConfiguration code from 0 to
      /// 5.
      /// </summary>
      public bool PioPinConfigureReq(byte Port, byte Pin, byte Configuration)
      {
         var s = new Typestream();

         s.Add(Port);
         s.Add(Pin);
         s.Add(Configuration);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PIO_PINCONFIGURE_REQ);
      }

      // Bluetooth

      public const int PROTOCOL_SYS_BLUETOOTH_ENABLEPAIRING_REQ = 2816;
      /// <summary>
      /// Bluetooth IDs run from 2816 (11 × 256) to 2933, with 26 commands. Not every multiple of 4
      /// is assigned: CSRPINCLEAR_REQ 2824 is followed by DTM_REQ 2836, and HFPCOMMAND_REQ 2896 by
      /// AUDIOPLAY_REQ 2908.
      /// </summary>
      public const int PROTOCOL_SYS_BLUETOOTH_ENABLEPAIRING_RESP = 2817;
      public const int PROTOCOL_SYS_BLUETOOTH_CSRPINSET_REQ = 2820;
      public const int PROTOCOL_SYS_BLUETOOTH_CSRPINSET_RESP = 2821;
      public const int PROTOCOL_SYS_BLUETOOTH_CSRPINCLEAR_REQ = 2824;
      public const int PROTOCOL_SYS_BLUETOOTH_CSRPINCLEAR_RESP = 2825;
      public const int PROTOCOL_SYS_BLUETOOTH_DTM_REQ = 2836;
      public const int PROTOCOL_SYS_BLUETOOTH_DTM_RESP = 2837;
      public const int PROTOCOL_SYS_BLUETOOTH_ENABLEDUTMODE_REQ = 2840;
      public const int PROTOCOL_SYS_BLUETOOTH_ENABLEDUTMODE_RESP = 2841;
      public const int PROTOCOL_SYS_BLUETOOTH_DFU_REQ = 2844;
      public const int PROTOCOL_SYS_BLUETOOTH_DFU_RESP = 2845;
      public const int PROTOCOL_SYS_BLUETOOTH_DFUPROGRESS_REQ = 2848;
      public const int PROTOCOL_SYS_BLUETOOTH_DFUPROGRESS_RESP = 2849;
      public const int PROTOCOL_SYS_BLUETOOTH_GETBTADDR_REQ = 2852;
      public const int PROTOCOL_SYS_BLUETOOTH_GETBTADDR_RESP = 2853;
      public const int PROTOCOL_SYS_BLUETOOTH_UNPAIR_REQ = 2856;
      public const int PROTOCOL_SYS_BLUETOOTH_UNPAIR_RESP = 2857;
      public const int PROTOCOL_SYS_BLUETOOTH_PREPAIRING_REQ = 2860;
      public const int PROTOCOL_SYS_BLUETOOTH_PREPAIRING_RESP = 2861;
      public const int PROTOCOL_SYS_BLUETOOTH_RADIO_REQ = 2864;
      public const int PROTOCOL_SYS_BLUETOOTH_RADIO_RESP = 2865;
      public const int PROTOCOL_SYS_BLUETOOTH_RSSISAMPLE_REQ = 2868;
      public const int PROTOCOL_SYS_BLUETOOTH_RSSISAMPLE_RESP = 2869;
      public const int PROTOCOL_SYS_BLUETOOTH_RSSI_REQ = 2872;
      public const int PROTOCOL_SYS_BLUETOOTH_RSSI_RESP = 2873;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYOPEN_REQ = 2876;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYOPEN_RESP = 2877;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYSET_REQ = 2880;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYSET_RESP = 2881;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYGET_REQ = 2884;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYGET_RESP = 2885;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYCLOSE_REQ = 2888;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYCLOSE_RESP = 2889;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYSTATUS_REQ = 2892;
      public const int PROTOCOL_SYS_BLUETOOTH_PSKEYSTATUS_RESP = 2893;
      public const int PROTOCOL_SYS_BLUETOOTH_HFPCOMMAND_REQ = 2896;
      public const int PROTOCOL_SYS_BLUETOOTH_HFPCOMMAND_RESP = 2897;
      public const int PROTOCOL_SYS_BLUETOOTH_AUDIOPLAY_REQ = 2908;
      public const int PROTOCOL_SYS_BLUETOOTH_AUDIOPLAY_RESP = 2909;
      public const int PROTOCOL_SYS_BLUETOOTH_AUDIOSTOP_REQ = 2912;
      public const int PROTOCOL_SYS_BLUETOOTH_AUDIOSTOP_RESP = 2913;
      public const int PROTOCOL_SYS_BLUETOOTH_AVRCPPAUSEPLAY_REQ = 2916;
      public const int PROTOCOL_SYS_BLUETOOTH_AVRCPPAUSEPLAY_RESP = 2917;
      public const int PROTOCOL_SYS_BLUETOOTH_AVRCPNEXTTRACK_REQ = 2920;
      public const int PROTOCOL_SYS_BLUETOOTH_AVRCPNEXTTRACK_RESP = 2921;
      public const int PROTOCOL_SYS_BLUETOOTH_AVRCPSETABSOLUTEVOLUME_REQ = 2924;
      public const int PROTOCOL_SYS_BLUETOOTH_AVRCPSETABSOLUTEVOLUME_RESP = 2925;
      public const int PROTOCOL_SYS_BLUETOOTH_PSUCONFIGURE_REQ = 2928;
      public const int PROTOCOL_SYS_BLUETOOTH_PSUCONFIGURE_RESP = 2929;
      public const int PROTOCOL_SYS_BLUETOOTH_AVRCPPREVTRACK_REQ = 2932;
      public const int PROTOCOL_SYS_BLUETOOTH_AVRCPPREVTRACK_RESP = 2933;

      public bool BluetoothEnablePairingReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_ENABLEPAIRING_REQ);
      }

      /// <summary>
      /// The single Pin byte is an EBluetoothCsrPinSetPin code, and the clear request sends the
      /// same code set.
      /// </summary>
      public bool BluetoothCsrPinSetReq(byte Pin)
      {
         var s = new Typestream();

         s.Add(Pin);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_CSRPINSET_REQ);
      }

      public bool BluetoothCsrPinClearReq(byte Pin)
      {
         var s = new Typestream();

         s.Add(Pin);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_CSRPINCLEAR_REQ);
      }

      /// <summary>
      /// The mode byte is an EBluetoothDtmMode code, 0 for OFF.
      /// </summary>
      public bool BluetoothDtmReq(byte mode)
      {
         var s = new Typestream();

         s.Add(mode);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_DTM_REQ);
      }

      public bool BluetoothEnableDutModeReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_ENABLEDUTMODE_REQ);
      }

      public bool BluetoothDfuReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_DFU_REQ);
      }

      public bool BluetoothDfuProgressReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_DFUPROGRESS_REQ);
      }

      public bool BluetoothGetBtAddrReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_GETBTADDR_REQ);
      }

      public bool BluetoothUnpairReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_UNPAIR_REQ);
      }

      /// <summary>
      /// The address goes out at a width of 6 with no length field. BluetoothGetBtAddrResp reads 6
      /// bytes, so an address read there can be passed here unchanged.
      /// </summary>
      public bool BluetoothPrePairingReq(byte[] btaddress)
      {
         var s = new Typestream();

         s.Add(btaddress, 6);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_PREPAIRING_REQ);
      }

      /// <summary>
      /// State is an EBluetoothRadioState code. BluetoothRadioResp returns one
      /// EBluetoothRadioStatus byte, where 0 is SUCCESS.
      /// </summary>
      public bool BluetoothRadioReq(byte State)
      {
         var s = new Typestream();

         s.Add(State);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_RADIO_REQ);
      }

      /// <summary>
      /// Both this request and its reply carry no fields. The RSSI value itself comes from the
      /// separate BluetoothRssiReq and BluetoothRssiResp pair.
      /// </summary>
      public bool BluetoothRssiSampleReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_RSSISAMPLE_REQ);
      }

      public bool BluetoothRssiReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_RSSI_REQ);
      }

      public bool BluetoothPskeyopenReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_PSKEYOPEN_REQ);
      }

      /// <summary>
      /// Sends the UInt16 key, then the number of values as a UInt32, then the values. The count is
      /// in elements, not bytes: value {1, 2, 3} sends 3, then three UInt16 values. A null value
      /// throws at value.Length.
      /// </summary>
      public bool BluetoothPskeysetReq(UInt16 key, UInt16[] value)
      {
         var s = new Typestream();

         s.Add(key);
         s.Add((UInt32)value.Length);
         s.Add(value);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_PSKEYSET_REQ);
      }

      /// <summary>
      /// Sends only the UInt16 key. BluetoothPskeygetResp returns the values in the same
      /// count-then-elements shape that BluetoothPskeysetReq writes.
      /// </summary>
      public bool BluetoothPskeygetReq(UInt16 key)
      {
         var s = new Typestream();

         s.Add(key);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_PSKEYGET_REQ);
      }

      public bool BluetoothPskeycloseReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_PSKEYCLOSE_REQ);
      }

      public bool BluetoothPskeystatusReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_PSKEYSTATUS_REQ);
      }

      /// <summary>
      /// Command (an EBluetoothHfpCommandCommand code) first, then Link, where 0 means INVALID.
      /// </summary>
      public bool BluetoothHfpCommandReq(byte Command, byte Link)
      {
         var s = new Typestream();

         s.Add(Command);
         s.Add(Link);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_HFPCOMMAND_REQ);
      }

      /// <summary>
      /// The Configuration byte is an EBluetoothAudioPlayConfiguration code, where A2DP is 0. The
      /// reply reads no fields.
      /// </summary>
      public bool BluetoothAudioPlayReq(byte Configuration)
      {
         var s = new Typestream();

         s.Add(Configuration);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_AUDIOPLAY_REQ);
      }

      public bool BluetoothAudioStopReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_AUDIOSTOP_REQ);
      }

      public bool BluetoothAvrcpPausePlayReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_AVRCPPAUSEPLAY_REQ);
      }

      public bool BluetoothAvrcpNextTrackReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_AVRCPNEXTTRACK_REQ);
      }

      /// <summary>
      /// One Volume byte. BluetoothAvrcpSetAbsoluteVolumeResp reads nothing back, so success is
      /// only the arrival of response 2925.
      /// </summary>
      public bool BluetoothAvrcpSetAbsoluteVolumeReq(byte Volume)
      {
         var s = new Typestream();

         s.Add(Volume);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_AVRCPSETABSOLUTEVOLUME_REQ);
      }

      /// <summary>
      /// Three UInt16 values in the order Psu, Key, Value. The reply reads no fields.
      /// </summary>
      public bool BluetoothPsuconfigureReq(UInt16 Psu, UInt16 Key, UInt16 Value)
      {
         var s = new Typestream();

         s.Add(Psu);
         s.Add(Key);
         s.Add(Value);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_PSUCONFIGURE_REQ);
      }

      public bool BluetoothAvrcpPrevTrackReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BLUETOOTH_AVRCPPREVTRACK_REQ);
      }

      // I2C

      public const int PROTOCOL_SYS_I2C_COUNT_REQ = 3072;
      /// <summary>
      /// I2C IDs run from 3072 (12 × 256) to 3085, four commands.
      /// </summary>
      public const int PROTOCOL_SYS_I2C_COUNT_RESP = 3073;
      public const int PROTOCOL_SYS_I2C_READ_REQ = 3076;
      public const int PROTOCOL_SYS_I2C_READ_RESP = 3077;
      public const int PROTOCOL_SYS_I2C_WRITE_REQ = 3080;
      public const int PROTOCOL_SYS_I2C_WRITE_RESP = 3081;
      public const int PROTOCOL_SYS_I2C_WRITEREAD_REQ = 3084;
      public const int PROTOCOL_SYS_I2C_WRITEREAD_RESP = 3085;

      public bool I2cCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_I2C_COUNT_REQ);
      }

      /// <summary>
      /// Sends the bus Id, the one-byte I2cAddress and the UInt32 Length to read. I2cReadResp
      /// returns Status and the data behind its own UInt32 count.
      /// </summary>
      public bool I2cReadReq(byte Id, byte I2cAddress, UInt32 Length)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(I2cAddress);
         s.Add(Length);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_I2C_READ_REQ);
      }

      /// <summary>
      /// Length is written as its own field, and Data's count follows as a second UInt32 prefix.
      /// The method writes both without comparing them, so Length 4 with a 6-byte Data sends 4,
      /// then 6, then six bytes.
      /// </summary>
      public bool I2cWriteReq(byte Id, byte I2cAddress, UInt32 Length, byte[] Data)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(I2cAddress);
         s.Add(Length);
         s.Add((UInt32)Data.Length);
         s.Add(Data);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_I2C_WRITE_REQ);
      }

      /// <summary>
      /// ReadLength is how many bytes to read back. WriteData goes last behind its UInt32 count,
      /// and I2cWriteReadResp returns the read bytes with their own prefix.
      /// </summary>
      public bool I2cWriteReadReq(byte Id, byte I2cAddress, UInt32 ReadLength, byte[] WriteData)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(I2cAddress);
         s.Add(ReadLength);
         s.Add((UInt32)WriteData.Length);
         s.Add(WriteData);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_I2C_WRITEREAD_REQ);
      }

      // Dsp

      public const int PROTOCOL_SYS_DSP_MICMEASURE_REQ = 3332;
      /// <summary>
      /// DSP IDs start at 3332, one step past 3328 (13 × 256), and run to 3393 across 16 commands.
      /// </summary>
      public const int PROTOCOL_SYS_DSP_MICMEASURE_RESP = 3333;
      public const int PROTOCOL_SYS_DSP_MICMEASURECANCEL_REQ = 3336;
      public const int PROTOCOL_SYS_DSP_MICMEASURECANCEL_RESP = 3337;
      public const int PROTOCOL_SYS_DSP_MICMEASURERESULT_REQ = 3340;
      public const int PROTOCOL_SYS_DSP_MICMEASURERESULT_RESP = 3341;
      public const int PROTOCOL_SYS_DSP_TELECOILMEASURE_REQ = 3344;
      public const int PROTOCOL_SYS_DSP_TELECOILMEASURE_RESP = 3345;
      public const int PROTOCOL_SYS_DSP_TELECOILMEASURECANCEL_REQ = 3348;
      public const int PROTOCOL_SYS_DSP_TELECOILMEASURECANCEL_RESP = 3349;
      public const int PROTOCOL_SYS_DSP_TELECOILMEASURERESULT_REQ = 3352;
      public const int PROTOCOL_SYS_DSP_TELECOILMEASURERESULT_RESP = 3353;
      public const int PROTOCOL_SYS_DSP_VICDSPSET_REQ = 3356;
      public const int PROTOCOL_SYS_DSP_VICDSPSET_RESP = 3357;
      public const int PROTOCOL_SYS_DSP_TESTUART_REQ = 3360;
      public const int PROTOCOL_SYS_DSP_TESTUART_RESP = 3361;
      public const int PROTOCOL_SYS_DSP_LUFSMEASURE_REQ = 3364;
      public const int PROTOCOL_SYS_DSP_LUFSMEASURE_RESP = 3365;
      public const int PROTOCOL_SYS_DSP_LUFSMEASURERESULT_REQ = 3368;
      public const int PROTOCOL_SYS_DSP_LUFSMEASURERESULT_RESP = 3369;
      public const int PROTOCOL_SYS_DSP_ERASEMICCALIBRATION_REQ = 3372;
      public const int PROTOCOL_SYS_DSP_ERASEMICCALIBRATION_RESP = 3373;
      public const int PROTOCOL_SYS_DSP_WRITEMICCALIBRATION_REQ = 3376;
      public const int PROTOCOL_SYS_DSP_WRITEMICCALIBRATION_RESP = 3377;
      public const int PROTOCOL_SYS_DSP_GETACTIVEIMAGE_REQ = 3380;
      public const int PROTOCOL_SYS_DSP_GETACTIVEIMAGE_RESP = 3381;
      public const int PROTOCOL_SYS_DSP_GETDSPCONTROLSTATENAME_REQ = 3384;
      public const int PROTOCOL_SYS_DSP_GETDSPCONTROLSTATENAME_RESP = 3385;
      public const int PROTOCOL_SYS_DSP_GETMICCALILOADSTATE_REQ = 3388;
      public const int PROTOCOL_SYS_DSP_GETMICCALILOADSTATE_RESP = 3389;
      public const int PROTOCOL_SYS_DSP_TELECOILNOISE_REQ = 3392;
      public const int PROTOCOL_SYS_DSP_TELECOILNOISE_RESP = 3393;

      /// <summary>
      /// Only a UInt32 Duration is sent. Results are fetched separately through
      /// DspMicMeasureResultReq, and DspMicMeasureCancelReq takes no fields.
      /// </summary>
      public bool DspMicMeasureReq(UInt32 Duration)
      {
         var s = new Typestream();

         s.Add(Duration);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_MICMEASURE_REQ);
      }

      public bool DspMicMeasureCancelReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_MICMEASURECANCEL_REQ);
      }

      public bool DspMicMeasureResultReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_MICMEASURERESULT_REQ);
      }

      /// <summary>
      /// Duration, then Channel (EDspTelecoilMeasureChannel), then Filter
      /// (EDspTelecoilMeasureFilter), as one UInt32 and two bytes.
      /// </summary>
      public bool DspTelecoilMeasureReq(UInt32 Duration, byte Channel, byte Filter)
      {
         var s = new Typestream();

         s.Add(Duration);
         s.Add(Channel);
         s.Add(Filter);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_TELECOILMEASURE_REQ);
      }

      public bool DspTelecoilMeasureCancelReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_TELECOILMEASURECANCEL_REQ);
      }

      public bool DspTelecoilMeasureResultReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_TELECOILMEASURERESULT_REQ);
      }

      /// <summary>
      /// Direction (EDspVicdspSetDirection, 0 to 5), then Mode (EDspVicdspSetMode).
      /// </summary>
      public bool DspVicdspSetReq(byte Direction, byte Mode)
      {
         var s = new Typestream();

         s.Add(Direction);
         s.Add(Mode);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_VICDSPSET_REQ);
      }

      /// <summary>
      /// Two UInt32 values, Count then Size. DspTestUartResp returns one status byte.
      /// </summary>
      public bool DspTestUartReq(UInt32 Count, UInt32 Size)
      {
         var s = new Typestream();

         s.Add(Count);
         s.Add(Size);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_TESTUART_REQ);
      }

      /// <summary>
      /// MeasurePoint is sent here and again in DspLufsMeasureResultReq, so the result request
      /// names which point it asks about.
      /// </summary>
      public bool DspLufsMeasureReq(UInt32 Duration, UInt32 MeasurePoint)
      {
         var s = new Typestream();

         s.Add(Duration);
         s.Add(MeasurePoint);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_LUFSMEASURE_REQ);
      }

      public bool DspLufsMeasureResultReq(UInt32 MeasurePoint)
      {
         var s = new Typestream();

         s.Add(MeasurePoint);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_LUFSMEASURERESULT_REQ);
      }

      /// <summary>
      /// Cmd 0 erases and 1 queries, as in EDspEraseMicCalibrationCmd. Both use this one request
      /// ID.
      /// </summary>
      public bool DspEraseMicCalibrationReq(byte Cmd)
      {
         var s = new Typestream();

         s.Add(Cmd);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_ERASEMICCALIBRATION_REQ);
      }

      /// <summary>
      /// Sends RemainingSize, BlockSize and then Data behind a UInt32 count. BlockSize and the data
      /// count are separate fields that nothing here ties together. DspWriteMicCalibrationResp
      /// returns a status and an IDLE or BUSY state.
      /// </summary>
      public bool DspWriteMicCalibrationReq(UInt32 RemainingSize, UInt32 BlockSize, byte[] Data)
      {
         var s = new Typestream();

         s.Add(RemainingSize);
         s.Add(BlockSize);
         s.Add((UInt32)Data.Length);
         s.Add(Data);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_WRITEMICCALIBRATION_REQ);
      }

      public bool DspGetActiveImageReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_GETACTIVEIMAGE_REQ);
      }

      public bool DspGetDspControlStateNameReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_GETDSPCONTROLSTATENAME_REQ);
      }

      public bool DspGetMicCaliLoadStateReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_GETMICCALILOADSTATE_REQ);
      }

      public bool DspTelecoilNoiseReq(byte Filter)
      {
         var s = new Typestream();

         s.Add(Filter);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_DSP_TELECOILNOISE_REQ);
      }

      // Sensors

      public const int PROTOCOL_SYS_SENSORS_ACCELEROMETERCOUNT_REQ = 3584;
      /// <summary>
      /// Sensor IDs run from 3584 (14 × 256) to 3593, three commands.
      /// </summary>
      public const int PROTOCOL_SYS_SENSORS_ACCELEROMETERCOUNT_RESP = 3585;
      public const int PROTOCOL_SYS_SENSORS_ACCELEROMETERREAD_REQ = 3588;
      public const int PROTOCOL_SYS_SENSORS_ACCELEROMETERREAD_RESP = 3589;
      public const int PROTOCOL_SYS_SENSORS_ACCELEROMETERREADRAW_REQ = 3592;
      public const int PROTOCOL_SYS_SENSORS_ACCELEROMETERREADRAW_RESP = 3593;

      public bool SensorsAccelerometerCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SENSORS_ACCELEROMETERCOUNT_REQ);
      }

      /// <summary>
      /// The accelerometer is picked by a byte Id, matching the byte count from
      /// SensorsAccelerometerCountResp. The raw-read request uses the same single field.
      /// </summary>
      public bool SensorsAccelerometerReadReq(byte Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SENSORS_ACCELEROMETERREAD_REQ);
      }

      public bool SensorsAccelerometerReadRawReq(byte Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SENSORS_ACCELEROMETERREADRAW_REQ);
      }

      // Buttons

      public const int PROTOCOL_SYS_BUTTONS_COUNT_REQ = 3840;
      /// <summary>
      /// Button IDs run from 3840 (15 × 256) to 3853, four commands.
      /// </summary>
      public const int PROTOCOL_SYS_BUTTONS_COUNT_RESP = 3841;
      public const int PROTOCOL_SYS_BUTTONS_READ_REQ = 3844;
      public const int PROTOCOL_SYS_BUTTONS_READ_RESP = 3845;
      public const int PROTOCOL_SYS_BUTTONS_OVERRIDE_REQ = 3848;
      public const int PROTOCOL_SYS_BUTTONS_OVERRIDE_RESP = 3849;
      public const int PROTOCOL_SYS_BUTTONS_SET_REQ = 3852;
      public const int PROTOCOL_SYS_BUTTONS_SET_RESP = 3853;

      public bool ButtonsCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BUTTONS_COUNT_REQ);
      }

      public bool ButtonsReadReq(byte Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BUTTONS_READ_REQ);
      }

      /// <summary>
      /// State is an EButtonsOverrideState code. ButtonsOverrideResp reads no fields back.
      /// </summary>
      public bool ButtonsOverrideReq(byte State)
      {
         var s = new Typestream();

         s.Add(State);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BUTTONS_OVERRIDE_REQ);
      }

      /// <summary>
      /// Id then State, where State follows EButtonsSetState (RELEASED 0, PRESSED 1), not the
      /// reversed numbering of EButtonsReadPosition.
      /// </summary>
      public bool ButtonsSetReq(byte Id, byte State)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(State);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_BUTTONS_SET_REQ);
      }

      // SelfTest

      public const int PROTOCOL_SYS_SELFTEST_COUNT_REQ = 4096;
      /// <summary>
      /// Self-test IDs run from 4096 (16 × 256) to 4113, five commands.
      /// </summary>
      public const int PROTOCOL_SYS_SELFTEST_COUNT_RESP = 4097;
      public const int PROTOCOL_SYS_SELFTEST_INFO_REQ = 4100;
      public const int PROTOCOL_SYS_SELFTEST_INFO_RESP = 4101;
      public const int PROTOCOL_SYS_SELFTEST_RUN_REQ = 4104;
      public const int PROTOCOL_SYS_SELFTEST_RUN_RESP = 4105;
      public const int PROTOCOL_SYS_SELFTEST_STATE_REQ = 4108;
      public const int PROTOCOL_SYS_SELFTEST_STATE_RESP = 4109;
      public const int PROTOCOL_SYS_SELFTEST_RESULT_REQ = 4112;
      public const int PROTOCOL_SYS_SELFTEST_RESULT_RESP = 4113;

      public bool SelfTestCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SELFTEST_COUNT_REQ);
      }

      /// <summary>
      /// The info, run, state and result requests each send one UInt32 Id, the same width as the
      /// count from SelfTestCountResp.
      /// </summary>
      public bool SelfTestInfoReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SELFTEST_INFO_REQ);
      }

      public bool SelfTestRunReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SELFTEST_RUN_REQ);
      }

      public bool SelfTestStateReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SELFTEST_STATE_REQ);
      }

      public bool SelfTestResultReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_SELFTEST_RESULT_REQ);
      }

      // Pmu

      public const int PROTOCOL_SYS_PMU_BATTERY_LEVEL_REQ = 4356;
      /// <summary>
      /// PMU IDs start at 4356, one step past 4352 (17 × 256), and run to 4381 across seven
      /// commands.
      /// </summary>
      public const int PROTOCOL_SYS_PMU_BATTERY_LEVEL_RESP = 4357;
      public const int PROTOCOL_SYS_PMU_TEMPERATURE_REQ = 4360;
      public const int PROTOCOL_SYS_PMU_TEMPERATURE_RESP = 4361;
      public const int PROTOCOL_SYS_PMU_ICHG_REQ = 4364;
      public const int PROTOCOL_SYS_PMU_ICHG_RESP = 4365;
      public const int PROTOCOL_SYS_PMU_IIN_REQ = 4368;
      public const int PROTOCOL_SYS_PMU_IIN_RESP = 4369;
      public const int PROTOCOL_SYS_PMU_VIN_REQ = 4372;
      public const int PROTOCOL_SYS_PMU_VIN_RESP = 4373;
      public const int PROTOCOL_SYS_PMU_ANALOGSENSOR_REQ = 4376;
      public const int PROTOCOL_SYS_PMU_ANALOGSENSOR_RESP = 4377;
      public const int PROTOCOL_SYS_PMU_DISABLE_CHARGING_REQ = 4380;
      public const int PROTOCOL_SYS_PMU_DISABLE_CHARGING_RESP = 4381;

      public bool PmuBattery_levelReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PMU_BATTERY_LEVEL_REQ);
      }

      public bool PmuTemperatureReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PMU_TEMPERATURE_REQ);
      }

      public bool PmuIchgReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PMU_ICHG_REQ);
      }

      public bool PmuIinReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PMU_IIN_REQ);
      }

      public bool PmuVinReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PMU_VIN_REQ);
      }

      /// <summary>
      /// The Id byte is an EPmuAnalogSensorId code from 0 to 4. The other PMU requests send no
      /// fields.
      /// </summary>
      public bool PmuAnalogSensorReq(byte Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PMU_ANALOGSENSOR_REQ);
      }

      public bool PmuDisable_chargingReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_PMU_DISABLE_CHARGING_REQ);
      }

      // Fwu

      public const int PROTOCOL_SYS_FWU_INFO_REQ = 4608;
      /// <summary>
      /// Firmware-update IDs run from 4608 (18 × 256) to 4649, eleven commands 4 apart.
      /// </summary>
      public const int PROTOCOL_SYS_FWU_INFO_RESP = 4609;
      public const int PROTOCOL_SYS_FWU_STATUS_REQ = 4612;
      public const int PROTOCOL_SYS_FWU_STATUS_RESP = 4613;
      public const int PROTOCOL_SYS_FWU_FLASHINFO_REQ = 4616;
      public const int PROTOCOL_SYS_FWU_FLASHINFO_RESP = 4617;
      public const int PROTOCOL_SYS_FWU_SECTORINFO_REQ = 4620;
      public const int PROTOCOL_SYS_FWU_SECTORINFO_RESP = 4621;
      public const int PROTOCOL_SYS_FWU_ERASESECTOR_REQ = 4624;
      public const int PROTOCOL_SYS_FWU_ERASESECTOR_RESP = 4625;
      public const int PROTOCOL_SYS_FWU_WRITEPAGE_REQ = 4628;
      public const int PROTOCOL_SYS_FWU_WRITEPAGE_RESP = 4629;
      public const int PROTOCOL_SYS_FWU_UPGRADE_REQ = 4632;
      public const int PROTOCOL_SYS_FWU_UPGRADE_RESP = 4633;
      public const int PROTOCOL_SYS_FWU_UPGRADEREADYSTATUS_REQ = 4636;
      public const int PROTOCOL_SYS_FWU_UPGRADEREADYSTATUS_RESP = 4637;
      public const int PROTOCOL_SYS_FWU_CANCEL_REQ = 4640;
      public const int PROTOCOL_SYS_FWU_CANCEL_RESP = 4641;
      public const int PROTOCOL_SYS_FWU_SIGNING_REQ = 4644;
      public const int PROTOCOL_SYS_FWU_SIGNING_RESP = 4645;
      public const int PROTOCOL_SYS_FWU_SECTORINFODATA_REQ = 4648;
      public const int PROTOCOL_SYS_FWU_SECTORINFODATA_RESP = 4649;

      public bool FwuInfoReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_INFO_REQ);
      }

      public bool FwuStatusReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_STATUS_REQ);
      }

      public bool FwuFlashInfoReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_FLASHINFO_REQ);
      }

      /// <summary>
      /// One UInt32 Sector. The reply FwuSectorInfoResp carries the sector's state, a CRC value, a
      /// 32-byte hash and a trailing status.
      /// </summary>
      public bool FwuSectorInfoReq(UInt32 Sector)
      {
         var s = new Typestream();

         s.Add(Sector);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_SECTORINFO_REQ);
      }

      public bool FwuEraseSectorReq(UInt32 Sector)
      {
         var s = new Typestream();

         s.Add(Sector);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_ERASESECTOR_REQ);
      }

      /// <summary>
      /// Sector and Page, then Data at a fixed width of 512 with no length field. Unlike
      /// FlashWritePageReq, the size of Data is not announced to the receiver.
      /// </summary>
      public bool FwuWritePageReq(UInt32 Sector, UInt32 Page, byte[] Data)
      {
         var s = new Typestream();

         s.Add(Sector);
         s.Add(Page);
         s.Add(Data, 512);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_WRITEPAGE_REQ);
      }

      public bool FwuUpgradeReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_UPGRADE_REQ);
      }

      public bool FwuUpgradeReadyStatusReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_UPGRADEREADYSTATUS_REQ);
      }

      public bool FwuCancelReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_CANCEL_REQ);
      }

      public bool FwuSigningReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_SIGNING_REQ);
      }

      /// <summary>
      /// FirstSector as a UInt32, then HashCount and SectorsInHash as bytes. FwuSectorInfoDataResp
      /// returns the answer as one length-prefixed blob.
      /// </summary>
      public bool FwuSectorInfoDataReq(UInt32 FirstSector, byte HashCount, byte SectorsInHash)
      {
         var s = new Typestream();

         s.Add(FirstSector);
         s.Add(HashCount);
         s.Add(SectorsInHash);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_FWU_SECTORINFODATA_REQ);
      }

      // Record

      public const int PROTOCOL_SYS_RECORD_INFO_REQ = 4864;
      /// <summary>
      /// Record IDs run from 4864 (19 × 256) to 4881, five commands.
      /// </summary>
      public const int PROTOCOL_SYS_RECORD_INFO_RESP = 4865;
      public const int PROTOCOL_SYS_RECORD_START_REQ = 4868;
      public const int PROTOCOL_SYS_RECORD_START_RESP = 4869;
      public const int PROTOCOL_SYS_RECORD_STOP_REQ = 4872;
      public const int PROTOCOL_SYS_RECORD_STOP_RESP = 4873;
      public const int PROTOCOL_SYS_RECORD_ERASE_REQ = 4876;
      public const int PROTOCOL_SYS_RECORD_ERASE_RESP = 4877;
      public const int PROTOCOL_SYS_RECORD_HEADER_REQ = 4880;
      public const int PROTOCOL_SYS_RECORD_HEADER_RESP = 4881;

      public bool RecordInfoReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RECORD_INFO_REQ);
      }

      /// <summary>
      /// Time as a UInt32, then Source at a width of 16 with no length field. ERecordStartStatus
      /// has codes named for each of the two.
      /// </summary>
      public bool RecordStartReq(UInt32 Time, byte[] Source)
      {
         var s = new Typestream();

         s.Add(Time);
         s.Add(Source, 16);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RECORD_START_REQ);
      }

      public bool RecordStopReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RECORD_STOP_REQ);
      }

      public bool RecordEraseReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RECORD_ERASE_REQ);
      }

      /// <summary>
      /// RecordId is a byte, the same width as RecordCount in RecordInfoResp.
      /// </summary>
      public bool RecordHeaderReq(byte RecordId)
      {
         var s = new Typestream();

         s.Add(RecordId);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RECORD_HEADER_REQ);
      }

      // Indicator

      public const int PROTOCOL_SYS_INDICATOR_COUNT_REQ = 5120;
      /// <summary>
      /// Indicator IDs run from 5120 (20 × 256) to 5165, twelve commands 4 apart.
      /// </summary>
      public const int PROTOCOL_SYS_INDICATOR_COUNT_RESP = 5121;
      public const int PROTOCOL_SYS_INDICATOR_INFOPATTERN_REQ = 5124;
      public const int PROTOCOL_SYS_INDICATOR_INFOPATTERN_RESP = 5125;
      public const int PROTOCOL_SYS_INDICATOR_INFOINDICATOR_REQ = 5128;
      public const int PROTOCOL_SYS_INDICATOR_INFOINDICATOR_RESP = 5129;
      public const int PROTOCOL_SYS_INDICATOR_INFOEFFECT_REQ = 5132;
      public const int PROTOCOL_SYS_INDICATOR_INFOEFFECT_RESP = 5133;
      public const int PROTOCOL_SYS_INDICATOR_TESTSTART_REQ = 5136;
      public const int PROTOCOL_SYS_INDICATOR_TESTSTART_RESP = 5137;
      public const int PROTOCOL_SYS_INDICATOR_OVERLAYTESTSTART_REQ = 5140;
      public const int PROTOCOL_SYS_INDICATOR_OVERLAYTESTSTART_RESP = 5141;
      public const int PROTOCOL_SYS_INDICATOR_EFFECTTESTSTART_REQ = 5144;
      public const int PROTOCOL_SYS_INDICATOR_EFFECTTESTSTART_RESP = 5145;
      public const int PROTOCOL_SYS_INDICATOR_EFFECTOVERLAYTESTSTART_REQ = 5148;
      public const int PROTOCOL_SYS_INDICATOR_EFFECTOVERLAYTESTSTART_RESP = 5149;
      public const int PROTOCOL_SYS_INDICATOR_TESTSTOP_REQ = 5152;
      public const int PROTOCOL_SYS_INDICATOR_TESTSTOP_RESP = 5153;
      public const int PROTOCOL_SYS_INDICATOR_OVERLAYTESTSTOP_REQ = 5156;
      public const int PROTOCOL_SYS_INDICATOR_OVERLAYTESTSTOP_RESP = 5157;
      public const int PROTOCOL_SYS_INDICATOR_EFFECTTESTSTOP_REQ = 5160;
      public const int PROTOCOL_SYS_INDICATOR_EFFECTTESTSTOP_RESP = 5161;
      public const int PROTOCOL_SYS_INDICATOR_EFFECTOVERLAYTESTSTOP_REQ = 5164;
      public const int PROTOCOL_SYS_INDICATOR_EFFECTOVERLAYTESTSTOP_RESP = 5165;

      public bool IndicatorCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_COUNT_REQ);
      }

      /// <summary>
      /// The three info requests take a UInt32 Id, while the test-start and test-stop requests take
      /// a byte Id.
      /// </summary>
      public bool IndicatorInfoPatternReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_INFOPATTERN_REQ);
      }

      public bool IndicatorInfoIndicatorReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_INFOINDICATOR_REQ);
      }

      public bool IndicatorInfoEffectReq(UInt32 Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_INFOEFFECT_REQ);
      }

      /// <summary>
      /// Six bytes in the order Id, Pattern, Red, Green, Blue, Mode, where Mode is an
      /// EIndicatorTestStartMode code. The reply reads no fields.
      /// </summary>
      public bool IndicatorTestStartReq(byte Id, byte Pattern, byte Red, byte Green, byte Blue, byte Mode)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(Pattern);
         s.Add(Red);
         s.Add(Green);
         s.Add(Blue);
         s.Add(Mode);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_TESTSTART_REQ);
      }

      /// <summary>
      /// Same six-byte layout as IndicatorTestStartReq, sent under the overlay ID.
      /// </summary>
      public bool IndicatorOverlayTestStartReq(byte Id, byte Pattern, byte Red, byte Green, byte Blue, byte Mode)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(Pattern);
         s.Add(Red);
         s.Add(Green);
         s.Add(Blue);
         s.Add(Mode);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_OVERLAYTESTSTART_REQ);
      }

      /// <summary>
      /// Only Id and the three colour bytes, with no Pattern or Mode. The overlay variant below
      /// uses the same four fields.
      /// </summary>
      public bool IndicatorEffectTestStartReq(byte Id, byte Red, byte Green, byte Blue)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(Red);
         s.Add(Green);
         s.Add(Blue);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_EFFECTTESTSTART_REQ);
      }

      public bool IndicatorEffectOverlayTestStartReq(byte Id, byte Red, byte Green, byte Blue)
      {
         var s = new Typestream();

         s.Add(Id);
         s.Add(Red);
         s.Add(Green);
         s.Add(Blue);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_EFFECTOVERLAYTESTSTART_REQ);
      }

      /// <summary>
      /// The normal and overlay stop requests name the indicator by byte Id. The two effect stop
      /// requests send no fields.
      /// </summary>
      public bool IndicatorTestStopReq(byte Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_TESTSTOP_REQ);
      }

      public bool IndicatorOverlayTestStopReq(byte Id)
      {
         var s = new Typestream();

         s.Add(Id);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_OVERLAYTESTSTOP_REQ);
      }

      public bool IndicatorEffectTestStopReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_EFFECTTESTSTOP_REQ);
      }

      public bool IndicatorEffectOverlayTestStopReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_INDICATOR_EFFECTOVERLAYTESTSTOP_REQ);
      }

      // Ha

      public const int PROTOCOL_SYS_HA_CONNECT_REQ = 5376;
      /// <summary>
      /// HA IDs run from 5376 (21 × 256) to 5417. 5392 has no constant, so CONNECTIONSTATUS_REQ
      /// 5388 is followed by STARTSTREAM_REQ 5396.
      /// </summary>
      public const int PROTOCOL_SYS_HA_CONNECT_RESP = 5377;
      public const int PROTOCOL_SYS_HA_DISCONNECT_REQ = 5380;
      public const int PROTOCOL_SYS_HA_DISCONNECT_RESP = 5381;
      public const int PROTOCOL_SYS_HA_CONTROL_REQ = 5384;
      public const int PROTOCOL_SYS_HA_CONTROL_RESP = 5385;
      public const int PROTOCOL_SYS_HA_CONNECTIONSTATUS_REQ = 5388;
      public const int PROTOCOL_SYS_HA_CONNECTIONSTATUS_RESP = 5389;
      public const int PROTOCOL_SYS_HA_STARTSTREAM_REQ = 5396;
      public const int PROTOCOL_SYS_HA_STARTSTREAM_RESP = 5397;
      public const int PROTOCOL_SYS_HA_STOPSTREAM_REQ = 5400;
      public const int PROTOCOL_SYS_HA_STOPSTREAM_RESP = 5401;
      public const int PROTOCOL_SYS_HA_VOLUME_REQ = 5404;
      public const int PROTOCOL_SYS_HA_VOLUME_RESP = 5405;
      public const int PROTOCOL_SYS_HA_RECEIVERINFO_REQ = 5408;
      public const int PROTOCOL_SYS_HA_RECEIVERINFO_RESP = 5409;
      public const int PROTOCOL_SYS_HA_SETAUDIOCONTENT_REQ = 5412;
      public const int PROTOCOL_SYS_HA_SETAUDIOCONTENT_RESP = 5413;
      public const int PROTOCOL_SYS_HA_MOVECONNECTION_REQ = 5416;
      public const int PROTOCOL_SYS_HA_MOVECONNECTION_RESP = 5417;

      /// <summary>
      /// Side is an EHaConnectSide code, where 0 is BOTH. The disconnect request uses the same
      /// numbering.
      /// </summary>
      public bool HaConnectReq(byte Side)
      {
         var s = new Typestream();

         s.Add(Side);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_CONNECT_REQ);
      }

      public bool HaDisconnectReq(byte Side)
      {
         var s = new Typestream();

         s.Add(Side);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_DISCONNECT_REQ);
      }

      /// <summary>
      /// RemoteControl is an EHaControlRemoteControl code, 0 to 6.
      /// </summary>
      public bool HaControlReq(byte RemoteControl)
      {
         var s = new Typestream();

         s.Add(RemoteControl);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_CONTROL_REQ);
      }

      public bool HaConnectionStatusReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_CONNECTIONSTATUS_REQ);
      }

      /// <summary>
      /// Five bytes in the order Divider, AudioInterval, Samplerate, Codec, Channels, each a code
      /// from the matching EHaStartStream enum. For DIVIDER_1000, AUDIOINTERVAL_7500,
      /// SAMPLERATE_16000, CODEC_G722 and CHANNELS_STEREO the bytes are 0, 1, 0, 0, 1.
      /// </summary>
      public bool HaStartStreamReq(byte Divider, byte AudioInterval, byte Samplerate, byte Codec, byte Channels)
      {
         var s = new Typestream();

         s.Add(Divider);
         s.Add(AudioInterval);
         s.Add(Samplerate);
         s.Add(Codec);
         s.Add(Channels);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_STARTSTREAM_REQ);
      }

      public bool HaStopStreamReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_STOPSTREAM_REQ);
      }

      /// <summary>
      /// Volume, then VolumeMax. HaReceiverInfoResp ends with the same pair in the same order.
      /// </summary>
      public bool HaVolumeReq(byte Volume, byte VolumeMax)
      {
         var s = new Typestream();

         s.Add(Volume);
         s.Add(VolumeMax);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_VOLUME_REQ);
      }

      /// <summary>
      /// Connection is an EHaReceiverInfoConnection code, HA0 0 or HA1 1.
      /// </summary>
      public bool HaReceiverInfoReq(byte Connection)
      {
         var s = new Typestream();

         s.Add(Connection);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_RECEIVERINFO_REQ);
      }

      public bool HaSetAudioContentReq(byte AudioContent)
      {
         var s = new Typestream();

         s.Add(AudioContent);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_SETAUDIOCONTENT_REQ);
      }

      /// <summary>
      /// A single UInt16 Offset. HaMoveConnectionResp returns one status byte.
      /// </summary>
      public bool HaMoveConnectionReq(UInt16 Offset)
      {
         var s = new Typestream();

         s.Add(Offset);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_HA_MOVECONNECTION_REQ);
      }

      // Comlog

      public const int PROTOCOL_SYS_COMLOG_CHANNELCOUNT_REQ = 5632;
      /// <summary>
      /// Comlog IDs run from 5632 (22 × 256) to 5641, three commands.
      /// </summary>
      public const int PROTOCOL_SYS_COMLOG_CHANNELCOUNT_RESP = 5633;
      public const int PROTOCOL_SYS_COMLOG_CHANNELINFO_REQ = 5636;
      public const int PROTOCOL_SYS_COMLOG_CHANNELINFO_RESP = 5637;
      public const int PROTOCOL_SYS_COMLOG_READ_REQ = 5640;
      public const int PROTOCOL_SYS_COMLOG_READ_RESP = 5641;

      public bool ComlogChannelCountReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_COMLOG_CHANNELCOUNT_REQ);
      }

      /// <summary>
      /// Channel is a byte, the same width as the count from ComlogChannelCountResp.
      /// </summary>
      public bool ComlogChannelInfoReq(byte Channel)
      {
         var s = new Typestream();

         s.Add(Channel);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_COMLOG_CHANNELINFO_REQ);
      }

      /// <summary>
      /// Sends no fields. ComlogReadResp returns a RemainingSize alongside the data.
      /// </summary>
      public bool ComlogReadReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_COMLOG_READ_REQ);
      }

      // Rsync

      public const int PROTOCOL_SYS_RSYNC_START_REQ = 5888;
      /// <summary>
      /// Rsync IDs run from 5888 (23 × 256) to 5921. 5892 and 5904 have no constants, so the step
      /// from START to READWEAKHASH and from COMPUTESTRONGHASH to RECIPESTART is 8.
      /// </summary>
      public const int PROTOCOL_SYS_RSYNC_START_RESP = 5889;
      public const int PROTOCOL_SYS_RSYNC_READWEAKHASH_REQ = 5896;
      public const int PROTOCOL_SYS_RSYNC_READWEAKHASH_RESP = 5897;
      public const int PROTOCOL_SYS_RSYNC_COMPUTESTRONGHASH_REQ = 5900;
      public const int PROTOCOL_SYS_RSYNC_COMPUTESTRONGHASH_RESP = 5901;
      public const int PROTOCOL_SYS_RSYNC_RECIPESTART_REQ = 5908;
      public const int PROTOCOL_SYS_RSYNC_RECIPESTART_RESP = 5909;
      public const int PROTOCOL_SYS_RSYNC_RECIPEDATA_REQ = 5912;
      public const int PROTOCOL_SYS_RSYNC_RECIPEDATA_RESP = 5913;
      public const int PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_REQ = 5916;
      public const int PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_RESP = 5917;
      public const int PROTOCOL_SYS_RSYNC_RECIPEEND_REQ = 5920;
      public const int PROTOCOL_SYS_RSYNC_RECIPEEND_RESP = 5921;

      /// <summary>
      /// BlockSize is a UInt16. RsyncStartResp answers with an estimated block count and two buffer
      /// limits, also as UInt16 values.
      /// </summary>
      public bool RsyncStartReq(UInt16 BlockSize)
      {
         var s = new Typestream();

         s.Add(BlockSize);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RSYNC_START_REQ);
      }

      public bool RsyncReadWeakHashReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RSYNC_READWEAKHASH_REQ);
      }

      /// <summary>
      /// The id count is cast to UInt16, unlike the UInt32 count in RsyncRecipeBlocksReq. Ids {5,
      /// 9} send 2, then 5 and 9. Under unchecked conversion, 65536 ids would be announced as 0.
      /// </summary>
      public bool RsyncComputeStrongHashReq(UInt16[] Ids)
      {
         var s = new Typestream();

         s.Add((UInt16)Ids.Length);
         s.Add(Ids);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RSYNC_COMPUTESTRONGHASH_REQ);
      }

      /// <summary>
      /// A single UInt32 Offset. The reply reads no fields.
      /// </summary>
      public bool RsyncRecipeStartReq(UInt32 Offset)
      {
         var s = new Typestream();

         s.Add(Offset);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RSYNC_RECIPESTART_REQ);
      }

      /// <summary>
      /// RawData goes out behind a UInt32 count. The reply has the same progress-and-buffers layout
      /// as the strong-hash reply.
      /// </summary>
      public bool RsyncRecipeDataReq(byte[] RawData)
      {
         var s = new Typestream();

         s.Add((UInt32)RawData.Length);
         s.Add(RawData);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RSYNC_RECIPEDATA_REQ);
      }

      /// <summary>
      /// Block ids are UInt16 values with a UInt32 count in front, the same element type as
      /// RsyncComputeStrongHashReq but a wider count.
      /// </summary>
      public bool RsyncRecipeBlocksReq(UInt16[] BlockIds)
      {
         var s = new Typestream();

         s.Add((UInt32)BlockIds.Length);
         s.Add(BlockIds);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_REQ);
      }

      public bool RsyncRecipeEndReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_RSYNC_RECIPEEND_REQ);
      }

      // Monitor

      public const int PROTOCOL_SYS_MONITOR_INFO_REQ = 6144;
      /// <summary>
      /// Monitor IDs run from 6144 (24 × 256) to 6161, five commands.
      /// </summary>
      public const int PROTOCOL_SYS_MONITOR_INFO_RESP = 6145;
      public const int PROTOCOL_SYS_MONITOR_GROUPINFO_REQ = 6148;
      public const int PROTOCOL_SYS_MONITOR_GROUPINFO_RESP = 6149;
      public const int PROTOCOL_SYS_MONITOR_DESCRIPTORINFO_REQ = 6152;
      public const int PROTOCOL_SYS_MONITOR_DESCRIPTORINFO_RESP = 6153;
      public const int PROTOCOL_SYS_MONITOR_DESCRIPTOR_REQ = 6156;
      public const int PROTOCOL_SYS_MONITOR_DESCRIPTOR_RESP = 6157;
      public const int PROTOCOL_SYS_MONITOR_READ_REQ = 6160;
      public const int PROTOCOL_SYS_MONITOR_READ_RESP = 6161;

      public bool MonitorInfoReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_MONITOR_INFO_REQ);
      }

      /// <summary>
      /// Group is a byte, the same width as GroupCount in MonitorInfoResp.
      /// </summary>
      public bool MonitorGroupInfoReq(byte Group)
      {
         var s = new Typestream();

         s.Add(Group);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_MONITOR_GROUPINFO_REQ);
      }

      public bool MonitorDescriptorInfoReq(byte Descriptor)
      {
         var s = new Typestream();

         s.Add(Descriptor);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_MONITOR_DESCRIPTORINFO_REQ);
      }

      /// <summary>
      /// Descriptor then Offset, both bytes. MonitorDescriptorResp returns four fixed 16-byte
      /// blocks, a count and length-prefixed names.
      /// </summary>
      public bool MonitorDescriptorReq(byte Descriptor, byte Offset)
      {
         var s = new Typestream();

         s.Add(Descriptor);
         s.Add(Offset);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_MONITOR_DESCRIPTOR_REQ);
      }

      /// <summary>
      /// Group, then a UInt32 count of Indices and the index bytes. Indices {0, 2} send 2, 0, 2.
      /// </summary>
      public bool MonitorReadReq(byte Group, byte[] Indices)
      {
         var s = new Typestream();

         s.Add(Group);
         s.Add((UInt32)Indices.Length);
         s.Add(Indices);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_MONITOR_READ_REQ);
      }

      // Settings mock

      public const int PROTOCOL_SYS_MOCK_SET_REQ = 6400;
      /// <summary>
      /// Mock IDs are 6400 (25 × 256) to 6405, two commands.
      /// </summary>
      public const int PROTOCOL_SYS_MOCK_SET_RESP = 6401;
      public const int PROTOCOL_SYS_MOCK_UNSET_REQ = 6404;
      public const int PROTOCOL_SYS_MOCK_UNSET_RESP = 6405;

      /// <summary>
      /// Name is written at a width of 32, Type is an EMockSetType code, and Value is written at a
      /// width of 4 with no length. Both INT32 and FLOAT values take 4 bytes, so
      /// BitConverter.GetBytes of an int or float gives an array of that size.
      /// </summary>
      public bool MockSetReq(byte[] Name, byte Type, byte[] Value)
      {
         var s = new Typestream();

         s.Add(Name, 32);
         s.Add(Type);
         s.Add(Value, 4);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_MOCK_SET_REQ);
      }

      /// <summary>
      /// Sends only the 32-wide Name, the same width MockSetReq uses.
      /// </summary>
      public bool MockUnsetReq(byte[] Name)
      {
         var s = new Typestream();

         s.Add(Name, 32);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_MOCK_UNSET_REQ);
      }

      // Localization

      public const int PROTOCOL_SYS_LOCALIZATION_LIST_REQ = 6656;
      /// <summary>
      /// Localization IDs are 6656 (26 × 256) to 6665, three commands.
      /// </summary>
      public const int PROTOCOL_SYS_LOCALIZATION_LIST_RESP = 6657;
      public const int PROTOCOL_SYS_LOCALIZATION_SETLANGUAGE_REQ = 6660;
      public const int PROTOCOL_SYS_LOCALIZATION_SETLANGUAGE_RESP = 6661;
      public const int PROTOCOL_SYS_LOCALIZATION_GETLANGUAGE_REQ = 6664;
      public const int PROTOCOL_SYS_LOCALIZATION_GETLANGUAGE_RESP = 6665;

      public bool LocalizationListReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOCALIZATION_LIST_REQ);
      }

      /// <summary>
      /// Language is a byte, the same width LocalizationGetLanguageResp reads back and
      /// LocalizationListResp uses for Count.
      /// </summary>
      public bool LocalizationSetLanguageReq(byte Language)
      {
         var s = new Typestream();

         s.Add(Language);

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOCALIZATION_SETLANGUAGE_REQ);
      }

      public bool LocalizationGetLanguageReq()
      {
         var s = new Typestream();

         return SendRequest(s.ToBytes(), PROTOCOL_SYS_LOCALIZATION_GETLANGUAGE_REQ);
      }


      /// <summary>
      /// Reads the reply to GenericVersionReq: Main is exactly three UInt16 values, with no count
      /// on the wire.
      /// </summary>
      public bool GenericVersionResp(out UInt16[] Main)
      {
         // Out values get their defaults first because C# requires every out parameter to be
         // assigned before any return, including the early false return. A caller that ignores the
         // result sees null here.
         Main = null;
         byte[] data = null;

         // ReadResponse is asked for the response ID, not the request ID. It yields the payload in
         // data, and false ends the method before Typestream sees anything.
         if (!ReadResponse(PROTOCOL_SYS_GENERIC_VERSION_RESP, out data))
         {
            return false;
         }

         // The stream reads fields one after another from the start of the payload, so the Get
         // calls below must follow the device's field order exactly.
         var s = new Typestream(data);

         s.Get(out Main, 3);

         return true;
      }

      /// <summary>
      /// Only the fixed-width Board field is read; any bytes after it are left unread.
      /// </summary>
      public bool GenericHardwareResp(out byte[] Board)
      {
         Board = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_GENERIC_HARDWARE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         // The board name is a fixed 32 bytes.
         s.Get(out Board, 32);

         return true;
      }

      /// <summary>
      /// Mode is an EGenericModeMode code. A failed read leaves 0, which casts to BOOTLOADER, so
      /// the return value has to be checked first.
      /// </summary>
      public bool GenericModeResp(out byte Mode)
      {
         Mode = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_GENERIC_MODE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Mode);

         return true;
      }

      /// <summary>
      /// Reply to GenericUniqueChipIdReq, which itself sends no fields.
      /// </summary>
      public bool GenericUniqueChipIdResp(out byte[] ChipId)
      {
         ChipId = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_GENERIC_UNIQUECHIPID_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         // The chip id is a fixed 16 bytes. There is no length prefix.
         s.Get(out ChipId, 16);

         return true;
      }

      /// <summary>
      /// The echoed bytes come back behind a UInt32 length. For a payload of 3 followed by three
      /// bytes, ResponseData ends up with three elements. Each call consumes one response.
      /// </summary>
      public bool GenericEchoResp(out byte[] ResponseData)
      {
         ResponseData = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_GENERIC_ECHO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         UInt32 length;
         s.Get(out length);
         s.Get(out ResponseData, (int)length);

         return true;
      }

      /// <summary>
      /// Revision is a single UInt16 with nothing after it.
      /// </summary>
      public bool GenericProtocolResp(out UInt16 Revision)
      {
         Revision = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_GENERIC_PROTOCOL_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Revision);

         return true;
      }

      /// <summary>
      /// Status is an EGenericExecuteModeStatus code, where 0 is OK. 0 is also the failure default.
      /// </summary>
      public bool GenericExecuteModeResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_GENERIC_EXECUTEMODE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Same shape as GenericVersionResp, three UInt16 values with no count, under the
      /// bootloader-version ID.
      /// </summary>
      public bool GenericBootloaderVersionResp(out UInt16[] Version)
      {
         Version = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Version, 3);

         return true;
      }

      /// <summary>
      /// Confirms that response 33 arrived. The payload is wrapped in a stream but nothing is read,
      /// so true means only that ReadResponse succeeded. The other field-less replies below work
      /// the same way.
      /// </summary>
      public bool GenericResetResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_GENERIC_RESET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Count is a byte here, while LedCountResp and LogCountResp return UInt32 counts.
      /// </summary>
      public bool FlashCountResp(out byte Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FLASH_COUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Reads Status, SectorCount, SectorSize, PageCount and PageSize, then a UInt32-prefixed
      /// Name. All of them are read even when Status is not OK.
      /// </summary>
      public bool FlashInfoResp(out byte Status, out UInt32 SectorCount, out UInt32 SectorSize, out UInt32 PageCount, out UInt32 PageSize, out byte[] Name)
      {
         Status = 0;
         SectorCount = 0;
         SectorSize = 0;
         PageCount = 0;
         PageSize = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FLASH_INFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out SectorCount);
         s.Get(out SectorSize);
         s.Get(out PageCount);
         s.Get(out PageSize);

         // Name's length is read as a UInt32 here. Other replies use a byte or UInt16 prefix, so
         // the prefix type has to match each message or every later field shifts.
         UInt32 length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      public bool FlashEraseSectorResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FLASH_ERASESECTOR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status is an EFlashWritePageStatus code, the only field in the reply.
      /// </summary>
      public bool FlashWritePageResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FLASH_WRITEPAGE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status first, then Data behind a UInt32 count. A page returned with Status ERROR is still
      /// read into Data.
      /// </summary>
      public bool FlashReadPageResp(out byte Status, out byte[] Data)
      {
         Status = 0;
         Data = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FLASH_READPAGE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         UInt32 length;
         s.Get(out length);
         s.Get(out Data, (int)length);

         return true;
      }

      public bool FlashCheckResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FLASH_CHECK_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool FlashEraseResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FLASH_ERASE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Count is a UInt32, matching the UInt32 Id taken by the LED requests.
      /// </summary>
      public bool LedCountResp(out UInt32 Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LED_COUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Reads three bytes (Status, Mode as ELedInfoMode, Color as ELedInfoColor), then four UInt32
      /// values (Group, Value, Min, Max), then Name behind a UInt32 length.
      /// </summary>
      public bool LedInfoResp(out byte Status, out byte Mode, out byte Color, out UInt32 Group, out UInt32 Value, out UInt32 Min, out UInt32 Max, out byte[] Name)
      {
         Status = 0;
         Mode = 0;
         Color = 0;
         Group = 0;
         Value = 0;
         Min = 0;
         Max = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LED_INFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Mode);
         s.Get(out Color);
         s.Get(out Group);
         s.Get(out Value);
         s.Get(out Min);
         s.Get(out Max);

         UInt32 length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      public bool LedSetResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LED_SET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Value is the UInt32 that LedSetReq writes, not the byte that LedSetIntensityReq sends.
      /// </summary>
      public bool LedGetResp(out UInt32 Value)
      {
         Value = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LED_GET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Value);

         return true;
      }

      public bool LedSetIntensityResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LED_SETINTENSITY_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// status is an ESettingSetStatus code, 0 to 8.
      /// </summary>
      public bool SettingSetResp(out byte status)
      {
         status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SETTING_SET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);

         return true;
      }

      /// <summary>
      /// Reads status, count and type (an ESettingGetType code), then value as raw bytes behind a
      /// UInt32 length. A value of 8 bytes arrives as length 8 and eight bytes, whatever the type
      /// code says.
      /// </summary>
      public bool SettingGetResp(out byte status, out UInt32 count, out byte type, out byte[] value)
      {
         status = 0;
         count = 0;
         type = 0;
         value = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SETTING_GET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);
         s.Get(out count);
         s.Get(out type);

         UInt32 length;
         s.Get(out length);
         s.Get(out value, (int)length);

         return true;
      }

      /// <summary>
      /// count and the byte length of namelist are independent fields. A count of 3 with a 24-byte
      /// list yields namelist with 24 elements.
      /// </summary>
      public bool SettingTargetsinfoResp(out UInt32 count, out byte[] namelist)
      {
         count = 0;
         namelist = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SETTING_TARGETSINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out count);

         UInt32 length;
         s.Get(out length);
         s.Get(out namelist, (int)length);

         return true;
      }

      /// <summary>
      /// The reply carries only the UInt32 count, with no status.
      /// </summary>
      public bool SettingSettingsinfoResp(out UInt32 count)
      {
         count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SETTING_SETTINGSINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out count);

         return true;
      }

      /// <summary>
      /// Reads status, type, count, then min as a signed int and max as a UInt32, then permission,
      /// and finally the 32-byte name. min can therefore hold negative values while max cannot.
      /// </summary>
      public bool SettingDescriptorResp(out byte status, out byte type, out UInt32 count, out int min, out UInt32 max, out byte permission, out byte[] name)
      {
         status = 0;
         type = 0;
         count = 0;
         min = 0;
         max = 0;
         permission = 0;
         name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SETTING_DESCRIPTOR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);
         s.Get(out type);
         s.Get(out count);
         s.Get(out min);
         s.Get(out max);
         s.Get(out permission);
         // Reads a fixed 32-byte name.
         s.Get(out name, 32);

         return true;
      }

      public bool SettingLockResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SETTING_LOCK_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool SettingResetResp(out byte status)
      {
         status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SETTING_RESET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);

         return true;
      }

      public bool SettingEraseResp(out byte status)
      {
         status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SETTING_ERASE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);

         return true;
      }

      /// <summary>
      /// Status is read first, then three UInt16 version parts. The version is read even when
      /// Status is ERROR_NA.
      /// </summary>
      public bool SystemCsrVersionResp(out byte Status, out UInt16[] Version)
      {
         Status = 0;
         Version = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_CSRVERSION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Version, 3);

         return true;
      }

      /// <summary>
      /// Same layout as SystemCsrVersionResp, a status and then three UInt16 values, under the LPC
      /// ID.
      /// </summary>
      public bool SystemLpcVersionResp(out byte Status, out UInt16[] Version)
      {
         Status = 0;
         Version = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_LPCVERSION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Version, 3);

         return true;
      }

      /// <summary>
      /// Two mode bytes in the same order SystemNrfDcdcSetReq sends them, regulator 0 first.
      /// </summary>
      public bool SystemNrfDcdcGetResp(out byte Regulator0Mode, out byte Regulator1Mode)
      {
         Regulator0Mode = 0;
         Regulator1Mode = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_NRFDCDCGET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Regulator0Mode);
         s.Get(out Regulator1Mode);

         return true;
      }

      public bool SystemNrfDcdcSetResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_NRFDCDCSET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Status is an ESystemNrfPcmClockStatus code, the only field.
      /// </summary>
      public bool SystemNrfPcmClockResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_NRFPCMCLOCK_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool SystemAliveStartResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_ALIVESTART_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Ready comes first, then a Status array whose length prefix is a single byte, so it can
      /// announce at most 255 entries. A prefix of 3 yields three bytes.
      /// </summary>
      public bool SystemAliveStatusResp(out byte Ready, out byte[] Status)
      {
         Ready = 0;
         Status = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_ALIVESTATUS_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Ready);

         byte length;
         s.Get(out length);
         s.Get(out Status, (int)length);

         return true;
      }

      /// <summary>
      /// Status is an ESystemRequestPowerOffStatus code, the only field.
      /// </summary>
      public bool SystemRequestPowerOffResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_REQUESTPOWEROFF_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool SystemNrfOffResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_NRFOFF_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool SystemNrfLockJtagResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_NRFLOCKJTAG_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// The name's length prefix is one byte, unlike the UInt32 prefixes in most replies.
      /// </summary>
      public bool SystemStateResp(out byte[] Name)
      {
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_STATE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         byte length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      /// <summary>
      /// Status is an ESystemSetAudioConfigurationStatus code, where 0 is OK.
      /// </summary>
      public bool SystemSetAudioConfigurationResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_SETAUDIOCONFIGURATION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool SystemPlaySampleResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_PLAYSAMPLE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Three bytes in order: Status, State (ESystemBatteryStateState) and Percent.
      /// </summary>
      public bool SystemBatteryStateResp(out byte Status, out byte State, out byte Percent)
      {
         Status = 0;
         State = 0;
         Percent = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_BATTERYSTATE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out State);
         s.Get(out Percent);

         return true;
      }

      public bool SystemFileCountResp(out UInt32 Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_FILECOUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Reads four UInt32 values (Address, Size, Sector, SectorCount), then the Device byte, then
      /// Name with a one-byte length prefix.
      /// </summary>
      public bool SystemFileInfoResp(out UInt32 Address, out UInt32 Size, out UInt32 Sector, out UInt32 SectorCount, out byte Device, out byte[] Name)
      {
         Address = 0;
         Size = 0;
         Sector = 0;
         SectorCount = 0;
         Device = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_FILEINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Address);
         s.Get(out Size);
         s.Get(out Sector);
         s.Get(out SectorCount);
         s.Get(out Device);

         byte length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      /// <summary>
      /// The first three fields match SystemBatteryStateResp in order and type. Volt is an extra
      /// UInt16 at the end.
      /// </summary>
      public bool SystemBatteryStateExtResp(out byte Status, out byte State, out byte Percent, out UInt16 Volt)
      {
         Status = 0;
         State = 0;
         Percent = 0;
         Volt = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_BATTERYSTATEEXT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out State);
         s.Get(out Percent);
         s.Get(out Volt);

         return true;
      }

      /// <summary>
      /// Status is the only field in the tone-generator reply.
      /// </summary>
      public bool SystemSetToneGeneratorConfigurationResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_SETTONEGENERATORCONFIGURATION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool SystemSetAudioEncryptionResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_SETAUDIOENCRYPTION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool SystemFileOpenResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_FILEOPEN_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool SystemFileCloseResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_FILECLOSE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool SystemAudioFadeResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SYSTEM_AUDIOFADE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool LogCountResp(out UInt32 Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_COUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// IdFirst and IdLast are UInt16 values, followed by Name behind a UInt32 length.
      /// </summary>
      public bool LogInfoResp(out UInt16 IdFirst, out UInt16 IdLast, out byte[] Name)
      {
         IdFirst = 0;
         IdLast = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_INFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out IdFirst);
         s.Get(out IdLast);

         UInt32 length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      /// <summary>
      /// Status, then the UInt16 Id assigned to the message.
      /// </summary>
      public bool LogMessageResp(out byte Status, out UInt16 Id)
      {
         Status = 0;
         Id = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_MESSAGE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Id);

         return true;
      }

      /// <summary>
      /// Status (ELogIdGetStatus), Type (ELogIdGetType), then Message behind a UInt32 length. The
      /// message is read even when Status is NOTFOUND.
      /// </summary>
      public bool LogIdGetResp(out byte Status, out byte Type, out byte[] Message)
      {
         Status = 0;
         Type = 0;
         Message = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_IDGET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Type);

         UInt32 length;
         s.Get(out length);
         s.Get(out Message, (int)length);

         return true;
      }

      /// <summary>
      /// Status, a UInt32 Size, then a Format byte, which can only be BOOTLOG0 among the defined
      /// codes.
      /// </summary>
      public bool LogCopyRawResp(out byte Status, out UInt32 Size, out byte Format)
      {
         Status = 0;
         Size = 0;
         Format = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_COPYRAW_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Size);
         s.Get(out Format);

         return true;
      }

      /// <summary>
      /// Reads exactly 512 bytes with no length prefix, whatever Count was passed to LogReadRawReq.
      /// </summary>
      public bool LogReadRawResp(out byte[] Data)
      {
         Data = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_READRAW_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Data, 512);

         return true;
      }

      /// <summary>
      /// Status is an ELogFlushStatus code, the only field.
      /// </summary>
      public bool LogFlushResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_FLUSH_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool LogPersistResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_PERSIST_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool LogClearResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOG_CLEAR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Count is a byte, the same width as the Port byte the other PIO requests take.
      /// </summary>
      public bool PioPortCountResp(out byte Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PIO_PORTCOUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Reads Status, a byte PinCount, then InputPins and OutputPins as UInt32 values of 32 bits
      /// each, then the 32-entry Configuration block.
      /// </summary>
      public bool PioPortStateResp(out byte Status, out byte PinCount, out UInt32 InputPins, out UInt32 OutputPins, out byte[] Configuration)
      {
         Status = 0;
         PinCount = 0;
         InputPins = 0;
         OutputPins = 0;
         Configuration = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PIO_PORTSTATE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out PinCount);
         s.Get(out InputPins);
         s.Get(out OutputPins);
         // The configuration block is a fixed 32 bytes. It is not prefixed with a length, unlike
         // most arrays in this file.
         s.Get(out Configuration, 32);

         return true;
      }

      /// <summary>
      /// Status is an EPioPinOutputSetStatus code; the clear and configure replies below read one
      /// byte the same way.
      /// </summary>
      public bool PioPinOutputSetResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PIO_PINOUTPUTSET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool PioPinOutputClearResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool PioPinConfigureResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PIO_PINCONFIGURE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status follows EBluetoothEnablePairingStatus, where 0 is SUCCESS. 0 is also the default
      /// left on failure, so the return value is checked first.
      /// </summary>
      public bool BluetoothEnablePairingResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_ENABLEPAIRING_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool BluetoothCsrPinSetResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_CSRPINSET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool BluetoothCsrPinClearResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_CSRPINCLEAR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Reads no fields. Whether the DTM mode change took effect is not reported back.
      /// </summary>
      public bool BluetoothDtmResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_DTM_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool BluetoothEnableDutModeResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_ENABLEDUTMODE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool BluetoothDfuResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_DFU_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status, then Progress as a UInt32, read whatever the status holds.
      /// </summary>
      public bool BluetoothDfuProgressResp(out byte Status, out UInt32 Progress)
      {
         Status = 0;
         Progress = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_DFUPROGRESS_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Progress);

         return true;
      }

      /// <summary>
      /// Reads exactly 6 bytes with no prefix, the same width that BluetoothPrePairingReq writes.
      /// </summary>
      public bool BluetoothGetBtAddrResp(out byte[] btaddr)
      {
         btaddr = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_GETBTADDR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out btaddr, 6);

         return true;
      }

      public bool BluetoothUnpairResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_UNPAIR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool BluetoothPrePairingResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_PREPAIRING_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status is an EBluetoothRadioStatus code, where 0 is SUCCESS.
      /// </summary>
      public bool BluetoothRadioResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_RADIO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool BluetoothRssiSampleResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_RSSISAMPLE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Status is an EBluetoothRssiStatus code, where OK is 2. Rssi is a signed Int16, so negative
      /// readings come through as negative numbers.
      /// </summary>
      public bool BluetoothRssiResp(out byte Status, out Int16 Rssi)
      {
         Status = 0;
         Rssi = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_RSSI_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Rssi);

         return true;
      }

      /// <summary>
      /// Each pskey reply below returns a single status byte, except get, which also returns
      /// values.
      /// </summary>
      public bool BluetoothPskeyopenResp(out byte status)
      {
         status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_PSKEYOPEN_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);

         return true;
      }

      public bool BluetoothPskeysetResp(out byte status)
      {
         status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_PSKEYSET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);

         return true;
      }

      /// <summary>
      /// Status is read before the values even though value is the first parameter. The UInt32
      /// length counts UInt16 elements, so a length of 2 reads two UInt16 values.
      /// </summary>
      public bool BluetoothPskeygetResp(out UInt16[] value, out byte status)
      {
         value = null;
         status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_PSKEYGET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);
         UInt32 length;
         s.Get(out length);
         s.Get(out value, (int)length);

         return true;
      }

      public bool BluetoothPskeycloseResp(out byte status)
      {
         status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_PSKEYCLOSE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);

         return true;
      }

      /// <summary>
      /// status is an EBluetoothPskeystatusStatus code: CLOSED 0, BUSY 1, OPEN 2.
      /// </summary>
      public bool BluetoothPskeystatusResp(out byte status)
      {
         status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_PSKEYSTATUS_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out status);

         return true;
      }

      public bool BluetoothHfpCommandResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_HFPCOMMAND_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// The audio and AVRCP replies from here on read no fields; each returns true once its
      /// response ID arrives.
      /// </summary>
      public bool BluetoothAudioPlayResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_AUDIOPLAY_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool BluetoothAudioStopResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_AUDIOSTOP_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool BluetoothAvrcpPausePlayResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_AVRCPPAUSEPLAY_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool BluetoothAvrcpNextTrackResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_AVRCPNEXTTRACK_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool BluetoothAvrcpSetAbsoluteVolumeResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_AVRCPSETABSOLUTEVOLUME_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool BluetoothPsuconfigureResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_PSUCONFIGURE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool BluetoothAvrcpPrevTrackResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BLUETOOTH_AVRCPPREVTRACK_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Count is a byte, matching the byte Id the I2C requests take.
      /// </summary>
      public bool I2cCountResp(out byte Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_I2C_COUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Status (EI2cReadStatus), then Data behind a UInt32 count. On FAILED_NACK or another
      /// failure code, the count still decides how many bytes are read.
      /// </summary>
      public bool I2cReadResp(out byte Status, out byte[] Data)
      {
         Status = 0;
         Data = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_I2C_READ_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         UInt32 length;
         s.Get(out length);
         s.Get(out Data, (int)length);

         return true;
      }

      /// <summary>
      /// Status is the only field, an EI2cWriteStatus code.
      /// </summary>
      public bool I2cWriteResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_I2C_WRITE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Same layout as I2cReadResp: a status byte, then the read bytes behind a UInt32 count.
      /// </summary>
      public bool I2cWriteReadResp(out byte Status, out byte[] ReadData)
      {
         Status = 0;
         ReadData = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_I2C_WRITEREAD_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         UInt32 length;
         s.Get(out length);
         s.Get(out ReadData, (int)length);

         return true;
      }

      public bool DspMicMeasureResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_MICMEASURE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool DspMicMeasureCancelResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_MICMEASURECANCEL_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status, then a UInt32 Duration, then three arrays of three floats each, read as Rms, Phase
      /// and TotalHarmonicDistortion. Nine floats in all follow the duration, with no counts on the
      /// wire.
      /// </summary>
      public bool DspMicMeasureResultResp(out byte Status, out UInt32 Duration, out float[] Rms, out float[] Phase, out float[] TotalHarmonicDistortion)
      {
         Status = 0;
         Duration = 0;
         Rms = null;
         Phase = null;
         TotalHarmonicDistortion = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_MICMEASURERESULT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Duration);
         s.Get(out Rms, 3);
         s.Get(out Phase, 3);
         s.Get(out TotalHarmonicDistortion, 3);

         return true;
      }

      /// <summary>
      /// Status is the only field. Measurement values come from DspTelecoilMeasureResultResp.
      /// </summary>
      public bool DspTelecoilMeasureResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_TELECOILMEASURE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool DspTelecoilMeasureCancelResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_TELECOILMEASURECANCEL_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Same field order as DspMicMeasureResultResp, but each of Rms, Phase and
      /// TotalHarmonicDistortion is a single float instead of a three-element array.
      /// </summary>
      public bool DspTelecoilMeasureResultResp(out byte Status, out UInt32 Duration, out float Rms, out float Phase, out float TotalHarmonicDistortion)
      {
         Status = 0;
         Duration = 0;
         Rms = 0;
         Phase = 0;
         TotalHarmonicDistortion = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_TELECOILMEASURERESULT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Duration);
         s.Get(out Rms);
         s.Get(out Phase);
         s.Get(out TotalHarmonicDistortion);

         return true;
      }

      public bool DspVicdspSetResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_VICDSPSET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool DspTestUartResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_TESTUART_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool DspLufsMeasureResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_LUFSMEASURE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status (EDspLufsMeasureResultStatus), then the float Lufs.
      /// </summary>
      public bool DspLufsMeasureResultResp(out byte Status, out float Lufs)
      {
         Status = 0;
         Lufs = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_LUFSMEASURERESULT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Lufs);

         return true;
      }

      /// <summary>
      /// Status follows EDspEraseMicCalibrationStatus: OK, INPROGRESS, BUSY or ERROR as 0 to 3.
      /// </summary>
      public bool DspEraseMicCalibrationResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_ERASEMICCALIBRATION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status, then State, where State is IDLE 0 or BUSY 1.
      /// </summary>
      public bool DspWriteMicCalibrationResp(out byte Status, out byte State)
      {
         Status = 0;
         State = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_WRITEMICCALIBRATION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out State);

         return true;
      }

      /// <summary>
      /// Status, then ActiveImage as BOOTLOADER 0 or APPLICATION 1.
      /// </summary>
      public bool DspGetActiveImageResp(out byte Status, out byte ActiveImage)
      {
         Status = 0;
         ActiveImage = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_GETACTIVEIMAGE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out ActiveImage);

         return true;
      }

      /// <summary>
      /// Status, then StateName with a one-byte length prefix, so the name is at most 255 bytes.
      /// </summary>
      public bool DspGetDspControlStateNameResp(out byte Status, out byte[] StateName)
      {
         Status = 0;
         StateName = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_GETDSPCONTROLSTATENAME_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         byte length;
         s.Get(out length);
         s.Get(out StateName, (int)length);

         return true;
      }

      /// <summary>
      /// Status here is an EDspGetMicCaliLoadStateStatus code, where 0 is LOADED rather than OK.
      /// </summary>
      public bool DspGetMicCaliLoadStateResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_GETMICCALILOADSTATE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool DspTelecoilNoiseResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_DSP_TELECOILNOISE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Count is a byte, the same width as the Id that the accelerometer requests send.
      /// </summary>
      public bool SensorsAccelerometerCountResp(out byte Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SENSORS_ACCELEROMETERCOUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Four bytes (Status, Orientation, MotionState, FreeFallState), then TapCounts as an int.
      /// </summary>
      public bool SensorsAccelerometerReadResp(out byte Status, out byte Orientation, out byte MotionState, out byte FreeFallState, out int TapCounts)
      {
         Status = 0;
         Orientation = 0;
         MotionState = 0;
         FreeFallState = 0;
         TapCounts = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SENSORS_ACCELEROMETERREAD_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Orientation);
         s.Get(out MotionState);
         s.Get(out FreeFallState);
         s.Get(out TapCounts);

         return true;
      }

      /// <summary>
      /// Status, then X, Y and Z as signed Int16 values in that order.
      /// </summary>
      public bool SensorsAccelerometerReadRawResp(out byte Status, out Int16 X_Acc, out Int16 Y_Acc, out Int16 Z_Acc)
      {
         Status = 0;
         X_Acc = 0;
         Y_Acc = 0;
         Z_Acc = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SENSORS_ACCELEROMETERREADRAW_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out X_Acc);
         s.Get(out Y_Acc);
         s.Get(out Z_Acc);

         return true;
      }

      /// <summary>
      /// Count is a byte, the width of the Id that ButtonsReadReq and ButtonsSetReq take.
      /// </summary>
      public bool ButtonsCountResp(out byte Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BUTTONS_COUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Status, then Position (PRESSED 0, RELEASED 1), then Name with a one-byte length prefix.
      /// </summary>
      public bool ButtonsReadResp(out byte Status, out byte Position, out byte[] Name)
      {
         Status = 0;
         Position = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BUTTONS_READ_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Position);
         byte length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      public bool ButtonsOverrideResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BUTTONS_OVERRIDE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool ButtonsSetResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_BUTTONS_SET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Count is a UInt32, the width of the Id that every self-test request sends.
      /// </summary>
      public bool SelfTestCountResp(out UInt32 Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SELFTEST_COUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Status, State (ESelfTestInfoState), then Name with a one-byte length prefix.
      /// </summary>
      public bool SelfTestInfoResp(out byte Status, out byte State, out byte[] Name)
      {
         Status = 0;
         State = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SELFTEST_INFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out State);
         byte length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      public bool SelfTestRunResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SELFTEST_RUN_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status, then State from ESelfTestStateState. NOT_RUN is 0, which is also the failure
      /// default.
      /// </summary>
      public bool SelfTestStateResp(out byte Status, out byte State)
      {
         Status = 0;
         State = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SELFTEST_STATE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out State);

         return true;
      }

      /// <summary>
      /// Status, then Reason behind a UInt32 length, unlike the one-byte prefix on the name in
      /// SelfTestInfoResp.
      /// </summary>
      public bool SelfTestResultResp(out byte Status, out byte[] Reason)
      {
         Status = 0;
         Reason = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_SELFTEST_RESULT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         UInt32 length;
         s.Get(out length);
         s.Get(out Reason, (int)length);

         return true;
      }

      /// <summary>
      /// Status, then Value as a UInt16. The Ichg, Iin and Vin replies use the same
      /// status-plus-UInt16 layout.
      /// </summary>
      public bool PmuBattery_levelResp(out byte Status, out UInt16 Value)
      {
         Status = 0;
         Value = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PMU_BATTERY_LEVEL_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Value);

         return true;
      }

      /// <summary>
      /// Value is a single unsigned byte here, so it spans 0 to 255, unlike the UInt16 values of
      /// the other PMU replies.
      /// </summary>
      public bool PmuTemperatureResp(out byte Status, out byte Value)
      {
         Status = 0;
         Value = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PMU_TEMPERATURE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Value);

         return true;
      }

      public bool PmuIchgResp(out byte Status, out UInt16 Value)
      {
         Status = 0;
         Value = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PMU_ICHG_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Value);

         return true;
      }

      public bool PmuIinResp(out byte Status, out UInt16 Value)
      {
         Status = 0;
         Value = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PMU_IIN_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Value);

         return true;
      }

      public bool PmuVinResp(out byte Status, out UInt16 Value)
      {
         Status = 0;
         Value = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PMU_VIN_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Value);

         return true;
      }

      /// <summary>
      /// Status, then a float Value for the sensor chosen by the Id in PmuAnalogSensorReq.
      /// </summary>
      public bool PmuAnalogSensorResp(out byte Status, out float Value)
      {
         Status = 0;
         Value = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PMU_ANALOGSENSOR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Value);

         return true;
      }

      /// <summary>
      /// Status is the only field in the disable-charging reply.
      /// </summary>
      public bool PmuDisable_chargingResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_PMU_DISABLE_CHARGING_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Reads Major, Minor and Build as UInt16 values and ProtocolVersion as a byte, before the
      /// three fixed-width text fields.
      /// </summary>
      public bool FwuInfoResp(out UInt16 Major, out UInt16 Minor, out UInt16 Build, out byte ProtocolVersion, out byte[] Date, out byte[] Time, out byte[] Board)
      {
         Major = 0;
         Minor = 0;
         Build = 0;
         ProtocolVersion = 0;
         Date = null;
         Time = null;
         Board = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_INFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Major);
         s.Get(out Minor);
         s.Get(out Build);
         s.Get(out ProtocolVersion);
         // Date is a fixed 12 bytes and Time
         // is a fixed 9 bytes. Board follows as 32 bytes. All three are fixed-width, so their
         // order and sizes define where each one starts.
         s.Get(out Date, 12);
         s.Get(out Time, 9);
         s.Get(out Board, 32);

         return true;
      }

      /// <summary>
      /// State (EFwuStatusState), then a Percentage byte.
      /// </summary>
      public bool FwuStatusResp(out byte State, out byte Percentage)
      {
         State = 0;
         Percentage = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_STATUS_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out State);
         s.Get(out Percentage);

         return true;
      }

      /// <summary>
      /// FlashSize and SectorSize are UInt32 values, while PageSize is a UInt16 here but a UInt32
      /// in FlashInfoResp.
      /// </summary>
      public bool FwuFlashInfoResp(out UInt32 FlashSize, out UInt32 SectorSize, out UInt16 PageSize)
      {
         FlashSize = 0;
         SectorSize = 0;
         PageSize = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_FLASHINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out FlashSize);
         s.Get(out SectorSize);
         s.Get(out PageSize);

         return true;
      }

      /// <summary>
      /// State (EFwuSectorInfoState) and SectorCrc come first. Unlike most replies here, the Status
      /// byte comes last.
      /// </summary>
      public bool FwuSectorInfoResp(out byte State, out UInt32 SectorCrc, out byte[] SectorHash, out byte Status)
      {
         State = 0;
         SectorCrc = 0;
         SectorHash = null;
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_SECTORINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out State);
         s.Get(out SectorCrc);
         // The sector hash is a fixed 32 bytes.
         // Status comes after it, so the width must match the device exactly or Status is read
         // from the wrong byte.
         s.Get(out SectorHash, 32);
         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status is the only field, an EFwuEraseSectorStatus code. The write-page and upgrade
      /// replies below read one status byte the same way.
      /// </summary>
      public bool FwuEraseSectorResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_ERASESECTOR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool FwuWritePageResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_WRITEPAGE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool FwuUpgradeResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_UPGRADE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status, then Reason. Both default to 0, which casts to DEVICE_READY_FOR_UPGRADE and
      /// NO_REASON, so a false return has to be checked before these are used.
      /// </summary>
      public bool FwuUpgradeReadyStatusResp(out byte Status, out byte Reason)
      {
         Status = 0;
         Reason = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_UPGRADEREADYSTATUS_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Reason);

         return true;
      }

      public bool FwuCancelResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_CANCEL_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Type is an EFwuSigningType code. Only this byte is read.
      /// </summary>
      public bool FwuSigningResp(out byte Type)
      {
         Type = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_SIGNING_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Type);

         return true;
      }

      /// <summary>
      /// Status, then the blob behind a UInt32 length, in whatever layout the request's HashCount
      /// and SectorsInHash produced.
      /// </summary>
      public bool FwuSectorInfoDataResp(out byte Status, out byte[] CrcHashBlob)
      {
         Status = 0;
         CrcHashBlob = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_FWU_SECTORINFODATA_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         UInt32 length;
         s.Get(out length);
         s.Get(out CrcHashBlob, (int)length);

         return true;
      }

      /// <summary>
      /// Reads a State byte, three UInt32 values (Capacity, Free, RecordingTime), then RecordCount
      /// and Progress as bytes.
      /// </summary>
      public bool RecordInfoResp(out byte State, out UInt32 Capacity, out UInt32 Free, out UInt32 RecordingTime, out byte RecordCount, out byte Progress)
      {
         State = 0;
         Capacity = 0;
         Free = 0;
         RecordingTime = 0;
         RecordCount = 0;
         Progress = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RECORD_INFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out State);
         s.Get(out Capacity);
         s.Get(out Free);
         s.Get(out RecordingTime);
         s.Get(out RecordCount);
         s.Get(out Progress);

         return true;
      }

      /// <summary>
      /// Status follows ERecordStartStatus, where 2 and 3 flag the Time and Source arguments.
      /// </summary>
      public bool RecordStartResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RECORD_START_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool RecordStopResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RECORD_STOP_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool RecordEraseResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RECORD_ERASE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Status, then Sector, Page and Size as UInt32 values, then Name and then Data behind a
      /// UInt32 length.
      /// </summary>
      public bool RecordHeaderResp(out byte Status, out UInt32 Sector, out UInt32 Page, out UInt32 Size, out byte[] Name, out byte[] Data)
      {
         Status = 0;
         Sector = 0;
         Page = 0;
         Size = 0;
         Name = null;
         Data = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RECORD_HEADER_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out Sector);
         s.Get(out Page);
         s.Get(out Size);
         // Name is a fixed 128 bytes with no prefix. The Data length is read from the bytes right
         // after it, so this width must match the device exactly.
         s.Get(out Name, 128);

         UInt32 length;
         s.Get(out length);
         s.Get(out Data, (int)length);

         return true;
      }

      /// <summary>
      /// Three UInt32 counts in the order patterns, indicators, effects.
      /// </summary>
      public bool IndicatorCountResp(out UInt32 PatternCount, out UInt32 IndicatorCount, out UInt32 EffectCount)
      {
         PatternCount = 0;
         IndicatorCount = 0;
         EffectCount = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_COUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out PatternCount);
         s.Get(out IndicatorCount);
         s.Get(out EffectCount);

         return true;
      }

      /// <summary>
      /// Status, then Name behind a UInt32 length. The indicator and effect info replies below have
      /// the same layout.
      /// </summary>
      public bool IndicatorInfoPatternResp(out byte Status, out byte[] Name)
      {
         Status = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_INFOPATTERN_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         UInt32 length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      public bool IndicatorInfoIndicatorResp(out byte Status, out byte[] Name)
      {
         Status = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_INFOINDICATOR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         UInt32 length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      public bool IndicatorInfoEffectResp(out byte Status, out byte[] Name)
      {
         Status = 0;
         Name = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_INFOEFFECT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         UInt32 length;
         s.Get(out length);
         s.Get(out Name, (int)length);

         return true;
      }

      /// <summary>
      /// The eight test start and stop replies from here on read no fields; each returns true once
      /// its response ID arrives.
      /// </summary>
      public bool IndicatorTestStartResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_TESTSTART_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool IndicatorOverlayTestStartResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_OVERLAYTESTSTART_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool IndicatorEffectTestStartResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_EFFECTTESTSTART_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool IndicatorEffectOverlayTestStartResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_EFFECTOVERLAYTESTSTART_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool IndicatorTestStopResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_TESTSTOP_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool IndicatorOverlayTestStopResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_OVERLAYTESTSTOP_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool IndicatorEffectTestStopResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_EFFECTTESTSTOP_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      public bool IndicatorEffectOverlayTestStopResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_INDICATOR_EFFECTOVERLAYTESTSTOP_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Status is an EHaConnectStatus code, 0 to 3.
      /// </summary>
      public bool HaConnectResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_CONNECT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool HaDisconnectResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_DISCONNECT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool HaControlResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_CONTROL_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Four fixed-length arrays with no prefixes: two bytes each for ConnectionStatus and
      /// ProtocolVersion, then two UInt32 values each for Features and AudioCapability.
      /// </summary>
      public bool HaConnectionStatusResp(out byte[] ConnectionStatus, out byte[] ProtocolVersion, out UInt32[] Features, out UInt32[] AudioCapability)
      {
         ConnectionStatus = null;
         ProtocolVersion = null;
         Features = null;
         AudioCapability = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_CONNECTIONSTATUS_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out ConnectionStatus, 2);
         s.Get(out ProtocolVersion, 2);
         s.Get(out Features, 2);
         s.Get(out AudioCapability, 2);

         return true;
      }

      /// <summary>
      /// Status is the only field. The disconnect, control, stop-stream and volume replies read one
      /// status byte the same way.
      /// </summary>
      public bool HaStartStreamResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_STARTSTREAM_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool HaStopStreamResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_STOPSTREAM_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool HaVolumeResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_VOLUME_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Reads eleven fields in order. Build is the only UInt16 and Identifier the only array;
      /// Volume and VolumeMax close the reply in the order HaVolumeReq sends them.
      /// </summary>
      public bool HaReceiverInfoResp(out byte ConnectionStatus, out byte Major, out byte Minor, out UInt16 Build, out byte HardwareRevision, out byte[] Identifier, out byte SynchronizationSource, out byte Mute, out byte StreamingStatus, out byte Volume, out byte VolumeMax)
      {
         ConnectionStatus = 0;
         Major = 0;
         Minor = 0;
         Build = 0;
         HardwareRevision = 0;
         Identifier = null;
         SynchronizationSource = 0;
         Mute = 0;
         StreamingStatus = 0;
         Volume = 0;
         VolumeMax = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_RECEIVERINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out ConnectionStatus);
         s.Get(out Major);
         s.Get(out Minor);
         s.Get(out Build);
         s.Get(out HardwareRevision);
         // Identifier is a fixed 15 bytes with no prefix. The five single-byte fields after it are
         // located only by this width.
         s.Get(out Identifier, 15);
         s.Get(out SynchronizationSource);
         s.Get(out Mute);
         s.Get(out StreamingStatus);
         s.Get(out Volume);
         s.Get(out VolumeMax);

         return true;
      }

      public bool HaSetAudioContentResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_SETAUDIOCONTENT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool HaMoveConnectionResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_HA_MOVECONNECTION_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Count is a byte, the width of the Channel byte in ComlogChannelInfoReq.
      /// </summary>
      public bool ComlogChannelCountResp(out byte Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_COMLOG_CHANNELCOUNT_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// Type (EComlogChannelInfoType) is read first, ahead of the fixed-width name.
      /// </summary>
      public bool ComlogChannelInfoResp(out byte Type, out byte[] Name, out byte[] Protocol)
      {
         Type = 0;
         Name = null;
         Protocol = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_COMLOG_CHANNELINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Type);
         // The name is a fixed 32 bytes. Only the
         // protocol string that follows carries its own length, and that length is a single byte.
         s.Get(out Name, 32);

         byte length;
         s.Get(out length);
         s.Get(out Protocol, (int)length);

         return true;
      }

      /// <summary>
      /// RemainingSize is read before the data even though Data is the first parameter. The data
      /// follows behind a UInt32 length.
      /// </summary>
      public bool ComlogReadResp(out byte[] Data, out UInt32 RemainingSize)
      {
         Data = null;
         RemainingSize = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_COMLOG_READ_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out RemainingSize);

         UInt32 length;
         s.Get(out length);
         s.Get(out Data, (int)length);

         return true;
      }

      /// <summary>
      /// Status is a byte here, followed by three UInt16 values: BlockCountEstimate, MaxIdBuffer
      /// and MaxRecipeBuffer.
      /// </summary>
      public bool RsyncStartResp(out byte Status, out UInt16 BlockCountEstimate, out UInt16 MaxIdBuffer, out UInt16 MaxRecipeBuffer)
      {
         Status = 0;
         BlockCountEstimate = 0;
         MaxIdBuffer = 0;
         MaxRecipeBuffer = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RSYNC_START_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out BlockCountEstimate);
         s.Get(out MaxIdBuffer);
         s.Get(out MaxRecipeBuffer);

         return true;
      }

      /// <summary>
      /// Status and FirstId are UInt16 values, then Hash with a UInt16 count of UInt32 elements. A
      /// count of 4 reads four UInt32 hashes.
      /// </summary>
      public bool RsyncReadWeakHashResp(out UInt16 Status, out UInt16 FirstId, out UInt32[] Hash)
      {
         Status = 0;
         FirstId = 0;
         Hash = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RSYNC_READWEAKHASH_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);
         s.Get(out FirstId);

         UInt16 length;
         s.Get(out length);
         s.Get(out Hash, (int)length);

         return true;
      }

      /// <summary>
      /// Progress as a UInt32, two UInt16 idle-buffer counts, then HashPairs as bytes behind a
      /// UInt16 length, so at most 65535 bytes. The recipe-data and recipe-blocks replies share
      /// this exact layout.
      /// </summary>
      public bool RsyncComputeStrongHashResp(out UInt32 Progress, out UInt16 IdleIdBuffers, out UInt16 IdleRecipeBuffers, out byte[] HashPairs)
      {
         Progress = 0;
         IdleIdBuffers = 0;
         IdleRecipeBuffers = 0;
         HashPairs = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RSYNC_COMPUTESTRONGHASH_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Progress);
         s.Get(out IdleIdBuffers);
         s.Get(out IdleRecipeBuffers);

         UInt16 length;
         s.Get(out length);
         s.Get(out HashPairs, (int)length);

         return true;
      }

      public bool RsyncRecipeStartResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RSYNC_RECIPESTART_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Same four fields and types as RsyncComputeStrongHashResp, under the recipe-data ID.
      /// </summary>
      public bool RsyncRecipeDataResp(out UInt32 Progress, out UInt16 IdleIdBuffers, out UInt16 IdleRecipeBuffers, out byte[] HashPairs)
      {
         Progress = 0;
         IdleIdBuffers = 0;
         IdleRecipeBuffers = 0;
         HashPairs = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEDATA_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Progress);
         s.Get(out IdleIdBuffers);
         s.Get(out IdleRecipeBuffers);

         UInt16 length;
         s.Get(out length);
         s.Get(out HashPairs, (int)length);

         return true;
      }

      /// <summary>
      /// Same layout again, under the recipe-blocks ID.
      /// </summary>
      public bool RsyncRecipeBlocksResp(out UInt32 Progress, out UInt16 IdleIdBuffers, out UInt16 IdleRecipeBuffers, out byte[] HashPairs)
      {
         Progress = 0;
         IdleIdBuffers = 0;
         IdleRecipeBuffers = 0;
         HashPairs = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Progress);
         s.Get(out IdleIdBuffers);
         s.Get(out IdleRecipeBuffers);

         UInt16 length;
         s.Get(out length);
         s.Get(out HashPairs, (int)length);

         return true;
      }

      /// <summary>
      /// Progress comes first and Status second, as a UInt16 holding an ERsyncRecipeEndStatus code.
      /// </summary>
      public bool RsyncRecipeEndResp(out UInt32 Progress, out UInt16 Status)
      {
         Progress = 0;
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEEND_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Progress);
         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Two byte counts, GroupCount then DescriptorCount.
      /// </summary>
      public bool MonitorInfoResp(out byte GroupCount, out byte DescriptorCount)
      {
         GroupCount = 0;
         DescriptorCount = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_MONITOR_INFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out GroupCount);
         s.Get(out DescriptorCount);

         return true;
      }

      /// <summary>
      /// The wire order is Descriptor, Code, then GroupName behind a UInt32 length, which differs
      /// from the parameter order where GroupName is first.
      /// </summary>
      public bool MonitorGroupInfoResp(out byte[] GroupName, out byte Descriptor, out byte Code)
      {
         GroupName = null;
         Descriptor = 0;
         Code = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_MONITOR_GROUPINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Descriptor);
         s.Get(out Code);

         UInt32 length;
         s.Get(out length);
         s.Get(out GroupName, (int)length);

         return true;
      }

      /// <summary>
      /// Count is the only field, a byte.
      /// </summary>
      public bool MonitorDescriptorInfoResp(out byte Count)
      {
         Count = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_MONITOR_DESCRIPTORINFO_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         return true;
      }

      /// <summary>
      /// The reply to MonitorDescriptorReq, read from four fixed blocks, a count and a name list.
      /// </summary>
      public bool MonitorDescriptorResp(out byte[] Unit, out byte[] Type, out byte[] Interval, out byte[] Code, out byte Count, out byte[] Names)
      {
         Unit = null;
         Type = null;
         Interval = null;
         Code = null;
         Count = 0;
         Names = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_MONITOR_DESCRIPTOR_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         // Unit, Type, Interval and Code are each a fixed 16-byte block. Count and the
         // length-prefixed names follow, starting 64 bytes in.
         s.Get(out Unit, 16);
         s.Get(out Type, 16);
         s.Get(out Interval, 16);
         s.Get(out Code, 16);
         s.Get(out Count);

         UInt32 length;
         s.Get(out length);
         s.Get(out Names, (int)length);

         return true;
      }

      /// <summary>
      /// Values is a UInt32-prefixed byte array, read as raw bytes regardless of the type codes
      /// given in the descriptors.
      /// </summary>
      public bool MonitorReadResp(out byte[] Values)
      {
         Values = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_MONITOR_READ_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         UInt32 length;
         s.Get(out length);
         s.Get(out Values, (int)length);

         return true;
      }

      /// <summary>
      /// Status is an EMockSetStatus code. The unset reply below reads one byte the same way.
      /// </summary>
      public bool MockSetResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_MOCK_SET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      public bool MockUnsetResp(out byte Status)
      {
         Status = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_MOCK_UNSET_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Status);

         return true;
      }

      /// <summary>
      /// Count as a byte, then NameList behind a UInt32 length. Count and the list's byte length
      /// are separate fields.
      /// </summary>
      public bool LocalizationListResp(out byte Count, out byte[] NameList)
      {
         Count = 0;
         NameList = null;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOCALIZATION_LIST_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Count);

         UInt32 length;
         s.Get(out length);
         s.Get(out NameList, (int)length);

         return true;
      }

      public bool LocalizationSetLanguageResp()
      {
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOCALIZATION_SETLANGUAGE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         return true;
      }

      /// <summary>
      /// Language is a byte, the same width that LocalizationSetLanguageReq sends.
      /// </summary>
      public bool LocalizationGetLanguageResp(out byte Language)
      {
         Language = 0;
         byte[] data = null;

         if (!ReadResponse(PROTOCOL_SYS_LOCALIZATION_GETLANGUAGE_RESP, out data))
         {
            return false;
         }

         var s = new Typestream(data);

         s.Get(out Language);

         return true;
      }
   }
}
