/*
 * Wraps each packet given to Encode in SLIP framing and appends it to one shared output buffer.
 * Each packet gets an END byte before and after, and any END or ESC byte inside becomes a two-byte
 * escape. GetEncoded hands out the buffer in chunks of at most maxlength bytes, taking them from
 * the front, so repeated calls stream the encoded bytes in order.
 */
using System.Collections.Generic;

namespace Quabetix.Dex.TvleaProtocol
{
    public class SlipEncoder
    {
        private List<byte> m_EncodedData;

        private const byte SLIP_END = 0xC0;
        private const byte SLIP_ESC = 0xDB;
        private const byte SLIP_ESC_END = 0xDC;
        private const byte SLIP_ESC_ESC = 0xDD;
        
        public SlipEncoder()
        {
            this.m_EncodedData = new List<byte>();
        }

        public void Encode(byte[] data)
        {
            this.m_EncodedData.Add(SLIP_END);
            foreach (byte currentByte in data)
            {
                switch (currentByte)
                {
                    case SLIP_END:
                        this.m_EncodedData.Add(SLIP_ESC);
                        this.m_EncodedData.Add(SLIP_ESC_END);
                        break;
                    case SLIP_ESC:
                        this.m_EncodedData.Add(SLIP_ESC);
                        this.m_EncodedData.Add(SLIP_ESC_ESC);
                        break;
                    default:
                        this.m_EncodedData.Add(currentByte);
                        break;
                }
            }
            this.m_EncodedData.Add(SLIP_END);
        }

        public bool GetEncoded(out byte[] encoded, int maxlength)
        {
            if (this.m_EncodedData.Count > 0)
            {
                // Example: Encode {01, C0} buffers C0 01 DB DC C0; maxlength 3 returns C0 01 DB
                // and leaves DC C0 for the next call.
                int count = maxlength < this.m_EncodedData.Count ? maxlength : this.m_EncodedData.Count;
                encoded = new byte[count];
                for (int i = 0; i < count; i++)
                {
                    encoded[i] = this.m_EncodedData[0];
                    this.m_EncodedData.RemoveAt(0);
                }
                return true;
            }
            encoded = null;
            return false;
        }
    }
}
