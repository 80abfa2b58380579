/*
 * Tests of the AG5 settings interface against Ag5Model. They cover set-then-get round trips in
 * decimal and hex, the exception each failing set or get must throw, and a descriptor read that
 * throws and succeeds when called again. Settings are named as group.name. The model starts with
 * seven of them.
 */
namespace Quabetix.Dex.Tests
{
    using System.Linq;
    using Quabetix.Dex.Ag5.Plugin;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.DeviceInterface.Settings;
    using Quabetix.Dex.StandIns;
    using Xunit;

    [Collection("stand-in devices")]
    public class Ag5SettingsTests
    {
        private static readonly FormatStyle Decimal = new FormatStyle { Style = "decimal" };
        private static readonly FormatStyle Hex = new FormatStyle { Style = "hex" };

        [Fact]
        public void SetThenGetReturnsTheNewValueInDecimalAndHex()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            ISettings settings = device.GetSettingsInterface();

            Assert.Contains("pluginPro.timeout", settings.GetDescriptors().Select(d => d.name));
            settings.SetSetting("pluginPro.timeout", "1200");
            Assert.Equal("1200", settings.GetSetting("pluginPro.timeout", Decimal));
            // 1200 is 0x4B0. The hex style pads it to eight digits after "0x".
            Assert.Equal("0x000004B0", settings.GetSetting("pluginPro.timeout", Hex));
            // Commas and spaces both separate values, so "1, 2,3 120" gives four values. They are
            // returned joined by single spaces.
            settings.SetSetting("audiometer.levels", "1, 2,3 120");
            Assert.Equal("1 2 3 120", settings.GetSettingsStartWith("audiometer.lev", Decimal).Single().Item2);
            Assert.Equal(7, settings.GetSettings(Decimal).Count);
            device.Disconnect();
        }

        [Fact]
        public void SetAndGetFailWithTheDevicesStatus()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            ISettings settings = device.GetSettingsInterface();

            // The test expects 101 to be out of range for volume and 50 as its value. The failed
            // sets below must all leave the value unchanged.
            Assert.Throws<SettingOutOfRangeException>(() => settings.SetSetting("audiometer.volume", 101));
            Assert.Throws<SettingReadOnlyException>(() => settings.SetSetting("pluginPro.owner", 1));
            Assert.Throws<SettingNotFoundException>(() => settings.SetSetting("audiometer.nothing", 1));
            // Volume holds one value, so giving two throws a count error rather than storing the
            // first.
            Assert.Throws<SettingCountException>(() => settings.SetSetting("audiometer.volume", new double[] { 1, 2 }));
            Assert.Throws<SettingFormatStyleException>(() => settings.GetSetting("audiometer.volume", new FormatStyle { Style = "octal" }));
            Assert.Equal("50", settings.GetSetting("audiometer.volume", Decimal));
            device.Disconnect();
        }

        [Fact]
        public void ADescriptorReadThatFailsPartWayIsReadAgainInFull()
        {
            var model = new Ag5Model();
            // Adds a second copy of the first setting. The model then lists a duplicate, and the
            // descriptor read must throw an ArgumentException.
            model.Settings.Insert(1, model.Settings[0]);
            DeviceAg5 device = Helpers.Connect(model);
            ISettings settings = device.GetSettingsInterface();

            Assert.ThrowsAny<System.ArgumentException>(() => settings.GetDescriptors());
            model.Settings.RemoveAt(1);
            // After the duplicate is removed, the same interface reads all seven descriptors. The
            // failed read kept nothing that blocks a full read again.
            Assert.Equal(7, settings.GetDescriptors().Count);
            device.Disconnect();
        }
    }
}
