/*
 * Exercises the developer tools of DeviceTvlea against TvleaModel instances: the logs, LEDs,
 * communication log, pins and monitor, each reached through GetDeveloperInterface. Each test
 * changes state on one side and checks it on the other, through the tool's reads and through the
 * model's public fields. The last test checks which tools are offered for a given Mode and
 * ProtocolVersion; a tool that is not offered comes back as null.
 */
namespace Quabetix.Dex.Tests
{
    using System.Linq;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.Tvlea.Plugin;
    using Xunit;

    [Collection("stand-in devices")]
    public class TvleaDeveloperTests
    {
        [Fact]
        public void ReadsAndClearsALog()
        {
            var model = new TvleaModel();
            DeviceTvlea device = Helpers.Connect(model);
            IDiagnostics diagnostics = device.GetDeveloperInterface().GetDiagnostics();

            // Log 0 is "events". Each entry's items are joined with spaces, giving number, level
            // and text.
            Assert.Equal(new[] { "events", "errors" }, diagnostics.LogInfo().Values);
            Assert.Equal(new[] { "1 INFO power on", "2 INFO usb attached" },
                         diagnostics.LogReadAll(0).Select(e => string.Join(" ", e.Items)));

            diagnostics.LogClear(0);
            Assert.Empty(diagnostics.LogReadAll(0));
            model.Logs[0].Add(0, "watchdog");
            // Numbering continues at 3 after the clear, and level 0 added on the model reads back
            // as FATAL.
            Assert.Equal("3 FATAL watchdog", string.Join(" ", diagnostics.LogReadAll(0).Single().Items));
            device.Disconnect();
        }

        [Fact]
        public void ReadsAndSetsLeds()
        {
            var model = new TvleaModel();
            DeviceTvlea device = Helpers.Connect(model);
            ILeds leds = device.GetDeveloperInterface().GetLeds();

            Assert.Equal(3u, leds.LedCount());
            DeveloperLedEntry green = leds.Info()[1];
            Assert.Equal("LED[1] top green", green.name);
            Assert.Equal(DeveloperLedEntry.EColor.eGreen, green.color);
            // LED 1 starts at 100 in the model.
            Assert.Equal(100u, green.value);

            leds.Set(2, 30);
            // The set reaches the model's LED 2, and Get reads back the same value.
            Assert.Equal(30u, model.Leds[2].Value);
            Assert.Equal(30u, leds.Get(2));
            device.Disconnect();
        }

        [Fact]
        public void ComlogReadsTheRequestsTheDeviceSawOnce()
        {
            var model = new TvleaModel();
            DeviceTvlea device = Helpers.Connect(model);
            IComlog comlog = device.GetDeveloperInterface().GetComlog();

            DeveloperComlogInfo channel = comlog.Info()[0];
            Assert.Equal("usb requests", channel.name);
            Assert.Equal("tvlea\\sys", channel.protocol);

            var first = comlog.Read();
            // The first request the model saw is a frame with code 0 and an empty payload. The
            // first read returns the model's requests in the same order.
            Assert.Equal(FrameModel.Frame(0, new byte[0]), first[0].message);
            Assert.Equal(model.Requests.Take(first.Count), first.Select(e => e.message));

            // Drained: the next read has only the request of the read before.
            byte[] read = Assert.Single(comlog.Read()).message;
            // The single entry is the request that carried the first Read, the one the model saw
            // right after those the first read returned.
            Assert.Equal(model.Requests[first.Count], read);
            // Bytes 2 and 3 hold the little-endian code: 0x08 then 0x16 give 0x1608 = 5640.
            Assert.Equal(5640, read[2] | (read[3] << 8));
            device.Disconnect();
        }

        [Fact]
        public void PinsShowAndChangeThePortState()
        {
            var model = new TvleaModel();
            DeviceTvlea device = Helpers.Connect(model);
            IPins pins = device.GetDeveloperInterface().GetPins();

            Assert.Equal(2, pins.PortCount());
            var port0 = pins.PortState(0);
            Assert.Equal(32, port0.Count);
            // Pin names combine the port, the pin and a signal name.
            Assert.Equal("PIO[0,2] BTN_PAIRING", port0[2].name);
            Assert.Equal(DeveloperPinEntry.EPinConfiguration.eConfigurationInputPullup, port0[2].ePinConfiguration);
            Assert.Equal(1, port0[2].value);

            pins.ConfigureOutputOpenDrain(0, 9);
            pins.OutputPinSet(0, 9);
            pins.ConfigureInputPulldown(0, 2);
            // 4 is the model's raw configuration value for pin 9 after the open-drain call.
            Assert.Equal(4, model.Ports[0].Configuration[9]);
            port0 = pins.PortState(0);
            Assert.Equal(DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrain, port0[9].ePinConfiguration);
            // The model's input bit 9 (mask 0x200) stays 0, yet PortState reports 1, so an output
            // pin's value follows what was set and not the input bits.
            Assert.Equal(0u, model.Ports[0].Input & (1u << 9));
            Assert.Equal(1, port0[9].value);
            // Pin 2, switched to pull-down, now reads 0 where it read 1 with pull-up.
            Assert.Equal(0, port0[2].value);

            pins.OutputPinClear(0, 9);
            Assert.Equal(0, pins.PortState(0)[9].value);
            device.Disconnect();
        }

        [Fact]
        public void MonitorListsGroupsAndReadsValues()
        {
            var model = new TvleaModel();
            DeviceTvlea device = Helpers.Connect(model);
            IMonitor monitor = device.GetDeveloperInterface().GetMonitor();

            Assert.Equal(new[] { "power", "left", "right" }, monitor.Groups().Select(g => g.name));
            Assert.Equal(new[] { "rssi", "packets", "linktime" }, monitor.Descriptors()[1].propertyList.Select(p => p.name));

            model.Groups[2].Values[0] = -70;
            // The group field holds the index 2, not the name "right"; the rssi value is the -70
            // just put into the model.
            Assert.Equal(new[] { "2.rssi -70", "2.packets 118002", "2.linktime 3598" },
                         monitor.ReadValues("right.*").Select(a => a.group + "." + a.property.name + " " + a.value));
            var voltage = monitor.ReadValue("power.voltage");
            // Item1 holds the numeric value, compared to five decimal places.
            Assert.Equal(3.75, voltage.Item1, 5);
            // An unknown property gives null, not an empty list.
            Assert.Null(monitor.ReadValues("power.nothing"));
            device.Disconnect();
        }

        [Fact]
        public void ToolsAreOfferedByModeAndProtocol()
        {
            // Mode 0 with protocol 4 offers diagnostics and pins only; LEDs, monitor and comlog
            // are null.
            DeviceTvlea device = Helpers.Connect(new TvleaModel { Mode = 0, ProtocolVersion = 4 });
            IDeveloper developer = device.GetDeveloperInterface();
            Assert.NotNull(developer.GetDiagnostics());
            Assert.NotNull(developer.GetPins());
            Assert.Null(developer.GetLeds());
            Assert.Null(developer.GetMonitor());
            Assert.Null(developer.GetComlog());
            device.Disconnect();

            // Mode 1 with protocol 3 offers LEDs and the monitor but neither diagnostics nor
            // comlog; pins are not checked here.
            device = Helpers.Connect(new TvleaModel { Mode = 1, ProtocolVersion = 3 });
            developer = device.GetDeveloperInterface();
            Assert.Null(developer.GetDiagnostics());
            Assert.NotNull(developer.GetLeds());
            Assert.NotNull(developer.GetMonitor());
            Assert.Null(developer.GetComlog());
            device.Disconnect();
        }
    }
}
