/*
 * Writes a settings XML file, converts it with DexSettings to a binary file and compares the
 * result with a Typestream built by hand. A second file checks record lengths with non-ASCII
 * names. A third file checks that broken XML gives null.
 */
namespace Quabetix.Dex.Tests
{
    using System.IO;
    using System.Linq;
    using Quabetix.Dex.Utilities;
    using Xunit;

    public class DexSettingsTests
    {
        [Fact]
        public void AnXmlFileGivesItsSettingsAsBinaryRecords()
        {
            string xml = Path.GetTempFileName(), bin = Path.GetTempFileName();
            File.WriteAllText(xml, "<dexsettings product=\"ag5\"><target name=\"Audio\"><setting name=\"volume\">60</setting>" +
                                   "<setting name=\"levels\">10, 300</setting></target><target name=\"sys\"><setting name=\"offset\">-3</setting>" +
                                   "</target></dexsettings>");

            Assert.True(DexSettings.ReadSettingsFile(xml).WriteDexImageSettingsBinary(bin));

            // Expected layout: a ushort record count, then for each record a 7-byte header, the
            // target and name in lower case each ended by a zero byte, and then the values.
            var expected = new Typestream();
            expected.Add((ushort)3);
            // The header starts with the record length: 7 + 13 name bytes + 1 value byte = 21. The
            // next two bytes hold the value count.
            expected.Add(new byte[] { 21, 0, 1, 0, 0, 0, 0 });
            expected.Add(System.Text.Encoding.ASCII.GetBytes("audio\0volume\0"));
            expected.Add((byte)60);
            // 7 + 13 + two ushorts = 24, so both values use ushort.
            expected.Add(new byte[] { 24, 0, 2, 0, 1, 0, 0 });
            expected.Add(System.Text.Encoding.ASCII.GetBytes("audio\0levels\0"));
            expected.Add(new ushort[] { 10, 300 });
            expected.Add(new byte[] { 19, 0, 1, 0, 3, 0, 0 });
            expected.Add(System.Text.Encoding.ASCII.GetBytes("sys\0offset\0"));
            // -3 is stored as the single byte 0xFD.
            expected.Add((byte)0xFD);
            Assert.Equal(expected.ToBytes(), File.ReadAllBytes(bin));

            // A record's length counts the bytes of its UTF-8 names
            File.WriteAllText(xml, "<dexsettings><target name=\"Ton\"><setting name=\"Lautstärke\">1</setting></target></dexsettings>");
            Assert.True(DexSettings.ReadSettingsFile(xml).WriteDexImageSettingsBinary(bin));
            // Skipping the 2-byte record count leaves the single record.
            byte[] record = File.ReadAllBytes(bin).Skip(2).ToArray();
            Assert.Equal(record.Length, record[0] | record[1] << 8);

            File.WriteAllText(xml, "<dexsettings><target name=\"a\">");
            Assert.Null(DexSettings.ReadSettingsFile(xml));
            File.Delete(xml);
            File.Delete(bin);
        }
    }
}
