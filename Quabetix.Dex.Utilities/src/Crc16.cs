/*
 * Computes a bitwise CRC-16 over the first size bytes of p, using polynomial 0x1021 and starting
 * from the crc argument, so a previous result can be passed back in to chain buffers.
 */
namespace Quabetix.Dex.Utilities
{
    public static class Crc16
    {
        public const ushort CRC16_CCITT_INITIAL = 7439;

        public static ushort Compute(byte[] p, int size, ushort crc)
        {
            for (int i = 0; i < size; ++i)
            {
                // Each byte enters the top half of the register and is shifted out
                // most-significant bit first.
                crc ^= (ushort)(p[i] << 8);
                for (int j = 0; j < 8; ++j)
                {
                    if ((crc & 0x8000) != 0)
                        crc = (ushort)((crc << 1) ^ 0x1021);
                    else
                        crc <<= 1;
                }
            }
            return crc;
        }
    }
}
