/*
 * Turns a stream of SLIP bytes, fed in chunks of any size, into whole packets held in a queue.
 * Decode runs a three-state machine whose state and partly built packet persist between calls, so
 * a frame split across two chunks is joined, and GetDecoded then hands finished packets out oldest
 * first. Bytes before the first END are dropped, and escape pairs are turned back into the END or
 * ESC byte.
 */
using System.Collections.Generic;

namespace Quabetix.Dex.Hudson
{
    /**
     * @brief  SlipDecoder implementation
     *  Simple serial line protocol (SLIP) separates packets by a byte, called SLIP END.
     *  To avoid ambiguity with user data, the END byte is escaped by adding an ESC byte
     *  as a prefix. Therefore, the encoding algorithm must also replace occurrences of the
     *  ESC by two characters.
     */
    public class SlipDecoder
    {
        /// <summary>
        /// Finished packets wait here in arrival order until GetDecoded removes them.
        /// </summary>
        private List<byte[]> m_DecodedPackages;
        private List<byte> m_CurrentPackage;

        private enum ESlipState
        {
            SLIP_STATE_INITIAL = 0,
            SLIP_STATE_S0,
            SLIP_STATE_ESC
        }

        /// <summary>
        /// INITIAL lasts only until the first END; after that the machine moves between S0 and ESC
        /// and never returns to INITIAL.
        /// </summary>
        private ESlipState eState;

        private const byte SLIP_END = 0xC0;
        private const byte SLIP_ESC = 0xDB;
        private const byte SLIP_ESC_END = 0xDC;
        private const byte SLIP_ESC_ESC = 0xDD;

        public SlipDecoder()
        {
            eState = ESlipState.SLIP_STATE_INITIAL;

            m_CurrentPackage = new List<byte>();
            m_CurrentPackage.Clear();

            m_DecodedPackages = new List<byte[]>();
            m_DecodedPackages.Clear();
        }

        // parse bytes from driver and gather into packets
        public void Decode(byte[] data)
        {
            int nIndex = 0;

            while (nIndex < data.Length)
            {
                byte b = data[nIndex];
                nIndex++;

                switch (eState)
                {
                    case ESlipState.SLIP_STATE_INITIAL:
                        if (b == SLIP_END)
                        {
                            eState = ESlipState.SLIP_STATE_S0;
                        }
                        break;
                    case ESlipState.SLIP_STATE_S0:
                        if (b == SLIP_END)
                        {
                            // An END with nothing gathered, as between the closing END of one
                            // frame and the opening END of the next, yields no empty packet.
                            if(m_CurrentPackage.Count > 0)
                            {
                                m_DecodedPackages.Add(m_CurrentPackage.ToArray());
                                m_CurrentPackage.Clear();
                            }
                        }
                        else if (b == SLIP_ESC)
                        {
                            eState = ESlipState.SLIP_STATE_ESC;
                        }
                        else
                        {
                            m_CurrentPackage.Add(b);
                        }
                        break;

                    case ESlipState.SLIP_STATE_ESC:
                        if (b == SLIP_ESC_END)
                        {
                            m_CurrentPackage.Add(SLIP_END);
                        }
                        else if (b == SLIP_ESC_ESC)
                        {
                            m_CurrentPackage.Add(SLIP_ESC);
                        }
                        else
                        {
                            // An ESC followed by any other byte is kept as both bytes rather than
                            // dropped.
                            m_CurrentPackage.Add(SLIP_ESC);
                            m_CurrentPackage.Add(b);
                        }
                        eState = ESlipState.SLIP_STATE_S0;
                        break;
                }
            }
        }

        // gather decoded packets
        public bool GetDecoded(out byte[] decoded)
        {
            if (m_DecodedPackages.Count > 0)
            {
                // Removing the head keeps first-in, first-out order; for example, input C0 01 DB
                // DC C0 gives one packet, 01 C0.
                decoded = m_DecodedPackages[0];
                m_DecodedPackages.RemoveAt(0);
                return true;
            }
            decoded = null;
            return false;
        }
    }
}
