/*
 * Defines the command numbers that the ProtocolSysDef request and response methods pass to
 * SendRequest and ReadResponse, one REQ/RESP pair for each operation. In each pair the RESP value
 * is the REQ value plus one, and within a group successive pairs mostly step by 4, e.g.
 * FLASH_COUNT 1024/1025, then FLASH_INFO 1028/1029. Each group has its own range, which mostly
 * starts on a multiple of 256 (1024 = 0x400, 1280 = 0x500), though TEST starts at 544 = 0x220. The
 * lines are grouped by feature rather than sorted by value, so to find the next free number you
 * read that group's own entries, not the bottom of the file.
 */
namespace Quabetix.Dex.TvleaProtocol
{
	public abstract partial class ProtocolSysDef: ProtocolBase
	{
		/// This is base for command, request and response below
		public const int PROTOCOL_SYS_GENERIC_VERSION_REQ = 0;
		/// <summary>
		/// GENERIC holds the lowest range, 0 to 37. Because these are const, their values are
		/// compiled into each assembly that uses them, so renumbering one means rebuilding those
		/// callers as well.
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
		public const int PROTOCOL_SYS_GENERIC_VERIFICATION_REQ = 36;
		public const int PROTOCOL_SYS_GENERIC_VERIFICATION_RESP = 37;
		/// <summary>
		/// TEST begins at 544 (0x220) rather than on a multiple of 256 like most groups, and
		/// TESTALIGNMENT and TRACEPRINT are its only pairs.
		/// </summary>
		public const int PROTOCOL_SYS_TEST_TESTALIGNMENT_REQ = 544;
		public const int PROTOCOL_SYS_TEST_TESTALIGNMENT_RESP = 545;
		public const int PROTOCOL_SYS_TEST_TRACEPRINT_REQ = 548;
		public const int PROTOCOL_SYS_TEST_TRACEPRINT_RESP = 549;
		/// <summary>
		/// SYSTEM starts at 1792 (0x700). After FACTORYRESET the next pair is 1804, which leaves
		/// 1796 and 1800 unassigned in this list. The step of 4 then resumes up to RESETCODEC at
		/// 1852/1853.
		/// </summary>
		public const int PROTOCOL_SYS_SYSTEM_FACTORYRESET_REQ = 1792;
		public const int PROTOCOL_SYS_SYSTEM_FACTORYRESET_RESP = 1793;
		public const int PROTOCOL_SYS_SYSTEM_GETNUMSTREAMS_REQ = 1804;
		public const int PROTOCOL_SYS_SYSTEM_GETNUMSTREAMS_RESP = 1805;
		public const int PROTOCOL_SYS_SYSTEM_LOCKDEBUG_REQ = 1808;
		public const int PROTOCOL_SYS_SYSTEM_LOCKDEBUG_RESP = 1809;
		public const int PROTOCOL_SYS_SYSTEM_STATE_REQ = 1812;
		public const int PROTOCOL_SYS_SYSTEM_STATE_RESP = 1813;
		public const int PROTOCOL_SYS_SYSTEM_SELFTEST_REQ = 1816;
		public const int PROTOCOL_SYS_SYSTEM_SELFTEST_RESP = 1817;
		public const int PROTOCOL_SYS_SYSTEM_AUDIOPLAY_REQ = 1820;
		public const int PROTOCOL_SYS_SYSTEM_AUDIOPLAY_RESP = 1821;
		public const int PROTOCOL_SYS_SYSTEM_AUDIOSTOP_REQ = 1824;
		public const int PROTOCOL_SYS_SYSTEM_AUDIOSTOP_RESP = 1825;
		public const int PROTOCOL_SYS_SYSTEM_DEFAULTRESET_REQ = 1828;
		public const int PROTOCOL_SYS_SYSTEM_DEFAULTRESET_RESP = 1829;
		public const int PROTOCOL_SYS_SYSTEM_TEMPERATUREFAILCONFIGURE_REQ = 1832;
		public const int PROTOCOL_SYS_SYSTEM_TEMPERATUREFAILCONFIGURE_RESP = 1833;
		public const int PROTOCOL_SYS_SYSTEM_AUDIOSYNC_REQ = 1836;
		public const int PROTOCOL_SYS_SYSTEM_AUDIOSYNC_RESP = 1837;
		public const int PROTOCOL_SYS_SYSTEM_AUDIOANALYZEBUFFERUSAGE_REQ = 1840;
		public const int PROTOCOL_SYS_SYSTEM_AUDIOANALYZEBUFFERUSAGE_RESP = 1841;
		public const int PROTOCOL_SYS_SYSTEM_PWMLEDS_REQ = 1844;
		public const int PROTOCOL_SYS_SYSTEM_PWMLEDS_RESP = 1845;
		public const int PROTOCOL_SYS_SYSTEM_TRANSITION_REQ = 1848;
		public const int PROTOCOL_SYS_SYSTEM_TRANSITION_RESP = 1849;
		public const int PROTOCOL_SYS_SYSTEM_RESETCODEC_REQ = 1852;
		public const int PROTOCOL_SYS_SYSTEM_RESETCODEC_RESP = 1853;
		/// <summary>
		/// RADIOTEST holds five pairs, at 2304 (0x900), 2308, 2312, 2316 and 2320.
		/// </summary>
		public const int PROTOCOL_SYS_RADIOTEST_TXSTART_REQ = 2304;
		public const int PROTOCOL_SYS_RADIOTEST_TXSTART_RESP = 2305;
		public const int PROTOCOL_SYS_RADIOTEST_STOP_REQ = 2308;
		public const int PROTOCOL_SYS_RADIOTEST_STOP_RESP = 2309;
		public const int PROTOCOL_SYS_RADIOTEST_TRANSMIT_REQ = 2312;
		public const int PROTOCOL_SYS_RADIOTEST_TRANSMIT_RESP = 2313;
		public const int PROTOCOL_SYS_RADIOTEST_RECEIVE_REQ = 2316;
		public const int PROTOCOL_SYS_RADIOTEST_RECEIVE_RESP = 2317;
		public const int PROTOCOL_SYS_RADIOTEST_ANTENNA_REQ = 2320;
		public const int PROTOCOL_SYS_RADIOTEST_ANTENNA_RESP = 2321;
		/// <summary>
		/// DSP starts at 2816 (0xB00), and its fourteen pairs run without gaps up to MUX at
		/// 2868/2869.
		/// </summary>
		public const int PROTOCOL_SYS_DSP_PLAY_REQ = 2816;
		public const int PROTOCOL_SYS_DSP_PLAY_RESP = 2817;
		public const int PROTOCOL_SYS_DSP_STOP_REQ = 2820;
		public const int PROTOCOL_SYS_DSP_STOP_RESP = 2821;
		public const int PROTOCOL_SYS_DSP_MIXER_REQ = 2824;
		public const int PROTOCOL_SYS_DSP_MIXER_RESP = 2825;
		public const int PROTOCOL_SYS_DSP_TESTTONE_REQ = 2828;
		public const int PROTOCOL_SYS_DSP_TESTTONE_RESP = 2829;
		public const int PROTOCOL_SYS_DSP_LUFSSTART_REQ = 2832;
		public const int PROTOCOL_SYS_DSP_LUFSSTART_RESP = 2833;
		public const int PROTOCOL_SYS_DSP_LUFSRESULT_REQ = 2836;
		public const int PROTOCOL_SYS_DSP_LUFSRESULT_RESP = 2837;
		public const int PROTOCOL_SYS_DSP_SPDIFTHROUGH_REQ = 2840;
		public const int PROTOCOL_SYS_DSP_SPDIFTHROUGH_RESP = 2841;
		public const int PROTOCOL_SYS_DSP_POWER_REQ = 2844;
		public const int PROTOCOL_SYS_DSP_POWER_RESP = 2845;
		public const int PROTOCOL_SYS_DSP_PIO_REQ = 2848;
		public const int PROTOCOL_SYS_DSP_PIO_RESP = 2849;
		public const int PROTOCOL_SYS_DSP_DEBUGCODEC_REQ = 2852;
		public const int PROTOCOL_SYS_DSP_DEBUGCODEC_RESP = 2853;
		public const int PROTOCOL_SYS_DSP_TEMPSTART_REQ = 2856;
		public const int PROTOCOL_SYS_DSP_TEMPSTART_RESP = 2857;
		public const int PROTOCOL_SYS_DSP_TEMPSTOP_REQ = 2860;
		public const int PROTOCOL_SYS_DSP_TEMPSTOP_RESP = 2861;
		public const int PROTOCOL_SYS_DSP_PCMDST_REQ = 2864;
		public const int PROTOCOL_SYS_DSP_PCMDST_RESP = 2865;
		public const int PROTOCOL_SYS_DSP_MUX_REQ = 2868;
		public const int PROTOCOL_SYS_DSP_MUX_RESP = 2869;
		/// <summary>
		/// FWU starts at 4608 (0x1200). Its FLASHINFO, ERASESECTOR and WRITEPAGE pairs are separate
		/// numbers from the FLASH group's pairs in the 1024 range.
		/// </summary>
		public const int PROTOCOL_SYS_FWU_INFO_REQ = 4608;
		public const int PROTOCOL_SYS_FWU_INFO_RESP = 4609;
		public const int PROTOCOL_SYS_FWU_STATUS_REQ = 4612;
		public const int PROTOCOL_SYS_FWU_STATUS_RESP = 4613;
		public const int PROTOCOL_SYS_FWU_FLASHINFO_REQ = 4616;
		public const int PROTOCOL_SYS_FWU_FLASHINFO_RESP = 4617;
		public const int PROTOCOL_SYS_FWU_SECTORINFO_REQ = 4620;
		public const int PROTOCOL_SYS_FWU_SECTORINFO_RESP = 4621;
		public const int PROTOCOL_SYS_FWU_ERASESECTOR_REQ = 4624;
		public const int PROTOCOL_SYS_FWU_ERASESECTOR_RESP = 4625;
		/// <summary>
		/// FwuWritePageReq sends Sector and Page as uint values, followed by Data added with a
		/// fixed count of 512. FLASH_WRITEPAGE at 1036 instead sends a uint length in front of data
		/// of varying size.
		/// </summary>
		public const int PROTOCOL_SYS_FWU_WRITEPAGE_REQ = 4628;
		public const int PROTOCOL_SYS_FWU_WRITEPAGE_RESP = 4629;
		public const int PROTOCOL_SYS_FWU_UPGRADE_REQ = 4632;
		public const int PROTOCOL_SYS_FWU_UPGRADE_RESP = 4633;
		public const int PROTOCOL_SYS_FWU_CANCEL_REQ = 4636;
		public const int PROTOCOL_SYS_FWU_CANCEL_RESP = 4637;
		/// <summary>
		/// RSYNC starts at 5888 (0x1700), and its step is not uniform. 5892 and 5904 are
		/// unassigned, so READWEAKHASH sits at 5896 and RECIPESTART at 5908.
		/// </summary>
		public const int PROTOCOL_SYS_RSYNC_START_REQ = 5888;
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
		/// <summary>
		/// RECIPE is declared before RECIPEEND but has the higher number (5924 against 5920), so in
		/// this group the order of declaration does not match numeric order.
		/// </summary>
		public const int PROTOCOL_SYS_RSYNC_RECIPE_REQ = 5924;
		public const int PROTOCOL_SYS_RSYNC_RECIPE_RESP = 5925;
		public const int PROTOCOL_SYS_RSYNC_RECIPEEND_REQ = 5920;
		public const int PROTOCOL_SYS_RSYNC_RECIPEEND_RESP = 5921;
		/// <summary>
		/// DTM uses 7168 (0x1C00) to 7189. Each of its six response methods reads a ushort first
		/// and then a byte Status, whose values are given by the EDtm*Status enumerations.
		/// </summary>
		public const int PROTOCOL_SYS_DTM_SETUP_REQ = 7168;
		public const int PROTOCOL_SYS_DTM_SETUP_RESP = 7169;
		public const int PROTOCOL_SYS_DTM_TRANSMIT_REQ = 7172;
		public const int PROTOCOL_SYS_DTM_TRANSMIT_RESP = 7173;
		public const int PROTOCOL_SYS_DTM_RECEIVE_REQ = 7176;
		public const int PROTOCOL_SYS_DTM_RECEIVE_RESP = 7177;
		public const int PROTOCOL_SYS_DTM_END_REQ = 7180;
		public const int PROTOCOL_SYS_DTM_END_RESP = 7181;
		public const int PROTOCOL_SYS_DTM_RAW_REQ = 7184;
		public const int PROTOCOL_SYS_DTM_RAW_RESP = 7185;
		public const int PROTOCOL_SYS_DTM_CONFIG_REQ = 7188;
		public const int PROTOCOL_SYS_DTM_CONFIG_RESP = 7189;
		/// <summary>
		/// COMLOG (5632, 0x1600) is listed after DTM, but in value it lies between FWU and RSYNC.
		/// </summary>
		public const int PROTOCOL_SYS_COMLOG_CHANNELCOUNT_REQ = 5632;
		public const int PROTOCOL_SYS_COMLOG_CHANNELCOUNT_RESP = 5633;
		public const int PROTOCOL_SYS_COMLOG_CHANNELINFO_REQ = 5636;
		public const int PROTOCOL_SYS_COMLOG_CHANNELINFO_RESP = 5637;
		public const int PROTOCOL_SYS_COMLOG_READ_REQ = 5640;
		public const int PROTOCOL_SYS_COMLOG_READ_RESP = 5641;
		/// <summary>
		/// FLASH (1024, 0x400) sends a byte Device index with every request except COUNT. Device 0
		/// is the first device.
		/// </summary>
		public const int PROTOCOL_SYS_FLASH_COUNT_REQ = 1024;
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
		/// <summary>
		/// LED (1280, 0x500) runs without gaps up to PATTERN at 1300/1301.
		/// </summary>
		public const int PROTOCOL_SYS_LED_COUNT_REQ = 1280;
		public const int PROTOCOL_SYS_LED_COUNT_RESP = 1281;
		public const int PROTOCOL_SYS_LED_INFO_REQ = 1284;
		public const int PROTOCOL_SYS_LED_INFO_RESP = 1285;
		public const int PROTOCOL_SYS_LED_SET_REQ = 1288;
		public const int PROTOCOL_SYS_LED_SET_RESP = 1289;
		public const int PROTOCOL_SYS_LED_GET_REQ = 1292;
		public const int PROTOCOL_SYS_LED_GET_RESP = 1293;
		public const int PROTOCOL_SYS_LED_SETINTENSITY_REQ = 1296;
		public const int PROTOCOL_SYS_LED_SETINTENSITY_RESP = 1297;
		public const int PROTOCOL_SYS_LED_PATTERN_REQ = 1300;
		public const int PROTOCOL_SYS_LED_PATTERN_RESP = 1301;
		/// <summary>
		/// LOG holds the highest range, 7424 (0x1D00) to 7457. COPYRAW at 7440 fills a transfer
		/// buffer, which READRAW at 7444 then reads back in pieces, per the parameter docs on those
		/// methods.
		/// </summary>
		public const int PROTOCOL_SYS_LOG_COUNT_REQ = 7424;
		public const int PROTOCOL_SYS_LOG_COUNT_RESP = 7425;
		public const int PROTOCOL_SYS_LOG_INFO_REQ = 7428;
		public const int PROTOCOL_SYS_LOG_INFO_RESP = 7429;
		public const int PROTOCOL_SYS_LOG_MESSAGE_REQ = 7432;
		public const int PROTOCOL_SYS_LOG_MESSAGE_RESP = 7433;
		public const int PROTOCOL_SYS_LOG_IDGET_REQ = 7436;
		public const int PROTOCOL_SYS_LOG_IDGET_RESP = 7437;
		public const int PROTOCOL_SYS_LOG_COPYRAW_REQ = 7440;
		public const int PROTOCOL_SYS_LOG_COPYRAW_RESP = 7441;
		public const int PROTOCOL_SYS_LOG_READRAW_REQ = 7444;
		public const int PROTOCOL_SYS_LOG_READRAW_RESP = 7445;
		public const int PROTOCOL_SYS_LOG_FLUSH_REQ = 7448;
		public const int PROTOCOL_SYS_LOG_FLUSH_RESP = 7449;
		public const int PROTOCOL_SYS_LOG_PERSIST_REQ = 7452;
		public const int PROTOCOL_SYS_LOG_PERSIST_RESP = 7453;
		public const int PROTOCOL_SYS_LOG_CLEAR_REQ = 7456;
		public const int PROTOCOL_SYS_LOG_CLEAR_RESP = 7457;
		/// <summary>
		/// SETTING (1536, 0x600) lies between LED and PIO in value. Its requests name a 32-byte
		/// Target, and SET and GET also add a 32-byte Name.
		/// </summary>
		public const int PROTOCOL_SYS_SETTING_SET_REQ = 1536;
		public const int PROTOCOL_SYS_SETTING_SET_RESP = 1537;
		public const int PROTOCOL_SYS_SETTING_GET_REQ = 1540;
		public const int PROTOCOL_SYS_SETTING_GET_RESP = 1541;
		public const int PROTOCOL_SYS_SETTING_TARGETSINFO_REQ = 1544;
		public const int PROTOCOL_SYS_SETTING_TARGETSINFO_RESP = 1545;
		public const int PROTOCOL_SYS_SETTING_SETTINGSINFO_REQ = 1548;
		public const int PROTOCOL_SYS_SETTING_SETTINGSINFO_RESP = 1549;
		public const int PROTOCOL_SYS_SETTING_DESCRIPTOR_REQ = 1552;
		public const int PROTOCOL_SYS_SETTING_DESCRIPTOR_RESP = 1553;
		/// <summary>
		/// PIO (2560, 0xA00) is listed this late, but in value it lies between RADIOTEST and DSP.
		/// </summary>
		public const int PROTOCOL_SYS_PIO_PORTCOUNT_REQ = 2560;
		public const int PROTOCOL_SYS_PIO_PORTCOUNT_RESP = 2561;
		public const int PROTOCOL_SYS_PIO_PORTSTATE_REQ = 2564;
		public const int PROTOCOL_SYS_PIO_PORTSTATE_RESP = 2565;
		public const int PROTOCOL_SYS_PIO_PINOUTPUTSET_REQ = 2568;
		public const int PROTOCOL_SYS_PIO_PINOUTPUTSET_RESP = 2569;
		public const int PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_REQ = 2572;
		public const int PROTOCOL_SYS_PIO_PINOUTPUTCLEAR_RESP = 2573;
		public const int PROTOCOL_SYS_PIO_PINCONFIGURE_REQ = 2576;
		public const int PROTOCOL_SYS_PIO_PINCONFIGURE_RESP = 2577;
		/// <summary>
		/// BUTTONS (3840, 0xF00) is the only group whose values fall between DSP and FWU.
		/// </summary>
		public const int PROTOCOL_SYS_BUTTONS_COUNT_REQ = 3840;
		public const int PROTOCOL_SYS_BUTTONS_COUNT_RESP = 3841;
		public const int PROTOCOL_SYS_BUTTONS_READ_REQ = 3844;
		public const int PROTOCOL_SYS_BUTTONS_READ_RESP = 3845;
		public const int PROTOCOL_SYS_BUTTONS_OVERRIDE_REQ = 3848;
		public const int PROTOCOL_SYS_BUTTONS_OVERRIDE_RESP = 3849;
		public const int PROTOCOL_SYS_BUTTONS_SET_REQ = 3852;
		public const int PROTOCOL_SYS_BUTTONS_SET_RESP = 3853;
		/// <summary>
		/// MONITOR (6144, 0x1800) and the STREAM group after it (6400, 0x1900) fall between RSYNC
		/// and DTM in value.
		/// </summary>
		public const int PROTOCOL_SYS_MONITOR_INFO_REQ = 6144;
		public const int PROTOCOL_SYS_MONITOR_INFO_RESP = 6145;
		public const int PROTOCOL_SYS_MONITOR_GROUPINFO_REQ = 6148;
		public const int PROTOCOL_SYS_MONITOR_GROUPINFO_RESP = 6149;
		public const int PROTOCOL_SYS_MONITOR_DESCRIPTORINFO_REQ = 6152;
		public const int PROTOCOL_SYS_MONITOR_DESCRIPTORINFO_RESP = 6153;
		public const int PROTOCOL_SYS_MONITOR_DESCRIPTOR_REQ = 6156;
		public const int PROTOCOL_SYS_MONITOR_DESCRIPTOR_RESP = 6157;
		public const int PROTOCOL_SYS_MONITOR_READ_REQ = 6160;
		public const int PROTOCOL_SYS_MONITOR_READ_RESP = 6161;
		public const int PROTOCOL_SYS_STREAM_INFO_REQ = 6400;
		public const int PROTOCOL_SYS_STREAM_INFO_RESP = 6401;
		public const int PROTOCOL_SYS_STREAM_RESET_REQ = 6404;
		public const int PROTOCOL_SYS_STREAM_RESET_RESP = 6405;
		public const int PROTOCOL_SYS_STREAM_READ_REQ = 6408;
		/// <summary>
		/// STREAM_READ_RESP at 6409 ends the list. A new pair should take the next step of 4 in its
		/// group's range and must not reuse an existing number, since ReadResponse is told which
		/// RESP value to expect.
		/// </summary>
		public const int PROTOCOL_SYS_STREAM_READ_RESP = 6409;

	}
}
