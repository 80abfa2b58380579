// Stand-in: the AG5's indicators (INDICATOR COUNT/INFO* and the test start/stop commands). It keeps
// what runs: per indicator the pattern, colour and mode started on it and on its overlay, and the
// effect and the effect overlay started.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        public List<string> IndicatorPatterns { get; } = new List<string> { "solid", "blink", "pulse" };

        public List<string> Indicators { get; } = new List<string> { "power", "bluetooth", "battery" };

        public List<string> Effects { get; } = new List<string> { "fade", "rainbow" };

        /// <summary>
        /// By indicator id: pattern, red, green, blue, mode of what runs on it.
        /// </summary>
        public Dictionary<byte, byte[]> RunningIndicators { get; } = new Dictionary<byte, byte[]>();

        public Dictionary<byte, byte[]> RunningOverlays { get; } = new Dictionary<byte, byte[]>();

        /// <summary>
        /// Effect, red, green, blue of the running effect and effect overlay; null when stopped.
        /// </summary>
        public byte[] RunningEffect { get; private set; }

        public byte[] RunningEffectOverlay { get; private set; }

        private void AddIndicators()
        {
            On(5120, request => Answer((uint)IndicatorPatterns.Count, (uint)Indicators.Count, (uint)Effects.Count));
            On(5124, request => NameOf(request, IndicatorPatterns));
            On(5128, request => NameOf(request, Indicators));
            On(5132, request => NameOf(request, Effects));
            On(5136, request => StartIndicator(request, RunningIndicators));
            On(5140, request => StartIndicator(request, RunningOverlays));
            On(5144, request =>
            {
                RunningEffect = Effect(request) ?? RunningEffect;
                return Answer();
            });
            On(5148, request =>
            {
                RunningEffectOverlay = Effect(request) ?? RunningEffectOverlay;
                return Answer();
            });
            On(5152, request => StopIndicator(request, RunningIndicators));
            On(5156, request => StopIndicator(request, RunningOverlays));
            On(5160, request =>
            {
                RunningEffect = null;
                return Answer();
            });
            On(5164, request =>
            {
                RunningEffectOverlay = null;
                return Answer();
            });
        }

        private static Typestream NameOf(Typestream request, List<string> names)
        {
            uint id;
            request.Get(out id);
            if (id >= names.Count)
            {
                return Answer((byte)1, 0u);
            }
            byte[] name = Encoding.UTF8.GetBytes(names[(int)id]);
            return Answer((byte)0, (uint)name.Length, name);
        }

        private Typestream StartIndicator(Typestream request, Dictionary<byte, byte[]> running)
        {
            byte id;
            byte[] settings;
            request.Get(out id);
            request.Get(out settings, 5);
            if (id < Indicators.Count && settings[0] < IndicatorPatterns.Count)
            {
                running[id] = settings;
            }
            return Answer();
        }

        private static Typestream StopIndicator(Typestream request, Dictionary<byte, byte[]> running)
        {
            byte id;
            request.Get(out id);
            running.Remove(id);
            return Answer();
        }

        /// <summary>
        /// The effect and colour a start asks for, or null for an unknown effect.
        /// </summary>
        private byte[] Effect(Typestream request)
        {
            byte[] settings;
            request.Get(out settings, 4);
            return settings[0] < Effects.Count ? settings : null;
        }
    }
}
