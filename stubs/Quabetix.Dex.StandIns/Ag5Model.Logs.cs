// Stand-in: the AG5's diagnostic logs (LOG COUNT/INFO/MESSAGE/IDGET/CLEAR). Each log numbers its
// entries on; MESSAGE appends one, IDGET reads one back, CLEAR empties the log.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class Ag5Model
    {
        /// <summary>
        /// One log: its entries by id; Next is the id the next message gets.
        /// </summary>
        public class Log
        {
            public Log(string name)
            {
                Name = name;
            }

            public string Name { get; }

            /// <summary>
            /// Type (0 FATAL .. 4 BINARY) and text of each entry, by id.
            /// </summary>
            public SortedDictionary<ushort, (byte Type, byte[] Text)> Entries { get; } = new SortedDictionary<ushort, (byte, byte[])>();

            public ushort Next { get; set; }

            public ushort Append(byte type, byte[] text)
            {
                Entries[Next] = (type, text);
                return Next++;
            }
        }

        /// <summary>
        /// The logs by index; the application log comes first.
        /// </summary>
        public List<Log> Logs { get; } = new List<Log> { new Log("applog"), new Log("bootlog") };

        private void AddLogs()
        {
            Logs[1].Append(3, Encoding.UTF8.GetBytes("boot\0"));
            On(2304, request => Answer((uint)Logs.Count));
            On(2308, request =>
            {
                Log log = LogOf(request);
                byte[] name = Encoding.UTF8.GetBytes(log?.Name ?? "");
                ushort next = log?.Next ?? 0;
                ushort first = log != null && log.Entries.Count > 0 ? log.Entries.Keys.First() : next;
                return Answer(first, (ushort)(next - 1), (uint)name.Length, name);
            });
            On(2312, request =>
            {
                Log log = LogOf(request);
                byte type;
                uint length;
                byte[] text;
                request.Get(out type);
                request.Get(out length);
                request.Get(out text, (int)length);
                return log == null ? Answer((byte)1, (ushort)0) : Answer((byte)0, log.Append(type, text));
            });
            On(2316, request =>
            {
                Log log = LogOf(request);
                ushort id;
                request.Get(out id);
                (byte Type, byte[] Text) entry;
                if (log == null || !log.Entries.TryGetValue(id, out entry))
                {
                    return Answer((byte)1, (byte)0, 0u);
                }
                return Answer((byte)0, entry.Type, (uint)entry.Text.Length, entry.Text);
            });
            On(2336, request =>
            {
                Log log = LogOf(request);
                log?.Entries.Clear();
                return Answer(log == null ? (byte)1 : (byte)0);
            });
        }

        private Log LogOf(Typestream request)
        {
            byte index;
            request.Get(out index);
            return index < Logs.Count ? Logs[index] : null;
        }
    }
}
