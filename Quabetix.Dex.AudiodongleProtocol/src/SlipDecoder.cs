using System.Collections.Generic;

namespace Quabetix.Dex.AudiodongleProtocol
{

    /// <summary>
    /// This class is capable of decoding SLIP encoded data.
    /// SLIP http://en.wikipedia.org/wiki/Serial_Line_Internet_Protocol
    /// </summary> 
    public class SlipDecoder
    {

        /// <summary>
        /// Storage for the current state during decoding
        /// </summary>
        private enum ESlipState {
            SLIP_STATE_INITIAL,             /**< The initial state */
            SLIP_STATE_S0,                  /**< The normal state where incomming data is verified for special characters */
            SLIP_STATE_ESC,                 /**< The last character received was the ESC character. The next character will be an escaped character */
        };

        // SLIP  constants
        private const byte SLIP_END = 0xC0;                         /**< SLIP_END character defined by the SLIP protocol */
        private const byte SLIP_ESC = 0xDB;                         /**< SLIP_ESC character defined by the SLIP protocol */
        private const byte SLIP_ESC_END = 0xDC;                     /**< SLIP_ESC_END defines the SLIP_END character in transit */
        private const byte SLIP_ESC_ESC = 0xDD;                     /**< SLIP_ESC_ESC defines the SLIP_ESC character in transit */

        private List<byte[]> m_DecodedPackages;
        private List<byte> m_CurrentPackage;
        private ESlipState eState;

        /// <summary>
        /// Starts in the initial state, so any bytes before the first SLIP_END are dropped rather
        /// than being taken as part of a package.
        /// </summary>
        public SlipDecoder()
        {
            eState = ESlipState.SLIP_STATE_INITIAL;
            m_CurrentPackage = new List<byte>();
            m_CurrentPackage.Clear();
            m_DecodedPackages = new List<byte[]>();
            m_DecodedPackages.Clear();
        }

        /// <summary>
        /// Can be fed arbitrary chunks: the state and the partial package carry over between calls,
        /// so a frame split across two reads is still joined. A null array throws.
        /// </summary>
        public void Decode(byte[] data)
        {
            int i = 0;

            while (i < data.Length)
            {
                byte c = data[i];
                i++;
                switch (eState)
                {
                    // Bytes are discarded until the first SLIP_END syncs the stream, after which
                    // this state is never entered again.
                    case ESlipState.SLIP_STATE_INITIAL:
                        if (c == SLIP_END)
                        {
                            eState = ESlipState.SLIP_STATE_S0;
                        }
                        break;
                    case ESlipState.SLIP_STATE_S0:
                        // A SLIP_END both closes a frame and may open the next, so back-to-back
                        // ends such as C0 C0 produce no empty package.
                        if (c == SLIP_END)
                        {
                            if (m_CurrentPackage.Count > 0)
                            {
                                m_DecodedPackages.Add(m_CurrentPackage.ToArray());
                                m_CurrentPackage.Clear();
                            }
                         }
                        else if (c == SLIP_ESC)
                        {
                            eState = ESlipState.SLIP_STATE_ESC;
                        }
                        else
                        {
                            m_CurrentPackage.Add(c);
                        }
                        break;  

                    // Only 0xDC and 0xDD are valid after an escape. Any other byte is kept
                    // together with the escape byte so no data is lost, and the state returns to
                    // normal either way.
                    case ESlipState.SLIP_STATE_ESC:
                        if (c == SLIP_ESC_END)
                        {
                            m_CurrentPackage.Add(SLIP_END);
                        }
                        else if (c == SLIP_ESC_ESC)
                        {
                            m_CurrentPackage.Add(SLIP_ESC);
                        }
                        else
                        {
                            // error
                            m_CurrentPackage.Add(SLIP_ESC);
                            m_CurrentPackage.Add(c);
                        }
                        eState = ESlipState.SLIP_STATE_S0;
                        break;                
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// GetDecoded returns true if a package was succesfull recieved.
        /// </summary>
        /// <param name="decoded">This are the bytes that is decoded</param>
        /// <returns>True - if a decoded package is available</returns>
        public bool GetDecoded(out byte[] decoded)
        {
            if (m_DecodedPackages.Count > 0)
            {
                decoded = m_DecodedPackages[0];
                m_DecodedPackages.RemoveAt(0);
                return true;
            }

            decoded = null;
            return false;
        }

    }
}
