// Stand-in: the AG5's communication log (COMLOG CHANNELCOUNT/CHANNELINFO/READ). Its one channel
// records each Sys request frame the device receives, time stamped in milliseconds since power on;
// READ drains the oldest records.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        private const int ComlogCapacity = 8192;
        private const int ComlogReadSize = 512;

        private readonly Stopwatch m_clock = Stopwatch.StartNew();
        private readonly Queue<byte[]> m_comlog = new Queue<byte[]>();

        /// <summary>
        /// Milliseconds since the model was made.
        /// </summary>
        public uint Uptime
        {
            get { return (uint)m_clock.ElapsedMilliseconds; }
        }

        private void AddComlog()
        {
            On(5632, request => Answer((byte)1));
            On(5636, request =>
            {
                byte channel;
                request.Get(out channel);
                byte[] protocol = Encoding.UTF8.GetBytes(channel == 0 ? "sys" : "");
                return Answer(channel == 0 ? (byte)2 : (byte)0, Fixed(channel == 0 ? "sys requests" : "", 32), (byte)protocol.Length, protocol);
            });
            On(5640, request =>
            {
                var records = new List<byte>();
                while (m_comlog.Count > 0 && records.Count + m_comlog.Peek().Length <= ComlogReadSize)
                {
                    records.AddRange(m_comlog.Dequeue());
                }
                return Answer((uint)m_comlog.Sum(record => record.Length), (uint)records.Count, records.ToArray());
            });
        }

        /// <summary>
        /// Records the frame on channel 0 (u16 length, u8 channel, u8 encoding, u32 time, bytes);
        /// when the buffer is full the oldest records go.
        /// </summary>
        protected override void Received(byte[] frame)
        {
            var record = new Typestream();
            record.Add((ushort)frame.Length);
            record.Add((byte)0);
            record.Add((byte)0);
            record.Add(Uptime);
            record.Add(frame);
            m_comlog.Enqueue(record.ToBytes());
            while (m_comlog.Sum(r => r.Length) > ComlogCapacity)
            {
                m_comlog.Dequeue();
            }
        }
    }
}
