/*
 * Checks DeviceTs3 and its developer interfaces against a Ts3Model reached through
 * Discovery.DeviceList. Most tests connect through Helpers.Connect, change or read the model,
 * compare what the device reports, then disconnect. The model stays live, so changing its fields
 * after connecting changes the next answer, which the mode test relies on. Discovery.DeviceList is
 * static and shared, and the xUnit collection attribute keeps these tests from running in parallel
 * with others in the same collection.
 */
namespace Quabetix.Dex.Tests
{
    using System.Linq;
    using System.Threading;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.Ts3.Plugin;
    using Quabetix.Dex.UsbGenericHid;
    using Ts3DeviceInterface;
    using Xunit;

    [Collection("stand-in devices")]
    public class Ts3Tests
    {
        [Fact]
        public void ConnectsAndIdentifiesFromTheDevicesState()
        {
            var model = new Ts3Model { Version = new ushort[] { 4, 0, 12 }, Board = "ts3-hw2" };
            DeviceTs3 device = Helpers.Connect(model);
            Assert.Equal("TS3", device.GetProductName());
            // The three version words are joined with dots, so { 4, 0, 12 } prints as 4.0.12.
            Assert.Equal("4.0.12", device.GetFirmwareVersion().ToString());
            Assert.Equal("ts3-hw2", device.GetHardwareName());
            Assert.Equal("APPLICATION", device.GetDeviceMode());
            Assert.NotNull(device.GetUpgradeInterface());
            Assert.NotNull(device.GetDeveloperInterface().GetPins());
            device.Disconnect();
            Assert.False(device.IsConnected());
        }

        [Fact]
        public void GivesTheModeStringOfEachModeByte()
        {
            var model = new Ts3Model();
            DeviceTs3 device = Helpers.Connect(model);
            // Each pair is a mode byte and its expected string; 7 is not one of the named codes
            // and falls to UNDEFINED.
            foreach (var mode in new[] { (0, "BOOTLOADER"), (1, "APPLICATION"), (7, "UNDEFINED") })
            {
                // The model changes after connecting, so each GetDeviceMode call must ask the
                // device again rather than reuse an earlier answer.
                model.Mode = (byte)mode.Item1;
                Assert.Equal(mode.Item2, device.GetDeviceMode());
            }
            device.Disconnect();
        }

        [Fact]
        public void ALinkThatFailedToOpenCloses()
        {
            // An empty device list leaves nothing to open, so Open returns false, and Close
            // afterwards must not throw.
            Discovery.DeviceList = new StandInDeviceList();
            var link = new LincolnUsbDriver(0x0120, new ProtocolSys());
            Assert.False(link.Open());
            link.Close();
        }

        [Fact]
        public void ResetAfterTryConnectRebootsTheDeviceAndRaisesDisconnected()
        {
            Discovery.DeviceList = new StandInDeviceList(new Ts3Model());
            var device = new DeviceTs3();
            Assert.True(device.TryConnect(2000));
            var disconnected = new ManualResetEventSlim();
            // The handler is attached before Reset so the event cannot be missed.
            device.DisconnectedEvent += (sender, e) => disconnected.Set();

            device.Reset();

            // The wait result is kept and asserted only after Disconnect, so the device is
            // released even when the event never comes.
            bool raised = disconnected.Wait(5000);
            device.Disconnect();
            Assert.True(raised);
        }

        [Fact]
        public void ReadsTheLogs()
        {
            var model = new Ts3Model();
            // The entry added here appears last, as 42 ERROR overheat, after the two entries the
            // model already holds in log 1.
            model.Logs[1].Entries.Add((1, "overheat"));
            DeviceTs3 device = Helpers.Connect(model);
            IDiagnostics diagnostics = device.GetDeveloperInterface().GetDiagnostics();

            // Log 0 is named upgrade and holds no entries; log 1 is named system.
            Assert.Equal(new[] { "upgrade", "system" }, diagnostics.LogInfo().Values);
            Assert.Empty(diagnostics.LogReadAll(0));
            Assert.Equal(new[] { "40 INFO power on", "41 WARNING battery low", "42 ERROR overheat" },
                         diagnostics.LogReadAll(1).Select(e => string.Join(" ", e.Items)));
            device.Disconnect();
        }

        [Fact]
        public void SetsClearsAndConfiguresPins()
        {
            var model = new Ts3Model();
            DeviceTs3 device = Helpers.Connect(model);
            IPins pins = device.GetDeveloperInterface().GetPins();

            Assert.Equal((byte)2, pins.PortCount());
            pins.ConfigureOutput(1, 4);
            // Pin 4 stays set while pin 5 is set and then cleared, so only bit 4 (0x10) remains in
            // the model's output mask.
            pins.OutputPinSet(1, 4);
            pins.OutputPinSet(1, 5);
            pins.OutputPinClear(1, 5);
            pins.ConfigureInputPulldown(1, 6);
            pins.ConfigureOutputOpenDrain(1, 7);
            pins.ConfigureOutputOpenDrainPullup(1, 8);
            // Code 9 is written straight into the model, bypassing the interface, and comes back
            // as Reserved1.
            model.Ports[1].Configuration[9] = 9;

            var port = pins.PortState(1);
            Assert.Equal(15, port.Count);
            Assert.Equal(0x10u, model.Ports[1].Outputs);
            Assert.Equal(DeveloperPinEntry.EPinConfiguration.eConfigurationOutput, port[4].ePinConfiguration);
            Assert.Equal((byte)1, port[4].value);
            Assert.Equal(DeveloperPinEntry.EPinConfiguration.eConfigurationInputPulldown, port[6].ePinConfiguration);
            // open drain asks for codes 4 and 5, which this TS3 refuses, never for push-pull (3)
            Assert.Equal(new byte[] { 0, 0 }, model.Ports[1].Configuration.Skip(7).Take(2));
            Assert.Equal(DeveloperPinEntry.EPinConfiguration.eConfigurationReserved1, port[9].ePinConfiguration);
            Assert.Equal("PB4 JLINK_TDI", port[4].name);
            device.Disconnect();
        }

        [Fact]
        public void TakesAPinsValueFromTheOutputMaskForPushPullOutputsOnly()
        {
            var model = new Ts3Model();
            Ts3Model.Port port = model.Ports[1];
            port.Inputs = 0b0101;
            port.Outputs = 0b1011;
            port.Configuration[0] = 3;
            port.Configuration[1] = 3;
            port.Configuration[3] = 4;
            DeviceTs3 device = Helpers.Connect(model);

            var state = device.GetDeveloperInterface().GetPins().PortState(1);

            // Pins 0 and 1 are push-pull (3), so their 1s come from Outputs bits 0 and 1. Pin 2
            // keeps configuration 0, and its 1 comes from Inputs bit 2. Pin 3 is code 4, so it
            // reads Inputs bit 3 (0) even though Outputs has that bit set.
            Assert.Equal(new byte[] { 1, 1, 1, 0 }, state.Take(4).Select(p => p.value));
            device.Disconnect();
        }

        [Fact]
        public void APortStateWithAnErrorStatusThrows()
        {
            DeviceTs3 device = Helpers.Connect(new Ts3Model());
            // The model answers a query for port 2 with an error status, which PortState turns
            // into a DexException.
            Assert.Throws<DexException>(() => device.GetDeveloperInterface().GetPins().PortState(2));
            device.Disconnect();
        }
    }
}
