// Stand-in: the AG5's Bluetooth commands (ENABLEPAIRING, UNPAIR, RADIO, HFPCOMMAND, AUDIOPLAY,
// AUDIOSTOP, AVRCP pause-play/next/previous) changing its Bluetooth state, which the monitor's
// "bluetooth" group shows.
namespace Quabetix.Dex.StandIns
{
    public partial class Ag5Model
    {
        public bool BluetoothEnabled { get; set; } = true;

        public bool BluetoothConnected { get; set; }

        public bool BluetoothPairing { get; set; }

        /// <summary>
        /// The last HFP command sent to the phone, plus one (1 accept .. 6 last number); 0 none.
        /// </summary>
        public byte BluetoothHfp { get; set; }

        /// <summary>
        /// 0 stopped, 1 A2DP, 2 phone call, 3 telecoil.
        /// </summary>
        public byte BluetoothAudio { get; set; }

        public bool BluetoothPlaying { get; set; }

        public ushort BluetoothTrack { get; set; }

        private void AddBluetooth()
        {
            On(2816, request =>
            {
                BluetoothPairing = BluetoothEnabled;
                return Answer(BluetoothEnabled ? (byte)0 : (byte)1);
            });
            On(2856, request =>
            {
                BluetoothPairing = BluetoothConnected = false;
                return Answer((byte)0);
            });
            On(2864, request =>
            {
                byte state;
                request.Get(out state);
                switch (state)
                {
                    case 0: BluetoothEnabled = BluetoothConnected = false; break;
                    case 1: BluetoothEnabled = true; break;
                    case 2:
                        BluetoothEnabled = true;
                        BluetoothConnected = BluetoothPairing = BluetoothPlaying = false;
                        BluetoothHfp = BluetoothAudio = 0;
                        break;
                    case 3: BluetoothConnected = false; break;
                    case 4: BluetoothConnected = BluetoothEnabled; break;
                }
                return Answer(state > 4 || (state == 4 && !BluetoothEnabled) ? (byte)1 : (byte)0);
            });
            On(2896, request =>
            {
                byte command;
                request.Get(out command);
                BluetoothHfp = command < 6 ? (byte)(command + 1) : BluetoothHfp;
                return Answer();
            });
            On(2908, request =>
            {
                byte configuration;
                request.Get(out configuration);
                BluetoothAudio = configuration < 3 ? (byte)(configuration + 1) : BluetoothAudio;
                return Answer();
            });
            On(2912, request =>
            {
                BluetoothAudio = 0;
                return Answer();
            });
            On(2916, request =>
            {
                BluetoothPlaying = !BluetoothPlaying;
                return Answer();
            });
            On(2920, request =>
            {
                BluetoothTrack++;
                return Answer();
            });
            On(2932, request =>
            {
                BluetoothTrack = (ushort)System.Math.Max(BluetoothTrack - 1, 0);
                return Answer();
            });
        }
    }
}
