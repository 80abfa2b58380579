/*
 * Computes a bitwise reflected CRC-32 with polynomial 0xEDB88320, least-significant bit first,
 * over length bytes from offset; the caller supplies the starting value and does any final
 * inversion, which Compute does not.
 */
using System;

namespace Quabetix.Dex.Utilities
{
    public static class Crc32
    {
        public static uint Compute(Byte[] p, long length, uint crc)
        {
            return Compute(p, 0, length, crc);
        }

        public static uint Compute(Byte[] p, long offset, long length, uint crc)
        {
            uint mask;

            for (uint i = 0; i < length; i++)
            {
                crc = crc ^ p[offset + i];
                for (long j = 7; j >= 0; j--)
                {
                    // The mask is all ones when the low bit is set and zero otherwise, so the
                    // polynomial is applied without a branch.
                    mask = (uint)(-(long)(crc & 1));
                    crc = (crc >> 1) ^ (0xEDB88320 & mask);
                }
            }
            return crc;
        }
    }
}
