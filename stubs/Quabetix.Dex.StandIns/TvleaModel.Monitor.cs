// Stand-in: the monitor of the simulated TVLEA: descriptors (lists of typed properties), groups
// that each use one descriptor and hold one value per property, answered through MONITOR INFO,
// GROUPINFO, DESCRIPTORINFO, DESCRIPTOR and READ.
namespace Quabetix.Dex.StandIns
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quabetix.Dex.Utilities;

    public partial class TvleaModel
    {
        /// <summary>
        /// Codes as the plug-in reads them. Type: 0 u8, 1 u16, 2 u32, 3 i8, 4 i16, 5 i32, 6 float,
        /// 7 bool; unit e.g. 0x04 boolean, 0x05 counter, 0x09 decibel, 0x0E percent, 0x10 second,
        /// 0x14 voltage; interval e.g. 0x01 event, 0x02 one second.
        /// </summary>
        public class Property
        {
            public string Name;
            public byte Type;
            public byte Unit;
            public byte Interval;
        }

        public class Group
        {
            public string Name;
            public byte Descriptor;
            public double[] Values;
        }

        public List<List<Property>> Descriptors { get; } = new List<List<Property>>
        {
            new List<Property>
            {
                new Property { Name = "voltage", Type = 6, Unit = 0x14, Interval = 0x02 },
                new Property { Name = "battery", Type = 0, Unit = 0x0E, Interval = 0x02 },
                new Property { Name = "charging", Type = 7, Unit = 0x04, Interval = 0x01 },
            },
            new List<Property>
            {
                new Property { Name = "rssi", Type = 3, Unit = 0x09, Interval = 0x02 },
                new Property { Name = "packets", Type = 2, Unit = 0x05, Interval = 0x02 },
                new Property { Name = "linktime", Type = 1, Unit = 0x10, Interval = 0x02 },
            },
        };

        public List<Group> Groups { get; } = new List<Group>
        {
            new Group { Name = "power", Descriptor = 0, Values = new double[] { 3.75, 82, 1 } },
            new Group { Name = "left", Descriptor = 1, Values = new double[] { -48, 120345, 3600 } },
            new Group { Name = "right", Descriptor = 1, Values = new double[] { -61, 118002, 3598 } },
        };

        private void OnMonitor()
        {
            On(6144, request => Answer((byte)Groups.Count, (byte)Descriptors.Count));
            On(6148, request =>
            {
                Group group = Groups[Byte(request)];
                byte[] name = Encoding.UTF8.GetBytes(group.Name);
                return Answer(group.Descriptor, (byte)0, (uint)name.Length, name);
            });
            On(6152, request => Answer((byte)Descriptors[Byte(request)].Count));
            On(6156, request =>
            {
                List<Property> properties = Descriptors[Byte(request)];
                List<Property> segment = properties.Skip(Byte(request)).Take(16).ToList();
                var fields = new byte[4][];
                for (int field = 0; field < 4; field++)
                {
                    fields[field] = new byte[16];
                }
                for (int i = 0; i < segment.Count; i++)
                {
                    fields[0][i] = segment[i].Unit;
                    fields[1][i] = segment[i].Type;
                    fields[2][i] = segment[i].Interval;
                }
                byte[] names = Encoding.UTF8.GetBytes(string.Join("\0", segment.Select(p => p.Name)) + "\0");
                return Answer(fields[0], fields[1], fields[2], fields[3], (byte)segment.Count, (uint)names.Length, names);
            });
            On(6160, request =>
            {
                Group group = Groups[Byte(request)];
                uint count;
                byte[] ids;
                request.Get(out count);
                request.Get(out ids, (int)count);
                var values = new Typestream();
                foreach (byte id in ids)
                {
                    double v = group.Values[id];
                    switch (Descriptors[group.Descriptor][id].Type)
                    {
                        case 0: case 7: values.Add((byte)v); break;
                        case 1: values.Add((ushort)v); break;
                        case 2: values.Add((uint)v); break;
                        case 3: values.Add((sbyte)v); break;
                        case 4: values.Add((short)v); break;
                        case 5: values.Add((int)v); break;
                        default: values.Add((float)v); break;
                    }
                }
                byte[] bytes = values.ToBytes();
                return Answer((uint)bytes.Length, bytes);
            });
        }
    }
}
