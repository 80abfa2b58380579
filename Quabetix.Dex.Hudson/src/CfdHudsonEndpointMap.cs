/*
 * Holds preset channel configurations, one `HudsonChannelConfiguration` per named channel, holding
 * the endpoint number, SLIP, CRC8 and reliable flags and retry settings. The CFD map assigns
 * endpoints 0 to 10. The TS3 map reuses endpoint 0 for its single system channel. The presets are
 * meant to be read when a `HudsonEndpoint` is built, whose constructor takes the same settings as
 * separate arguments.
 */
namespace Quabetix.Dex.Hudson
{
    /// <summary>
    /// Plain settings bag for one channel; it has no validation, so any byte or count is accepted
    /// as set.
    /// </summary>
    public class HudsonChannelConfiguration
    {
        public byte hudsonEndpoint { get; set; }
        public bool bSlip { get; set; }
        public bool bCrc8 { get; set; }

        public bool bReliable { get; set; }

        /// <summary>
        /// `HudsonEndpoint` compares this against elapsed `TotalMilliseconds`, so it is in
        /// milliseconds; half of it is also the delayed-ack interval.
        /// </summary>
        public uint iRetryTimeout { get; set; }

        /// <summary>
        /// Number of timeout-driven rewinds allowed before the endpoint reports that the retry
        /// maximum was exceeded.
        /// </summary>
        public uint iRetryMaxCount { get; set; }
    }

    public static class CfdHudsonEndpointMap
    {
        /// <summary>
        /// These are mutable static instances, not copies, so changing a property on one changes it
        /// for every user of that preset.
        /// </summary>
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_USB_CTRL = new HudsonChannelConfiguration { hudsonEndpoint = 0 /* 0x00 */, bSlip = false, bCrc8 = false, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 };
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_USB_DATA = new HudsonChannelConfiguration { hudsonEndpoint = 1 /* 0x01 */, bSlip = false, bCrc8 = false, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 };
        /// <summary>
        /// Reliable channels also set CRC8; `HudsonEndpoint` turns CRC8 on whenever reliable is
        /// requested anyway.
        /// </summary>
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_BT_CTRL = new HudsonChannelConfiguration { hudsonEndpoint = 2 /* 0x02 */, bSlip = true, bCrc8 = true, bReliable = true, iRetryTimeout = 500, iRetryMaxCount = 10 };
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_BT_DATA = new HudsonChannelConfiguration { hudsonEndpoint = 3 /* 0x03 */, bSlip = true, bCrc8 = true, bReliable = true, iRetryTimeout = 500, iRetryMaxCount = 10 };
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_DONGLE_CTRL = new HudsonChannelConfiguration { hudsonEndpoint = 4 /* 0x04 */, bSlip = false, bCrc8 = false, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 };
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_USB_SYSTEM = new HudsonChannelConfiguration { hudsonEndpoint = 5 /* 0x05 */, bSlip = false, bCrc8 = false, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 };
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_CSR_CTRL = new HudsonChannelConfiguration { hudsonEndpoint = 6 /* 0x06 */, bSlip = false, bCrc8 = false, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 };
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_APP_SYSTEM = new HudsonChannelConfiguration { hudsonEndpoint = 7 /* 0x07 */, bSlip = true, bCrc8 = true, bReliable = true, iRetryTimeout = 500, iRetryMaxCount = 10 };
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_BT_SYSTEM = new HudsonChannelConfiguration { hudsonEndpoint = 8 /* 0x08 */, bSlip = true, bCrc8 = true, bReliable = true, iRetryTimeout = 500, iRetryMaxCount = 10 };
        /// <summary>
        /// The APP control and data channels are framed and checksummed but not reliable, so they
        /// use credit-based flow with per-datagram sequence checks.
        /// </summary>
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_APP_CTRL = new HudsonChannelConfiguration { hudsonEndpoint = 9 /* 0x09 */, bSlip = true, bCrc8 = true, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 };
        public static HudsonChannelConfiguration CFD_COMM_CHANNELID_APP_DATA = new HudsonChannelConfiguration { hudsonEndpoint = 10 /* 0x0A */, bSlip = true, bCrc8 = true, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 };
    }

    public static class Ts3HudsonEndpointMap
    {
        /// <summary>
        /// Endpoint 0 here is the same number as the CFD USB control channel; the two maps describe
        /// different devices.
        /// </summary>
        public static HudsonChannelConfiguration TS3_COMM_CHANNELID_USB_SYSTEM = new HudsonChannelConfiguration { hudsonEndpoint = 0 /* 0x00 */, bSlip = false, bCrc8 = false, bReliable = false, iRetryTimeout = 500, iRetryMaxCount = 10 };
    }
}
