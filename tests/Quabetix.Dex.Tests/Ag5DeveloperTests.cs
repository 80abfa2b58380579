namespace Quabetix.Dex.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Ag5.Plugin;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.DeviceInterface.Monitor;
    using Quabetix.Dex.StandIns;
    using Xunit;

    [Collection("stand-in devices")]
    public class Ag5DeveloperTests
    {
        /// <summary>
        /// Gives the values in the order ReadValues returns the attributes. It is only used with
        /// queries that match something. For unknown names ReadValues gives null, and Select would
        /// then throw ArgumentNullException.
        /// </summary>
        private static double[] Values(IMonitor monitor, string query)
        {
            return monitor.ReadValues(query).Select(attribute => attribute.value).ToArray();
        }

        [Fact]
        public void DiagnosticsListReadAndClearTheLogs()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            IDiagnostics diagnostics = device.GetDeveloperInterface().GetDiagnostics();

            // A fresh Ag5Model has log 0 named applog and log 1 named bootlog.
            Assert.Equal(new Dictionary<byte, string> { { 0, "applog" }, { 1, "bootlog" } }, diagnostics.LogInfo());
            // The Items of an entry are its id, its type name and its text. The bootlog starts
            // with exactly one INFO entry, with id 0.
            Assert.Equal(new[] { "0", "INFO", "boot" }, diagnostics.LogReadAll(1).Single().Items);
            diagnostics.LogClear(1);
            Assert.Empty(diagnostics.LogReadAll(1));
            // The model has no log 7, so the test expects clearing it to throw DexException rather
            // than be ignored.
            Assert.Throws<DexException>(() => diagnostics.LogClear(7));
            device.Disconnect();
        }

        [Fact]
        public void LogEntriesTheDeviceDoesNotFindAreSkipped()
        {
            var model = new Ag5Model();
            foreach (string text in new[] { "one", "two", "three" })
            {
                // Type 2 is reported as WARNING. The three entries get ids 0, 1 and 2, as the
                // expected output below shows.
                model.Logs[0].Append(2, Encoding.UTF8.GetBytes(text));
            }
            // Removes the entry with id 1 ("two"), leaving a gap between ids 0 and 2. The reader
            // must step over the missing id and go on to id 2 rather than stop there.
            model.Logs[0].Entries.Remove(1);
            DeviceAg5 device = Helpers.Connect(model);

            var entries = device.GetDeveloperInterface().GetDiagnostics().LogReadAll(0);

            Assert.Equal(new[] { "0 WARNING one", "2 WARNING three" }, entries.Select(e => string.Join(" ", e.Items)));
            device.Disconnect();
        }

        [Fact]
        public void PinsAreNamedSetClearedAndConfigured()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            IPins pins = device.GetDeveloperInterface().GetPins();

            Assert.Equal(2, pins.PortCount());
            // Port 1, pin 3 is the one the model names FLASH_RESET. It is made an output before it
            // is set, so the set shows up as value 1.
            pins.ConfigureOutput(1, 3);
            pins.OutputPinSet(1, 3);
            DeveloperPinEntry pin = pins.PortState(1)[3];
            Assert.Equal("PIO[1,3] FLASH_RESET", pin.name);
            Assert.Equal(DeveloperPinEntry.EPinConfiguration.eConfigurationOutput, pin.ePinConfiguration);
            Assert.Equal(1, pin.value);
            pins.OutputPinClear(1, 3);
            Assert.Equal(0, pins.PortState(1)[3].value);

            // The order of this array is the order of EPinConfiguration. Pin n of port 0 gets the
            // nth mode, so the check expects pin 0 to read floating (0) and pin 5 to read
            // open-drain pull-up (5).
            var configure = new Action<byte, byte>[]
            {
                pins.ConfigureInputFloating, pins.ConfigureInputPullup, pins.ConfigureInputPulldown,
                pins.ConfigureOutput, pins.ConfigureOutputOpenDrain, pins.ConfigureOutputOpenDrainPullup,
            };
            for (byte mode = 0; mode < configure.Length; mode++)
            {
                configure[mode](0, mode);
            }
            Assert.Equal(Enumerable.Range(0, 6).Select(mode => (DeveloperPinEntry.EPinConfiguration)mode),
                         pins.PortState(0).Take(6).Select(p => p.ePinConfiguration));
            device.Disconnect();
        }

        [Fact]
        public void APinReadsTheOutputLatchOnlyWhenPushPull()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            IPins pins = device.GetDeveloperInterface().GetPins();

            // Pin 5 is open drain with its latch set, yet the test expects it to read 0. Pin 6 is
            // an input with pull-up and reads 1. Only a push-pull output reports its latch.
            pins.ConfigureOutputOpenDrain(0, 5);
            pins.OutputPinSet(0, 5);
            pins.ConfigureInputPullup(0, 6);

            var state = pins.PortState(0);
            Assert.Equal(0, state[5].value);
            Assert.Equal(1, state[6].value);
            device.Disconnect();
        }

        [Fact]
        public void LedsAreListedSetAndReadBack()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            ILeds leds = device.GetDeveloperInterface().GetLeds();

            // The model has four LEDs. The fourth reports the colour eBlack.
            Assert.Equal(4u, leds.LedCount());
            // Set writes LED 2's value. Get and Info then read it back as 120. Info also reports
            // the mode as eOn after the set.
            leds.Set(2, 120);

            Assert.Equal(120u, leds.Get(2));
            var info = leds.Info();
            Assert.Equal(new[] { DeveloperLedEntry.EColor.eRed, DeveloperLedEntry.EColor.eGreen, DeveloperLedEntry.EColor.eBlue, DeveloperLedEntry.EColor.eBlack },
                         info.Select(led => led.color));
            Assert.Equal("LED[2] blue", info[2].name);
            Assert.Equal(120u, info[2].value);
            Assert.Equal(DeveloperLedEntry.EMode.eOn, info[2].mode);
            device.Disconnect();
        }

        [Fact]
        public void IndicatorsAndEffectsStartAndStop()
        {
            var model = new Ag5Model();
            DeviceAg5 device = Helpers.Connect(model);
            IIndicators indicators = device.GetDeveloperInterface().GetIndicators();

            Assert.Equal(new[] { "power", "bluetooth", "battery" }, indicators.GetIndicators());
            Assert.Equal(new[] { "solid", "blink", "pulse" }, indicators.GetPatterns());
            Assert.Equal(new[] { "fade", "rainbow" }, indicators.GetEffects());
            // The first argument picks the indicator or overlay slot. The remaining bytes are
            // stored in order under that key, so StartIndicator(1, 2, 0, 0, 255, 1) leaves {2, 0,
            // 0, 255, 1} at RunningIndicators[1].
            indicators.StartIndicator(1, 2, 0, 0, 255, 1);
            indicators.StartIndicatorOverlay(0, 1, 255, 0, 0, 0);
            // An effect has no slot, so all four arguments are stored as one array.
            indicators.StartEffect(1, 10, 20, 30);
            indicators.StartEffectOverlay(0, 1, 2, 3);
            Assert.Equal(new byte[] { 2, 0, 0, 255, 1 }, model.RunningIndicators[1]);
            Assert.Equal(new byte[] { 1, 255, 0, 0, 0 }, model.RunningOverlays[0]);
            Assert.Equal(new byte[] { 1, 10, 20, 30 }, model.RunningEffect);
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, model.RunningEffectOverlay);

            // Stopping removes the slot's entry from the dictionaries, and sets the single effect
            // fields back to null.
            indicators.StopIndicator(1);
            indicators.StopIndicatorOverlay(0);
            indicators.StopEffect();
            indicators.StopEffectOverlay();
            Assert.Empty(model.RunningIndicators);
            Assert.Empty(model.RunningOverlays);
            Assert.Null(model.RunningEffect);
            Assert.Null(model.RunningEffectOverlay);
            device.Disconnect();
        }

        [Fact]
        public void ComlogHoldsTheRequestsTheDeviceReceived()
        {
            var model = new Ag5Model();
            DeviceAg5 device = Helpers.Connect(model);
            IComlog comlog = device.GetDeveloperInterface().GetComlog();

            DeveloperComlogInfo channel = comlog.Info()[0];
            Assert.Equal("sys requests", channel.name);
            Assert.Equal("sys", channel.protocol);
            // Each Read hands back requests the earlier reads did not.
            var first = comlog.Read();
            var second = comlog.Read();

            // Together the two reads must give the earliest requests in the order the model
            // received them, with no repeat and no gap. The second read therefore continues where
            // the first one stopped.
            Assert.Equal(model.Requests.Take(first.Count + second.Count), first.Concat(second).Select(entry => entry.message));
            Assert.True(first.Count > 0 && second.Count > 0);
            device.Disconnect();
        }

        [Fact]
        public void MonitorReadsValuesFromTheDevicesState()
        {
            var model = new Ag5Model();
            DeviceAg5 device = Helpers.Connect(model);
            IMonitor monitor = device.GetDeveloperInterface().GetMonitor();
            // The value is changed after connecting. Reading 7 back proves the monitor asks the
            // model each time rather than keeping what it read at connect.
            model.Leds[1].Value = 7;

            Assert.Equal(new[] { "system", "leds", "bluetooth", "indicators" }, monitor.Groups().Select(group => group.name));
            Assert.Equal(new[] { "uptime", "requests" }, monitor.Descriptors()[0].propertyList.Select(p => p.name));
            // Queries take the form group.property. In the leds group, "green" is Leds[1]. It has
            // no unit, so EUnit.None is returned.
            Assert.Equal(Tuple.Create(7.0, EUnit.None), monitor.ReadValue("leds.green"));
            device.Disconnect();
        }

        [Fact]
        public void MonitorQueriesTakeAWildcardAndMissUnknownNames()
        {
            var model = new Ag5Model();
            DeviceAg5 device = Helpers.Connect(model);
            IMonitor monitor = device.GetDeveloperInterface().GetMonitor();
            model.Leds[3].Value = 9;

            // The asterisk selects every property of the group in order. Only Leds[3] was changed,
            // so the values are 0, 0, 0 and 9.
            Assert.Equal(new double[] { 0, 0, 0, 9 }, Values(monitor, "leds.*"));
            // The asterisk in the group position searches all groups. "blue*" matches names that
            // start with blue, so "blue" from leds is returned along with the two bluetooth
            // properties.
            Assert.Equal(new[] { "blue", "bluetooth", "bluetooth overlay" }, monitor.ReadValues("*.blue*").Select(a => a.property.name));
            // An unknown property or group gives null rather than an empty result.
            Assert.Null(monitor.ReadValues("leds.yellow"));
            Assert.Null(monitor.ReadValue("nosuch.green"));
            device.Disconnect();
        }

        [Fact]
        public void BluetoothCommandsChangeTheDevicesState()
        {
            DeviceAg5 device = Helpers.Connect(new Ag5Model());
            IDeveloper developer = device.GetDeveloperInterface();
            IBluetooth bt = developer.GetBluetooth();
            // Each command and the state the device reports after it: enabled, connected, pairing,
            // hfp, audio, playing, track
            var steps = new (Action command, string state)[]
            {
                (bt.RadioDisable, "0000000"), (bt.RadioEnable, "1000000"), (bt.RadioPairing, "1010000"), (bt.RadioConnect, "1110000"),
                (bt.RadioDisconnect, "1010000"), (bt.RadioClearPairing, "1000000"), (bt.HfpAccept, "1001000"), (bt.HfpReject, "1002000"),
                (bt.HfpTerminate, "1003000"), (bt.HfpTransfer, "1004000"), (bt.HfpVoice, "1005000"), (bt.HfpLastNumber, "1006000"),
                (bt.AudioA2dp, "1006100"), (bt.AudioPhonecall, "1006200"), (bt.AudioTelecoil, "1006300"), (bt.AudioStop, "1006000"),
                (bt.AvrcpPausePlay, "1006010"), (bt.AvrcpNextTrack, "1006011"), (bt.AvrcpPrevTrack, "1006010"), (bt.RadioReset, "1000000"),
            };
            foreach (var step in steps)
            {
                step.command();
                // The seven values are joined digit by digit. This only lines up while each value
                // is a single digit. For example, after AvrcpNextTrack the values are 1, 0, 0, 6,
                // 0, 1, 1, which join to "1006011".
                Assert.Equal(step.state, string.Concat(Values(developer.GetMonitor(), "bluetooth.*")));
            }
            device.Disconnect();
        }

        [Theory]
        [InlineData("0.5.9", 1, 8, "pins leds indicators comlog monitor bluetooth")]
        [InlineData("0.6.0", 0, 11, "diagnostics")]
        [InlineData("1.4.2", 1, 1, "diagnostics pins leds indicators")]
        [InlineData("1.4.2", 1, 3, "diagnostics pins leds indicators comlog")]
        [InlineData("1.4.2", 1, 7, "diagnostics pins leds indicators comlog monitor")]
        public void ToolsAreGatedByVersionModeAndRevision(string version, byte mode, ushort revision, string tools)
        {
            // Version "1.4.2" becomes {1, 4, 2}. Mode 0 is the case where the rows expect only
            // diagnostics.
            var model = new Ag5Model
            {
                Version = version.Split('.').Select(ushort.Parse).ToArray(), Mode = mode, ProtocolRevision = revision,
            };
            DeviceAg5 device = Helpers.Connect(model);
            IDeveloper developer = device.GetDeveloperInterface();

            // A tool counts as offered when its getter returns non-null. The joined names come out
            // in insertion order, which a Dictionary keeps while nothing is removed. The rows
            // expect the following: in application mode, comlog appears from revision 3, monitor
            // from revision 7, and bluetooth at revision 8 but not at 7; version 0.5.9 has no
            // diagnostics.
            var offered = new Dictionary<string, object>
            {
                { "diagnostics", developer.GetDiagnostics() }, { "pins", developer.GetPins() }, { "leds", developer.GetLeds() },
                { "indicators", developer.GetIndicators() }, { "comlog", developer.GetComlog() }, { "monitor", developer.GetMonitor() },
                { "bluetooth", developer.GetBluetooth() },
            };
            Assert.Equal(tools, string.Join(" ", offered.Where(tool => tool.Value != null).Select(tool => tool.Key)));
            device.Disconnect();
        }
    }
}
