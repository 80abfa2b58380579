/*
 * Builds and parses the SYS command messages for an audio dongle on top of ProtocolBase's
 * SendRequest and ReadResponse. Each command has a request code, a response code one higher, a Req
 * method and a Resp method. The Req method packs its arguments into a Typestream and sends the
 * bytes under the request code. The Resp method asks ReadResponse for a reply under the response
 * code and unpacks the fields, in a fixed order, into out parameters. Callers send with a Req
 * method and then read with the matching Resp method. This class has no fields, so nothing here
 * links a reply to its request, and both methods report only whether the transfer worked, not
 * whether the device accepted the command.
 */
using System;


namespace Quabetix.Dex.AudiodongleProtocol
{
    /// <summary>
    /// The regions group commands by the high byte of their codes: 0x00 generic, 0x01 system, 0x06
    /// settings, 0x05 LED, 0x09 log, 0x12 firmware updater, 0x04 test tone, 0x0A radio test and
    /// 0x14 button. The low byte steps through a group in multiples of four. No method in the class
    /// takes or returns any of the nested enums. Every mode, type and status crosses the API as a
    /// raw byte, so callers cast an enum to byte before sending and cast the returned byte back to
    /// compare it.
    /// </summary>
    public abstract class ProtocolSysDef : ProtocolBase
    {
        /// <summary>
        /// Audio dongle firmware command set
        /// Audio dongle firmware have following structure.
        /// bootloader | application | settings
        /// Each section is flashed with their own routine. The protocol has two command sets corresponding to each firmware section. they are defined as
        /// SYS and BOOT. This file describes the SYS command set.
        /// </summary>

        #region Firmware with generic commands

        /// <summary>
        /// Get version request must be used to get the versions of the currently loaded boot and app. It also returns the protocol revision and what mode is currently running.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_VERSION_REQ = 0x0000;
        /// <summary>
        /// In every pair here the response code is the request code plus one, so 0x0000 is answered
        /// under 0x0001. GenericVersionResp passes this response constant, not the request
        /// constant, to ReadResponse. Renumbering one constant of a pair without the other would
        /// make the Resp method wait on a code that never arrives.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_VERSION_RESP = 0x0001;
        /// <summary>
        /// Byte values a caller can compare with the Mode byte that GenericVersionResp returns:
        /// 0x00 bootloader and 0x01 application.
        /// </summary>
        public enum EGenericVersionMode
        {
            BOOTLOADER = 0x00,
            APPLICATION = 0x01,
        }

        /// <summary>
        /// No fields are added, so the payload is whatever an empty Typestream produces and the
        /// command is carried by its code alone. The method returns SendRequest's result as is.
        /// Call GenericVersionResp afterwards to get the answer.
        /// </summary>
        public bool GenericVersionReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_VERSION_REQ);
        }

        /// <summary>
        /// Each out parameter gets its default first because C# requires every out parameter to be
        /// assigned before any return, including the early false return. After a false result
        /// Bootloader and Application are null, so callers should check the result before indexing
        /// them. On success the payload is read as one UInt16 protocol value, three UInt16 for the
        /// bootloader, three UInt16 for the application and one mode byte.
        /// </summary>
        public bool GenericVersionResp(out UInt16 Protocol, out UInt16[] Bootloader, out UInt16[] Application, out byte Mode)
        {
            Protocol = default(UInt16);
            Bootloader = null;
            Application = null;
            Mode = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_VERSION_RESP, out bResponse))
            {
                return false;
            }
            // The Get calls must stay in this order and use these widths. Each Get continues where
            // the previous one stopped, so reading Mode before Application, or asking for 2
            // instead of 3 elements, would shift every later field.
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Protocol);
            rspTs.Get(out Bootloader, 3);
            rspTs.Get(out Application, 3);
            rspTs.Get(out Mode);
            return true;
        }

        /// <summary>
        /// Get hardware request must be used to get the hardware information of the board when in service mode.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_HARDWARE_REQ = 0x0004;
        public const int PROTOCOL_SYS_GENERIC_HARDWARE_RESP = 0x0005;

        /// <summary>
        /// The request has an empty body, like GenericVersionReq. Only the code differs, which is
        /// 0x0004 here.
        /// </summary>
        public bool GenericHardwareReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_HARDWARE_REQ);
        }

        /// <summary>
        /// Board is filled with a fixed block of 32 bytes, whatever text or padding the device puts
        /// in it. Only the return value tells whether Board holds data or is still null.
        /// </summary>
        public bool GenericHardwareResp(out byte[] Board)
        {
            Board = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_HARDWARE_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Board, 32);
            return true;
        }

        /// <summary>
        /// Get mode request must be used to get the current mode of the dongle. When in bootloader mode only the bootloader parts of the protocol are available. Likewise when running
        /// the application only application parts of the protocol are available. To enter service mode the reset request must be used to trigger creating of the relevant service bootloader.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_MODE_REQ = 0x0008;
        public const int PROTOCOL_SYS_GENERIC_MODE_RESP = 0x0009;
        /// <summary>
        /// The byte values match EGenericVersionMode, so a caller can compare the byte from
        /// GenericModeResp with either enum.
        /// </summary>
        public enum EGenericModeMode
        {
            BOOTLOADER = 0x00,
            APPLICATION = 0x01,
        }

        /// <summary>
        /// The request has an empty body. Read the answer with GenericModeResp.
        /// </summary>
        public bool GenericModeReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_MODE_REQ);
        }

        /// <summary>
        /// The response payload is a single byte. On success Mode holds the device's value, which
        /// the caller may cast to EGenericModeMode, and on failure it stays 0. A failed read
        /// therefore looks like BOOTLOADER unless the return value is checked.
        /// </summary>
        public bool GenericModeResp(out byte Mode)
        {
            Mode = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_MODE_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Mode);
            return true;
        }

        /// <summary>
        /// Get unique chip ID request must be used to get the unique chip ID for the microcontroller.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_UNIQUECHIPID_REQ = 0x000C;
        public const int PROTOCOL_SYS_GENERIC_UNIQUECHIPID_RESP = 0x000D;

        /// <summary>
        /// The request has an empty body and its code is 0x000C.
        /// </summary>
        public bool GenericUniqueChipIdReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_UNIQUECHIPID_REQ);
        }

        /// <summary>
        /// ChipId is read as exactly 16 bytes. On a failed read it stays null rather than being an
        /// empty array.
        /// </summary>
        public bool GenericUniqueChipIdResp(out byte[] ChipId)
        {
            ChipId = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_UNIQUECHIPID_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out ChipId, 16);
            return true;
        }

        /// <summary>
        /// Echo request must be used to echo data on the host interface. The request body contains a response count that defines the number of Echo resonse for this request.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_ECHO_REQ = 0x0010;
        public const int PROTOCOL_SYS_GENERIC_ECHO_RESP = 0x0011;

        /// <summary>
        /// The request layout is ResponseCount as a UInt32, then the length of SendData as a
        /// UInt32, then the bytes of SendData. SendData must not be null, because reading .Length
        /// on a null array throws before anything is sent. An empty array sends a length of 0 and
        /// no data bytes.
        /// </summary>
        public bool GenericEchoReq(UInt32 ResponseCount, byte[] SendData)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(ResponseCount);
            // The explicit length prefix tells the receiver how many data bytes follow. A 5-byte
            // SendData gives a prefix of 5.
            rqTs.Add((UInt32) SendData.Length);
            rqTs.Add(SendData);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_ECHO_REQ);
        }

        /// <summary>
        /// Each call reads one response under the echo response code. Per the existing summary, one
        /// request may produce several echo responses, so a caller expecting several replies calls
        /// this method once per reply.
        /// </summary>
        public bool GenericEchoResp(out byte[] ResponseData)
        {
            ResponseData = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_ECHO_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            UInt32 ResponseCount;

            // The first UInt32 of the response is used as the byte count for ResponseData, so a
            // leading value of 4 makes the next Get read 4 bytes. The cast to int is unchecked by
            // default, so a count above Int32.MaxValue, such as 0x80000000, becomes negative
            // before it reaches Get.
            rspTs.Get(out ResponseCount);
            rspTs.Get(out ResponseData, (int)(ResponseCount));
            return true;
        }

        /// <summary>
        /// Get protocol revision request must be used to get the revision of the protocol. This may be usefull when multiple revisions of the firmware and/or hardware is in the field with different written or planned configurations.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_PROTOCOL_REQ = 0x0014;
        public const int PROTOCOL_SYS_GENERIC_PROTOCOL_RESP = 0x0015;

        /// <summary>
        /// The request has an empty body and its code is 0x0014.
        /// </summary>
        public bool GenericProtocolReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_PROTOCOL_REQ);
        }

        /// <summary>
        /// Revision is one UInt16. The same kind of value also arrives as the Protocol field of
        /// GenericVersionResp, so either call can supply it.
        /// </summary>
        public bool GenericProtocolResp(out UInt16 Revision)
        {
            Revision = default(UInt16);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_PROTOCOL_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Revision);
            return true;
        }

        /// <summary>
        /// Execute mode request must be used to execute a mode. This is the primary request for applications to do anything with the system.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_EXECUTEMODE_REQ = 0x0018;
        public const int PROTOCOL_SYS_GENERIC_EXECUTEMODE_RESP = 0x0019;
        /// <summary>
        /// The byte values match the other mode enums: 0x00 bootloader and 0x01 application. Pass
        /// one of them cast to byte as the Mode argument of GenericExecuteModeReq.
        /// </summary>
        public enum EGenericExecuteModeMode
        {
            BOOTLOADER = 0x00,
            APPLICATION = 0x01,
        }
        /// <summary>
        /// Compare the Status byte from GenericExecuteModeResp with these values. Only 0x00 means
        /// OK.
        /// </summary>
        public enum EGenericExecuteModeStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request layout is one Mode byte, one length byte, then the bytes of Args. Args must
        /// not be null, and it must hold at most 255 bytes for the length byte to match. An empty
        /// array sends a length of 0 and no argument bytes.
        /// </summary>
        public bool GenericExecuteModeReq(byte Mode, byte[] Args)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Mode);
            // The length field here is a single byte, unlike the UInt32 prefixes used elsewhere.
            // The cast keeps only the low eight bits, so 300 argument bytes would be announced as
            // 44.
            rqTs.Add((byte) Args.Length);
            rqTs.Add(Args);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_EXECUTEMODE_REQ);
        }

        /// <summary>
        /// A true result means only that a response arrived. Whether the device ran the mode is in
        /// Status, which the caller compares with EGenericExecuteModeStatus.
        /// </summary>
        public bool GenericExecuteModeResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_EXECUTEMODE_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Get bootloader version request can be used to get the bootloader version when in application mode. When requesting this when in bootloader mode the
        /// returned version is equal to the protocol version.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_REQ = 0x001C;
        public const int PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_RESP = 0x001D;

        /// <summary>
        /// The request has an empty body. Read the answer with GenericBootloaderVersionResp.
        /// </summary>
        public bool GenericBootloaderVersionReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_REQ);
        }

        /// <summary>
        /// Version is read as three UInt16 values, the same shape as the Bootloader array in
        /// GenericVersionResp. It stays null if no response was read.
        /// </summary>
        public bool GenericBootloaderVersionResp(out UInt16[] Version)
        {
            Version = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Version, 3);
            return true;
        }

        /// <summary>
        /// Reset request should always be used to reset the system. The reset can be used to change between the bootloader and application mode.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_RESET_REQ = 0x0020;
        // no response if reset request is successful
        public const int PROTOCOL_SYS_GENERIC_RESET_RESP = 0x0021;
        /// <summary>
        /// SERVICEMODE appears only in this enum. The mode summary above says service mode is
        /// reached through reset, so this is the value that requests it.
        /// </summary>
        public enum EGenericResetBootMode
        {
            BOOTLOADER = 0x00,
            APPLICATION = 0x01,
            SERVICEMODE = 0x02,
        }

        /// <summary>
        /// The payload is a single BootMode byte, normally one of the EGenericResetBootMode values
        /// cast to byte. No range check is made here, so any byte value is sent.
        /// </summary>
        public bool GenericResetReq(byte BootMode)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(BootMode);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_RESET_REQ);
        }

        /// <summary>
        /// No payload field is parsed. The return value says only whether ReadResponse produced a
        /// reply under 0x0021. Given the note on the response constant, a caller waiting on a
        /// successful reset should expect this call to return false.
        /// </summary>
        public bool GenericResetResp()
        {
            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_RESET_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            return true;
        }

        /// <summary>
        /// Get verification information request can be used to get the verification awareness of the application executing.
        /// Dev. mode is considered higher rank than release mode.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_VERIFICATION_REQ = 0x0024;
        public const int PROTOCOL_SYS_GENERIC_VERIFICATION_RESP = 0x0025;
        /// <summary>
        /// The values rank from 0x00 none to 0x02 developer. The summary above treats developer as
        /// the higher rank, so a numeric comparison of the returned byte follows that order.
        /// </summary>
        public enum EGenericVerificationSigning
        {
            NONE = 0x00,
            RELEASE = 0x01,
            DEVELOPER = 0x02,
        }

        /// <summary>
        /// The request has an empty body and its code is 0x0024.
        /// </summary>
        public bool GenericVerificationReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_GENERIC_VERIFICATION_REQ);
        }

        /// <summary>
        /// Signing is one byte that can be compared with EGenericVerificationSigning. On a failed
        /// read it stays 0, which equals NONE, so the return value has to be checked to tell the
        /// two cases apart.
        /// </summary>
        public bool GenericVerificationResp(out byte Signing)
        {
            Signing = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_VERIFICATION_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Signing);
            return true;
        }

        #endregion Firmware with generic commands

        /// <summary>
        /// Audio dongle firmware Application command set
        /// This command set belongs in the application section of the firmware.
        /// </summary>

        #region System commands

        /// <summary>
        /// System lock SWD request must be used to lock the SWD interface. It can can not be unlocked without a firmware flash. Only availible in application mode of the audio dongle.
        /// </summary>
        public const int PROTOCOL_SYS_SYSTEM_LOCKSWD_REQ = 0x0100;
        public const int PROTOCOL_SYS_SYSTEM_LOCKSWD_RESP = 0x0101;
        /// <summary>
        /// These are the only two status values for the SWD lock. Anything other than 0x00 should
        /// be treated as not locked.
        /// </summary>
        public enum ESystemLockSwdStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request has an empty body. According to the summary the lock cannot be undone
        /// without a flash, so this request should only be sent on purpose.
        /// </summary>
        public bool SystemLockSwdReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_SYSTEM_LOCKSWD_REQ);
        }

        /// <summary>
        /// A true result means a reply was read. Status carries the device's own answer, and only
        /// 0x00 means the lock was applied.
        /// </summary>
        public bool SystemLockSwdResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_LOCKSWD_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        #endregion System commands

        #region Setting commands

        /// <summary>
        /// Set target setting. Settings can be targeted at either the Dongle or the EU depending on if the target string is "DONGLE" or "EU".
        /// In order to change settings the setting lock must be unlocked first.
        /// </summary>
        public const int PROTOCOL_SYS_SETTING_SET_REQ = 0x0600;
        public const int PROTOCOL_SYS_SETTING_SET_RESP = 0x0601;
        /// <summary>
        /// A single byte codes why a set failed. ERROR_LOCKED, 0x08, is the value that applies when
        /// SettingLockReq has not unlocked settings first, as the summary requires.
        /// </summary>
        public enum ESettingSetStatus
        {
            OK = 0x00,
            ERROR_TARGET = 0x01,
            ERROR_NAME = 0x02,
            ERROR_COUNT = 0x03,
            ERROR_RANGE = 0x04,
            ERROR_TYPE = 0x05,
            ERROR_READONLY = 0x06,
            ERROR_INTERNAL = 0x07 ,
            ERROR_LOCKED = 0x08,
        }
        /// <summary>
        /// These values go into the Type byte of SettingSetReq and describe how the device should
        /// read Value. ESettingGetType and ESettingDescriptorType use the same numbering from 0x00
        /// for UINT8 to 0x07 for FLOAT.
        /// </summary>
        public enum ESettingSetType
        {
            UINT8 = 0x00,
            UINT16 = 0x01,
            UINT32 = 0x02,
            INT8 = 0x03,
            INT16 = 0x04,
            INT32 = 0x05,
            STRING = 0x06,
            FLOAT = 0x07,
        }

        /// <summary>
        /// The request layout is Target and Name as fixed 32-byte fields, then Count as a UInt32,
        /// Type as one byte, the length of Value as a UInt32 and finally the bytes of Value. Value
        /// must not be null. Both Target and Name are given as bytes, so a caller turns a string
        /// like "DONGLE" into bytes before calling.
        /// </summary>
        public bool SettingSetReq(byte[] Target, byte[] Name, UInt32 Count, byte Type, byte[] Value)
        {
            Typestream rqTs = new Typestream();
            // The 32 passed with Target and Name is the field width. The same width is used by
            // SettingGetReq, SettingSettingsinfoReq and SettingDescriptorReq and by the Name read
            // in SettingDescriptorResp, so all of these must change together if the width changes.
            rqTs.Add(Target, 32);
            rqTs.Add(Name, 32);
            rqTs.Add(Count);
            rqTs.Add(Type);
            // The explicit byte length lets Value differ from Count times the element size. A
            // string is an example, since its byte count does not come from Count.
            rqTs.Add((UInt32) Value.Length);
            rqTs.Add(Value);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_SETTING_SET_REQ);
        }

        /// <summary>
        /// The status byte is checked against ESettingSetStatus by the caller. A true return with
        /// ERROR_RANGE, 0x04, for example, means the reply arrived but the setting was not changed.
        /// </summary>
        public bool SettingSetResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_SETTING_SET_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Get target setting.
        /// </summary>
        public const int PROTOCOL_SYS_SETTING_GET_REQ = 0x0604;
        public const int PROTOCOL_SYS_SETTING_GET_RESP = 0x0605;
        /// <summary>
        /// In this enum 0x03 is ERROR_LENGTH, while in ESettingSetStatus 0x03 is ERROR_COUNT. The
        /// two status sets differ, so each byte must be compared with the enum of its own command.
        /// </summary>
        public enum ESettingGetStatus
        {
            OK = 0x00,
            ERROR_TARGET = 0x01,
            ERROR_NAME = 0x02,
            ERROR_LENGTH = 0x03,
            ERROR_INTERNAL = 0x04,
        }
        public enum ESettingGetType
        {
            UINT8 = 0x00,
            UINT16 = 0x01,
            UINT32 = 0x02,
            INT8 = 0x03,
            INT16 = 0x04,
            INT32 = 0x05,
            STRING = 0x06,
            FLOAT = 0x07,
        }

        /// <summary>
        /// The request carries only the two 32-byte fields, Target and Name. The value comes back
        /// through SettingGetResp.
        /// </summary>
        public bool SettingGetReq(byte[] Target, byte[] Name)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Target, 32);
            rqTs.Add(Name, 32);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_SETTING_GET_REQ);
        }

        /// <summary>
        /// The response layout is Status, Count as a UInt32, Type, a UInt32 byte length and then
        /// that many bytes of Value. The fields after Status are read even when Status is not OK,
        /// so a caller should check Status before using Value.
        /// </summary>
        public bool SettingGetResp(out byte Status, out UInt32 Count, out byte Type, out byte[] Value)
        {
            Status = default(byte);
            Count = default(UInt32);
            Type = default(byte);
            Value = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_SETTING_GET_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            rspTs.Get(out Count);
            rspTs.Get(out Type);
            UInt32 ValueLen;
            // The explicit length drives the last Get. A length of 4 for a UINT32 setting reads
            // four bytes into Value, and decoding them according to Type is left to the caller.
            rspTs.Get(out ValueLen);
            rspTs.Get(out Value, (int)(ValueLen));
            return true;
        }

        /// <summary>
        /// Get targets info request.
        /// </summary>
        public const int PROTOCOL_SYS_SETTING_TARGETSINFO_REQ = 0x0608;
        public const int PROTOCOL_SYS_SETTING_TARGETSINFO_RESP = 0x0609;

        /// <summary>
        /// The request has an empty body. The reply lists the targets that the settings commands
        /// can address.
        /// </summary>
        public bool SettingTargetsinfoReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_SETTING_TARGETSINFO_REQ);
        }

        /// <summary>
        /// The reply has two counts. Count is the number of targets and NamelistLen is the number
        /// of bytes in Namelist. How the names are separated inside the byte block is not handled
        /// here, so the caller splits Namelist.
        /// </summary>
        public bool SettingTargetsinfoResp(out UInt32 Count, out byte[] Namelist)
        {
            Count = default(UInt32);
            Namelist = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_SETTING_TARGETSINFO_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Count);
            UInt32 NamelistLen;
            rspTs.Get(out NamelistLen);
            rspTs.Get(out Namelist, (int)(NamelistLen));
            return true;
        }

        /// <summary>
        /// Get settings info request.
        /// </summary>
        public const int PROTOCOL_SYS_SETTING_SETTINGSINFO_REQ = 0x060C;
        public const int PROTOCOL_SYS_SETTING_SETTINGSINFO_RESP = 0x060D;

        /// <summary>
        /// Target is written as a 32-byte field, the same as in the other settings requests.
        /// </summary>
        public bool SettingSettingsinfoReq(byte[] Target)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Target, 32);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_SETTING_SETTINGSINFO_REQ);
        }

        /// <summary>
        /// Only a count is returned. Together with SettingDescriptorReq it lets a caller walk a
        /// target's settings one index at a time.
        /// </summary>
        public bool SettingSettingsinfoResp(out UInt32 Count)
        {
            Count = default(UInt32);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_SETTING_SETTINGSINFO_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Count);
            return true;
        }

        /// <summary>
        /// Get setting describtor request
        /// </summary>
        public const int PROTOCOL_SYS_SETTING_DESCRIPTOR_REQ = 0x0610;
        public const int PROTOCOL_SYS_SETTING_DESCRIPTOR_RESP = 0x0611;
        /// <summary>
        /// The values are specific to descriptor lookups. ERROR_INDEX, 0x02, is what an index
        /// beyond the count from SettingSettingsinfoResp would correspond to.
        /// </summary>
        public enum ESettingDescriptorStatus
        {
            OK = 0x00,
            ERROR_TARGET = 0x01,
            ERROR_INDEX = 0x02,
            ERROR_UNSUPPORTED = 0x03,
        }
        public enum ESettingDescriptorType
        {
            UINT8 = 0x00,
            UINT16 = 0x01,
            UINT32 = 0x02,
            INT8 = 0x03,
            INT16 = 0x04,
            INT32 = 0x05,
            STRING = 0x06,
            FLOAT = 0x07,
        }
        /// <summary>
        /// A READONLY descriptor corresponds to the ERROR_READONLY result that SettingSetReq can
        /// return.
        /// </summary>
        public enum ESettingDescriptorPermission
        {
            READONLY = 0x00,
            READWRITE = 0x01,
        }

        /// <summary>
        /// The request is a 32-byte Target followed by Index as a UInt32.
        /// </summary>
        public bool SettingDescriptorReq(byte[] Target, UInt32 Index)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Target, 32);
            rqTs.Add(Index);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_SETTING_DESCRIPTOR_REQ);
        }

        /// <summary>
        /// The response layout is Status, Type, Count, Min, Max, Permission and a 32-byte Name. Min
        /// is read as a signed Int32 and Max as an unsigned UInt32, so a range of -10 to 10 arrives
        /// as Min -10 and Max 10. The field types here must match the device's layout exactly.
        /// </summary>
        public bool SettingDescriptorResp(out byte Status, out byte Type, out UInt32 Count, out Int32 Min, out UInt32 Max, out byte Permission, out byte[] Name)
        {
            Status = default(byte);
            Type = default(byte);
            Count = default(UInt32);
            Min = default(Int32);
            Max = default(UInt32);
            Permission = default(byte);
            Name = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_SETTING_DESCRIPTOR_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            rspTs.Get(out Type);
            rspTs.Get(out Count);
            // Min is read signed and Max unsigned. Changing either Get overload changes how the
            // next four bytes are interpreted and how many bytes are consumed.
            rspTs.Get(out Min);
            rspTs.Get(out Max);
            rspTs.Get(out Permission);
            rspTs.Get(out Name, 32);
            return true;
        }

        /// <summary>
        /// Lock settings request must be used to lock or unlock the settings. If locked it can not be changed except for the database section which is available via via EU.
        /// </summary>
        public const int PROTOCOL_SYS_SETTING_LOCK_REQ = 0x0614;
        public const int PROTOCOL_SYS_SETTING_LOCK_RESP = 0x0615;
        /// <summary>
        /// Pass one of these values cast to byte as the Mode of SettingLockReq: 0x00 unlock or 0x01
        /// lock.
        /// </summary>
        public enum ESettingLockMode
        {
            UNLOCK = 0x00,
            LOCK = 0x01,
        }
        public enum ESettingLockStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request is one Mode byte followed by Password as a fixed 16-byte field. Password is
        /// passed through as given, and nothing here checks its length or hashes it.
        /// </summary>
        public bool SettingLockReq(byte Mode, byte[] Password)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Mode);
            rqTs.Add(Password, 16);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_SETTING_LOCK_REQ);
        }

        /// <summary>
        /// Only 0x00 from ESettingLockStatus means the lock state changed. A true return with 0x01
        /// means the reply arrived but the device refused.
        /// </summary>
        public bool SettingLockResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_SETTING_LOCK_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Clears all bonds
        /// </summary>
        public const int PROTOCOL_SYS_SETTING_CLEARPAIRING_REQ = 0x0618;
        public const int PROTOCOL_SYS_SETTING_CLEARPAIRING_RESP = 0x0619;
        public enum ESettingClearPairingStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request has an empty body, so nothing selects which bonds are cleared.
        /// </summary>
        public bool SettingClearPairingReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_SETTING_CLEARPAIRING_REQ);
        }

        /// <summary>
        /// A true return means a reply arrived, and the device's result is the Status byte.
        /// </summary>
        public bool SettingClearPairingResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_SETTING_CLEARPAIRING_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        #endregion Setting commands

        #region LED commands

        /// <summary>
        /// Get Led count request.
        /// </summary>
        public const int PROTOCOL_SYS_LED_COUNT_REQ = 0x0500;
        public const int PROTOCOL_SYS_LED_COUNT_RESP = 0x0501;

        /// <summary>
        /// The request has an empty body. The count from LedCountResp is what a caller uses to
        /// choose LED ids.
        /// </summary>
        public bool LedCountReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LED_COUNT_REQ);
        }

        /// <summary>
        /// Count is one UInt32 and stays 0 on failure. Without checking the return value, a failed
        /// read looks like a device with no LEDs.
        /// </summary>
        public bool LedCountResp(out UInt32 Count)
        {
            Count = default(UInt32);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LED_COUNT_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Count);
            return true;
        }

        /// <summary>
        /// Get Led info request.
        /// </summary>
        public const int PROTOCOL_SYS_LED_INFO_REQ = 0x0504;
        public const int PROTOCOL_SYS_LED_INFO_RESP = 0x0505;
        public enum ELedInfoStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }
        public enum ELedInfoMode
        {
            NORMAL = 0x00,
            TEST = 0x01,
        }
        /// <summary>
        /// These are byte values for the Color field of LedInfoResp, from 0x00 red to 0x03 white.
        /// </summary>
        public enum ELedInfoColor
        {
            RED = 0x00,
            GREEN = 0x01,
            BLUE = 0x02,
            WHITE = 0x03,
        }

        /// <summary>
        /// Id is written as a UInt32, the same width as in LedSetReq and LedGetReq.
        /// </summary>
        public bool LedInfoReq(UInt32 Id)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Id);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LED_INFO_REQ);
        }

        /// <summary>
        /// The response layout is Status, Mode and Color as single bytes, then Group, Value, Min
        /// and Max as four UInt32 values, then a UInt32 name length and that many name bytes. All
        /// fields are read even when Status is not OK.
        /// </summary>
        public bool LedInfoResp(out byte Status, out byte Mode, out byte Color, out UInt32 Group, out UInt32 Value, out UInt32 Min, out UInt32 Max, out byte[] Name)
        {
            Status = default(byte);
            Mode = default(byte);
            Color = default(byte);
            Group = default(UInt32);
            Value = default(UInt32);
            Min = default(UInt32);
            Max = default(UInt32);
            Name = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LED_INFO_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            rspTs.Get(out Mode);
            rspTs.Get(out Color);
            rspTs.Get(out Group);
            rspTs.Get(out Value);
            rspTs.Get(out Min);
            rspTs.Get(out Max);
            // Name here is length-prefixed, unlike the fixed 32-byte Name in
            // SettingDescriptorResp, so a new field added before it would have to account for the
            // variable tail.
            UInt32 NameLen;
            rspTs.Get(out NameLen);
            rspTs.Get(out Name, (int)(NameLen));
            return true;
        }

        /// <summary>
        /// Set led request
        /// </summary>
        public const int PROTOCOL_SYS_LED_SET_REQ = 0x0508;
        public const int PROTOCOL_SYS_LED_SET_RESP = 0x0509;
        public enum ELedSetMode
        {
            NORMAL = 0x00,
            TEST = 0x01,
        }

        /// <summary>
        /// The request is Id and Value as UInt32, then one Mode byte that can be compared with
        /// ELedSetMode. Nothing checks Value against the Min and Max reported by LedInfoResp.
        /// </summary>
        public bool LedSetReq(UInt32 Id, UInt32 Value, byte Mode)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Id);
            rqTs.Add(Value);
            rqTs.Add(Mode);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LED_SET_REQ);
        }

        /// <summary>
        /// This response has no fields to parse, so true means only that a reply under 0x0509
        /// arrived.
        /// </summary>
        public bool LedSetResp()
        {
            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LED_SET_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            return true;
        }

        /// <summary>
        /// Get led request
        /// </summary>
        public const int PROTOCOL_SYS_LED_GET_REQ = 0x050C;
        public const int PROTOCOL_SYS_LED_GET_RESP = 0x050D;

        /// <summary>
        /// Id is written as a UInt32. The reply carries only the value.
        /// </summary>
        public bool LedGetReq(UInt32 Id)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Id);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LED_GET_REQ);
        }

        /// <summary>
        /// Value is one UInt32, and on failure it stays 0.
        /// </summary>
        public bool LedGetResp(out UInt32 Value)
        {
            Value = default(UInt32);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LED_GET_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Value);
            return true;
        }

        /// <summary>
        /// Set led intensity request.
        /// </summary>
        public const int PROTOCOL_SYS_LED_SETINTENSITY_REQ = 0x0510;
        public const int PROTOCOL_SYS_LED_SETINTENSITY_RESP = 0x0511;

        /// <summary>
        /// Value is one byte here, so intensities from 0 to 255 can be expressed, unlike the UInt32
        /// Value of LedSetReq.
        /// </summary>
        public bool LedSetIntensityReq(UInt32 Id, byte Value)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Id);
            rqTs.Add(Value);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LED_SETINTENSITY_REQ);
        }

        /// <summary>
        /// As with LedSetResp, no payload is read and the result reflects only the arrival of a
        /// reply.
        /// </summary>
        public bool LedSetIntensityResp()
        {
            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LED_SETINTENSITY_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            return true;
        }

        /// <summary>
        /// Set led pattern request.
        /// </summary>
        public const int PROTOCOL_SYS_LED_PATTERN_REQ = 0x0514;
        public const int PROTOCOL_SYS_LED_PATTERN_RESP = 0x0515;
        public enum ELedPatternStatus
        {
            OK = 0x00,
            NOSUCHPATTERN = 0x01,
        }

        /// <summary>
        /// Id is written as a single byte here, while the other LED requests use a UInt32 Id.
        /// </summary>
        public bool LedPatternReq(byte Id)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Id);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LED_PATTERN_REQ);
        }

        /// <summary>
        /// The response is Status, then a UInt32 length and that many Name bytes. With
        /// NOSUCHPATTERN the name bytes are still read from whatever length the device reports.
        /// </summary>
        public bool LedPatternResp(out byte Status, out byte[] Name)
        {
            Status = default(byte);
            Name = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LED_PATTERN_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            UInt32 NameLen;
            rspTs.Get(out NameLen);
            rspTs.Get(out Name, (int)(NameLen));
            return true;
        }

        #endregion LED commands

        #region Log commands

        /// <summary>
        /// Get log count request
        /// </summary>
        public const int PROTOCOL_SYS_LOG_COUNT_REQ = 0x0900;
        public const int PROTOCOL_SYS_LOG_COUNT_RESP = 0x0901;

        /// <summary>
        /// The request has an empty body. The reply says how many logs exist, for use as the Log
        /// byte of the other log requests.
        /// </summary>
        public bool LogCountReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_COUNT_REQ);
        }

        /// <summary>
        /// Count is one UInt32 and stays 0 on failure.
        /// </summary>
        public bool LogCountResp(out UInt32 Count)
        {
            Count = default(UInt32);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_COUNT_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Count);
            return true;
        }

        /// <summary>
        /// Get log info request
        /// </summary>
        public const int PROTOCOL_SYS_LOG_INFO_REQ = 0x0904;
        public const int PROTOCOL_SYS_LOG_INFO_RESP = 0x0905;

        /// <summary>
        /// Log is sent as one byte, so only logs 0 to 255 can be addressed even though LogCountResp
        /// returns a UInt32 count.
        /// </summary>
        public bool LogInfoReq(byte Log)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Log);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_INFO_REQ);
        }

        /// <summary>
        /// The response layout is IdFirst and IdLast as UInt16 values, then a UInt32 length and
        /// that many name bytes. The two ids give the range a caller can pass to LogIdGetReq.
        /// </summary>
        public bool LogInfoResp(out UInt16 IdFirst, out UInt16 IdLast, out byte[] Name)
        {
            IdFirst = default(UInt16);
            IdLast = default(UInt16);
            Name = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_INFO_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out IdFirst);
            rspTs.Get(out IdLast);
            UInt32 NameLen;
            rspTs.Get(out NameLen);
            rspTs.Get(out Name, (int)(NameLen));
            return true;
        }

        /// <summary>
        /// Log message request
        /// </summary>
        public const int PROTOCOL_SYS_LOG_MESSAGE_REQ = 0x0908;
        public const int PROTOCOL_SYS_LOG_MESSAGE_RESP = 0x0909;
        public enum ELogMessageStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }
        public enum ELogMessageType
        {
            FATAL = 0x00,
            ERROR = 0x01,
            WARNING = 0x02,
            INFO = 0x03,
            BINARY = 0x04,
        }

        /// <summary>
        /// The request layout is Log, then Type, which can be compared with ELogMessageType, then
        /// the message length as a UInt32 and the message bytes. Message must not be null. BINARY,
        /// 0x04, allows non-text bytes, since the length is sent explicitly.
        /// </summary>
        public bool LogMessageReq(byte Log, byte Type, byte[] Message)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Log);
            rqTs.Add(Type);
            rqTs.Add((UInt32) Message.Length);
            rqTs.Add(Message);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_MESSAGE_REQ);
        }

        /// <summary>
        /// The response is Status and then the UInt16 id the device gave the new entry. Id is read
        /// even when Status reports an error.
        /// </summary>
        public bool LogMessageResp(out byte Status, out UInt16 Id)
        {
            Status = default(byte);
            Id = default(UInt16);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_MESSAGE_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            rspTs.Get(out Id);
            return true;
        }

        /// <summary>
        /// Get log id request
        /// </summary>
        public const int PROTOCOL_SYS_LOG_IDGET_REQ = 0x090C;
        public const int PROTOCOL_SYS_LOG_IDGET_RESP = 0x090D;
        public enum ELogIdGetStatus
        {
            OK = 0x00,
            NOTFOUND = 0x01,
        }
        public enum ELogIdGetType
        {
            FATAL = 0x00,
            ERROR = 0x01,
            WARNING = 0x02,
            INFO = 0x03,
            BINARY = 0x04,
        }

        /// <summary>
        /// The request is Log as one byte and Id as a UInt16, matching the width of IdFirst and
        /// IdLast from LogInfoResp.
        /// </summary>
        public bool LogIdGetReq(byte Log, UInt16 Id)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Log);
            rqTs.Add(Id);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_IDGET_REQ);
        }

        /// <summary>
        /// The response layout is Status, Type, a UInt32 length and that many message bytes.
        /// NOTFOUND, 0x01, still passes through this parsing, so Message reflects whatever length
        /// the device reported.
        /// </summary>
        public bool LogIdGetResp(out byte Status, out byte Type, out byte[] Message)
        {
            Status = default(byte);
            Type = default(byte);
            Message = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_IDGET_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            rspTs.Get(out Type);
            UInt32 MessageLen;
            rspTs.Get(out MessageLen);
            rspTs.Get(out Message, (int)(MessageLen));
            return true;
        }

        /// <summary>
        /// Log Copy raw request
        /// </summary>
        public const int PROTOCOL_SYS_LOG_COPYRAW_REQ = 0x0910;
        public const int PROTOCOL_SYS_LOG_COPYRAW_RESP = 0x0911;
        public enum ELogCopyRawStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }
        /// <summary>
        /// BOOTLOG0, 0x00, is the only defined value for the Format byte returned by
        /// LogCopyRawResp.
        /// </summary>
        public enum ELogCopyRawFormat
        {
            BOOTLOG0 = 0x00,
        }

        /// <summary>
        /// The request is one Log byte. The reply says how much raw data then becomes available to
        /// LogReadRawReq.
        /// </summary>
        public bool LogCopyRawReq(byte Log)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Log);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_COPYRAW_REQ);
        }

        /// <summary>
        /// The response is Status, Size as a UInt32 and Format as one byte, read in that order.
        /// Size is the total a caller can page through with LogReadRawReq offsets.
        /// </summary>
        public bool LogCopyRawResp(out byte Status, out UInt32 Size, out byte Format)
        {
            Status = default(byte);
            Size = default(UInt32);
            Format = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_COPYRAW_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            rspTs.Get(out Size);
            rspTs.Get(out Format);
            return true;
        }

        /// <summary>
        /// Read raw data
        /// </summary>
        public const int PROTOCOL_SYS_LOG_READRAW_REQ = 0x0914;
        public const int PROTOCOL_SYS_LOG_READRAW_RESP = 0x0915;

        /// <summary>
        /// Count is written first, then Offset, both as UInt32. Swapping the arguments sends them
        /// in the other order without any error.
        /// </summary>
        public bool LogReadRawReq(UInt32 Count, UInt32 Offset)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Count);
            rqTs.Add(Offset);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_READRAW_REQ);
        }

        /// <summary>
        /// Data is always read as a 512-byte block, whatever Count was requested. A caller reading
        /// the last part of a Size that is not a multiple of 512 trims the block itself. For
        /// example, Size 1000 read at offset 512 leaves 488 useful bytes.
        /// </summary>
        public bool LogReadRawResp(out byte[] Data)
        {
            Data = null;

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_READRAW_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Data, 512);
            return true;
        }

        /// <summary>
        /// Flush logs
        /// </summary>
        public const int PROTOCOL_SYS_LOG_FLUSH_REQ = 0x0918;
        public const int PROTOCOL_SYS_LOG_FLUSH_RESP = 0x0919;
        public enum ELogFlushStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request is Log as one byte and Count as a UInt32, in that order.
        /// </summary>
        public bool LogFlushReq(byte Log, UInt32 Count)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Log);
            rqTs.Add(Count);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_FLUSH_REQ);
        }

        /// <summary>
        /// Only the Status byte comes back, and 0x00 is OK.
        /// </summary>
        public bool LogFlushResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_FLUSH_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Persist logs
        /// </summary>
        public const int PROTOCOL_SYS_LOG_PERSIST_REQ = 0x091C;
        public const int PROTOCOL_SYS_LOG_PERSIST_RESP = 0x091D;
        public enum ELogPersistStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request carries one Log byte.
        /// </summary>
        public bool LogPersistReq(byte Log)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Log);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_PERSIST_REQ);
        }

        /// <summary>
        /// The result is the Status byte, compared with ELogPersistStatus.
        /// </summary>
        public bool LogPersistResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_PERSIST_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Clear logs
        /// </summary>
        public const int PROTOCOL_SYS_LOG_CLEAR_REQ = 0x0920;
        public const int PROTOCOL_SYS_LOG_CLEAR_RESP = 0x0921;
        public enum ELogClearStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request carries one Log byte. The reply gives only a status.
        /// </summary>
        public bool LogClearReq(byte Log)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Log);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_LOG_CLEAR_REQ);
        }

        /// <summary>
        /// Only the Status byte is returned, and 0x00 is OK.
        /// </summary>
        public bool LogClearResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_LOG_CLEAR_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        #endregion Log commands

        #region Firmware updator commands

        /// <summary>
        /// Firmware updator image info request
        /// </summary>
        public const int PROTOCOL_SYS_FWU_IMAGEINFO_REQ = 0x1200;
        public const int PROTOCOL_SYS_FWU_IMAGEINFO_RESP = 0x1201;
        /// <summary>
        /// These are byte values for the State field of FwuImageInfoResp, from 0x00 unknown to 0x05
        /// approved.
        /// </summary>
        public enum EFwuImageInfoState
        {
            UNKNOWN = 0x00,
            VERIFIED = 0x01,
            VERIFICATION_FAILED = 0x02,
            ACTIVATED = 0x03,
            ACTIVATION_FAILED = 0x04,
            APPROVED = 0x05,
        }

        /// <summary>
        /// The request has an empty body. Read the answer with FwuImageInfoResp.
        /// </summary>
        public bool FwuImageInfoReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_FWU_IMAGEINFO_REQ);
        }

        /// <summary>
        /// The response layout is three UInt16 version values, a 12-byte Date, a 9-byte Time, a
        /// 32-byte Board and one State byte. The fixed sizes here fix every later field's position,
        /// so each width must match the device.
        /// </summary>
        public bool FwuImageInfoResp(out UInt16[] Version, out byte[] Date, out byte[] Time, out byte[] Board, out byte State)
        {
            Version = null;
            Date = null;
            Time = null;
            Board = null;
            State = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_FWU_IMAGEINFO_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Version, 3);
            rspTs.Get(out Date, 12);
            rspTs.Get(out Time, 9);
            rspTs.Get(out Board, 32);
            rspTs.Get(out State);
            return true;
        }

        /// <summary>
        /// Firmware updator flash info request
        /// </summary>
        public const int PROTOCOL_SYS_FWU_FLASHINFO_REQ = 0x1208;
        public const int PROTOCOL_SYS_FWU_FLASHINFO_RESP = 0x1209;

        /// <summary>
        /// The request has an empty body. The reply gives the geometry needed by FwuEraseSectorReq
        /// and FwuWritePageReq.
        /// </summary>
        public bool FwuFlashInfoReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_FWU_FLASHINFO_REQ);
        }

        /// <summary>
        /// FlashSize and SectorSize are UInt32 and PageSize is a UInt16, read in that order.
        /// Dividing FlashSize by SectorSize gives the number of sectors, so 262144 bytes with
        /// 4096-byte sectors give 64 sectors.
        /// </summary>
        public bool FwuFlashInfoResp(out UInt32 FlashSize, out UInt32 SectorSize, out UInt16 PageSize)
        {
            FlashSize = default(UInt32);
            SectorSize = default(UInt32);
            PageSize = default(UInt16);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_FWU_FLASHINFO_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out FlashSize);
            rspTs.Get(out SectorSize);
            rspTs.Get(out PageSize);
            return true;
        }

        /// <summary>
        /// Firmware updator erase sector request
        /// </summary>
        public const int PROTOCOL_SYS_FWU_ERASESECTOR_REQ = 0x120C;
        public const int PROTOCOL_SYS_FWU_ERASESECTOR_RESP = 0x120D;
        public enum EFwuEraseSectorStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// Sector is written as a UInt32 sector number, not as a byte address.
        /// </summary>
        public bool FwuEraseSectorReq(UInt32 Sector)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Sector);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_FWU_ERASESECTOR_REQ);
        }

        /// <summary>
        /// Only 0x00 from EFwuEraseSectorStatus means the erase was reported done.
        /// </summary>
        public bool FwuEraseSectorResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_FWU_ERASESECTOR_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Firmware updator flash write page request
        /// </summary>
        public const int PROTOCOL_SYS_FWU_WRITEPAGE_REQ = 0x1210;
        public const int PROTOCOL_SYS_FWU_WRITEPAGE_RESP = 0x1211;
        public enum EFwuWritePageStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request is Sector and Page as UInt32 values, then Data as a fixed 512-byte field.
        /// The 512 here is fixed in the code and does not follow the PageSize that FwuFlashInfoResp
        /// reports.
        /// </summary>
        public bool FwuWritePageReq(UInt32 Sector, UInt32 Page, byte[] Data)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Sector);
            rqTs.Add(Page);
            rqTs.Add(Data, 512);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_FWU_WRITEPAGE_REQ);
        }

        /// <summary>
        /// Status tells whether the device accepted the page. A true return only means a reply was
        /// read.
        /// </summary>
        public bool FwuWritePageResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_FWU_WRITEPAGE_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Firmware updator validate request
        /// </summary>
        public const int PROTOCOL_SYS_FWU_VALIDATE_REQ = 0x1214;
        public const int PROTOCOL_SYS_FWU_VALIDATE_RESP = 0x1215;
        public enum EFwuValidateStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request has an empty body and its code is 0x1214.
        /// </summary>
        public bool FwuValidateReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_FWU_VALIDATE_REQ);
        }

        /// <summary>
        /// The result is the Status byte, 0x00 for OK.
        /// </summary>
        public bool FwuValidateResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_FWU_VALIDATE_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        #endregion Firmware updator commands

        #region Audio test commands

        /// <summary>
        /// Start test tone request - requested value in range 0-32768. The amplitude value will be shifted 1 bit right.
        /// </summary>
        public const int PROTOCOL_SYS_TESTTONE_START_REQ = 0x0400;
        public const int PROTOCOL_SYS_TESTTONE_START_RESP = 0x0401;
        public enum ETestToneStartStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request is four UInt32 values in the order left amplitude, left frequency, right
        /// amplitude and right frequency. Following the summary, an amplitude of 32768 is shifted
        /// to 16384 by the device. Nothing here checks the range.
        /// </summary>
        public bool TestToneStartReq(UInt32 LeftAmp, UInt32 LeftFreq, UInt32 RightAmp, UInt32 RightFreq)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(LeftAmp);
            rqTs.Add(LeftFreq);
            rqTs.Add(RightAmp);
            rqTs.Add(RightFreq);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_TESTTONE_START_REQ);
        }

        /// <summary>
        /// Only the Status byte comes back, and 0x00 is OK.
        /// </summary>
        public bool TestToneStartResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_TESTTONE_START_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Restart test tone request - also starts the test tone if that is not already running. If the firmware does not support the restart command the command is ignored.
        /// </summary>
        public const int PROTOCOL_SYS_TESTTONE_RESTART_REQ = 0x0404;
        public const int PROTOCOL_SYS_TESTTONE_RESTART_RESP = 0x0405;
        public enum ETestToneRestartStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request has an empty body. It reuses the settings from the last start request, since
        /// none are sent here.
        /// </summary>
        public bool TestToneRestartReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_TESTTONE_RESTART_REQ);
        }

        /// <summary>
        /// Only the Status byte comes back, compared with ETestToneRestartStatus.
        /// </summary>
        public bool TestToneRestartResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_TESTTONE_RESTART_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Stop test tone request - also stops a test tone not running.
        /// </summary>
        public const int PROTOCOL_SYS_TESTTONE_STOP_REQ = 0x0408;
        public const int PROTOCOL_SYS_TESTTONE_STOP_RESP = 0x0409;
        public enum ETestToneStopStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request has an empty body and its code is 0x0408.
        /// </summary>
        public bool TestToneStopReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_TESTTONE_STOP_REQ);
        }

        /// <summary>
        /// Only the Status byte comes back, and 0x00 is OK.
        /// </summary>
        public bool TestToneStopResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_TESTTONE_STOP_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        #endregion Audio test commands

        #region Radio test commands

        /// <summary>
        /// Radio test start request - starts radio test
        /// </summary>
        public const int PROTOCOL_SYS_RADIOTEST_TXSTART_REQ = 0x0A00;
        public const int PROTOCOL_SYS_RADIOTEST_TXSTART_RESP = 0x0A01;
        public enum ERadioTestTxStartStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }
        public enum ERadioTestTxStartTxType
        {
            CW = 0x00,
            MOD = 0x01,
        }
        public enum ERadioTestTxStartBitrate
        {
            BITRATE_1MBIT = 0x00,
            BITRATE_2MBIT = 0x01,
        }
        /// <summary>
        /// These are byte values for the Payload argument of RadioTestTxStartReq.
        /// ERadioTestTxStartTxType and ERadioTestTxStartBitrate give the TxType and Bitrate bytes.
        /// </summary>
        public enum ERadioTestTxStartPayload
        {
            PRBS9 = 0x00,
            PAT_0X0F = 0x01,
            PAT_0X55 = 0x02,
        }

        /// <summary>
        /// The request layout is five single bytes: Channel, Power, TxType, Bitrate and Payload.
        /// Power is an sbyte, so negative values such as -20 are sent as signed bytes.
        /// </summary>
        public bool RadioTestTxStartReq(byte Channel, sbyte Power, byte TxType, byte Bitrate, byte Payload)
        {
            Typestream rqTs = new Typestream();
            rqTs.Add(Channel);
            rqTs.Add(Power);
            rqTs.Add(TxType);
            rqTs.Add(Bitrate);
            rqTs.Add(Payload);
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_RADIOTEST_TXSTART_REQ);
        }

        /// <summary>
        /// The response is Status followed by a signed Power byte, so a caller can compare it with
        /// the Power it requested.
        /// </summary>
        public bool RadioTestTxStartResp(out byte Status, out sbyte Power)
        {
            Status = default(byte);
            Power = default(sbyte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_RADIOTEST_TXSTART_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            rspTs.Get(out Power);
            return true;
        }

        /// <summary>
        /// Radio test stop request - stops radio test
        /// </summary>
        public const int PROTOCOL_SYS_RADIOTEST_STOP_REQ = 0x0A04;
        public const int PROTOCOL_SYS_RADIOTEST_STOP_RESP = 0x0A05;
        public enum ERadioTestStopStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request has an empty body and its code is 0x0A04.
        /// </summary>
        public bool RadioTestStopReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_RADIOTEST_STOP_REQ);
        }

        /// <summary>
        /// Only the Status byte comes back, compared with ERadioTestStopStatus.
        /// </summary>
        public bool RadioTestStopResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_RADIOTEST_STOP_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        #endregion Radio test commands

        #region Button commands

        /// <summary>
        /// Button disable request
        /// </summary>
        public const int PROTOCOL_SYS_BUTTON_DISABLE_REQ = 0x1400;
        public const int PROTOCOL_SYS_BUTTON_DISABLE_RESP = 0x1401;
        public enum EButtonDisableStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request has an empty body. The matching enable request is ButtonEnableReq at 0x1404.
        /// </summary>
        public bool ButtonDisableReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_BUTTON_DISABLE_REQ);
        }

        /// <summary>
        /// Only the Status byte comes back, and 0x00 is OK.
        /// </summary>
        public bool ButtonDisableResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_BUTTON_DISABLE_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Button enable request
        /// </summary>
        public const int PROTOCOL_SYS_BUTTON_ENABLE_REQ = 0x1404;
        public const int PROTOCOL_SYS_BUTTON_ENABLE_RESP = 0x1405;
        public enum EButtonEnableStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }

        /// <summary>
        /// The request has an empty body and its code is 0x1404.
        /// </summary>
        public bool ButtonEnableReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_BUTTON_ENABLE_REQ);
        }

        /// <summary>
        /// Only the Status byte comes back, compared with EButtonEnableStatus.
        /// </summary>
        public bool ButtonEnableResp(out byte Status)
        {
            Status = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_BUTTON_ENABLE_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            return true;
        }

        /// <summary>
        /// Button read request
        /// </summary>
        public const int PROTOCOL_SYS_BUTTON_READ_REQ = 0x140C;
        public const int PROTOCOL_SYS_BUTTON_READ_RESP = 0x140D;
        public enum EButtonReadStatus
        {
            OK = 0x00,
            ERROR = 0x01,
        }
        /// <summary>
        /// PRESSED is 0x00 and NOT_PRESSED is 0x01, so a caller testing the returned Position byte
        /// as a true or false value would get the meaning reversed.
        /// </summary>
        public enum EButtonReadPosition
        {
            PRESSED = 0x00,
            NOT_PRESSED = 0x01,
        }

        public bool ButtonReadReq()
        {
            Typestream rqTs = new Typestream();
            return SendRequest(rqTs.ToBytes(), PROTOCOL_SYS_BUTTON_READ_REQ);
        }

        /// <summary>
        /// The response is Status and then Position. Position stays 0, which equals PRESSED, when
        /// no response is read, so the return value must be checked first.
        /// </summary>
        public bool ButtonReadResp(out byte Status, out byte Position)
        {
            Status = default(byte);
            Position = default(byte);

            byte[] bResponse = null;
            if (!ReadResponse(PROTOCOL_SYS_BUTTON_READ_RESP, out bResponse))
            {
                return false;
            }
            Typestream rspTs = new Typestream(bResponse);
            rspTs.Get(out Status);
            rspTs.Get(out Position);
            return true;
        }

        #endregion Button commands

        /// <summary>
        /// The constructor is protected on an abstract class, so only a subclass can create an
        /// instance, and that subclass supplies the ProtocolBase side that does the actual sending
        /// and receiving.
        /// </summary>
        protected ProtocolSysDef()
        {
        }
    }
}
