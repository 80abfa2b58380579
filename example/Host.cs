namespace Quabetix.Dex.Example
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using Quabetix.Dex.Ag5.Plugin;
    using Quabetix.Dex.Audiodongle.Plugin;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.Logger;
    using Quabetix.Dex.StandIns;
    using Quabetix.Dex.Ts3.Plugin;
    using Quabetix.Dex.Tvlea.Plugin;
    using Quabetix.Dex.UsbGenericHid;

    /// <summary>
    /// Does the Dex host program's part: loads one device plug-in and drives it through IDevice
    /// and the interfaces it hands out, one typed command per line on standard input.
    /// Usage: &lt;ag5|audiodongle|ts3|tvlea&gt; [--stand-in] [--verbose]
    /// </summary>
    internal static partial class Host
    {
        /// <summary>
        /// Null when Plugin finds no match for the first argument, as for ts3-ble; IsFor then
        /// receives false as its second argument.
        /// </summary>
        private static IDevice m_device;

        private static int Main(string[] args)
        {
            string kind = args.FirstOrDefault() ?? "";
            if (args.Contains("--verbose"))
            {
                DexLoggerFactory.CurrentLevel = LogLevel.Trace;
                DexLoggerFactory.LogEvent += (sender, e) => Console.WriteLine("log {0} {1}: {2}", e.Level, e.Identifier, e.Message);
            }
            // Discovery.DeviceList is replaced before the plug-in is created, using the kind's
            // model. ts3-ble is excluded because it has no plug-in here and its options go to
            // OpenBle.
            if (args.Contains("--stand-in") && kind != "ts3-ble")
            {
                Discovery.DeviceList = new StandInDeviceList(StandIn(kind));
            }
            m_device = Plugin(kind);
            // OpenBle is tried only when no plug-in matched. Exit code 2 means that neither
            // accepted the arguments.
            if (m_device == null && !OpenBle(kind, args))
            {
                Console.WriteLine("usage: <ag5|audiodongle|ts3|tvlea> [--stand-in] [--verbose]");
                Console.WriteLine("   or: ts3-ble --stand-in | ts3-ble --port <serial port> [--name <device name>]");
                return 2;
            }
            if (m_device != null)
            {
                m_device.DisconnectedEvent += (sender, e) => Console.WriteLine("event: disconnected");
            }

            // ToDictionary throws ArgumentException if two accepted methods share a command name,
            // so the names must be unique for each kind.
            var commands = typeof(Host).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                                       .Where(m => m.GetCustomAttribute<CommandAttribute>()?.IsFor(kind, m_device != null) == true)
                                       .ToDictionary(m => m.GetCustomAttribute<CommandAttribute>().Name);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // quit is checked before the echo, so it is neither printed nor looked up.
                if (words.Length > 0 && words[0] == "quit")
                {
                    break;
                }
                Console.WriteLine("> " + line);
                MethodInfo command;
                // A blank line or an unknown first word prints the usage of every accepted command
                // instead of an error.
                if (words.Length == 0 || !commands.TryGetValue(words[0], out command))
                {
                    foreach (CommandAttribute attribute in commands.Values.Select(m => m.GetCustomAttribute<CommandAttribute>()))
                    {
                        Console.WriteLine("  {0} {1}", attribute.Name, attribute.Usage);
                    }
                    Console.WriteLine("  quit");
                    continue;
                }
                try
                {
                    // Invoke wraps whatever a command throws in TargetInvocationException. So each
                    // command error is printed and the loop goes on, for example the
                    // IndexOutOfRangeException from a missing argument.
                    command.Invoke(null, new object[] { words.Skip(1).ToArray() });
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine("error: {0}: {1}", e.InnerException.GetType().Name, e.InnerException.Message);
                }
            }
            // m_device is null for ts3-ble, hence the null-conditional call.
            m_device?.Disconnect();
            CloseLink();
            return 0;
        }

        private static IDevice Plugin(string kind)
        {
            switch (kind)
            {
                case "ag5": return new DeviceAg5();
                case "audiodongle": return new DeviceAudiodongle();
                case "ts3": return new DeviceTs3();
                case "tvlea": return new DeviceTvlea();
                default: return null;
            }
        }

        private static DeviceModel StandIn(string kind)
        {
            switch (kind)
            {
                case "ag5": return new Ag5Model();
                case "audiodongle": return new AudiodongleModel();
                case "ts3": return new Ts3Model();
                case "tvlea": return new TvleaModel();
                default: return null;
            }
        }

        [Command("list", "")]
        private static void List(string[] args)
        {
            string defaultText;
            List<string> devices = m_device.GetAvailableDevices(out defaultText);
            devices.ForEach(d => Console.WriteLine("device: " + d));
            Console.WriteLine("default: " + defaultText);
        }

        [Command("connect", "[match]")]
        private static void Connect(string[] args)
        {
            // A match word goes to Connect(string); without one, the parameterless Connect is
            // used.
            Console.WriteLine("connected: " + (args.Length > 0 ? m_device.Connect(args[0]) : m_device.Connect()));
        }

        [Command("info", "")]
        private static void Info(string[] args)
        {
            Console.WriteLine("product: " + m_device.GetProductName());
            Console.WriteLine("firmware: " + m_device.GetFirmwareVersion());
            Console.WriteLine("hardware: " + m_device.GetHardwareName());
            Console.WriteLine("mode: " + m_device.GetDeviceMode());
            Console.WriteLine("protocol: " + ProtocolRevision());
            IDeveloper developer = m_device.GetDeveloperInterface();
            // The sub-interfaces are fetched only when a developer interface exists. Null entries
            // are left out of the printed list, so with only upgrade and settings given the line
            // reads 'interfaces: upgrade settings'.
            var interfaces = new Dictionary<string, object>
            {
                { "upgrade", m_device.GetUpgradeInterface() },
                { "settings", m_device.GetSettingsInterface() },
                { "localization", m_device.GetLocalizationInterface() },
                { "developer", developer },
                { "diagnostics", developer?.GetDiagnostics() },
                { "pins", developer?.GetPins() },
                { "leds", developer?.GetLeds() },
                { "indicators", developer?.GetIndicators() },
                { "comlog", developer?.GetComlog() },
                { "monitor", developer?.GetMonitor() },
                { "bluetooth", developer?.GetBluetooth() },
                { "dac", developer?.GetDac() },
            };
            Console.WriteLine("interfaces: " + string.Join(" ", interfaces.Where(i => i.Value != null).Select(i => i.Key)));
        }

        private static string ProtocolRevision()
        {
            // Each plug-in type names its protocol query differently; DeviceTs3 and any other type
            // print an empty revision.
            switch (m_device)
            {
                case DeviceAg5 ag5: return ag5.GetProtocolRevision().ToString();
                case DeviceAudiodongle audiodongle: return audiodongle.GetProtocolVersion().ToString();
                case DeviceTvlea tvlea: return tvlea.GetProtocolVersion().ToString();
                default: return "";
            }
        }

        [Command("reset", "")]
        private static void Reset(string[] args)
        {
            m_device.Reset();
            Console.WriteLine("reset sent");
        }

        [Command("disconnect", "")]
        private static void Disconnect(string[] args)
        {
            m_device.Disconnect();
            // Prints IsConnected as the device reports it once Disconnect has returned.
            Console.WriteLine("connected: " + m_device.IsConnected());
        }
    }
}
