namespace Quabetix.Dex.Example
{
    using System;
    using System.Linq;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.DeviceInterface.Diagnostics;
    using Quabetix.Dex.DeviceInterface.Monitor;

    /// <summary>
    /// Commands of the developer tools: logs, pins, LEDs, indicators, comlog, monitor, Bluetooth.
    /// </summary>
    internal static partial class Host
    {
        private static IDeveloper Developer
        {
            // This is fetched from m_device on every use. A null interface becomes an exception
            // with a message, so a command never dereferences null.
            get { return m_device.GetDeveloperInterface() ?? throw new InvalidOperationException("no developer interface"); }
        }

        /// <summary>
        /// Each developer tool may be null. The exception names the missing one, for example "no
        /// pins tool".
        /// </summary>
        private static T Tool<T>(T tool, string name) where T : class
        {
            return tool ?? throw new InvalidOperationException("no " + name + " tool");
        }

        [Command("logs", "")]
        private static void Logs(string[] args)
        {
            foreach (var log in Tool(Developer.GetDiagnostics(), "diagnostics").LogInfo())
            {
                Console.WriteLine("log {0}: {1}", log.Key, log.Value);
            }
        }

        [Command("log", "<id>")]
        private static void Log(string[] args)
        {
            IDiagnostics diagnostics = Tool(Developer.GetDiagnostics(), "diagnostics");
            // A non-number or an id over 255 throws before the header or any entry is read.
            byte id = byte.Parse(args[0]);
            // The header is printed first, joined with the same " | " as the entries below, so the
            // columns line up.
            Console.WriteLine(string.Join(" | ", diagnostics.LogHeader(id)));
            foreach (LogEntry entry in diagnostics.LogReadAll(id))
            {
                Console.WriteLine(string.Join(" | ", entry.Items));
            }
        }

        [Command("log-clear", "<id>")]
        private static void LogClear(string[] args)
        {
            Tool(Developer.GetDiagnostics(), "diagnostics").LogClear(byte.Parse(args[0]));
            Console.WriteLine("cleared log " + args[0]);
        }

        [Command("ports", "")]
        private static void Ports(string[] args)
        {
            Console.WriteLine("ports: " + Tool(Developer.GetPins(), "pins").PortCount());
        }

        [Command("pins", "<port>")]
        private static void Pins(string[] args)
        {
            foreach (DeveloperPinEntry pin in Tool(Developer.GetPins(), "pins").PortState(byte.Parse(args[0])))
            {
                Console.WriteLine("pin {0}.{1} {2}: {3} {4}", pin.port, pin.pin, pin.name, pin.value, pin.ePinConfiguration);
            }
        }

        [Command("pin-set", "<port> <pin>")]
        private static void PinSet(string[] args)
        {
            Tool(Developer.GetPins(), "pins").OutputPinSet(byte.Parse(args[0]), byte.Parse(args[1]));
            Console.WriteLine("set");
        }

        [Command("pin-clear", "<port> <pin>")]
        private static void PinClear(string[] args)
        {
            Tool(Developer.GetPins(), "pins").OutputPinClear(byte.Parse(args[0]), byte.Parse(args[1]));
            Console.WriteLine("cleared");
        }

        [Command("pin-config", "<port> <pin> <floating|pullup|pulldown|output|opendrain|opendrainpullup>")]
        private static void PinConfig(string[] args)
        {
            IPins pins = Tool(Developer.GetPins(), "pins");
            // Both numbers are parsed before the mode word is checked, so a bad number throws even
            // when the mode is unknown.
            byte port = byte.Parse(args[0]), pin = byte.Parse(args[1]);
            switch (args[2])
            {
                case "floating": pins.ConfigureInputFloating(port, pin); break;
                case "pullup": pins.ConfigureInputPullup(port, pin); break;
                case "pulldown": pins.ConfigureInputPulldown(port, pin); break;
                case "output": pins.ConfigureOutput(port, pin); break;
                case "opendrain": pins.ConfigureOutputOpenDrain(port, pin); break;
                case "opendrainpullup": pins.ConfigureOutputOpenDrainPullup(port, pin); break;
                default: throw new ArgumentException("unknown mode " + args[2]);
            }
            Console.WriteLine("configured " + args[2]);
        }

        [Command("leds", "")]
        private static void Leds(string[] args)
        {
            ILeds leds = Tool(Developer.GetLeds(), "leds");
            Console.WriteLine("leds: " + leds.LedCount());
            foreach (DeveloperLedEntry led in leds.Info())
            {
                Console.WriteLine("led {0} {1}: {2} ({3}..{4}) group {5} {6} {7}", led.id, led.name, led.value, led.min, led.max, led.group, led.mode, led.color);
            }
        }

        [Command("led", "<id> [value]")]
        private static void Led(string[] args)
        {
            ILeds leds = Tool(Developer.GetLeds(), "leds");
            uint id = uint.Parse(args[0]);
            // With a value the LED is set first and then read back. The printed value is what the
            // device reports after the set.
            if (args.Length > 1)
            {
                leds.Set(id, uint.Parse(args[1]));
            }
            Console.WriteLine("led {0}: {1}", id, leds.Get(id));
        }

        [Command("indicators", "")]
        private static void Indicators(string[] args)
        {
            IIndicators indicators = Tool(Developer.GetIndicators(), "indicators");
            Console.WriteLine("indicators: " + string.Join(", ", indicators.GetIndicators()));
            Console.WriteLine("patterns: " + string.Join(", ", indicators.GetPatterns()));
            Console.WriteLine("effects: " + string.Join(", ", indicators.GetEffects()));
        }

        [Command("indicator", "start|overlay <indicator> <pattern> <r> <g> <b> <mode> | stop|stop-overlay <indicator>")]
        private static void Indicator(string[] args)
        {
            IIndicators indicators = Tool(Developer.GetIndicators(), "indicators");
            // Every word after the action is parsed as a byte, even for stop, which uses only the
            // first. A non-number or a value over 255 throws before anything is sent. start and
            // overlay need six values and stop needs one; fewer throws IndexOutOfRangeException.
            byte[] v = args.Skip(1).Select(byte.Parse).ToArray();
            switch (args[0])
            {
                case "start": indicators.StartIndicator(v[0], v[1], v[2], v[3], v[4], v[5]); break;
                case "overlay": indicators.StartIndicatorOverlay(v[0], v[1], v[2], v[3], v[4], v[5]); break;
                case "stop": indicators.StopIndicator(v[0]); break;
                case "stop-overlay": indicators.StopIndicatorOverlay(v[0]); break;
                default: throw new ArgumentException("unknown action " + args[0]);
            }
            Console.WriteLine("indicator " + args[0]);
        }

        [Command("effect", "start|overlay <effect> <r> <g> <b> | stop|stop-overlay")]
        private static void Effect(string[] args)
        {
            IIndicators indicators = Tool(Developer.GetIndicators(), "indicators");
            // start and overlay need four values. stop and stop-overlay take none but still parse
            // any extra words.
            byte[] v = args.Skip(1).Select(byte.Parse).ToArray();
            switch (args[0])
            {
                case "start": indicators.StartEffect(v[0], v[1], v[2], v[3]); break;
                case "overlay": indicators.StartEffectOverlay(v[0], v[1], v[2], v[3]); break;
                case "stop": indicators.StopEffect(); break;
                case "stop-overlay": indicators.StopEffectOverlay(); break;
                default: throw new ArgumentException("unknown action " + args[0]);
            }
            Console.WriteLine("effect " + args[0]);
        }

        [Command("comlog", "")]
        private static void Comlog(string[] args)
        {
            IComlog comlog = Tool(Developer.GetComlog(), "comlog");
            // Info is keyed by channel, and only its values are printed, in the dictionary's
            // order.
            foreach (DeveloperComlogInfo channel in comlog.Info().Values)
            {
                Console.WriteLine("channel {0} {1}: {2} {3}", channel.channel, channel.name, channel.type, channel.protocol);
            }
            foreach (DeveloperComlogEntry entry in comlog.Read())
            {
                // The message prints as dash-separated hex pairs, for example 01-A2-FF.
                Console.WriteLine("{0} ch{1}: {2}", entry.time, entry.channel, BitConverter.ToString(entry.message));
            }
        }

        /// <summary>
        /// Without a query: the groups and their properties; with one: the values it names
        /// ("group.property", ids or names, a trailing * for all).
        /// </summary>
        [Command("monitor", "[query]")]
        private static void MonitorValues(string[] args)
        {
            IMonitor monitor = Tool(Developer.GetMonitor(), "monitor");
            if (args.Length == 0)
            {
                // Descriptors are fetched once, not once per group, and each group looks up its
                // own by descriptorId.
                var descriptors = monitor.Descriptors();
                foreach (Group group in monitor.Groups())
                {
                    Console.WriteLine("group {0} {1}: {2}", group.id, group.name,
                                      string.Join(", ", descriptors[group.descriptorId].propertyList.Select(p => p.name + " " + p.eType + " " + p.eUnit)));
                }
                return;
            }
            var values = monitor.ReadValues(args[0]);
            // Null means the query names no value. A query that matches nothing prints nothing.
            if (values == null)
            {
                Console.WriteLine("no such value");
                return;
            }
            foreach (var value in values)
            {
                Console.WriteLine("{0}.{1} = {2} {3}", value.group, value.property.name, value.value, value.property.eUnit);
            }
        }

        [Command("bt", "<reset|enable|disable|connect|disconnect|pairing|clear-pairing|hfp-accept|hfp-reject|hfp-terminate|hfp-transfer|hfp-voice|hfp-last-number|a2dp|phonecall|telecoil|stop-audio|pause-play|next|previous>")]
        private static void Bluetooth(string[] args)
        {
            IBluetooth bt = Tool(Developer.GetBluetooth(), "bluetooth");
            // The switch only selects the action, so an unknown word throws before any Bluetooth
            // call is made.
            Action action;
            switch (args[0])
            {
                case "reset": action = bt.RadioReset; break;
                case "enable": action = bt.RadioEnable; break;
                case "disable": action = bt.RadioDisable; break;
                case "connect": action = bt.RadioConnect; break;
                case "disconnect": action = bt.RadioDisconnect; break;
                case "pairing": action = bt.RadioPairing; break;
                case "clear-pairing": action = bt.RadioClearPairing; break;
                case "hfp-accept": action = bt.HfpAccept; break;
                case "hfp-reject": action = bt.HfpReject; break;
                case "hfp-terminate": action = bt.HfpTerminate; break;
                case "hfp-transfer": action = bt.HfpTransfer; break;
                case "hfp-voice": action = bt.HfpVoice; break;
                case "hfp-last-number": action = bt.HfpLastNumber; break;
                case "a2dp": action = bt.AudioA2dp; break;
                case "phonecall": action = bt.AudioPhonecall; break;
                case "telecoil": action = bt.AudioTelecoil; break;
                case "stop-audio": action = bt.AudioStop; break;
                case "pause-play": action = bt.AvrcpPausePlay; break;
                case "next": action = bt.AvrcpNextTrack; break;
                case "previous": action = bt.AvrcpPrevTrack; break;
                default: throw new ArgumentException("unknown command " + args[0]);
            }
            action();
            Console.WriteLine("bt " + args[0]);
        }
    }
}
