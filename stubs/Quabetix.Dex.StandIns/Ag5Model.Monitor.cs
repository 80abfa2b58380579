// Stand-in: the AG5's monitor (MONITOR INFO/GROUPINFO/DESCRIPTORINFO/DESCRIPTOR/READ). Each group
// has its own descriptor; the values are read off the model's state when asked: uptime and
// requests seen, the LED values, the Bluetooth state and what runs on the indicators.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        /// <summary>
        /// One monitor value: name, type (0 u8, 1 u16, 2 u32, 7 bool), unit (0 none, 13
        /// milliseconds), interval (0 constant, 1 every millisecond) and how to read it.
        /// </summary>
        private class MonitorValue
        {
            public MonitorValue(string name, byte type, Func<uint> read, byte unit = 0, byte interval = 0)
            {
                Name = name;
                Type = type;
                Read = read;
                Unit = unit;
                Interval = interval;
            }

            public string Name { get; }

            public byte Type { get; }

            public Func<uint> Read { get; }

            public byte Unit { get; }

            public byte Interval { get; }
        }

        /// <summary>
        /// The groups by id, each with the values of its descriptor.
        /// </summary>
        private List<(string Name, List<MonitorValue> Values)> MonitorGroups()
        {
            var indicators = new List<MonitorValue>();
            for (int i = 0; i < Indicators.Count; i++)
            {
                byte id = (byte)i;
                indicators.Add(new MonitorValue(Indicators[i], 0, () => RunningIndicators.TryGetValue(id, out byte[] s) ? s[0] + 1u : 0));
                indicators.Add(new MonitorValue(Indicators[i] + " overlay", 0, () => RunningOverlays.TryGetValue(id, out byte[] s) ? s[0] + 1u : 0));
            }
            indicators.Add(new MonitorValue("effect", 0, () => RunningEffect == null ? 0 : RunningEffect[0] + 1u));
            indicators.Add(new MonitorValue("effect overlay", 0, () => RunningEffectOverlay == null ? 0 : RunningEffectOverlay[0] + 1u));
            return new List<(string, List<MonitorValue>)>
            {
                ("system", new List<MonitorValue>
                {
                    new MonitorValue("uptime", 2, () => Uptime, 13, 1),
                    new MonitorValue("requests", 2, () => (uint)Requests.Count),
                }),
                ("leds", Leds.Select(led => new MonitorValue(led.Name, 2, () => led.Value)).ToList()),
                ("bluetooth", new List<MonitorValue>
                {
                    new MonitorValue("enabled", 7, () => BluetoothEnabled ? 1u : 0),
                    new MonitorValue("connected", 7, () => BluetoothConnected ? 1u : 0),
                    new MonitorValue("pairing", 7, () => BluetoothPairing ? 1u : 0),
                    new MonitorValue("hfp", 0, () => BluetoothHfp),
                    new MonitorValue("audio", 0, () => BluetoothAudio),
                    new MonitorValue("playing", 7, () => BluetoothPlaying ? 1u : 0),
                    new MonitorValue("track", 1, () => BluetoothTrack),
                }),
                ("indicators", indicators),
            };
        }

        private void AddMonitor()
        {
            On(6144, request =>
            {
                byte count = (byte)MonitorGroups().Count;
                return Answer(count, count);
            });
            On(6148, request =>
            {
                var group = MonitorGroupOf(request);
                byte[] name = Encoding.UTF8.GetBytes(group.Name ?? "");
                return Answer(group.Id, (byte)0, (uint)name.Length, name);
            });
            On(6152, request => Answer((byte)(MonitorGroupOf(request).Values?.Count ?? 0)));
            On(6156, request =>
            {
                var values = MonitorGroupOf(request).Values ?? new List<MonitorValue>();
                byte offset;
                request.Get(out offset);
                List<MonitorValue> chunk = values.Skip(offset).Take(16).ToList();
                byte[] unit = new byte[16], type = new byte[16], interval = new byte[16];
                for (int i = 0; i < chunk.Count; i++)
                {
                    unit[i] = chunk[i].Unit;
                    type[i] = chunk[i].Type;
                    interval[i] = chunk[i].Interval;
                }
                byte[] names = Encoding.UTF8.GetBytes(string.Concat(chunk.Select(value => value.Name + "\0")));
                return Answer(unit, type, interval, new byte[16], (byte)chunk.Count, (uint)names.Length, names);
            });
            On(6160, request =>
            {
                var values = MonitorGroupOf(request).Values ?? new List<MonitorValue>();
                uint count;
                byte[] ids;
                request.Get(out count);
                request.Get(out ids, (int)count);
                var answer = new Typestream();
                foreach (MonitorValue value in ids.Where(id => id < values.Count).Select(id => values[id]))
                {
                    uint v = value.Read();
                    switch (value.Type)
                    {
                        case 1: answer.Add((ushort)v); break;
                        case 2: answer.Add(v); break;
                        default: answer.Add((byte)v); break;
                    }
                }
                byte[] packed = answer.ToBytes();
                return Answer((uint)packed.Length, packed);
            });
        }

        /// <summary>
        /// The group (or descriptor, the same here) the request names; no name and no values if
        /// there is none.
        /// </summary>
        private (byte Id, string Name, List<MonitorValue> Values) MonitorGroupOf(Typestream request)
        {
            byte id;
            request.Get(out id);
            var groups = MonitorGroups();
            return id < groups.Count ? (id, groups[id].Name, groups[id].Values) : (id, null, null);
        }
    }
}
