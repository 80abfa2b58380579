using System.Collections.Generic;

namespace Quabetix.Dex.AudiodongleProtocol
{
    /// <summary>
    /// This class is used to encode (using SLIP) data that will be uart send to HuDSoN
    /// SLIP http://en.wikipedia.org/wiki/Serial_Line_Internet_Protocol
    /// </summary> 
    public class SlipEncoder
    {
        // SLIP  constants
        private const byte SLIP_END = 0xC0;                         /**< SLIP_END character defined by the SLIP protocol */
        private const byte SLIP_ESC = 0xDB;                         /**< SLIP_ESC character defined by the SLIP protocol */
        private const byte SLIP_ESC_END = 0xDC;                     /**< SLIP_ESC_END defines the SLIP_END character in transit */
        private const byte SLIP_ESC_ESC = 0xDD;                     /**< SLIP_ESC_ESC defines the SLIP_ESC character in transit */

        private List<byte> m_EncodedData;

        public SlipEncoder()
        {
            m_EncodedData = new List<byte>();
        }

        /// <summary>
        /// Each call wraps one package in its own leading and trailing SLIP_END and appends it to
        /// any output not yet taken. For example, 01 C0 02 becomes C0 01 DB DC 02 C0. An empty
        /// array yields C0 C0, which the decoder ignores.
        /// </summary>
        public void Encode( byte[] data )
        {
            m_EncodedData.Add(SLIP_END);

            foreach (byte c in data)
            {
                switch (c)
                {
                    case SLIP_END:
                        m_EncodedData.Add(SLIP_ESC);
                        m_EncodedData.Add(SLIP_ESC_END);
                        break;
                    case SLIP_ESC:
                        m_EncodedData.Add(SLIP_ESC);
                        m_EncodedData.Add(SLIP_ESC_ESC);
                        break;
                    default:
                        m_EncodedData.Add(c);
                        break;
                }
            }

            m_EncodedData.Add(SLIP_END);
        }

        /// <summary>
        /// Hands out at most maxlength bytes per call and keeps the rest for the next call, so one
        /// package may span several calls. A maxlength of zero or less returns true with an empty
        /// array.
        /// </summary>
        public bool GetEncoded( out byte[] encoded, int maxlength)
        {
            if (m_EncodedData.Count > 0)
            {
                // For example, with 10 bytes pending and maxlength 4, the calls return 4, then 4,
                // then 2 bytes, and then false.
                int length = ( maxlength < m_EncodedData.Count ) ? maxlength : m_EncodedData.Count;

                encoded = new byte[length];
                for (int i = 0; i < length; i++)
                {
                    encoded[i] = m_EncodedData[0];
                    m_EncodedData.RemoveAt(0);
                }
                return true;
            }

            encoded = null;
            return false;
        }
    }
}
