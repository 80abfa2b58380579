namespace Quabetix.Dex.Hudson
{
    /// <summary>
    /// CRC-8 with polynomial 0x1D, MSB first, no reflection and no final XOR. With the seed 253
    /// (0xFD) that Hudson uses it is CRC-8/I-CODE: "123456789" gives 0x7E.
    /// </summary>
    public static class Crc8
    {
        public static byte Compute(byte[] data, int offset, int length, byte crc)
        {
            for (int i = offset; i < offset + length; ++i)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; ++j)
                {
                    crc = (byte)(((crc & 0x80) != 0) ? ((crc << 1) ^ 0x1D) : (crc << 1));
                }
            }
            return crc;
        }
    }
}
