// Stand-in: the request/answer side of a simulated device. Requests and answers are frames of
// u16 payload length, u16 id, payload, u16 CRC-16 (seed 0x1D0F) over the rest; the answer to
// request id n has id n + 1. Each command is one small handler over the model's state; the pieces
// several devices share are in the other FrameModel.*.cs files.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public abstract partial class FrameModel : DeviceModel
    {
        /// <summary>
        /// Reads a request's payload and returns the answer's payload, or null for no answer.
        /// </summary>
        protected delegate Typestream Handler(Typestream request);

        private readonly Dictionary<ushort, Handler> m_handlers = new Dictionary<ushort, Handler>();
        private readonly List<byte> m_received = new List<byte>();

        protected FrameModel(int productId, string serialNumber, string productString)
            : base(productId, serialNumber, productString)
        {
        }

        /// <summary>
        /// The frames received with a good CRC, as the device saw them.
        /// </summary>
        public List<byte[]> Requests { get; } = new List<byte[]>();

        protected void On(ushort requestId, Handler handler)
        {
            m_handlers[requestId] = handler;
        }

        /// <summary>
        /// An answer built from the values given, in order.
        /// </summary>
        protected static Typestream Answer(params object[] values)
        {
            var answer = new Typestream();
            foreach (object value in values)
            {
                switch (value)
                {
                    case byte v: answer.Add(v); break;
                    case ushort v: answer.Add(v); break;
                    case uint v: answer.Add(v); break;
                    case int v: answer.Add(v); break;
                    case float v: answer.Add(v); break;
                    case ushort[] v: answer.Add(v); break;
                    case uint[] v: answer.Add(v); break;
                    case byte[] v: answer.Add(v); break;
                }
            }
            return answer;
        }

        /// <summary>
        /// Takes bytes of a stream of frames; a frame may come in parts or several at once.
        /// </summary>
        protected void AddReceived(byte[] bytes)
        {
            m_received.AddRange(bytes);
            while (m_received.Count >= 6)
            {
                int length = m_received[0] | (m_received[1] << 8);
                if (m_received.Count < length + 6)
                {
                    return;
                }
                byte[] frame = m_received.GetRange(0, length + 6).ToArray();
                m_received.RemoveRange(0, length + 6);
                HandleFrame(frame);
            }
        }

        /// <summary>
        /// Answers one whole frame; one with a bad length or CRC is dropped.
        /// </summary>
        protected void HandleFrame(byte[] frame)
        {
            if (frame.Length < 6 || frame.Length != (frame[0] | (frame[1] << 8)) + 6 ||
                Crc16.Compute(frame, frame.Length - 2, Crc16.CRC16_CCITT_INITIAL) != (frame[frame.Length - 2] | (frame[frame.Length - 1] << 8)))
            {
                return;
            }
            Requests.Add(frame);
            m_comlog?.Invoke(frame, false);
            ushort id = (ushort)(frame[2] | (frame[3] << 8));
            byte[] payload = new byte[frame.Length - 6];
            System.Array.Copy(frame, 4, payload, 0, payload.Length);
            Handler handler;
            if (m_handlers.TryGetValue(id, out handler))
            {
                Typestream answer = handler(new Typestream(payload));
                if (answer != null)
                {
                    SendFrame(Frame((ushort)(id + 1), answer.ToBytes()));
                }
            }
            m_comlog?.Invoke(frame, true);
        }

        protected void ClearReceived()
        {
            m_received.Clear();
        }

        public static byte[] Frame(ushort id, byte[] payload)
        {
            byte[] frame = new byte[payload.Length + 6];
            frame[0] = (byte)payload.Length;
            frame[1] = (byte)(payload.Length >> 8);
            frame[2] = (byte)id;
            frame[3] = (byte)(id >> 8);
            payload.CopyTo(frame, 4);
            ushort crc = Crc16.Compute(frame, payload.Length + 4, Crc16.CRC16_CCITT_INITIAL);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// Text in a field of a fixed size, NUL padded.
        /// </summary>
        protected static byte[] Fixed(string text, int size)
        {
            byte[] field = new byte[size];
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            System.Array.Copy(bytes, field, System.Math.Min(bytes.Length, size));
            return field;
        }

        /// <summary>
        /// The text of a field of a fixed size read from the request, NUL padding dropped.
        /// </summary>
        protected static string Fixed(Typestream request, int size)
        {
            byte[] field;
            request.Get(out field, size);
            return Encoding.UTF8.GetString(field).TrimEnd('\0');
        }

        protected abstract void SendFrame(byte[] frame);
    }
}
