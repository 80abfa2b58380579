/*
 * Reassembles SLIP-framed byte streams into whole packets. Decode can be fed arbitrary chunks
 * because it keeps its state and any partial packet between calls. Each completed packet goes onto
 * a queue that GetDecoded drains in arrival order. Bytes are ignored until the first END marker;
 * after that every END closes the current packet, and escape pairs become raw END or ESC bytes
 * again.
 */
using System.Collections.Generic;

namespace Quabetix.Dex.TvleaProtocol
{
    public class SlipDecoder
    {
        private const byte SLIP_END = 0xC0;
        private const byte SLIP_ESC = 0xDB;
        private const byte SLIP_ESC_END = 0xDC;
        private const byte SLIP_ESC_ESC = 0xDD;
        
        /// <summary>
        /// Completed packets, appended by Decode and removed from the front by GetDecoded.
        /// </summary>
        private List<byte[]> m_DecodedPackages;
        /// <summary>
        /// Survives across Decode calls, so one packet may span several chunks.
        /// </summary>
        private List<byte>   m_CurrentPackage;

        private enum ESlipState
        {
            SLIP_STATE_INITIAL,
            SLIP_STATE_S0,
            SLIP_STATE_ESC,
        }
        /// <summary>
        /// Once the first END moves it off INITIAL it never returns there; ESC lasts exactly one
        /// byte.
        /// </summary>
        private ESlipState eState;

        public SlipDecoder()
        {
            this.eState = ESlipState.SLIP_STATE_INITIAL;
            this.m_CurrentPackage = new List<byte>();
            this.m_CurrentPackage.Clear();
            this.m_DecodedPackages = new List<byte[]>();
            this.m_DecodedPackages.Clear();
        }

        public void Decode(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                byte currentByte = data[i];
                switch (this.eState)
                {
                    case ESlipState.SLIP_STATE_INITIAL:
                        // Bytes before the first END are dropped, so joining a stream mid-packet
                        // yields no partial packet.
                        if (currentByte == SLIP_END)
                        {
                            this.eState = ESlipState.SLIP_STATE_S0;
                        }
                        break;
                    case ESlipState.SLIP_STATE_S0:
                        if (currentByte == SLIP_END)
                        {
                            // Adjacent END bytes, such as C0 C0 where two encoded packets meet,
                            // would otherwise queue empty packets.
                            if (this.m_CurrentPackage.Count > 0)
                            {
                                this.m_DecodedPackages.Add(this.m_CurrentPackage.ToArray());
                                this.m_CurrentPackage.Clear();
                            }
                        }
                        else if (currentByte == SLIP_ESC)
                        {
                            this.eState = ESlipState.SLIP_STATE_ESC;
                        }
                        else
                        {
                            this.m_CurrentPackage.Add(currentByte);
                        }
                        break;
                    // Example: C0 01 DB DC C0 moves to S0, stores 01, enters ESC on DB, stores C0
                    // for DC, and the final C0 queues {01, C0}.
                    case ESlipState.SLIP_STATE_ESC:
                        if (currentByte == SLIP_ESC_END)
                        {
                            this.m_CurrentPackage.Add(SLIP_END);
                        }
                        else if (currentByte == SLIP_ESC_ESC)
                        {
                            this.m_CurrentPackage.Add(SLIP_ESC);
                        }
                        else
                        {
                            // An ESC followed by any other byte is kept as both bytes.
                            this.m_CurrentPackage.Add(SLIP_ESC);
                            this.m_CurrentPackage.Add(currentByte);
                        }
                        this.eState = ESlipState.SLIP_STATE_S0;
                        break;
                }
            }
        }

        public bool GetDecoded(out byte[] decoded)
        {          
            if (this.m_DecodedPackages.Count > 0)
            {
                decoded = this.m_DecodedPackages[0];
                this.m_DecodedPackages.RemoveAt(0);
                return true;
            }
            decoded = null;
            return false;
        }
    }
}
