using System.Collections.Generic;

namespace Quabetix.Dex.Hudson
{
    /**
     *  SlipEncoder implementation.
     *  Simple serial line protocol (SLIP) separates packets by a byte, called SLIP END.
     *  To avoid ambiguity with user data, the END byte is escaped by adding an ESC byte
     *  as a prefix. Therefore, the encoding algorithm must also replace occurrences of the
     *  ESC by two characters.
     */
    public class SlipEncoder
    {
        private List<byte> m_EncodedData;

        private const byte SLIP_END = 0xC0;
        private const byte SLIP_ESC = 0xDB;
        private const byte SLIP_ESC_END = 0xDC;
        private const byte SLIP_ESC_ESC = 0xDD;

        public SlipEncoder()
        {
            m_EncodedData = new List<byte>();
        }

        //applies SLIP encoding to data, adds SLIP characters (start/end etc.)
        public void Encode(byte[] data)
        {
            m_EncodedData.Add(SLIP_END);
            foreach (byte unencodedByte in data)
            {
                //replace characters in user data in order to avoid data loss
                switch (unencodedByte)
                {
                    // Each escaped byte doubles, so an encoded packet can be up to twice its data
                    // length plus 2.
                    case SLIP_END:
                        m_EncodedData.Add(SLIP_ESC);
                        m_EncodedData.Add(SLIP_ESC_END);
                        break;
                    case SLIP_ESC:
                        m_EncodedData.Add(SLIP_ESC);
                        m_EncodedData.Add(SLIP_ESC_ESC);
                        break;
                    default:
                        m_EncodedData.Add(unencodedByte);
                        break;
                }
            }
            m_EncodedData.Add(SLIP_END);
        }

        // gather encoded packet
        public bool GetEncoded(out byte[] encoded, int maxlength)
        {
            if (m_EncodedData.Count > 0)
            {
                int numToGet = (maxlength < m_EncodedData.Count) ? maxlength : m_EncodedData.Count;
                encoded = new byte[numToGet];
                for(int i = 0; i < numToGet; i++)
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
