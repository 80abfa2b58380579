namespace Quabetix.Dex.Hudson
{
    /// <summary>
    /// Definitions shared by Hudson and its endpoints.
    /// </summary>
    public class HudsonCommon
    {
        /// <summary>
        /// What an endpoint reports: DETECTED_* it found in a datagram it received, RECEIVED_* the
        /// peer reported in an error indication.
        /// </summary>
        public enum EHudsonErrorCodes
        {
            NOT_READY,
            DETECTED_MALFORMED_DATAGRAM,
            DETECTED_CRC8_MISSING,
            DETECTED_CRC8_MISMATCH,
            DETECTED_SEQUENCE_ERROR,
            DETECTED_RETRY_MAX_EXCEEDED,
            RECEIVED_UNSUPPORTED_PROTOCOL,
            RECEIVED_OVERFLOW_ERROR,
            RECEIVED_SEQUENCE_ERROR
        }
    }
}
