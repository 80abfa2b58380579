/*
 * Packs each system command into a request payload and sends it through the inherited SendRequest
 * under a numeric code. A matching response method fetches the reply with ReadResponse under the
 * paired code and unpacks it into out parameters in a fixed field order. The constants at the end
 * tie each pair together: every response code is its request code plus one, and the high byte
 * groups the commands into families such as generic, test, upgrade, flash, audio, settings, SPI,
 * log, PIO, system, NXP, selftest, firmware update and rsync. The class keeps no fields of its
 * own, so it tracks no state between a request and its response and enforces no order between
 * commands; the caller has to sequence them. The nested enums give names to the raw numbers
 * carried in these payloads, while the methods take and return plain bytes and integers, so
 * callers cast between the two.
 */
namespace Ts3DeviceInterface
{
   /// <summary>
    /// This is generated class (don't edit)
    /// </summary>
    public class ProtocolSys: ProtocolBase
    {
        // Request method declarations
        public bool GenericVersionReq()  
        {
        
            // Even with no arguments a Typestream is built, so an empty payload from ToBytes goes
            // out through the same SendRequest path as every other command. This method only
            // sends; the reply has to be fetched separately with GenericVersionResp.
            Typestream d = new Typestream();
          
            // The bool from SendRequest is returned unchanged. The request code here is 0x0000,
            // and the reply is read under 0x0001.
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_GENERIC_VERSION_REQ);
        }
        /// <summary>
        /// Has the same empty-payload shape as the version request, and only the code 0x0004
        /// differs. GenericHardwareResp decodes the reply as one fixed 32-byte board field.
        /// </summary>
        public bool GenericHardwareReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_GENERIC_HARDWARE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply from GenericModeResp is a single byte whose values
        /// EGenericModeMode names as 0 for bootloader and 1 for application.
        /// </summary>
        public bool GenericModeReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_GENERIC_MODE_REQ);
        }
        /// <summary>
        /// Takes no arguments. GenericUniqueChipIdResp reads back a fixed 16-byte identifier and no
        /// length prefix.
        /// </summary>
        public bool GenericUniqueChipIdReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_GENERIC_UNIQUECHIPID_REQ);
        }
        /// <summary>
        /// The payload is built in this order: ResponseCount, then the byte count of SendData as a
        /// uint, then the bytes themselves. GenericEchoResp reads a reply with the same
        /// length-then-bytes layout.
        /// </summary>
        public bool GenericEchoReq(uint ResponseCount, byte[] SendData)  
        {
        
            Typestream d = new Typestream();
            // ResponseCount goes first as a uint, ahead of the length-prefixed data block.
            d.Add(ResponseCount);
            // SendData must not be null, because reading Length on a null array throws
            // NullReferenceException before anything is sent. The count is the array length in
            // bytes, for example 5 for a five-byte array, and it tells the receiver where the data
            // ends.
            d.Add((uint)SendData.Length); //for variable length fields
            d.Add(SendData);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_GENERIC_ECHO_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply carries a single ushort Revision, read by
        /// GenericProtocolResp.
        /// </summary>
        public bool GenericProtocolReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_GENERIC_PROTOCOL_REQ);
        }
        /// <summary>
        /// Mode is one of the EGenericExecuteModeMode values (0 bootloader, 1 application), and
        /// Args carries extra bytes for that mode. The reply is one status byte.
        /// </summary>
        public bool GenericExecuteModeReq(byte Mode, byte[] Args)  
        {
        
            Typestream d = new Typestream();
            d.Add(Mode);
            // The other variable-length fields in this class carry a uint count, but this count is
            // a single byte. In an unchecked context the cast keeps only the low 8 bits, so a
            // 300-byte Args would be announced as 44 while all 300 bytes still follow. Args must
            // therefore hold at most 255 bytes for the count to match the data.
            d.Add((byte)Args.Length); //for variable length fields
            d.Add(Args);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_GENERIC_EXECUTEMODE_REQ);
        }
        /// <summary>
        /// Takes no arguments. GenericBootloaderVersionResp reads back exactly three ushort values.
        /// </summary>
        public bool GenericBootloaderVersionReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_REQ);
        }
        /// <summary>
        /// Sends number and then value as one byte each. TestLedResp decodes no fields, so that
        /// reply only confirms that the matching code came back.
        /// </summary>
        public bool TestLedReq(byte number, byte value)  
        {
        
            Typestream d = new Typestream();
            d.Add(number);
            d.Add(value);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_LED_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply holds two bytes, button0 and button1, each 0 for released
        /// or 1 for pressed according to their enums.
        /// </summary>
        public bool TestButtonsReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_BUTTONS_REQ);
        }
        /// <summary>
        /// Empty payload, and the reply carries no fields either.
        /// </summary>
        public bool TestResetReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_RESET_REQ);
        }
        /// <summary>
        /// Takes no arguments. The single reply byte maps to ETestResetcauseCause: 0 power-up, 1
        /// watchdog, 2 reset pin, 3 other.
        /// </summary>
        public bool TestResetcauseReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_RESETCAUSE_REQ);
        }
        /// <summary>
        /// Empty payload. TestWatchdogtriggerResp decodes nothing beyond the arrival of its
        /// response code.
        /// </summary>
        public bool TestWatchdogtriggerReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_WATCHDOGTRIGGER_REQ);
        }
        /// <summary>
        /// mode takes the ETestTestmodeMode values, 0 for NORMAL and 1 for TEST. The reply returns
        /// one status byte, with 0 meaning OK.
        /// </summary>
        public bool TestTestmodeReq(byte mode)  
        {
        
            Typestream d = new Typestream();
            d.Add(mode);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_TESTMODE_REQ);
        }
        /// <summary>
        /// Sends five single bytes in the order pattern, red, green, blue, loop. ETestBlinkPattern
        /// defines only 1 (slow) and 2 (fast), and ETestBlinkLoop defines 0 for once and 1 for
        /// repeat.
        /// </summary>
        public bool TestBlinkReq(byte pattern, byte red, byte green, byte blue, byte loop)  
        {
        
            Typestream d = new Typestream();
            d.Add(pattern);
            d.Add(red);
            d.Add(green);
            d.Add(blue);
            d.Add(loop);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_BLINK_REQ);
        }
        /// <summary>
        /// Empty payload, and its reply has no decoded fields.
        /// </summary>
        public bool TestButtonpressReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_BUTTONPRESS_REQ);
        }
        /// <summary>
        /// mode is 0 for DOWN or 1 for UP according to ETestVolumeMode. The reply is one status
        /// byte.
        /// </summary>
        public bool TestVolumeReq(byte mode)  
        {
        
            Typestream d = new Typestream();
            d.Add(mode);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_VOLUME_REQ);
        }
        /// <summary>
        /// input uses ETestSelectaudioinputInput, where DIGITAL is 1 and ANALOG is 2. These numbers
        /// differ from the audio_in value read back by TestGetaudioinputResp, where DIGITAL is 0
        /// and ANALOG is 1, so a value cannot be passed from one to the other without translating
        /// it.
        /// </summary>
        public bool TestSelectaudioinputReq(byte input)  
        {
        
            Typestream d = new Typestream();
            d.Add(input);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_SELECTAUDIOINPUT_REQ);
        }
        /// <summary>
        /// audiotype uses ETestSelectaudiotypeAudiotype (MONO 1, STEREO 2). The reading side,
        /// ETestGetaudioinputAudio_type, numbers them STEREO 0 and MONO 1, so the two enums are not
        /// interchangeable.
        /// </summary>
        public bool TestSelectaudiotypeReq(byte audiotype)  
        {
        
            Typestream d = new Typestream();
            d.Add(audiotype);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_SELECTAUDIOTYPE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply carries two bytes, audio_in and then audio_type.
        /// </summary>
        public bool TestGetaudioinputReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_GETAUDIOINPUT_REQ);
        }
        /// <summary>
        /// Takes no arguments. In the reply, ETestGetaudioOutputSpdif_out names 0 as ON and 1 as
        /// OFF.
        /// </summary>
        public bool TestGetaudioOutputReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_GETAUDIOOUTPUT_REQ);
        }
        /// <summary>
        /// Sends ChannelNo as one byte and then Timing as a ushort.
        /// </summary>
        public bool TestTransmitReq(byte ChannelNo, ushort Timing)  
        {
        
            Typestream d = new Typestream();
            d.Add(ChannelNo);
            d.Add(Timing);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_TRANSMIT_REQ);
        }
        /// <summary>
        /// unit selects ETestMeasureUnit, 0 for ADC or 1 for MV, and channel picks the input. The
        /// reply gives a ushort value followed by a status byte.
        /// </summary>
        public bool TestMeasureReq(byte unit, byte channel)  
        {
        
            Typestream d = new Typestream();
            d.Add(unit);
            d.Add(channel);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_MEASURE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply holds an 8-byte Connector block and eight fixed 16-byte
        /// name fields.
        /// </summary>
        public bool TestConnectorsReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_CONNECTORS_REQ);
        }
        /// <summary>
        /// sensor is 0 for MCU or 1 for BOARD. The reply gives a signed short celsius value and a
        /// status byte.
        /// </summary>
        public bool TestTemperatureReq(byte sensor)  
        {
        
            Typestream d = new Typestream();
            d.Add(sensor);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_TEMPERATURE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply carries a signed short rssi and a status where 2 means
        /// TIMEOUT, in addition to OK and ERROR.
        /// </summary>
        public bool TestGetRssiReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_GETRSSI_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply gives a ushort value and a status byte.
        /// </summary>
        public bool TestGetNofPatternsReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_GETNOFPATTERNS_REQ);
        }
        /// <summary>
        /// on is sent as a single raw byte. The reply is one status byte.
        /// </summary>
        public bool TestPowerRfPaReq(byte on)  
        {
        
            Typestream d = new Typestream();
            d.Add(on);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_POWERRFPA_REQ);
        }
        /// <summary>
        /// testType uses ETestRadioProtocolTestType, which defines 1 INFO, 2 ECHO and 3 RSSI and
        /// has no 0.
        /// </summary>
        public bool TestRadioProtocolReq(byte testType)  
        {
        
            Typestream d = new Typestream();
            d.Add(testType);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_RADIOPROTOCOL_REQ);
        }
        /// <summary>
        /// Sends channel as one byte (START 0, STOP 1, LEFT 2, RIGHT 3) and then frequency as a
        /// ushort. The reply status adds ERROR_QUEUE = 2.
        /// </summary>
        public bool TestSelectMapXTestSignalReq(byte channel, ushort frequency)  
        {
        
            Typestream d = new Typestream();
            d.Add(channel);
            d.Add(frequency);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_SELECTMAPXTESTSIGNAL_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply puts a fixed 16-byte serial ahead of its status byte.
        /// </summary>
        public bool TestSerialNumberReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_SERIALNUMBER_REQ);
        }
        /// <summary>
        /// mode uses ETestControlDRCMode, whose values are 0, 1, 2, 3, 5 and 255. The value 4 is
        /// not named, and MUTE uses the largest value a byte can hold.
        /// </summary>
        public bool TestControlDRCReq(byte mode)  
        {
        
            Typestream d = new Typestream();
            d.Add(mode);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_CONTROLDRC_REQ);
        }
        /// <summary>
        /// Sends Button and then Event as single bytes. Only SIDE = 0 is named for Button, and
        /// Event runs from SHORT_PRESS 0 to ULTRALONG_PRESS 6.
        /// </summary>
        public bool TestUiButtonReq(byte Button, byte Event)  
        {
        
            Typestream d = new Typestream();
            d.Add(Button);
            d.Add(Event);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_TEST_UIBUTTON_REQ);
        }
        /// <summary>
        /// Mode is one of EUpgradeRequestMode's four values, 0 to 3. The reply is one status byte.
        /// </summary>
        public bool UpgradeRequestReq(byte Mode)  
        {
        
            Typestream d = new Typestream();
            d.Add(Mode);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_UPGRADE_REQUEST_REQ);
        }
        /// <summary>
        /// Empty payload, and the reply decodes no fields.
        /// </summary>
        public bool UpgradeResetReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_UPGRADE_RESET_REQ);
        }
        /// <summary>
        /// Sector goes out as a uint. The FWU erase command instead uses a ushort sector.
        /// </summary>
        public bool UpgradeEraseReq(uint Sector)  
        {
        
            Typestream d = new Typestream();
            d.Add(Sector);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_UPGRADE_ERASE_REQ);
        }
        /// <summary>
        /// Sends Sector and Page as uints, followed by a fixed 512-byte data field. The FWU
        /// write-page command carries the same three fields but with ushort sector and page, so the
        /// two wire layouts differ.
        /// </summary>
        public bool UpgradeWritepageReq(uint Sector, uint Page, byte[] Data)  
        {
        
            Typestream d = new Typestream();
            d.Add(Sector);
            d.Add(Page);
            // The fixed length of 512 means no count is written for this field, unlike the
            // length-prefixed arrays elsewhere in this class.
            d.Add(Data, 512);  //for fixed length fields 
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_UPGRADE_WRITEPAGE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply has a Status byte (NA 0 to WAIT 4) and a Percentage byte.
        /// </summary>
        public bool UpgradeStatusReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_UPGRADE_STATUS_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply returns five bytes: Status, Mode, the state of each image,
        /// and the selected Image.
        /// </summary>
        public bool UpgradeReadBootFlagsReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_UPGRADE_READBOOTFLAGS_REQ);
        }
        /// <summary>
        /// Sends Mode and then Image. Mode includes VERIFY = 3, and Image is 0 or 1.
        /// </summary>
        public bool UpgradeResetBootFlagsReq(byte Mode, byte Image)  
        {
        
            Typestream d = new Typestream();
            d.Add(Mode);
            d.Add(Image);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_UPGRADE_RESETBOOTFLAGS_REQ);
        }
        /// <summary>
        /// This class does not track whether the flash has been opened, so issuing erase, write and
        /// read calls only between open and close is left to the caller.
        /// </summary>
        public bool FlashOpenReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FLASH_OPEN_REQ);
        }
        /// <summary>
        /// Sector is sent as a uint. The reply is one status byte.
        /// </summary>
        public bool FlashEraseReq(uint Sector)  
        {
        
            Typestream d = new Typestream();
            d.Add(Sector);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FLASH_ERASE_REQ);
        }
        /// <summary>
        /// Uses the same layout as UpgradeWritepageReq: uint Sector, uint Page, then 512 fixed
        /// bytes. Only the command code differs.
        /// </summary>
        public bool FlashWritepageReq(uint Sector, uint Page, byte[] Data)  
        {
        
            Typestream d = new Typestream();
            d.Add(Sector);
            d.Add(Page);
            d.Add(Data, 512);  //for fixed length fields 
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FLASH_WRITEPAGE_REQ);
        }
        /// <summary>
        /// Sends Sector and then Page as uints. FlashReadpageResp returns a status byte followed by
        /// a fixed 512-byte page, the same size that FlashWritepageReq sends.
        /// </summary>
        public bool FlashReadpageReq(uint Sector, uint Page)  
        {
        
            Typestream d = new Typestream();
            d.Add(Sector);
            d.Add(Page);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FLASH_READPAGE_REQ);
        }
        /// <summary>
        /// Empty payload. The reply is one status byte.
        /// </summary>
        public bool FlashCloseReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FLASH_CLOSE_REQ);
        }
        /// <summary>
        /// module is a ushort and instance is a byte, written in that order. AudioCreateInstanceReq
        /// sends the identical shape under another code.
        /// </summary>
        public bool AudioRemoveInstanceReq(ushort module, byte instance)  
        {
        
            Typestream d = new Typestream();
            d.Add(module);
            d.Add(instance);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_AUDIO_REMOVEINSTANCE_REQ);
        }
        /// <summary>
        /// Uses the same payload as the remove call: a ushort module, then a byte instance.
        /// </summary>
        public bool AudioCreateInstanceReq(ushort module, byte instance)  
        {
        
            Typestream d = new Typestream();
            d.Add(module);
            d.Add(instance);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_AUDIO_CREATEINSTANCE_REQ);
        }
        /// <summary>
        /// Only the destination module, instance and channel are sent, so the destination alone
        /// identifies which connection to drop.
        /// </summary>
        public bool AudioRemoveConnectionReq(ushort DstModule, byte DstInstance, byte DstChannel)  
        {
        
            Typestream d = new Typestream();
            d.Add(DstModule);
            d.Add(DstInstance);
            d.Add(DstChannel);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_AUDIO_REMOVECONNECTION_REQ);
        }
        /// <summary>
        /// Writes the destination triple first and the source triple second, each as a ushort
        /// module followed by byte instance and byte channel.
        /// </summary>
        public bool AudioCreateConnectionReq(ushort DstModule, byte DstInstance, byte DstChannel, ushort SrcModule, byte SrcInstance, byte SrcChannel)  
        {
        
            Typestream d = new Typestream();
            d.Add(DstModule);
            d.Add(DstInstance);
            d.Add(DstChannel);
            d.Add(SrcModule);
            d.Add(SrcInstance);
            d.Add(SrcChannel);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_AUDIO_CREATECONNECTION_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply carries three ushorts (codec, sub-mode, channel config)
        /// and a status byte.
        /// </summary>
        public bool AudioCodecStatusReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_AUDIO_CODECSTATUS_REQ);
        }
        /// <summary>
        /// Writes the fields in this order: a 32-byte target, a 32-byte name, uint count, byte
        /// type, a uint byte length, then the value bytes. ESettingSetType stops at STRING = 6,
        /// while the get-side enum also names FLOAT = 7.
        /// </summary>
        public bool SettingSetReq(byte[] target, byte[] name, uint count, byte type, byte[] value)  
        {
        
            Typestream d = new Typestream();
            // Target and name are padded or held to 32 bytes by the fixed-length overload, and no
            // length prefix is written for them.
            d.Add(target, 32);  //for fixed length fields 
            d.Add(name, 32);  //for fixed length fields 
            d.Add(count);
            d.Add(type);
            // value must not be null, or reading Length throws before sending. A four-byte value
            // produces a prefix of 4 followed by those four bytes.
            d.Add((uint)value.Length); //for variable length fields
            d.Add(value);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SETTING_SET_REQ);
        }
        /// <summary>
        /// Sends only the two 32-byte keys. SettingGetResp decodes status, count, type and a
        /// length-prefixed value.
        /// </summary>
        public bool SettingGetReq(byte[] target, byte[] name)  
        {
        
            Typestream d = new Typestream();
            d.Add(target, 32);  //for fixed length fields 
            d.Add(name, 32);  //for fixed length fields 
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SETTING_GET_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply holds a uint count and a length-prefixed namelist byte
        /// block.
        /// </summary>
        public bool SettingTargetsinfoReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SETTING_TARGETSINFO_REQ);
        }
        /// <summary>
        /// target is a fixed 32-byte field. The reply is a single uint count.
        /// </summary>
        public bool SettingSettingsinfoReq(byte[] target)  
        {
        
            Typestream d = new Typestream();
            d.Add(target, 32);  //for fixed length fields 
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SETTING_SETTINGSINFO_REQ);
        }
        /// <summary>
        /// Sends the 32-byte target and then a uint index. The reply describes one setting's type,
        /// count, range, permission and name.
        /// </summary>
        public bool SettingDescriptorReq(byte[] target, uint index)  
        {
        
            Typestream d = new Typestream();
            d.Add(target, 32);  //for fixed length fields 
            d.Add(index);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SETTING_DESCRIPTOR_REQ);
        }
        /// <summary>
        /// Mode is 0 for UNLOCK or 1 for LOCK, and Password always occupies 16 bytes.
        /// </summary>
        public bool SettingLockReq(byte Mode, byte[] Password)  
        {
        
            Typestream d = new Typestream();
            d.Add(Mode);
            d.Add(Password, 16);  //for fixed length fields 
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SETTING_LOCK_REQ);
        }
        /// <summary>
        /// Sends chip, then the uint byte count, then the bytes to clock out. The reply returns a
        /// status and a length-prefixed readdata block.
        /// </summary>
        public bool SpiTransferReq(byte chip, byte[] writedata)  
        {
        
            Typestream d = new Typestream();
            d.Add(chip);
            d.Add((uint)writedata.Length); //for variable length fields
            d.Add(writedata);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SPI_TRANSFER_REQ);
        }
        /// <summary>
        /// chipselect is the last parameter but is written second, before the count and data.
        /// Callers reading the wire layout should follow the Add order, not the parameter order.
        /// Value 1 (CHIP_STAYLOW) and 0 (CHIP_RELEASE) are named in ESpiWriteChipselect.
        /// </summary>
        public bool SpiWriteReq(byte chip, byte[] writedata, byte chipselect)  
        {
        
            Typestream d = new Typestream();
            d.Add(chip);
            d.Add(chipselect);
            d.Add((uint)writedata.Length); //for variable length fields
            d.Add(writedata);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SPI_WRITE_REQ);
        }
        /// <summary>
        /// Here the fields follow parameter order: chip, a uint readcount, then chipselect.
        /// </summary>
        public bool SpiReadReq(byte chip, uint readcount, byte chipselect)  
        {
        
            Typestream d = new Typestream();
            d.Add(chip);
            d.Add(readcount);
            d.Add(chipselect);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SPI_READ_REQ);
        }
        /// <summary>
        /// Empty payload. SPI open and close each reply with one status byte.
        /// </summary>
        public bool SpiOpenReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SPI_OPEN_REQ);
        }
        /// <summary>
        /// Empty payload. The reply is one status byte.
        /// </summary>
        public bool SpiCloseReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SPI_CLOSE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply is a single uint Count.
        /// </summary>
        public bool LogCountReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_LOG_COUNT_REQ);
        }
        /// <summary>
        /// Log selects which log. The reply gives the ushort IdFirst and IdLast and a
        /// length-prefixed Name.
        /// </summary>
        public bool LogInfoReq(byte Log)  
        {
        
            Typestream d = new Typestream();
            d.Add(Log);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_LOG_INFO_REQ);
        }
        /// <summary>
        /// Sends Log, Type (FATAL 0 to BINARY 4) and a length-prefixed Message. Message must not be
        /// null. The reply returns a status and the ushort Id assigned.
        /// </summary>
        public bool LogMessageReq(byte Log, byte Type, byte[] Message)  
        {
        
            Typestream d = new Typestream();
            d.Add(Log);
            d.Add(Type);
            d.Add((uint)Message.Length); //for variable length fields
            d.Add(Message);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_LOG_MESSAGE_REQ);
        }
        /// <summary>
        /// Sends Log and a ushort Id. The reply status uses 1 for NOTFOUND, not a generic error.
        /// </summary>
        public bool LogIdGetReq(byte Log, ushort Id)  
        {
        
            Typestream d = new Typestream();
            d.Add(Log);
            d.Add(Id);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_LOG_IDGET_REQ);
        }
        /// <summary>
        /// Log is one byte. The reply returns Status, a uint Size and a Format byte, where only
        /// BOOTLOG0 = 0 is named.
        /// </summary>
        public bool LogCopyRawReq(byte Log)  
        {
        
            Typestream d = new Typestream();
            d.Add(Log);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_LOG_COPYRAW_REQ);
        }
        /// <summary>
        /// Sends Count and then Offset as uints. The reply is always read as a fixed 512-byte
        /// block, whatever Count was requested.
        /// </summary>
        public bool LogReadRawReq(uint Count, uint Offset)  
        {
        
            Typestream d = new Typestream();
            d.Add(Count);
            d.Add(Offset);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_LOG_READRAW_REQ);
        }
        /// <summary>
        /// Sends Log as a byte and then Count as a uint.
        /// </summary>
        public bool LogFlushReq(byte Log, uint Count)  
        {
        
            Typestream d = new Typestream();
            d.Add(Log);
            d.Add(Count);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_LOG_FLUSH_REQ);
        }
        /// <summary>
        /// Empty payload. The reply is one status byte.
        /// </summary>
        public bool LogPersistReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_LOG_PERSIST_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply is a single byte Count.
        /// </summary>
        public bool PioPortCountReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_PIO_PORTCOUNT_REQ);
        }
        /// <summary>
        /// Port is one byte. The reply carries status, pin count, two uint pin words and a fixed
        /// 32-byte Configuration block.
        /// </summary>
        public bool PioPortStateReq(byte Port)  
        {
        
            Typestream d = new Typestream();
            d.Add(Port);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_PIO_PORTSTATE_REQ);
        }
        /// <summary>
        /// Sends Port and then Pin. PioPinOutputClearReq sends the same two bytes under a different
        /// code.
        /// </summary>
        public bool PioPinOutputSetReq(byte Port, byte Pin)  
        {
        
            Typestream d = new Typestream();
            d.Add(Port);
            d.Add(Pin);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_PIO_PINOUTPUTSET_REQ);
        }
        /// <summary>
        /// Uses the same payload as the set call. The reply status adds ERROR_PIN = 3.
        /// </summary>
        public bool PioPinOutputClearReq(byte Port, byte Pin)  
        {
        
            Typestream d = new Typestream();
            d.Add(Port);
            d.Add(Pin);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_REQ);
        }
        /// <summary>
        /// Configuration is limited by EPioPinConfigureConfiguration to 0 to 3, while the
        /// port-state enum names values up to 7, so not every state read back can be written.
        /// </summary>
        public bool PioPinConfigureReq(byte Port, byte Pin, byte Configuration)  
        {
        
            Typestream d = new Typestream();
            d.Add(Port);
            d.Add(Pin);
            d.Add(Configuration);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_PIO_PINCONFIGURE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply is one State byte, from INIT 0 to BLE 8.
        /// </summary>
        public bool SystemActiveStateReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_ACTIVESTATE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply holds a status, four ushort version parts and two byte
        /// parts.
        /// </summary>
        public bool SystemMapxVersionReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_MAPXVERSION_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply has a status byte, where ERROR_NA is 2 rather than 1,
        /// followed by three ushorts.
        /// </summary>
        public bool SystemNxpVersionReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_NXPVERSION_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply is a fixed 32-byte name.
        /// </summary>
        public bool SystemActiveStateNameReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_ACTIVESTATENAME_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply carries two uints, Size and then Free.
        /// </summary>
        public bool SystemHeapReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_HEAP_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply State is 0 for OFF or 1 for BOOTED.
        /// </summary>
        public bool SystemNxpStateReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_NXPSTATE_REQ);
        }
        /// <summary>
        /// Uses the same shape and state values as the NXP state request.
        /// </summary>
        public bool SystemMapxStateReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_MAPXSTATE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply is a single uint, which holds at most 4294967295.
        /// </summary>
        public bool SystemTimeReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_TIME_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply mixes byte and ushort version fields after a status byte.
        /// </summary>
        public bool SystemNxpBootloaderReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SYSTEM_NXPBOOTLOADER_REQ);
        }
        /// <summary>
        /// Empty payload. The reply is one status byte.
        /// </summary>
        public bool NxpLoaderOpenReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_NXP_LOADEROPEN_REQ);
        }
        /// <summary>
        /// Empty payload. The reply is one status byte.
        /// </summary>
        public bool NxpLoaderCloseReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_NXP_LOADERCLOSE_REQ);
        }
        /// <summary>
        /// Sends Address and Size as uints, Type as a byte (APPL 0, RF_LOW 1, RF_HIGH 2), then a
        /// fixed 128-byte data field. Size travels separately, and nothing here checks it against
        /// Data.Length.
        /// </summary>
        public bool NxpWriteMemoryReq(uint Address, uint Size, byte Type, byte[] Data)  
        {
        
            Typestream d = new Typestream();
            d.Add(Address);
            d.Add(Size);
            d.Add(Type);
            d.Add(Data, 128);  //for fixed length fields 
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_NXP_WRITEMEMORY_REQ);
        }
        /// <summary>
        /// Empty payload. The reply is one status byte.
        /// </summary>
        public bool NxpRadioVectorEnableReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_NXP_RADIOVECTORENABLE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply is a single uint Id.
        /// </summary>
        public bool NxpGenerateStreamIdReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_NXP_GENERATESTREAMID_REQ);
        }
        /// <summary>
        /// paIndex is one byte. The reply returns 18 fixed calibration bytes, then a count byte and
        /// a status byte.
        /// </summary>
        public bool NxpReadTxCalibrationReq(byte paIndex)  
        {
        
            Typestream d = new Typestream();
            d.Add(paIndex);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_NXP_READTXCALIBRATION_REQ);
        }
        /// <summary>
        /// mode uses ENxpSetCalibrationModeMode, from NONE 0 to POSITIVE 3.
        /// </summary>
        public bool NxpSetCalibrationModeReq(byte mode)  
        {
        
            Typestream d = new Typestream();
            d.Add(mode);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_NXP_SETCALIBRATIONMODE_REQ);
        }
        /// <summary>
        /// Empty payload. The reply is one status byte.
        /// </summary>
        public bool NxpTxCalibrationReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_NXP_TXCALIBRATION_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply has a status byte followed by four uint counters: Total,
        /// Ongoing, Passed and Failed.
        /// </summary>
        public bool SelftestPostGlobalStatusReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SELFTEST_POSTGLOBALSTATUS_REQ);
        }
        /// <summary>
        /// Item is a uint. The reply has a status, a fixed 32-byte Name and a length-prefixed
        /// Message.
        /// </summary>
        public bool SelftestPostItemStatusReq(uint Item)  
        {
        
            Typestream d = new Typestream();
            d.Add(Item);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SELFTEST_POSTITEMSTATUS_REQ);
        }
        /// <summary>
        /// EnforceStatus uses 0 for SUCCESS and 1 for FAILED. This differs from
        /// ESelftestPostItemStatusStatus, where SUCCESS is 1 and FAILED is 2, so item status values
        /// cannot be echoed back unchanged.
        /// </summary>
        public bool SelftestPostSetItemStatusReq(uint Item, byte EnforceStatus, byte[] Message)  
        {
        
            Typestream d = new Typestream();
            d.Add(Item);
            d.Add(EnforceStatus);
            d.Add((uint)Message.Length); //for variable length fields
            d.Add(Message);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_SELFTEST_POSTSETITEMSTATUS_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply carries three ushort version parts, a protocol byte and
        /// fixed 12-, 9- and 32-byte text fields.
        /// </summary>
        public bool FwuInfoReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_INFO_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply State is a ushort, and EFwuStatusState names values 0 to
        /// 5.
        /// </summary>
        public bool FwuStatusReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_STATUS_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply gives FlashSize and SectorSize as uints and PageSize as a
        /// ushort.
        /// </summary>
        public bool FwuFlashInfoReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_FLASHINFO_REQ);
        }
        /// <summary>
        /// Sector is a ushort here, unlike the uint sectors of the upgrade and flash families.
        /// </summary>
        public bool FwuSectorInfoReq(ushort Sector)  
        {
        
            Typestream d = new Typestream();
            d.Add(Sector);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_SECTORINFO_REQ);
        }
        /// <summary>
        /// Sector is a ushort. The reply is one status byte.
        /// </summary>
        public bool FwuEraseSectorReq(ushort Sector)  
        {
        
            Typestream d = new Typestream();
            d.Add(Sector);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_ERASESECTOR_REQ);
        }
        /// <summary>
        /// Sends Sector and Page as ushorts and then 512 fixed bytes. The layout is shorter in its
        /// header than UpgradeWritepageReq, which sends uint fields.
        /// </summary>
        public bool FwuWritePageReq(ushort Sector, ushort Page, byte[] Data)  
        {
        
            Typestream d = new Typestream();
            d.Add(Sector);
            d.Add(Page);
            d.Add(Data, 512);  //for fixed length fields 
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_WRITEPAGE_REQ);
        }
        /// <summary>
        /// Sends ImageSize and then ImageCrc as uints. FwuUpgradeReq sends the same two fields
        /// under a different code.
        /// </summary>
        public bool FwuVerifyReq(uint ImageSize, uint ImageCrc)  
        {
        
            Typestream d = new Typestream();
            d.Add(ImageSize);
            d.Add(ImageCrc);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_VERIFY_REQ);
        }
        /// <summary>
        /// Uses the same payload as the verify request.
        /// </summary>
        public bool FwuUpgradeReq(uint ImageSize, uint ImageCrc)  
        {
        
            Typestream d = new Typestream();
            d.Add(ImageSize);
            d.Add(ImageCrc);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_UPGRADE_REQ);
        }
        /// <summary>
        /// Empty payload. The reply status adds NOT_IN_FW_UPGRADE_MODE = 1, and ERROR moves to 2.
        /// </summary>
        public bool FwuExitFwBleUpgradeReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_FWU_EXITFWBLEUPGRADE_REQ);
        }
        /// <summary>
        /// Takes no arguments. The reply Version is 0 for NOTSUPPORTED or 1 for VERSION1.
        /// </summary>
        public bool RsyncRsyncVersionReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_RSYNC_RSYNCVERSION_REQ);
        }
        /// <summary>
        /// BlockSize is a ushort. The reply returns a status, where BUSY is 2, and a ushort
        /// BlockCount.
        /// </summary>
        public bool RsyncStartRsyncReq(ushort BlockSize)  
        {
        
            Typestream d = new Typestream();
            d.Add(BlockSize);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_RSYNC_STARTRSYNC_REQ);
        }
        /// <summary>
        /// IdContinue is a ushort, and ERsyncReadBlockHashIdContinue names 0xFFFF as UNKNOWN. The
        /// reply gives IdNext, where 0xFFFF means DONE, plus a length-prefixed uint[] of hashes.
        /// </summary>
        public bool RsyncReadBlockHashReq(ushort IdContinue)  
        {
        
            Typestream d = new Typestream();
            d.Add(IdContinue);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_RSYNC_READBLOCKHASH_REQ);
        }
        /// <summary>
        /// Data must not be null. The prefix is the byte count, and the reply returns a
        /// length-prefixed ushort[] of approved ids.
        /// </summary>
        public bool RsyncVerifyStrongHashReq(byte[] Data)  
        {
        
            Typestream d = new Typestream();
            d.Add((uint)Data.Length); //for variable length fields
            d.Add(Data);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_RSYNC_VERIFYSTRONGHASH_REQ);
        }
        /// <summary>
        /// Empty payload, and the reply decodes no fields.
        /// </summary>
        public bool RsyncRecipeStartReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_RSYNC_RECIPESTART_REQ);
        }
        /// <summary>
        /// Sends the uint byte count of RawData followed by the bytes.
        /// </summary>
        public bool RsyncRecipeDataReq(byte[] RawData)  
        {
        
            Typestream d = new Typestream();
            d.Add((uint)RawData.Length); //for variable length fields
            d.Add(RawData);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_RSYNC_RECIPEDATA_REQ);
        }
        /// <summary>
        /// The prefix counts array elements, not bytes. Three block ids give a prefix of 3,
        /// followed by the three ushort values.
        /// </summary>
        public bool RsyncRecipeBlocksReq(ushort[] BlockIds)  
        {
        
            Typestream d = new Typestream();
            d.Add((uint)BlockIds.Length); //for variable length fields
            d.Add(BlockIds);
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_REQ);
        }
        /// <summary>
        /// Empty payload, and the reply decodes no fields.
        /// </summary>
        public bool RsyncRecipeEndReq()  
        {
        
            Typestream d = new Typestream();
          
            return SendRequest(d.ToBytes(), PROTOCOL_SYS_RSYNC_RECIPEEND_REQ);
        }
        
        // Response method declarations
        public bool GenericVersionResp(out ushort[] Sam4s)  
        {
            // Every out parameter is given a default first, because C# requires out parameters to
            // be assigned on every path, including the early return false. On failure, callers get
            // null here.
            Sam4s = null;
            
            byte[] bytes = null;
        
            // If ReadResponse does not deliver a payload for code 0x0001, the method returns false
            // with Sam4s still null. True only means a payload was obtained and unpacked.
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_VERSION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Exactly three ushort values are read. The count 3 is fixed here, not taken from the
        // payload.
        d.Get(out Sam4s, 3);  //for fixed length fields 
        
            return true;
        }
        public bool GenericHardwareResp(out byte[] Board)  
        {
            Board = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_HARDWARE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads a fixed 32-byte Board block, with no length prefix expected.
        d.Get(out Board, 32);  //for fixed length fields 
        
            return true;
        }
        public bool GenericModeResp(out byte Mode)  
        {
            // The default 0 is the same number as BOOTLOADER in EGenericModeMode, so a failed read
            // cannot be told apart from a bootloader reply without checking the return value.
            Mode = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_MODE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Mode);
        
            return true;
        }
        public bool GenericUniqueChipIdResp(out byte[] ChipId)  
        {
            ChipId = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_UNIQUECHIPID_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads a fixed 16 bytes, matching the chip id layout.
        d.Get(out ChipId, 16);  //for fixed length fields 
        
            return true;
        }
        public bool GenericEchoResp(out byte[] ResponseData)  
        {
            ResponseData = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_ECHO_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        uint length_ResponseData;
              // The length prefix comes first as a uint and sets how many bytes the next Get
              // takes. A prefix of 5 yields a five-byte ResponseData.
              d.Get(out length_ResponseData);
              // The uint is cast to int. In an unchecked context a prefix above int.MaxValue, such
              // as 0x80000000, would become negative before reaching Get.
              d.Get(out ResponseData, (int)length_ResponseData); //for variable length fields
          
            return true;
        }
        public bool GenericProtocolResp(out ushort Revision)  
        {
            Revision = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_PROTOCOL_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Revision is a single ushort and is the whole payload.
        d.Get(out Revision);
        
            return true;
        }
        public bool GenericExecuteModeResp(out byte Status)  
        {
            // The default 0 equals OK in EGenericExecuteModeStatus, so the return value, not
            // Status, shows whether a reply was read at all.
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_EXECUTEMODE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool GenericBootloaderVersionResp(out ushort[] Version)  
        {
            Version = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads three ushorts, the same shape as GenericVersionResp.
        d.Get(out Version, 3);  //for fixed length fields 
        
            return true;
        }
        public bool TestLedResp()  
        {
        
            byte[] bytes = null;
        
            // No fields are read, so success only confirms that a response with the LED code
            // arrived.
            if (!ReadResponse(PROTOCOL_SYS_TEST_LED_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool TestButtonsResp(out byte button0, out byte button1)  
        {
            button0 = 0;
            button1 = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_BUTTONS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // button0 is read before button1, the reverse of which would swap the two buttons.
        d.Get(out button0);
        d.Get(out button1);
        
            return true;
        }
        public bool TestResetResp()  
        {
        
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_RESET_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool TestResetcauseResp(out byte cause)  
        {
            // The default 0 equals POWERUP in ETestResetcauseCause, so check the return value
            // before trusting cause.
            cause = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_RESETCAUSE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out cause);
        
            return true;
        }
        public bool TestWatchdogtriggerResp()  
        {
        
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_WATCHDOGTRIGGER_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool TestTestmodeResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_TESTMODE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // This status, like most single-byte statuses in this class, is passed back raw. A true
        // return does not mean the device reported OK.
        d.Get(out status);
        
            return true;
        }
        public bool TestBlinkResp()  
        {
        
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_BLINK_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool TestButtonpressResp()  
        {
        
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_BUTTONPRESS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool TestVolumeResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_VOLUME_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool TestSelectaudioinputResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_SELECTAUDIOINPUT_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool TestSelectaudiotypeResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_SELECTAUDIOTYPE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool TestGetaudioinputResp(out byte audio_in, out byte audio_type)  
        {
            audio_in = 0;
            audio_type = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_GETAUDIOINPUT_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // audio_in is read first and audio_type second, each as one byte. Their enums number
        // values differently from the select requests.
        d.Get(out audio_in);
        d.Get(out audio_type);
        
            return true;
        }
        public bool TestGetaudioOutputResp(out byte spdif_out)  
        {
            spdif_out = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_GETAUDIOOUTPUT_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The default 0 coincides with ON in ETestGetaudioOutputSpdif_out.
        d.Get(out spdif_out);
        
            return true;
        }
        public bool TestTransmitResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_TRANSMIT_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool TestMeasureResp(out ushort value, out byte status)  
        {
            value = 0;
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_MEASURE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // value is read as a ushort before the status byte, so status describes how the
        // measurement went.
        d.Get(out value);
        d.Get(out status);
        
            return true;
        }
        public bool TestConnectorsResp(out byte[] Connector, out byte[] Name0, out byte[] Name1, out byte[] Name2, out byte[] Name3, out byte[] Name4, out byte[] Name5, out byte[] Name6, out byte[] Name7)  
        {
            Connector = null;
            Name0 = null;
            Name1 = null;
            Name2 = null;
            Name3 = null;
            Name4 = null;
            Name5 = null;
            Name6 = null;
            Name7 = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_CONNECTORS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads an 8-byte Connector block first, then eight 16-byte name fields in order from
        // Name0 to Name7.
        d.Get(out Connector, 8);  //for fixed length fields 
        d.Get(out Name0, 16);  //for fixed length fields 
        d.Get(out Name1, 16);  //for fixed length fields 
        d.Get(out Name2, 16);  //for fixed length fields 
        d.Get(out Name3, 16);  //for fixed length fields 
        d.Get(out Name4, 16);  //for fixed length fields 
        d.Get(out Name5, 16);  //for fixed length fields 
        d.Get(out Name6, 16);  //for fixed length fields 
        d.Get(out Name7, 16);  //for fixed length fields 
        
            return true;
        }
        public bool TestTemperatureResp(out short celsius, out byte status)  
        {
            celsius = 0;
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_TEMPERATURE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // celsius is a signed short, so readings below zero come back as negative values.
        d.Get(out celsius);
        d.Get(out status);
        
            return true;
        }
        public bool TestGetRssiResp(out short rssi, out byte status)  
        {
            rssi = 0;
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_GETRSSI_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // rssi is read as a signed short ahead of the status, which may be TIMEOUT = 2.
        d.Get(out rssi);
        d.Get(out status);
        
            return true;
        }
        public bool TestGetNofPatternsResp(out ushort value, out byte status)  
        {
            value = 0;
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_GETNOFPATTERNS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads a ushort value and then a status byte.
        d.Get(out value);
        d.Get(out status);
        
            return true;
        }
        public bool TestPowerRfPaResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_POWERRFPA_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool TestRadioProtocolResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_RADIOPROTOCOL_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool TestSelectMapXTestSignalResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_SELECTMAPXTESTSIGNAL_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool TestSerialNumberResp(out byte[] serial, out byte status)  
        {
            serial = null;
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_SERIALNUMBER_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The 16-byte serial precedes the status byte, so the serial is read even when status
        // reports ERROR.
        d.Get(out serial, 16);  //for fixed length fields 
        d.Get(out status);
        
            return true;
        }
        public bool TestControlDRCResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_CONTROLDRC_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool TestUiButtonResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_TEST_UIBUTTON_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool UpgradeRequestResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_UPGRADE_REQUEST_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status uses EUpgradeRequestStatus, with 0 for OK and 1 for ERROR.
        d.Get(out Status);
        
            return true;
        }
        public bool UpgradeResetResp()  
        {
        
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_UPGRADE_RESET_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool UpgradeEraseResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_UPGRADE_ERASE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool UpgradeWritepageResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_UPGRADE_WRITEPAGE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool UpgradeStatusResp(out byte Status, out byte Percentage)  
        {
            Status = 0;
            Percentage = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_UPGRADE_STATUS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status is read before Percentage. Status 0 here is NA, not OK, because
        // EUpgradeStatusStatus numbers its values differently.
        d.Get(out Status);
        d.Get(out Percentage);
        
            return true;
        }
        public bool UpgradeReadBootFlagsResp(out byte Status, out byte Mode, out byte StateImage0, out byte StateImage1, out byte Image)  
        {
            Status = 0;
            Mode = 0;
            StateImage0 = 0;
            StateImage1 = 0;
            Image = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_UPGRADE_READBOOTFLAGS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads five single bytes in the order Status, Mode, StateImage0, StateImage1, Image. The
        // two image states share the scale from UNKNOWN 0 to APPROVED 5.
        d.Get(out Status);
        d.Get(out Mode);
        d.Get(out StateImage0);
        d.Get(out StateImage1);
        d.Get(out Image);
        
            return true;
        }
        public bool UpgradeResetBootFlagsResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_UPGRADE_RESETBOOTFLAGS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status uses EUpgradeResetBootFlagsStatus, with 0 for OK.
        d.Get(out Status);
        
            return true;
        }
        public bool FlashOpenResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FLASH_OPEN_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool FlashEraseResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FLASH_ERASE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool FlashWritepageResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FLASH_WRITEPAGE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool FlashReadpageResp(out byte Status, out byte[] Data)  
        {
            Status = 0;
            Data = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FLASH_READPAGE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status is read before the fixed 512-byte Data block, and Data is filled whatever Status
        // says.
        d.Get(out Status);
        d.Get(out Data, 512);  //for fixed length fields 
        
            return true;
        }
        public bool FlashCloseResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FLASH_CLOSE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool AudioRemoveInstanceResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_AUDIO_REMOVEINSTANCE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool AudioCreateInstanceResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_AUDIO_CREATEINSTANCE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool AudioRemoveConnectionResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_AUDIO_REMOVECONNECTION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool AudioCreateConnectionResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_AUDIO_CREATECONNECTION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool AudioCodecStatusResp(out ushort activeCodec, out ushort decodeSubMode, out ushort channelConfig, out byte status)  
        {
            activeCodec = 0;
            decodeSubMode = 0;
            channelConfig = 0;
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_AUDIO_CODECSTATUS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads three ushorts, activeCodec, decodeSubMode and channelConfig, and then a single
        // status byte.
        d.Get(out activeCodec);
        d.Get(out decodeSubMode);
        d.Get(out channelConfig);
        d.Get(out status);
        
            return true;
        }
        public bool SettingSetResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SETTING_SET_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool SettingGetResp(out byte status, out uint count, out byte type, out byte[] value)  
        {
            status = 0;
            count = 0;
            type = 0;
            value = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SETTING_GET_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The fields are read in this order: status, count, type, then a uint length and that many
        // value bytes. ESettingGetType adds FLOAT = 7 to the set-side types.
        d.Get(out status);
        d.Get(out count);
        d.Get(out type);
        uint length_value;
              d.Get(out length_value);
              // The value length comes from the preceding prefix, so a string setting of 10 bytes
              // arrives as prefix 10 and ten bytes.
              d.Get(out value, (int)length_value); //for variable length fields
          
            return true;
        }
        public bool SettingTargetsinfoResp(out uint count, out byte[] namelist)  
        {
            count = 0;
            namelist = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SETTING_TARGETSINFO_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // count is read before the length-prefixed namelist block.
        d.Get(out count);
        uint length_namelist;
              d.Get(out length_namelist);
              d.Get(out namelist, (int)length_namelist); //for variable length fields
          
            return true;
        }
        public bool SettingSettingsinfoResp(out uint count)  
        {
            count = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SETTING_SETTINGSINFO_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The whole payload is one uint count.
        d.Get(out count);
        
            return true;
        }
        public bool SettingDescriptorResp(out byte status, out byte type, out uint count, out int min, out uint max, out byte permission, out byte[] name)  
        {
            status = 0;
            type = 0;
            count = 0;
            min = 0;
            max = 0;
            permission = 0;
            name = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SETTING_DESCRIPTOR_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // status, type and count come first. min is read as a signed int while max is a uint,
        // followed by the permission byte (0 read-only, 1 read-write) and a 32-byte name.
        d.Get(out status);
        d.Get(out type);
        d.Get(out count);
        d.Get(out min);
        d.Get(out max);
        d.Get(out permission);
        d.Get(out name, 32);  //for fixed length fields 
        
            return true;
        }
        public bool SettingLockResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SETTING_LOCK_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool SpiTransferResp(out byte status, out byte[] readdata)  
        {
            status = 0;
            readdata = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SPI_TRANSFER_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // status comes before the length-prefixed readdata block.
        d.Get(out status);
        uint length_readdata;
              d.Get(out length_readdata);
              d.Get(out readdata, (int)length_readdata); //for variable length fields
          
            return true;
        }
        public bool SpiWriteResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SPI_WRITE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool SpiReadResp(out byte status, out byte[] readdata)  
        {
            status = 0;
            readdata = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SPI_READ_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Uses the same layout as SpiTransferResp: status, uint length, bytes.
        d.Get(out status);
        uint length_readdata;
              d.Get(out length_readdata);
              d.Get(out readdata, (int)length_readdata); //for variable length fields
          
            return true;
        }
        public bool SpiOpenResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SPI_OPEN_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool SpiCloseResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SPI_CLOSE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool LogCountResp(out uint Count)  
        {
            Count = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_LOG_COUNT_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The whole payload is one uint Count.
        d.Get(out Count);
        
            return true;
        }
        public bool LogInfoResp(out ushort IdFirst, out ushort IdLast, out byte[] Name)  
        {
            IdFirst = 0;
            IdLast = 0;
            Name = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_LOG_INFO_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads IdFirst and IdLast as ushorts, then a length-prefixed Name.
        d.Get(out IdFirst);
        d.Get(out IdLast);
        uint length_Name;
              d.Get(out length_Name);
              d.Get(out Name, (int)length_Name); //for variable length fields
          
            return true;
        }
        public bool LogMessageResp(out byte Status, out ushort Id)  
        {
            Status = 0;
            Id = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_LOG_MESSAGE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads Status and then the ushort Id assigned to the new message.
        d.Get(out Status);
        d.Get(out Id);
        
            return true;
        }
        public bool LogIdGetResp(out byte Status, out byte Type, out byte[] Message)  
        {
            Status = 0;
            Type = 0;
            Message = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_LOG_IDGET_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads Status (1 is NOTFOUND), Type and a length-prefixed Message, in that order.
        d.Get(out Status);
        d.Get(out Type);
        uint length_Message;
              d.Get(out length_Message);
              d.Get(out Message, (int)length_Message); //for variable length fields
          
            return true;
        }
        public bool LogCopyRawResp(out byte Status, out uint Size, out byte Format)  
        {
            Status = 0;
            Size = 0;
            Format = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_LOG_COPYRAW_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads Status, a uint Size and a Format byte.
        d.Get(out Status);
        d.Get(out Size);
        d.Get(out Format);
        
            return true;
        }
        public bool LogReadRawResp(out byte[] Data)  
        {
            Data = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_LOG_READRAW_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Always reads a fixed 512 bytes, independent of the Count sent in LogReadRawReq.
        d.Get(out Data, 512);  //for fixed length fields 
        
            return true;
        }
        public bool LogFlushResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_LOG_FLUSH_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool LogPersistResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_LOG_PERSIST_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool PioPortCountResp(out byte Count)  
        {
            Count = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_PIO_PORTCOUNT_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The whole payload is one byte.
        d.Get(out Count);
        
            return true;
        }
        public bool PioPortStateResp(out byte Status, out byte PinCount, out uint InputPins, out uint OutputPins, out byte[] Configuration)  
        {
            Status = 0;
            PinCount = 0;
            InputPins = 0;
            OutputPins = 0;
            Configuration = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_PIO_PORTSTATE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads Status, PinCount, two uint pin words (InputPins then OutputPins) and a fixed
        // 32-byte Configuration block.
        d.Get(out Status);
        d.Get(out PinCount);
        d.Get(out InputPins);
        d.Get(out OutputPins);
        d.Get(out Configuration, 32);  //for fixed length fields 
        
            return true;
        }
        public bool PioPinOutputSetResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_PIO_PINOUTPUTSET_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status values come from EPioPinOutputSetStatus, where 3 is ERROR_PIN.
        d.Get(out Status);
        
            return true;
        }
        public bool PioPinOutputClearResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool PioPinConfigureResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_PIO_PINCONFIGURE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status 4 is ERROR_CONFIGURATION in EPioPinConfigureStatus.
        d.Get(out Status);
        
            return true;
        }
        public bool SystemActiveStateResp(out byte State)  
        {
            State = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_ACTIVESTATE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The default 0 equals INIT in ESystemActiveStateState.
        d.Get(out State);
        
            return true;
        }
        public bool SystemMapxVersionResp(out byte Status, out ushort CustomerMajor, out ushort CustomerMinor, out ushort FirmwareMajor, out ushort FirmwareMinor, out byte FirmwareServicePack, out byte FirmwareReleaseCandidate)  
        {
            Status = 0;
            CustomerMajor = 0;
            CustomerMinor = 0;
            FirmwareMajor = 0;
            FirmwareMinor = 0;
            FirmwareServicePack = 0;
            FirmwareReleaseCandidate = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_MAPXVERSION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads Status, four ushorts (customer major/minor, firmware major/minor) and two bytes
        // (service pack, release candidate), in that order.
        d.Get(out Status);
        d.Get(out CustomerMajor);
        d.Get(out CustomerMinor);
        d.Get(out FirmwareMajor);
        d.Get(out FirmwareMinor);
        d.Get(out FirmwareServicePack);
        d.Get(out FirmwareReleaseCandidate);
        
            return true;
        }
        public bool SystemNxpVersionResp(out byte Status, out ushort[] NXP)  
        {
            Status = 0;
            NXP = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_NXPVERSION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        // Reads three fixed ushorts after the status byte.
        d.Get(out NXP, 3);  //for fixed length fields 
        
            return true;
        }
        public bool SystemActiveStateNameResp(out byte[] name)  
        {
            name = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_ACTIVESTATENAME_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads a fixed 32-byte name with no prefix.
        d.Get(out name, 32);  //for fixed length fields 
        
            return true;
        }
        public bool SystemHeapResp(out uint Size, out uint Free)  
        {
            Size = 0;
            Free = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_HEAP_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Size is read before Free, both as uints.
        d.Get(out Size);
        d.Get(out Free);
        
            return true;
        }
        public bool SystemNxpStateResp(out byte State)  
        {
            State = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_NXPSTATE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The default 0 equals OFF, so a failed read looks like an unbooted chip unless the return
        // value is checked.
        d.Get(out State);
        
            return true;
        }
        public bool SystemMapxStateResp(out byte State)  
        {
            State = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_MAPXSTATE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Uses the same OFF 0 and BOOTED 1 scale as the NXP state.
        d.Get(out State);
        
            return true;
        }
        public bool SystemTimeResp(out uint TimeMs)  
        {
            TimeMs = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_TIME_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The whole payload is one uint.
        d.Get(out TimeMs);
        
            return true;
        }
        public bool SystemNxpBootloaderResp(out byte Status, out byte SoftwareMajorVersion, out byte SoftwareMinorVersion, out ushort HardwareMajorVersion, out ushort HardwareMinorVersion, out ushort LibMajorVersion, out ushort LibMinorVersion)  
        {
            Status = 0;
            SoftwareMajorVersion = 0;
            SoftwareMinorVersion = 0;
            HardwareMajorVersion = 0;
            HardwareMinorVersion = 0;
            LibMajorVersion = 0;
            LibMinorVersion = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SYSTEM_NXPBOOTLOADER_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads Status, two byte software version parts and then four ushort parts for hardware
        // and library versions.
        d.Get(out Status);
        d.Get(out SoftwareMajorVersion);
        d.Get(out SoftwareMinorVersion);
        d.Get(out HardwareMajorVersion);
        d.Get(out HardwareMinorVersion);
        d.Get(out LibMajorVersion);
        d.Get(out LibMinorVersion);
        
            return true;
        }
        public bool NxpLoaderOpenResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_NXP_LOADEROPEN_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status 0 is OK in ENxpLoaderOpenStatus.
        d.Get(out Status);
        
            return true;
        }
        public bool NxpLoaderCloseResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_NXP_LOADERCLOSE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool NxpWriteMemoryResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_NXP_WRITEMEMORY_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status 0 is OK in ENxpWriteMemoryStatus.
        d.Get(out Status);
        
            return true;
        }
        public bool NxpRadioVectorEnableResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_NXP_RADIOVECTORENABLE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool NxpGenerateStreamIdResp(out uint Id)  
        {
            Id = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_NXP_GENERATESTREAMID_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // The whole payload is one uint Id.
        d.Get(out Id);
        
            return true;
        }
        public bool NxpReadTxCalibrationResp(out byte[] calibrationValues, out byte count, out byte status)  
        {
            calibrationValues = null;
            count = 0;
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_NXP_READTXCALIBRATION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads 18 fixed calibration bytes first, then count and status, so status sits at the end
        // of the payload.
        d.Get(out calibrationValues, 18);  //for fixed length fields 
        d.Get(out count);
        d.Get(out status);
        
            return true;
        }
        public bool NxpSetCalibrationModeResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_NXP_SETCALIBRATIONMODE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status 0 is OK.
        d.Get(out status);
        
            return true;
        }
        public bool NxpTxCalibrationResp(out byte status)  
        {
            status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_NXP_TXCALIBRATION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out status);
        
            return true;
        }
        public bool SelftestPostGlobalStatusResp(out byte Status, out uint Total, out uint Ongoing, out uint Passed, out uint Failed)  
        {
            Status = 0;
            Total = 0;
            Ongoing = 0;
            Passed = 0;
            Failed = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SELFTEST_POSTGLOBALSTATUS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads Status (ONGOING 0, SUCCESS 1, FAILED 2) and then four uint counters.
        d.Get(out Status);
        d.Get(out Total);
        d.Get(out Ongoing);
        d.Get(out Passed);
        d.Get(out Failed);
        
            return true;
        }
        public bool SelftestPostItemStatusResp(out byte Status, out byte[] Name, out byte[] Message)  
        {
            Status = 0;
            Name = null;
            Message = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SELFTEST_POSTITEMSTATUS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads Status, a fixed 32-byte Name, then a uint length and that many Message bytes.
        d.Get(out Status);
        d.Get(out Name, 32);  //for fixed length fields 
        uint length_Message;
              d.Get(out length_Message);
              d.Get(out Message, (int)length_Message); //for variable length fields
          
            return true;
        }
        public bool SelftestPostSetItemStatusResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_SELFTEST_POSTSETITEMSTATUS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status here uses SUCCESS 0 and FAILED 1.
        d.Get(out Status);
        
            return true;
        }
        public bool FwuInfoResp(out ushort Major, out ushort Minor, out ushort Build, out byte ProtocolVersion, out byte[] Date, out byte[] Time, out byte[] Board)  
        {
            Major = 0;
            Minor = 0;
            Build = 0;
            ProtocolVersion = 0;
            Date = null;
            Time = null;
            Board = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_INFO_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads three ushorts, a protocol byte, then fixed text fields of 12, 9 and 32 bytes for
        // Date, Time and Board.
        d.Get(out Major);
        d.Get(out Minor);
        d.Get(out Build);
        d.Get(out ProtocolVersion);
        d.Get(out Date, 12);  //for fixed length fields 
        d.Get(out Time, 9);  //for fixed length fields 
        d.Get(out Board, 32);  //for fixed length fields 
        
            return true;
        }
        public bool FwuStatusResp(out ushort State)  
        {
            State = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_STATUS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // State is a ushort on the wire, though its enum is declared over int.
        d.Get(out State);
        
            return true;
        }
        public bool FwuFlashInfoResp(out uint FlashSize, out uint SectorSize, out ushort PageSize)  
        {
            FlashSize = 0;
            SectorSize = 0;
            PageSize = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_FLASHINFO_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads FlashSize and SectorSize as uints and PageSize as a ushort.
        d.Get(out FlashSize);
        d.Get(out SectorSize);
        d.Get(out PageSize);
        
            return true;
        }
        public bool FwuSectorInfoResp(out byte State, out uint SectorCrc, out byte[] SectorHash, out byte Status)  
        {
            State = 0;
            SectorCrc = 0;
            SectorHash = null;
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_SECTORINFO_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Reads State, a uint SectorCrc, a fixed 32-byte SectorHash and Status last.
        d.Get(out State);
        d.Get(out SectorCrc);
        d.Get(out SectorHash, 32);  //for fixed length fields 
        d.Get(out Status);
        
            return true;
        }
        public bool FwuEraseSectorResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_ERASESECTOR_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status 0 is OK.
        d.Get(out Status);
        
            return true;
        }
        public bool FwuWritePageResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_WRITEPAGE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool FwuVerifyResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_VERIFY_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        d.Get(out Status);
        
            return true;
        }
        public bool FwuUpgradeResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_UPGRADE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status 0 is OK in EFwuUpgradeStatus.
        d.Get(out Status);
        
            return true;
        }
        public bool FwuExitFwBleUpgradeResp(out byte Status)  
        {
            Status = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_FWU_EXITFWBLEUPGRADE_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status 1 here is NOT_IN_FW_UPGRADE_MODE, not a generic error.
        d.Get(out Status);
        
            return true;
        }
        public bool RsyncRsyncVersionResp(out byte Version)  
        {
            Version = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_RSYNC_RSYNCVERSION_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Version 0 means NOTSUPPORTED.
        d.Get(out Version);
        
            return true;
        }
        public bool RsyncStartRsyncResp(out byte Status, out ushort BlockCount)  
        {
            Status = 0;
            BlockCount = 0;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_RSYNC_STARTRSYNC_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // Status comes before the ushort BlockCount.
        d.Get(out Status);
        d.Get(out BlockCount);
        
            return true;
        }
        public bool RsyncReadBlockHashResp(out ushort IdNext, out uint[] Hash)  
        {
            IdNext = 0;
            Hash = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_RSYNC_READBLOCKHASH_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        // IdNext is read first. A value of 0xFFFF (65535, the ushort maximum) is named DONE, and
        // the Hash prefix counts uint elements.
        d.Get(out IdNext);
        uint length_Hash;
              d.Get(out length_Hash);
              d.Get(out Hash, (int)length_Hash); //for variable length fields
          
            return true;
        }
        public bool RsyncVerifyStrongHashResp(out ushort[] ApprovedIds)  
        {
            ApprovedIds = null;
            
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_RSYNC_VERIFYSTRONGHASH_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
        uint length_ApprovedIds;
              // The prefix counts ushort elements, so 4 yields four approved ids.
              d.Get(out length_ApprovedIds);
              d.Get(out ApprovedIds, (int)length_ApprovedIds); //for variable length fields
          
            return true;
        }
        public bool RsyncRecipeStartResp()  
        {
        
            byte[] bytes = null;
        
            // No fields are decoded, so true only confirms that the response code arrived.
            if (!ReadResponse(PROTOCOL_SYS_RSYNC_RECIPESTART_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool RsyncRecipeDataResp()  
        {
        
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEDATA_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool RsyncRecipeBlocksResp()  
        {
        
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        public bool RsyncRecipeEndResp()  
        {
        
            byte[] bytes = null;
        
            if (!ReadResponse(PROTOCOL_SYS_RSYNC_RECIPEEND_RESP, out bytes)) return false;
        
            Typestream d = new Typestream(bytes);
          
            return true;
        }
        // protocol request definitions
        public const int PROTOCOL_SYS_GENERIC_VERSION_REQ = 0x0000;
        /// <summary>
        /// Each response code in this list is its request code plus one, and request codes step by
        /// 4 within a family. GENERIC uses 0x00xx.
        /// </summary>
        public const int PROTOCOL_SYS_GENERIC_VERSION_RESP = 0x0001;
        public const int PROTOCOL_SYS_GENERIC_HARDWARE_REQ = 0x0004;
        public const int PROTOCOL_SYS_GENERIC_HARDWARE_RESP = 0x0005;
        public const int PROTOCOL_SYS_GENERIC_MODE_REQ = 0x0008;
        public const int PROTOCOL_SYS_GENERIC_MODE_RESP = 0x0009;
        /// <summary>
        /// The enums are declared over int while the payload fields are bytes or ushorts, so
        /// callers cast, for example (EGenericModeMode)mode.
        /// </summary>
        public enum EGenericModeMode: int {
            BOOTLOADER = 0, APPLICATION = 1
        }
        public const int PROTOCOL_SYS_GENERIC_UNIQUECHIPID_REQ = 0x000C;
        public const int PROTOCOL_SYS_GENERIC_UNIQUECHIPID_RESP = 0x000D;
        public const int PROTOCOL_SYS_GENERIC_ECHO_REQ = 0x0010;
        public const int PROTOCOL_SYS_GENERIC_ECHO_RESP = 0x0011;
        public const int PROTOCOL_SYS_GENERIC_PROTOCOL_REQ = 0x0014;
        public const int PROTOCOL_SYS_GENERIC_PROTOCOL_RESP = 0x0015;
        public const int PROTOCOL_SYS_GENERIC_EXECUTEMODE_REQ = 0x0018;
        public const int PROTOCOL_SYS_GENERIC_EXECUTEMODE_RESP = 0x0019;
        public enum EGenericExecuteModeMode: int {
            BOOTLOADER = 0, APPLICATION = 1
        }
        public enum EGenericExecuteModeStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_REQ = 0x001C;
        public const int PROTOCOL_SYS_GENERIC_BOOTLOADERVERSION_RESP = 0x001D;
        /// <summary>
        /// TEST commands use 0x01xx. 0x0104 is not listed, so the sequence jumps from 0x0100 to
        /// 0x0108.
        /// </summary>
        public const int PROTOCOL_SYS_TEST_LED_REQ = 0x0100;
        public const int PROTOCOL_SYS_TEST_LED_RESP = 0x0101;
        public const int PROTOCOL_SYS_TEST_BUTTONS_REQ = 0x0108;
        public const int PROTOCOL_SYS_TEST_BUTTONS_RESP = 0x0109;
        public enum ETestButtonsButton0: int {
            RELEASED = 0, PRESSED = 1
        }
        public enum ETestButtonsButton1: int {
            RELEASED = 0, PRESSED = 1
        }
        public const int PROTOCOL_SYS_TEST_RESET_REQ = 0x010C;
        public const int PROTOCOL_SYS_TEST_RESET_RESP = 0x010D;
        public const int PROTOCOL_SYS_TEST_RESETCAUSE_REQ = 0x0110;
        public const int PROTOCOL_SYS_TEST_RESETCAUSE_RESP = 0x0111;
        public enum ETestResetcauseCause: int {
            POWERUP = 0, WATCHDOG = 1, RESETPIN = 2, OTHER = 3
        }
        public const int PROTOCOL_SYS_TEST_WATCHDOGTRIGGER_REQ = 0x0114;
        public const int PROTOCOL_SYS_TEST_WATCHDOGTRIGGER_RESP = 0x0115;
        public const int PROTOCOL_SYS_TEST_TESTMODE_REQ = 0x0118;
        public const int PROTOCOL_SYS_TEST_TESTMODE_RESP = 0x0119;
        public enum ETestTestmodeMode: int {
            NORMAL = 0, TEST = 1
        }
        public enum ETestTestmodeStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_BLINK_REQ = 0x011C;
        public const int PROTOCOL_SYS_TEST_BLINK_RESP = 0x011D;
        public enum ETestBlinkPattern: int {
            SLOW_BLINK = 1, FAST_BLINK = 2
        }
        public enum ETestBlinkLoop: int {
            ONCE = 0, REPEAT = 1
        }
        public const int PROTOCOL_SYS_TEST_BUTTONPRESS_REQ = 0x0120;
        public const int PROTOCOL_SYS_TEST_BUTTONPRESS_RESP = 0x0121;
        public const int PROTOCOL_SYS_TEST_VOLUME_REQ = 0x0124;
        public const int PROTOCOL_SYS_TEST_VOLUME_RESP = 0x0125;
        public enum ETestVolumeMode: int {
            DOWN = 0, UP = 1
        }
        public enum ETestVolumeStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_SELECTAUDIOINPUT_REQ = 0x0128;
        public const int PROTOCOL_SYS_TEST_SELECTAUDIOINPUT_RESP = 0x0129;
        public enum ETestSelectaudioinputInput: int {
            NONE = 0, DIGITAL = 1, ANALOG = 2, AUTO = 3
        }
        public enum ETestSelectaudioinputStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_SELECTAUDIOTYPE_REQ = 0x012C;
        public const int PROTOCOL_SYS_TEST_SELECTAUDIOTYPE_RESP = 0x012D;
        public enum ETestSelectaudiotypeAudiotype: int {
            NONE = 0, MONO = 1, STEREO = 2, AUTO = 3
        }
        public enum ETestSelectaudiotypeStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_GETAUDIOINPUT_REQ = 0x0130;
        public const int PROTOCOL_SYS_TEST_GETAUDIOINPUT_RESP = 0x0131;
        /// <summary>
        /// This enum numbers DIGITAL 0 and ANALOG 1, unlike ETestSelectaudioinputInput.
        /// </summary>
        public enum ETestGetaudioinputAudio_in: int {
            DIGITAL = 0, ANALOG = 1, NONE = 2
        }
        public enum ETestGetaudioinputAudio_type: int {
            STEREO = 0, MONO = 1, OFF = 2
        }
        public const int PROTOCOL_SYS_TEST_GETAUDIOOUTPUT_REQ = 0x0134;
        public const int PROTOCOL_SYS_TEST_GETAUDIOOUTPUT_RESP = 0x0135;
        public enum ETestGetaudioOutputSpdif_out: int {
            ON = 0, OFF = 1
        }
        public const int PROTOCOL_SYS_TEST_TRANSMIT_REQ = 0x0138;
        public const int PROTOCOL_SYS_TEST_TRANSMIT_RESP = 0x0139;
        public enum ETestTransmitStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_MEASURE_REQ = 0x013C;
        public const int PROTOCOL_SYS_TEST_MEASURE_RESP = 0x013D;
        public enum ETestMeasureUnit: int {
            ADC = 0, MV = 1
        }
        public enum ETestMeasureStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_CONNECTORS_REQ = 0x0140;
        public const int PROTOCOL_SYS_TEST_CONNECTORS_RESP = 0x0141;
        public enum ETestConnectorsConnector: int {
            REMOVED = 0, INSERTED = 1, NA = 2
        }
        public const int PROTOCOL_SYS_TEST_TEMPERATURE_REQ = 0x0144;
        public const int PROTOCOL_SYS_TEST_TEMPERATURE_RESP = 0x0145;
        public enum ETestTemperatureSensor: int {
            MCU = 0, BOARD = 1
        }
        public enum ETestTemperatureStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_GETRSSI_REQ = 0x0148;
        public const int PROTOCOL_SYS_TEST_GETRSSI_RESP = 0x0149;
        public enum ETestGetRssiStatus: int {
            OK = 0, ERROR = 1, TIMEOUT = 2
        }
        public const int PROTOCOL_SYS_TEST_GETNOFPATTERNS_REQ = 0x014C;
        public const int PROTOCOL_SYS_TEST_GETNOFPATTERNS_RESP = 0x014D;
        public enum ETestGetNofPatternsStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_POWERRFPA_REQ = 0x0150;
        public const int PROTOCOL_SYS_TEST_POWERRFPA_RESP = 0x0151;
        public enum ETestPowerRfPaStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_RADIOPROTOCOL_REQ = 0x0154;
        public const int PROTOCOL_SYS_TEST_RADIOPROTOCOL_RESP = 0x0155;
        public enum ETestRadioProtocolTestType: int {
            INFO = 1, ECHO = 2, RSSI = 3
        }
        public enum ETestRadioProtocolStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_SELECTMAPXTESTSIGNAL_REQ = 0x0158;
        public const int PROTOCOL_SYS_TEST_SELECTMAPXTESTSIGNAL_RESP = 0x0159;
        public enum ETestSelectMapXTestSignalChannel: int {
            START = 0, STOP = 1, LEFT = 2, RIGHT = 3
        }
        public enum ETestSelectMapXTestSignalStatus: int {
            OK = 0, ERROR = 1, ERROR_QUEUE = 2
        }
        public const int PROTOCOL_SYS_TEST_SERIALNUMBER_REQ = 0x015C;
        public const int PROTOCOL_SYS_TEST_SERIALNUMBER_RESP = 0x015D;
        public enum ETestSerialNumberStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_CONTROLDRC_REQ = 0x0160;
        public const int PROTOCOL_SYS_TEST_CONTROLDRC_RESP = 0x0161;
        public enum ETestControlDRCMode: int {
            /// <summary>
            /// MUTE = 255 is the largest byte value, and 4 is left unnamed.
            /// </summary>
            OFF = 0, AVC = 1, MULTIBAND_AVC = 2, NIGHT = 3, VOLUME = 5, MUTE = 255
        }
        public enum ETestControlDRCStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_TEST_UIBUTTON_REQ = 0x0164;
        public const int PROTOCOL_SYS_TEST_UIBUTTON_RESP = 0x0165;
        public enum ETestUiButtonButton: int {
            SIDE = 0
        }
        public enum ETestUiButtonEvent: int {
            SHORT_PRESS = 0, SHORT_RELEASE = 1, LONG_PRESS = 2, LONG_RELEASE = 3, VERYLONG_PRESS = 4, VERYLONG_RELEASE = 5, ULTRALONG_PRESS = 6
        }
        public enum ETestUiButtonStatus: int {
            OK = 0, ERROR = 1
        }
        /// <summary>
        /// UPGRADE commands use 0x03xx. No 0x02xx family appears in this class.
        /// </summary>
        public const int PROTOCOL_SYS_UPGRADE_REQUEST_REQ = 0x0300;
        public const int PROTOCOL_SYS_UPGRADE_REQUEST_RESP = 0x0301;
        public enum EUpgradeRequestMode: int {
            BOOTLOADER = 0, APPLICATION = 1, UPGRADE = 2, INITIAL = 3
        }
        public enum EUpgradeRequestStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_UPGRADE_RESET_REQ = 0x0304;
        public const int PROTOCOL_SYS_UPGRADE_RESET_RESP = 0x0305;
        public const int PROTOCOL_SYS_UPGRADE_ERASE_REQ = 0x0308;
        public const int PROTOCOL_SYS_UPGRADE_ERASE_RESP = 0x0309;
        public enum EUpgradeEraseStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_UPGRADE_WRITEPAGE_REQ = 0x030C;
        public const int PROTOCOL_SYS_UPGRADE_WRITEPAGE_RESP = 0x030D;
        public enum EUpgradeWritepageStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_UPGRADE_STATUS_REQ = 0x0310;
        public const int PROTOCOL_SYS_UPGRADE_STATUS_RESP = 0x0311;
        public enum EUpgradeStatusStatus: int {
            NA = 0, ERROR = 1, UPGRADING = 2, DONE = 3, WAIT = 4
        }
        public const int PROTOCOL_SYS_UPGRADE_READBOOTFLAGS_REQ = 0x0314;
        public const int PROTOCOL_SYS_UPGRADE_READBOOTFLAGS_RESP = 0x0315;
        public enum EUpgradeReadBootFlagsStatus: int {
            OK = 0, ERROR = 1
        }
        public enum EUpgradeReadBootFlagsMode: int {
            BOOTLOADER = 0, APPLICATION = 1, UPGRADE = 2, VERIFY = 3
        }
        public enum EUpgradeReadBootFlagsStateImage0: int {
            UNKNOWN = 0, VERIFIED = 1, VERIFICATION_FAILED = 2, ACTIVATED = 3, ACTIVATION_FAILED = 4, APPROVED = 5
        }
        public enum EUpgradeReadBootFlagsStateImage1: int {
            UNKNOWN = 0, VERIFIED = 1, VERIFICATION_FAILED = 2, ACTIVATED = 3, ACTIVATION_FAILED = 4, APPROVED = 5
        }
        public enum EUpgradeReadBootFlagsImage: int {
            IMAGE0 = 0, IMAGE1 = 1
        }
        public const int PROTOCOL_SYS_UPGRADE_RESETBOOTFLAGS_REQ = 0x0318;
        public const int PROTOCOL_SYS_UPGRADE_RESETBOOTFLAGS_RESP = 0x0319;
        public enum EUpgradeResetBootFlagsStatus: int {
            OK = 0, ERROR = 1
        }
        public enum EUpgradeResetBootFlagsMode: int {
            BOOTLOADER = 0, APPLICATION = 1, UPGRADE = 2, VERIFY = 3
        }
        public enum EUpgradeResetBootFlagsImage: int {
            IMAGE0 = 0, IMAGE1 = 1
        }
        /// <summary>
        /// FLASH commands use 0x04xx.
        /// </summary>
        public const int PROTOCOL_SYS_FLASH_OPEN_REQ = 0x0400;
        public const int PROTOCOL_SYS_FLASH_OPEN_RESP = 0x0401;
        public enum EFlashOpenStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FLASH_ERASE_REQ = 0x0404;
        public const int PROTOCOL_SYS_FLASH_ERASE_RESP = 0x0405;
        public enum EFlashEraseStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FLASH_WRITEPAGE_REQ = 0x0408;
        public const int PROTOCOL_SYS_FLASH_WRITEPAGE_RESP = 0x0409;
        public enum EFlashWritepageStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FLASH_READPAGE_REQ = 0x040C;
        public const int PROTOCOL_SYS_FLASH_READPAGE_RESP = 0x040D;
        public enum EFlashReadpageStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FLASH_CLOSE_REQ = 0x0410;
        public const int PROTOCOL_SYS_FLASH_CLOSE_RESP = 0x0411;
        public enum EFlashCloseStatus: int {
            OK = 0, ERROR = 1
        }
        /// <summary>
        /// AUDIO commands use 0x05xx.
        /// </summary>
        public const int PROTOCOL_SYS_AUDIO_REMOVEINSTANCE_REQ = 0x0500;
        public const int PROTOCOL_SYS_AUDIO_REMOVEINSTANCE_RESP = 0x0501;
        public enum EAudioRemoveInstanceStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_AUDIO_CREATEINSTANCE_REQ = 0x0504;
        public const int PROTOCOL_SYS_AUDIO_CREATEINSTANCE_RESP = 0x0505;
        public enum EAudioCreateInstanceStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_AUDIO_REMOVECONNECTION_REQ = 0x0508;
        public const int PROTOCOL_SYS_AUDIO_REMOVECONNECTION_RESP = 0x0509;
        public enum EAudioRemoveConnectionStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_AUDIO_CREATECONNECTION_REQ = 0x050C;
        public const int PROTOCOL_SYS_AUDIO_CREATECONNECTION_RESP = 0x050D;
        public enum EAudioCreateConnectionStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_AUDIO_CODECSTATUS_REQ = 0x0510;
        public const int PROTOCOL_SYS_AUDIO_CODECSTATUS_RESP = 0x0511;
        public enum EAudioCodecStatusActiveCodec: int {
            OFF = 0, AAC = 1, PCM = 2, WAV = 3, DOLBYDIGITAL = 4, MP3 = 6, DTS = 7, WMA = 8, DOLBYTRUEHD = 10, FLAC = 13
        }
        public enum EAudioCodecStatusDecodeSubMode: int {
            NOTAVAILABLE = 0, CANTDECODE = 1, OTHER = 2
        }
        public enum EAudioCodecStatusChannelConfig: int {
            NOTAVAILABLE = 0, MONO = 1, STEREO = 2, OTHER = 3
        }
        public enum EAudioCodecStatusStatus: int {
            OK = 0, ERROR = 1
        }
        /// <summary>
        /// SETTING commands use 0x06xx.
        /// </summary>
        public const int PROTOCOL_SYS_SETTING_SET_REQ = 0x0600;
        public const int PROTOCOL_SYS_SETTING_SET_RESP = 0x0601;
        public enum ESettingSetType: int {
            UINT8 = 0, UINT16 = 1, UINT32 = 2, INT8 = 3, INT16 = 4, INT32 = 5, STRING = 6
        }
        public enum ESettingSetStatus: int {
            OK = 0, ERROR_TARGET = 1, ERROR_NAME = 2, ERROR_COUNT = 3, ERROR_RANGE = 4, ERROR_TYPE = 5, ERROR_READONLY = 6, ERROR_INTERNAL = 7, ERROR_LOCKED = 8
        }
        public const int PROTOCOL_SYS_SETTING_GET_REQ = 0x0604;
        public const int PROTOCOL_SYS_SETTING_GET_RESP = 0x0605;
        public enum ESettingGetType: int {
            /// <summary>
            /// FLOAT = 7 appears here but not in ESettingSetType or ESettingDescriptorType.
            /// </summary>
            UINT8 = 0, UINT16 = 1, UINT32 = 2, INT8 = 3, INT16 = 4, INT32 = 5, STRING = 6, FLOAT = 7
        }
        public enum ESettingGetStatus: int {
            OK = 0, ERROR_TARGET = 1, ERROR_NAME = 2, ERROR_LENGTH = 3, ERROR_INTERNAL = 4
        }
        public const int PROTOCOL_SYS_SETTING_TARGETSINFO_REQ = 0x0608;
        public const int PROTOCOL_SYS_SETTING_TARGETSINFO_RESP = 0x0609;
        public const int PROTOCOL_SYS_SETTING_SETTINGSINFO_REQ = 0x060C;
        public const int PROTOCOL_SYS_SETTING_SETTINGSINFO_RESP = 0x060D;
        public const int PROTOCOL_SYS_SETTING_DESCRIPTOR_REQ = 0x0610;
        public const int PROTOCOL_SYS_SETTING_DESCRIPTOR_RESP = 0x0611;
        public enum ESettingDescriptorStatus: int {
            OK = 0, ERROR_TARGET = 1, ERROR_INDEX = 2, ERROR_UNSUPPORTED = 2
        }
        public enum ESettingDescriptorType: int {
            UINT8 = 0, UINT16 = 1, UINT32 = 2, INT8 = 3, INT16 = 4, INT32 = 5, STRING = 6
        }
        public enum ESettingDescriptorPermission: int {
            READONLY = 0, READWRITE = 1
        }
        public const int PROTOCOL_SYS_SETTING_LOCK_REQ = 0x0614;
        public const int PROTOCOL_SYS_SETTING_LOCK_RESP = 0x0615;
        public enum ESettingLockStatus: int {
            OK = 0, ERROR = 1
        }
        public enum ESettingLockMode: int {
            UNLOCK = 0, LOCK = 1
        }
        /// <summary>
        /// SPI commands use 0x07xx.
        /// </summary>
        public const int PROTOCOL_SYS_SPI_TRANSFER_REQ = 0x0700;
        public const int PROTOCOL_SYS_SPI_TRANSFER_RESP = 0x0701;
        public enum ESpiTransferStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_SPI_WRITE_REQ = 0x0704;
        public const int PROTOCOL_SYS_SPI_WRITE_RESP = 0x0705;
        public enum ESpiWriteStatus: int {
            OK = 0, ERROR = 1
        }
        public enum ESpiWriteChipselect: int {
            CHIP_RELEASE = 0, CHIP_STAYLOW = 1
        }
        public const int PROTOCOL_SYS_SPI_READ_REQ = 0x0708;
        public const int PROTOCOL_SYS_SPI_READ_RESP = 0x0709;
        public enum ESpiReadStatus: int {
            OK = 0, ERROR = 1
        }
        public enum ESpiReadChipselect: int {
            CHIP_RELEASE = 0, CHIP_STAYLOW = 1
        }
        public const int PROTOCOL_SYS_SPI_OPEN_REQ = 0x070C;
        public const int PROTOCOL_SYS_SPI_OPEN_RESP = 0x070D;
        public enum ESpiOpenStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_SPI_CLOSE_REQ = 0x0710;
        public const int PROTOCOL_SYS_SPI_CLOSE_RESP = 0x0711;
        public enum ESpiCloseStatus: int {
            OK = 0, ERROR = 1
        }
        /// <summary>
        /// LOG commands use 0x09xx, and no 0x08xx family appears here.
        /// </summary>
        public const int PROTOCOL_SYS_LOG_COUNT_REQ = 0x0900;
        public const int PROTOCOL_SYS_LOG_COUNT_RESP = 0x0901;
        public const int PROTOCOL_SYS_LOG_INFO_REQ = 0x0904;
        public const int PROTOCOL_SYS_LOG_INFO_RESP = 0x0905;
        public const int PROTOCOL_SYS_LOG_MESSAGE_REQ = 0x0908;
        public const int PROTOCOL_SYS_LOG_MESSAGE_RESP = 0x0909;
        public enum ELogMessageType: int {
            FATAL = 0, ERROR = 1, WARNING = 2, INFO = 3, BINARY = 4
        }
        public enum ELogMessageStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_LOG_IDGET_REQ = 0x090C;
        public const int PROTOCOL_SYS_LOG_IDGET_RESP = 0x090D;
        public enum ELogIdGetStatus: int {
            OK = 0, NOTFOUND = 1
        }
        public enum ELogIdGetType: int {
            FATAL = 0, ERROR = 1, WARNING = 2, INFO = 3, BINARY = 4
        }
        public const int PROTOCOL_SYS_LOG_COPYRAW_REQ = 0x0910;
        public const int PROTOCOL_SYS_LOG_COPYRAW_RESP = 0x0911;
        public enum ELogCopyRawFormat: int {
            BOOTLOG0 = 0
        }
        public enum ELogCopyRawStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_LOG_READRAW_REQ = 0x0914;
        public const int PROTOCOL_SYS_LOG_READRAW_RESP = 0x0915;
        public const int PROTOCOL_SYS_LOG_FLUSH_REQ = 0x0918;
        public const int PROTOCOL_SYS_LOG_FLUSH_RESP = 0x0919;
        public enum ELogFlushStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_LOG_PERSIST_REQ = 0x091C;
        public const int PROTOCOL_SYS_LOG_PERSIST_RESP = 0x091D;
        public enum ELogPersistStatus: int {
            OK = 0, ERROR = 1
        }
        /// <summary>
        /// PIO commands use 0x0Axx.
        /// </summary>
        public const int PROTOCOL_SYS_PIO_PORTCOUNT_REQ = 0x0A00;
        public const int PROTOCOL_SYS_PIO_PORTCOUNT_RESP = 0x0A01;
        public const int PROTOCOL_SYS_PIO_PORTSTATE_REQ = 0x0A04;
        public const int PROTOCOL_SYS_PIO_PORTSTATE_RESP = 0x0A05;
        public enum EPioPortStateStatus: int {
            OK = 0, ERROR_NA = 1, ERROR_PORT = 2
        }
        public enum EPioPortStateConfiguration: int {
            INPUT_FLOATING = 0, INPUT_PULLUP = 1, INPUT_PULLDOWN = 2, OUTPUT = 3, OUTPUT_OPENDRAIN = 4, OUTPUT_OPENDRAIN_PULLUP = 5, PERIPHERAL = 6, NA = 7
        }
        public const int PROTOCOL_SYS_PIO_PINOUTPUTSET_REQ = 0x0A08;
        public const int PROTOCOL_SYS_PIO_PINOUTPUTSET_RESP = 0x0A09;
        public enum EPioPinOutputSetStatus: int {
            OK = 0, ERROR_NA = 1, ERROR_PORT = 2, ERROR_PIN = 3
        }
        public const int PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_REQ = 0x0A0C;
        public const int PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_RESP = 0x0A0D;
        public enum EPioPinOutputClearStatus: int {
            OK = 0, ERROR_NA = 1, ERROR_PORT = 2, ERROR_PIN = 3
        }
        public const int PROTOCOL_SYS_PIO_PINCONFIGURE_REQ = 0x0A10;
        public const int PROTOCOL_SYS_PIO_PINCONFIGURE_RESP = 0x0A11;
        public enum EPioPinConfigureConfiguration: int {
            INPUT_FLOATING = 0, INPUT_PULLUP = 1, INPUT_PULLDOWN = 2, OUTPUT = 3
        }
        public enum EPioPinConfigureStatus: int {
            OK = 0, ERROR_NA = 1, ERROR_PORT = 2, ERROR_PIN = 3, ERROR_CONFIGURATION = 4
        }
        /// <summary>
        /// SYSTEM commands use 0x0Bxx.
        /// </summary>
        public const int PROTOCOL_SYS_SYSTEM_ACTIVESTATE_REQ = 0x0B00;
        public const int PROTOCOL_SYS_SYSTEM_ACTIVESTATE_RESP = 0x0B01;
        public enum ESystemActiveStateState: int {
            INIT = 0, UPGRADE = 1, BOOTING = 2, ON = 3, ERROR = 4, TEST = 5, PRODUCTION = 6, SUSPEND = 7, BLE = 8
        }
        public const int PROTOCOL_SYS_SYSTEM_MAPXVERSION_REQ = 0x0B04;
        public const int PROTOCOL_SYS_SYSTEM_MAPXVERSION_RESP = 0x0B05;
        public enum ESystemMapxVersionStatus: int {
            OK = 0, ERROR_NA = 1
        }
        public const int PROTOCOL_SYS_SYSTEM_NXPVERSION_REQ = 0x0B08;
        public const int PROTOCOL_SYS_SYSTEM_NXPVERSION_RESP = 0x0B09;
        public enum ESystemNxpVersionStatus: int {
            /// <summary>
            /// ERROR_NA is 2 here but 1 in the MapX and NXP bootloader status enums.
            /// </summary>
            OK = 0, ERROR_NA = 2
        }
        public const int PROTOCOL_SYS_SYSTEM_ACTIVESTATENAME_REQ = 0x0B0C;
        public const int PROTOCOL_SYS_SYSTEM_ACTIVESTATENAME_RESP = 0x0B0D;
        public const int PROTOCOL_SYS_SYSTEM_HEAP_REQ = 0x0B10;
        public const int PROTOCOL_SYS_SYSTEM_HEAP_RESP = 0x0B11;
        public const int PROTOCOL_SYS_SYSTEM_NXPSTATE_REQ = 0x0B14;
        public const int PROTOCOL_SYS_SYSTEM_NXPSTATE_RESP = 0x0B15;
        public enum ESystemNxpStateState: int {
            OFF = 0, BOOTED = 1
        }
        public const int PROTOCOL_SYS_SYSTEM_MAPXSTATE_REQ = 0x0B18;
        public const int PROTOCOL_SYS_SYSTEM_MAPXSTATE_RESP = 0x0B19;
        public enum ESystemMapxStateState: int {
            OFF = 0, BOOTED = 1
        }
        public const int PROTOCOL_SYS_SYSTEM_TIME_REQ = 0x0B1C;
        public const int PROTOCOL_SYS_SYSTEM_TIME_RESP = 0x0B1D;
        public const int PROTOCOL_SYS_SYSTEM_NXPBOOTLOADER_REQ = 0x0B20;
        public const int PROTOCOL_SYS_SYSTEM_NXPBOOTLOADER_RESP = 0x0B21;
        public enum ESystemNxpBootloaderStatus: int {
            OK = 0, ERROR_NA = 1
        }
        /// <summary>
        /// NXP commands use 0x0Cxx.
        /// </summary>
        public const int PROTOCOL_SYS_NXP_LOADEROPEN_REQ = 0x0C00;
        public const int PROTOCOL_SYS_NXP_LOADEROPEN_RESP = 0x0C01;
        public enum ENxpLoaderOpenStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_NXP_LOADERCLOSE_REQ = 0x0C04;
        public const int PROTOCOL_SYS_NXP_LOADERCLOSE_RESP = 0x0C05;
        public enum ENxpLoaderCloseStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_NXP_WRITEMEMORY_REQ = 0x0C08;
        public const int PROTOCOL_SYS_NXP_WRITEMEMORY_RESP = 0x0C09;
        public enum ENxpWriteMemoryStatus: int {
            OK = 0, ERROR = 1
        }
        public enum ENxpWriteMemoryType: int {
            APPL = 0, RF_LOW = 1, RF_HIGH = 2
        }
        public const int PROTOCOL_SYS_NXP_RADIOVECTORENABLE_REQ = 0x0C0C;
        public const int PROTOCOL_SYS_NXP_RADIOVECTORENABLE_RESP = 0x0C0D;
        public enum ENxpRadioVectorEnableStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_NXP_GENERATESTREAMID_REQ = 0x0C10;
        public const int PROTOCOL_SYS_NXP_GENERATESTREAMID_RESP = 0x0C11;
        public const int PROTOCOL_SYS_NXP_READTXCALIBRATION_REQ = 0x0C14;
        public const int PROTOCOL_SYS_NXP_READTXCALIBRATION_RESP = 0x0C15;
        public enum ENxpReadTxCalibrationStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_NXP_SETCALIBRATIONMODE_REQ = 0x0C18;
        public const int PROTOCOL_SYS_NXP_SETCALIBRATIONMODE_RESP = 0x0C19;
        public enum ENxpSetCalibrationModeMode: int {
            NONE = 0, ALL = 1, NEGATIVE = 2, POSITIVE = 3
        }
        public enum ENxpSetCalibrationModeStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_NXP_TXCALIBRATION_REQ = 0x0C1C;
        public const int PROTOCOL_SYS_NXP_TXCALIBRATION_RESP = 0x0C1D;
        public enum ENxpTxCalibrationStatus: int {
            OK = 0, ERROR = 1
        }
        /// <summary>
        /// SELFTEST commands use 0x0Dxx.
        /// </summary>
        public const int PROTOCOL_SYS_SELFTEST_POSTGLOBALSTATUS_REQ = 0x0D00;
        public const int PROTOCOL_SYS_SELFTEST_POSTGLOBALSTATUS_RESP = 0x0D01;
        public enum ESelftestPostGlobalStatusStatus: int {
            ONGOING = 0, SUCCESS = 1, FAILED = 2
        }
        public const int PROTOCOL_SYS_SELFTEST_POSTITEMSTATUS_REQ = 0x0D04;
        public const int PROTOCOL_SYS_SELFTEST_POSTITEMSTATUS_RESP = 0x0D05;
        public enum ESelftestPostItemStatusStatus: int {
            ONGOING = 0, SUCCESS = 1, FAILED = 2
        }
        public const int PROTOCOL_SYS_SELFTEST_POSTSETITEMSTATUS_REQ = 0x0D08;
        public const int PROTOCOL_SYS_SELFTEST_POSTSETITEMSTATUS_RESP = 0x0D09;
        public enum ESelftestPostSetItemStatusEnforceStatus: int {
            SUCCESS = 0, FAILED = 1
        }
        public enum ESelftestPostSetItemStatusStatus: int {
            SUCCESS = 0, FAILED = 1
        }
        /// <summary>
        /// FWU commands use 0x0Exx.
        /// </summary>
        public const int PROTOCOL_SYS_FWU_INFO_REQ = 0x0E00;
        public const int PROTOCOL_SYS_FWU_INFO_RESP = 0x0E01;
        public const int PROTOCOL_SYS_FWU_STATUS_REQ = 0x0E04;
        public const int PROTOCOL_SYS_FWU_STATUS_RESP = 0x0E05;
        public enum EFwuStatusState: int {
            NA = 0, ERROR = 1, TRANSFER = 2, UPGRADING = 3, SUCCESS = 4, WAIT = 5
        }
        public const int PROTOCOL_SYS_FWU_FLASHINFO_REQ = 0x0E08;
        public const int PROTOCOL_SYS_FWU_FLASHINFO_RESP = 0x0E09;
        public const int PROTOCOL_SYS_FWU_SECTORINFO_REQ = 0x0E0C;
        public const int PROTOCOL_SYS_FWU_SECTORINFO_RESP = 0x0E0D;
        public enum EFwuSectorInfoState: int {
            ERASED = 0, WRITTEN = 1
        }
        public enum EFwuSectorInfoStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FWU_ERASESECTOR_REQ = 0x0E10;
        public const int PROTOCOL_SYS_FWU_ERASESECTOR_RESP = 0x0E11;
        public enum EFwuEraseSectorStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FWU_WRITEPAGE_REQ = 0x0E14;
        public const int PROTOCOL_SYS_FWU_WRITEPAGE_RESP = 0x0E15;
        public enum EFwuWritePageStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FWU_VERIFY_REQ = 0x0E18;
        public const int PROTOCOL_SYS_FWU_VERIFY_RESP = 0x0E19;
        public enum EFwuVerifyStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FWU_UPGRADE_REQ = 0x0E1C;
        public const int PROTOCOL_SYS_FWU_UPGRADE_RESP = 0x0E1D;
        public enum EFwuUpgradeStatus: int {
            OK = 0, ERROR = 1
        }
        public const int PROTOCOL_SYS_FWU_EXITFWBLEUPGRADE_REQ = 0x0E20;
        public const int PROTOCOL_SYS_FWU_EXITFWBLEUPGRADE_RESP = 0x0E21;
        public enum EFwuExitFwBleUpgradeStatus: int {
            OK = 0, NOT_IN_FW_UPGRADE_MODE = 1, ERROR = 2
        }
        /// <summary>
        /// RSYNC commands use 0x0Fxx, the highest family in this class.
        /// </summary>
        public const int PROTOCOL_SYS_RSYNC_RSYNCVERSION_REQ = 0x0F00;
        public const int PROTOCOL_SYS_RSYNC_RSYNCVERSION_RESP = 0x0F01;
        public enum ERsyncRsyncVersionVersion: int {
            NOTSUPPORTED = 0, VERSION1 = 1
        }
        public const int PROTOCOL_SYS_RSYNC_STARTRSYNC_REQ = 0x0F04;
        public const int PROTOCOL_SYS_RSYNC_STARTRSYNC_RESP = 0x0F05;
        public enum ERsyncStartRsyncStatus: int {
            OK = 0, ERROR = 1, BUSY = 2
        }
        public const int PROTOCOL_SYS_RSYNC_READBLOCKHASH_REQ = 0x0F08;
        public const int PROTOCOL_SYS_RSYNC_READBLOCKHASH_RESP = 0x0F09;
        public enum ERsyncReadBlockHashIdNext: int {
            /// <summary>
            /// 0xFFFF is 65535, the largest ushort, and IdNext returns it to mark that no further
            /// block hashes follow.
            /// </summary>
            DONE = 0xFFFF
        }
        public enum ERsyncReadBlockHashIdContinue: int {
            /// <summary>
            /// The same 0xFFFF value is named UNKNOWN when sent as IdContinue.
            /// </summary>
            UNKNOWN = 0xFFFF
        }
        public const int PROTOCOL_SYS_RSYNC_VERIFYSTRONGHASH_REQ = 0x0F0C;
        public const int PROTOCOL_SYS_RSYNC_VERIFYSTRONGHASH_RESP = 0x0F0D;
        public const int PROTOCOL_SYS_RSYNC_RECIPESTART_REQ = 0x0F10;
        public const int PROTOCOL_SYS_RSYNC_RECIPESTART_RESP = 0x0F11;
        public const int PROTOCOL_SYS_RSYNC_RECIPEDATA_REQ = 0x0F14;
        public const int PROTOCOL_SYS_RSYNC_RECIPEDATA_RESP = 0x0F15;
        public const int PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_REQ = 0x0F18;
        public const int PROTOCOL_SYS_RSYNC_RECIPEBLOCKS_RESP = 0x0F19;
        public const int PROTOCOL_SYS_RSYNC_RECIPEEND_REQ = 0x0F1C;
        public const int PROTOCOL_SYS_RSYNC_RECIPEEND_RESP = 0x0F1D;

    }
}
