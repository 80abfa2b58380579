// Stand-in: a BLED112 Bluetooth LE dongle with a simulated TS3 in range. It opens a
// pseudo-terminal whose slave path (PortName) is the serial port the host opens, reads BGAPI v1
// commands from the master side and answers them as the dongle does: while discovering it sends
// scan responses advertising the TS3 (manufacturer data E0 01 00 CB, serial, streamer id, and the
// complete local name); it connects, runs service and attribute discovery over the TS3's GATT
// table (the three WriteData and three ReadData characteristics of the Lincoln service, a CCCD
// after each ReadData value), takes CCCD writes (subscriptions) and write commands, and answers
// reads with the value last written. The Lincoln slices written to WriteData2, 1, 0 carry the
// host's Sys frames to the Ts3Model; its answers go back as slices notified on ReadData2, 1, 0.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using Bluegiga;

    public class Bled112Dongle : IDisposable
    {
        private const int O_RDWR = 0x2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800, EAGAIN = 11;
        private const byte Connection = 0;
        private const int PartSize = 20, SliceDataSize = 58;

        private static readonly byte[] m_address = { 0x01, 0x00, 0x00, 0xCB, 0x01, 0xE0 };
        private static readonly string[] m_writeData =
        {
            "0edb7081-9226-407d-8d94-171d14ee0a13", "30d5c10f-fb42-42ef-a70f-023610d69741", "b429d40a-a161-4b9e-88e1-0d2fafe41d69",
        };
        private static readonly string[] m_readData =
        {
            "c31a1316-e5b1-4421-b503-68480a644a54", "21972a04-71eb-4cd0-b6b0-4ac7aa347747", "27bc80be-c405-45cc-a703-f32fbd9d8c9a",
        };

        private readonly Ts3Model m_model;
        private readonly int m_master;
        private readonly Thread m_thread;
        private readonly object m_write = new object();

        /// <summary>
        /// The GATT table: attribute handle i + 1 has type m_types[i] and value m_values[i].
        /// </summary>
        private readonly List<byte[]> m_types = new List<byte[]>();
        private readonly List<byte[]> m_values = new List<byte[]>();
        private readonly ushort[] m_writeHandles = new ushort[3];
        private readonly ushort[] m_readHandles = new ushort[3];

        private readonly List<byte> m_received = new List<byte>();
        private readonly byte[] m_slice = new byte[3 * PartSize];
        private int m_sliceLength;
        private readonly List<byte> m_message = new List<byte>();
        private int m_nextSequence;
        private bool m_discovering;
        private bool m_connected;
        private volatile bool m_stop;

        public Bled112Dongle(Ts3Model model)
        {
            m_model = model;
            m_master = posix_openpt(O_RDWR | O_NOCTTY | O_NONBLOCK);
            if (m_master < 0 || grantpt(m_master) != 0 || unlockpt(m_master) != 0)
            {
                throw new InvalidOperationException("no pseudo-terminal: errno " + Marshal.GetLastPInvokeError());
            }
            PortName = Marshal.PtrToStringAnsi(ptsname(m_master));
            byte[] termios = new byte[256];
            tcgetattr(m_master, termios);
            cfmakeraw(termios);
            tcsetattr(m_master, 0, termios);
            BuildGatt();
            model.FrameSink = SendFrame;
            m_thread = new Thread(Run) { IsBackground = true };
            m_thread.Start();
        }

        /// <summary>
        /// The serial port name the host opens.
        /// </summary>
        public string PortName { get; }

        /// <summary>
        /// Whether the TS3 is in range and advertising; when false a scan finds nothing and a
        /// connection is never made.
        /// </summary>
        public bool Advertising { get; set; } = true;

        public void Dispose()
        {
            m_stop = true;
            m_thread.Join();
            close(m_master);
        }

        /// <summary>
        /// Sends one Lincoln slice (header and data, up to 60 bytes) to the host as notifications:
        /// bytes 40-59 on ReadData2, 20-39 on ReadData1, then 0-19 on ReadData0, each only while
        /// its CCCD enables notifications.
        /// </summary>
        public void Notify(byte[] slice)
        {
            lock (m_write)
            {
                for (int part = (slice.Length - 1) / PartSize; part >= 0; part--)
                {
                    ushort handle = m_readHandles[part];
                    // m_values[handle] is the value of handle + 1, the CCCD
                    if ((m_values[handle][0] & 1) != 0)
                    {
                        byte[] data = slice.Skip(part * PartSize).Take(PartSize).ToArray();
                        Event(BGLib.ClassATTClient, 5, new[] { Connection }, BGLib.U16(handle), new byte[] { 1 }, BGLib.UInt8Array(data));
                    }
                }
            }
        }

        private static byte[] Uuid(string uuid)
        {
            return Guid.Parse(uuid).ToByteArray(true).Reverse().ToArray();
        }

        private static byte[] Uuid(ushort uuid)
        {
            return BGLib.U16(uuid);
        }

        private ushort Add(byte[] type, byte[] value)
        {
            m_types.Add(type);
            m_values.Add(value);
            return (ushort)m_types.Count;
        }

        /// <summary>
        /// The Lincoln service from handle 1 (its UUID is the stand-in's own): per characteristic
        /// a declaration (properties, value handle, UUID) and the value; a ReadData value is
        /// followed by its CCCD.
        /// </summary>
        private void BuildGatt()
        {
            Add(Uuid(0x2800), Uuid("53b82720-b259-4ec0-8e20-e4c8d486b1b7"));
            for (int i = 0; i < 6; i++)
            {
                bool read = i >= 3;
                byte[] uuid = Uuid(read ? m_readData[i - 3] : m_writeData[i]);
                byte properties = read ? (byte)0x10 : (byte)0x04; // notify : write without response
                Add(Uuid(0x2803), new[] { properties }.Concat(BGLib.U16((ushort)(m_types.Count + 2))).Concat(uuid).ToArray());
                ushort handle = Add(uuid, new byte[0]);
                if (read)
                {
                    m_readHandles[i - 3] = handle;
                    Add(Uuid(0x2902), new byte[2]);
                }
                else
                {
                    m_writeHandles[i] = handle;
                }
            }
        }

        private void Run()
        {
            byte[] buffer = new byte[256];
            DateTime advertised = DateTime.MinValue;
            while (!m_stop)
            {
                nint count = read(m_master, buffer, buffer.Length);
                for (int i = 0; i < count; i++)
                {
                    m_received.Add(buffer[i]);
                    if (m_received.Count >= 4 && m_received.Count == BGLib.PacketLength(m_received[0], m_received[1]))
                    {
                        byte[] command = m_received.ToArray();
                        m_received.Clear();
                        Handle(command);
                    }
                }
                if (count <= 0)
                {
                    Thread.Sleep(2);
                }
                if (m_discovering && Advertising && DateTime.Now - advertised > TimeSpan.FromMilliseconds(100))
                {
                    Advertise();
                    advertised = DateTime.Now;
                }
            }
        }

        private void Handle(byte[] c)
        {
            byte classId = c[2], commandId = c[3];
            byte[] ok = BGLib.U16(0);
            if (classId == BGLib.ClassGAP)
            {
                if (commandId == 3)
                {
                    // connect_direct: address[6], address_type, interval min, interval max,
                    // timeout, latency; connected at once, with the minimum interval; out of range
                    // the attempt goes on until end_procedure
                    Respond(c, ok, new[] { Connection });
                    m_discovering = false;
                    if (!Advertising)
                    {
                        return;
                    }
                    m_connected = true;
                    Event(BGLib.ClassConnection, 0, new[] { Connection, (byte)0x05 }, c.Skip(4).Take(7).ToArray(),
                          c.Skip(11).Take(2).ToArray(), c.Skip(15).Take(4).ToArray(), new byte[] { 0xFF });
                    return;
                }
                if (commandId == 2 || commandId == 4)
                {
                    m_discovering = commandId == 2; // discover, end_procedure
                }
                Respond(c, ok);
                return;
            }
            Respond(c, new[] { Connection }, ok);
            if (classId == BGLib.ClassConnection && commandId == 0 && m_connected)
            {
                m_connected = false;
                m_readHandles.ToList().ForEach(handle => m_values[handle] = new byte[2]); // the CCCDs
                Event(BGLib.ClassConnection, 4, new[] { Connection }, BGLib.U16(0x0216)); // terminated by the local host
            }
            if (classId != BGLib.ClassATTClient)
            {
                return;
            }
            ushort start = BGLib.ReadU16(c, 5);
            if (commandId == 1 || commandId == 2)
            {
                // read_by_group_type: each group of the type, up to the next one;
                // read_by_type: each attribute of the type
                ushort end = BGLib.ReadU16(c, 7);
                byte[] type = BGLib.ReadUInt8Array(c, 9);
                for (ushort handle = Math.Max(start, (ushort)1); handle <= Math.Min(end, m_types.Count); handle++)
                {
                    if (!m_types[handle - 1].SequenceEqual(type))
                    {
                        continue;
                    }
                    if (commandId == 2)
                    {
                        Event(BGLib.ClassATTClient, 5, new[] { Connection }, BGLib.U16(handle), new byte[] { 3 }, BGLib.UInt8Array(m_values[handle - 1]));
                        continue;
                    }
                    int next = m_types.FindIndex(handle, t => t.SequenceEqual(type));
                    ushort groupEnd = (ushort)(next < 0 ? m_types.Count : next);
                    Event(BGLib.ClassATTClient, 2, new[] { Connection }, BGLib.U16(handle), BGLib.U16(groupEnd), BGLib.UInt8Array(m_values[handle - 1]));
                }
                ProcedureCompleted(end);
            }
            else if (commandId == 3)
            {
                // find_information: the type of every attribute in the range
                ushort end = BGLib.ReadU16(c, 7);
                for (ushort handle = Math.Max(start, (ushort)1); handle <= Math.Min(end, m_types.Count); handle++)
                {
                    Event(BGLib.ClassATTClient, 4, new[] { Connection }, BGLib.U16(handle), BGLib.UInt8Array(m_types[handle - 1]));
                }
                ProcedureCompleted(end);
            }
            else if (commandId == 4)
            {
                // read_by_handle: the value as an attribute value of type 0 (read)
                Event(BGLib.ClassATTClient, 5, new[] { Connection }, BGLib.U16(start), new byte[] { 0 }, BGLib.UInt8Array(m_values[start - 1]));
            }
            else if (commandId == 5 || commandId == 6)
            {
                // attribute_write (acknowledged) or write_command: handle, value
                m_values[start - 1] = BGLib.ReadUInt8Array(c, 7);
                if (commandId == 5)
                {
                    ProcedureCompleted(start);
                }
                int part = Array.IndexOf(m_writeHandles, start);
                if (part >= 0)
                {
                    TakePart(part, m_values[start - 1]);
                }
            }
        }

        /// <summary>
        /// Puts a written part in its place in the slice; part 0 completes the slice.
        /// </summary>
        private void TakePart(int part, byte[] data)
        {
            data.CopyTo(m_slice, part * PartSize);
            m_sliceLength = Math.Max(m_sliceLength, part * PartSize + data.Length);
            if (part > 0)
            {
                return;
            }
            // byte 0 data length, byte 1 sequence (bits 0-4) | last (bit 5)
            int sequence = m_slice[1] & 0x1F;
            if (sequence == 0)
            {
                m_message.Clear();
            }
            if (sequence == m_nextSequence || sequence == 0)
            {
                m_message.AddRange(m_slice.Skip(2).Take(Math.Min(m_slice[0], m_sliceLength - 2)));
                m_nextSequence = sequence + 1;
                if ((m_slice[1] & 0x20) != 0)
                {
                    m_model.ReceiveFrames(m_message.ToArray());
                    m_message.Clear();
                }
            }
            m_sliceLength = 0;
        }

        /// <summary>
        /// Cuts an answer frame of the model into Lincoln slices of up to 58 data bytes.
        /// </summary>
        private void SendFrame(byte[] frame)
        {
            for (int offset = 0, sequence = 0; offset < frame.Length; offset += SliceDataSize, sequence++)
            {
                int length = Math.Min(SliceDataSize, frame.Length - offset);
                byte last = offset + length == frame.Length ? (byte)0x20 : (byte)0;
                Notify(new[] { (byte)length, (byte)(sequence | last) }.Concat(frame.Skip(offset).Take(length)).ToArray());
            }
        }

        /// <summary>
        /// A scan response: manufacturer data (E0 01 00 CB, serial u24 from the last six digits
        /// of the TS3's serial number, streamer id u32 0) and the serial number as the name.
        /// </summary>
        private void Advertise()
        {
            uint serial = uint.Parse(m_model.SerialNumber.Substring(m_model.SerialNumber.Length - 6));
            byte[] manufacturer = { 0xE0, 0x01, 0x00, 0xCB, (byte)serial, (byte)(serial >> 8), (byte)(serial >> 16), 0, 0, 0, 0 };
            byte[] name = Encoding.ASCII.GetBytes(m_model.SerialNumber);
            byte[] data = new[] { (byte)(manufacturer.Length + 1), (byte)0xFF }.Concat(manufacturer)
                          .Concat(new[] { (byte)(name.Length + 1), (byte)0x09 }).Concat(name).ToArray();
            // rssi -60, packet type 4 (scan response), sender, public address, no bond, data
            Event(BGLib.ClassGAP, 0, new byte[] { 0xC4, 4 }, m_address, new byte[] { 0, 0xFF }, BGLib.UInt8Array(data));
        }

        private void ProcedureCompleted(ushort handle)
        {
            Event(BGLib.ClassATTClient, 1, new[] { Connection }, BGLib.U16(0), BGLib.U16(handle));
        }

        private void Respond(byte[] command, params byte[][] fields)
        {
            Send(BGLib.Packet(BGLib.MessageCommand, command[2], command[3], fields));
        }

        private void Event(byte classId, byte eventId, params byte[][] fields)
        {
            Send(BGLib.Packet(BGLib.MessageEvent, classId, eventId, fields));
        }

        /// <summary>
        /// Writes a whole packet to the host; dropped when no host has the port open.
        /// </summary>
        private void Send(byte[] packet)
        {
            lock (m_write)
            {
                for (int offset = 0; offset < packet.Length;)
                {
                    nint count = write(m_master, ref packet[offset], packet.Length - offset);
                    if (count > 0)
                    {
                        offset += (int)count;
                    }
                    else if (Marshal.GetLastPInvokeError() == EAGAIN)
                    {
                        Thread.Sleep(1);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int posix_openpt(int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int grantpt(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlockpt(int fd);

        [DllImport("libc")]
        private static extern IntPtr ptsname(int fd);

        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int actions, byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern nint read(int fd, byte[] buffer, nint count);

        [DllImport("libc", SetLastError = true)]
        private static extern nint write(int fd, ref byte buffer, nint count);

        [DllImport("libc")]
        private static extern int close(int fd);
    }
}
