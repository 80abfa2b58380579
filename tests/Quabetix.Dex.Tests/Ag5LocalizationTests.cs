/*
 * Tests of the AG5 localization interface using language packs built by Pack. Verifying a pack
 * must list its languages. Writing one must report progress and make its languages selectable.
 * Writing to a model without the "sampleplayer" file must fail with PROGRAMMING_FAILED. A pack
 * with one changed byte, in the CRC or in the magic, must verify to null.
 */
namespace Quabetix.Dex.Tests
{
    using System.Collections.Generic;
    using System.Text;
    using Quabetix.Dex.Ag5.Plugin;
    using Quabetix.Dex.Ag5ProtocolUsb;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.Utilities;
    using Xunit;

    [Collection("stand-in devices")]
    public class Ag5LocalizationTests
    {
        /// <summary>
        /// A language pack: "LPCK", version, one speak, the languages (offset, name) and their
        /// texts, then the CRC-32 of all that.
        /// </summary>
        private static byte[] Pack(params string[] languages)
        {
            var pack = new Typestream();
            // Layout in order: magic, two uint fields, a 16-byte speak name, the language count,
            // then an offset and a 16-byte name for each language. Every language's offset is 0.
            pack.Add(Encoding.ASCII.GetBytes("LPCK"));
            pack.Add(2u);
            pack.Add(1u);
            pack.Add(Encoding.UTF8.GetBytes("voice"), 16);
            pack.Add((uint)languages.Length);
            foreach (string language in languages)
            {
                pack.Add(0u);
                pack.Add(Encoding.UTF8.GetBytes(language), 16);
            }
            pack.Add(new byte[5000]);
            // These are the bytes so far, so the CRC covers everything before it. The second
            // ToBytes then returns the pack with the CRC appended.
            byte[] bytes = pack.ToBytes();
            pack.Add(Crc32.Compute(bytes, 0, bytes.Length, 0xFFFFFFFF));
            return pack.ToBytes();
        }

        [Fact]
        public void AWrittenPackIsListedAndSelectable()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            ILocalization localization = device.GetLocalizationInterface();
            byte[] pack = Pack("English", "Deutsch");
            var progress = new List<double>();
            localization.WriteProgress += (sender, percent) => progress.Add(percent);

            Assert.Equal(new[] { "English", "Deutsch" }, localization.VerifyLanguageFile(pack));
            Assert.True(Helpers.Write(localization, pack).Success);
            // The test expects 50 percent to be among the progress values the write reports.
            Assert.Contains(50.0, progress);
            Assert.Equal(new[] { "English", "Deutsch" }, localization.GetLanguages());
            // Index 1 is "Deutsch", the second language of the pack.
            Assert.True(localization.SelectLanguage(1));
            Assert.Equal(1, localization.CurrentLanguage());
            device.Disconnect();
        }

        [Fact]
        public void AWriteToADeviceWithoutTheFileFails()
        {
            var model = new Ag5Model();
            // Without this file on the model, the write must end as PROGRAMMING_FAILED rather than
            // succeed.
            model.Files.RemoveAll(f => f.Name == "sampleplayer");
            DeviceAg5 device = Helpers.Connect(model);

            DeviceInterfaceLocalizationStatusArgs status = Helpers.Write(device.GetLocalizationInterface(), Pack("English"));

            Assert.False(status.Success);
            Assert.Equal(DeviceInterfaceLocalizationStatusArgs.EWriteStatus.PROGRAMMING_FAILED, status.Status);
            device.Disconnect();
        }

        [Fact]
        public void APackWithABadCrcOrMagicIsRejected()
        {
            // Verification needs no device, so a ProtocolSys that is never opened is enough. The
            // using statement disposes the interface at the end.
            using (var localization = new LocalizationAg5(new ProtocolSys()))
            {
                byte[] pack = Pack("English");
                // Flips the lowest bit of the stored CRC's last byte, so the computed CRC no
                // longer equals the stored one.
                pack[pack.Length - 1] ^= 1;
                Assert.Null(localization.VerifyLanguageFile(pack));
                pack = Pack("English");
                // Changing the first byte of "LPCK" also changes the bytes the CRC covers, so a
                // null here can follow from either check.
                pack[0] = (byte)'X';
                Assert.Null(localization.VerifyLanguageFile(pack));
            }
        }
    }
}
