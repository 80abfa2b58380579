// Stand-in: the AG5's LEDs (LED COUNT/INFO/SET/GET). A set stores the value, kept within the LED's
// range, and the mode it was set in (1 test).
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        public class Led
        {
            public Led(string name, byte color, uint group, uint max)
            {
                Name = name;
                Color = color;
                Group = group;
                Max = max;
            }

            public string Name { get; }

            /// <summary>
            /// 0 red, 1 green, 2 blue, 3 white.
            /// </summary>
            public byte Color { get; }

            public uint Group { get; }

            public uint Min { get; set; }

            public uint Max { get; }

            public uint Value { get; set; }

            /// <summary>
            /// 0 normal, 1 test.
            /// </summary>
            public byte Mode { get; set; }
        }

        public List<Led> Leds { get; } = new List<Led>
        {
            new Led("red", 0, 1, 255), new Led("green", 1, 1, 255), new Led("blue", 2, 1, 255), new Led("status", 3, 2, 100),
        };

        private void AddLeds()
        {
            On(1280, request => Answer((uint)Leds.Count));
            On(1284, request =>
            {
                Led led = LedOf(request);
                if (led == null)
                {
                    return Answer((byte)1, (byte)0, (byte)0, 0u, 0u, 0u, 0u, 0u);
                }
                byte[] name = Encoding.UTF8.GetBytes(led.Name);
                return Answer((byte)0, led.Mode, led.Color, led.Group, led.Value, led.Min, led.Max, (uint)name.Length, name);
            });
            On(1288, request =>
            {
                Led led = LedOf(request);
                uint value;
                byte mode;
                request.Get(out value);
                request.Get(out mode);
                if (led != null)
                {
                    led.Value = Math.Clamp(value, led.Min, led.Max);
                    led.Mode = mode;
                }
                return Answer();
            });
            On(1292, request => Answer(LedOf(request)?.Value ?? 0u));
        }

        private Led LedOf(Typestream request)
        {
            uint id;
            request.Get(out id);
            return id < Leds.Count ? Leds[(int)id] : null;
        }
    }
}
