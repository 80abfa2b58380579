/*
 * Checks the three CRC routines against the standard "123456789" check string, and checks
 * ArgumentParser's parsing of number lists.
 */
namespace Quabetix.Dex.Tests
{
    using System.Collections.Generic;
    using System.Text;
    using Quabetix.Dex.Hudson;
    using Quabetix.Dex.Utilities;
    using Xunit;

    public class CrcTests
    {
        [Fact]
        public void CrcsGiveTheirPublishedCheckValues()
        {
            byte[] check = Encoding.ASCII.GetBytes("123456789");
            // The two leading bytes test the offset argument of Crc32 and Crc8.
            byte[] shifted = Encoding.ASCII.GetBytes("xx123456789");

            // CRC-16/SPI-FUJITSU, the seed of the Sys frames
            Assert.Equal(0xE5CC, Crc16.Compute(check, check.Length, 0x1D0F));
            // CRC-32 with its final inversion left to the caller
            Assert.Equal(~0xCBF43926u, Crc32.Compute(shifted, 2, 9, 0xFFFFFFFF));
            // CRC-8/I-CODE, whose standard init is Hudson's seed 253
            Assert.Equal(0x7E, Crc8.Compute(shifted, 2, 9, 253));
        }

        [Fact]
        public void ArgumentParserTakesSeparatedNumbersAndRejectsOthers()
        {
            var parser = new ArgumentParser();

            // Commas, spaces and newlines all separate numbers, and negative numbers parse.
            Assert.True(parser.TryParseArgument("1000, 2\n-3", out List<long> longs));
            Assert.Equal(new long[] { 1000, 2, -3 }, longs);
            // "4.5" fails as a long yet parses as a double, and any non-numeric item fails the
            // whole list.
            Assert.False(parser.TryParseArgument("3,4.5", out longs));
            Assert.True(parser.TryParseArgument("3,4.5", out List<double> doubles));
            Assert.Equal(new[] { 3.0, 4.5 }, doubles);
            Assert.False(parser.TryParseArgument("3,x", out doubles));
        }
    }
}
