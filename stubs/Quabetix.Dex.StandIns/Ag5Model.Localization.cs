// Stand-in: the simulated AG5's external flash with its file table (FILE COUNT/INFO/OPEN/CLOSE,
// FLASH INFO/ERASESECTOR/WRITEPAGE into the sectors of the open file) and its languages
// (LOCALIZATION LIST/SETLANGUAGE/GETLANGUAGE): the names of the language pack last written into
// the "sampleplayer" file.
namespace Quabetix.Dex.StandIns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public partial class Ag5Model
    {
        public const byte ExternalFlashDevice = 1;
        public const int ExternalSectorSize = 4096;
        public const int ExternalPageSize = 256;

        private int m_openFile = -1;

        /// <summary>
        /// A file of the flash: a run of whole sectors.
        /// </summary>
        public class FlashFile
        {
            public FlashFile(string name, int sector, int sectorCount)
            {
                Name = name;
                Sector = sector;
                SectorCount = sectorCount;
            }

            public string Name { get; }

            public int Sector { get; }

            public int SectorCount { get; }
        }

        /// <summary>
        /// The external flash, erased (0xFF).
        /// </summary>
        public byte[] ExternalFlash { get; } = Erased(32 * ExternalSectorSize);

        public List<FlashFile> Files { get; } = new List<FlashFile>
        {
            new FlashFile("config", 0, 2),
            new FlashFile("sampleplayer", 2, 30),
        };

        public byte Language { get; set; }

        private void AddLocalization()
        {
            On(1848, request => Answer((uint)Files.Count));
            On(1852, request =>
            {
                uint id;
                request.Get(out id);
                if (id >= Files.Count)
                {
                    return null;
                }
                FlashFile file = Files[(int)id];
                byte[] name = Encoding.UTF8.GetBytes(file.Name);
                return Answer((uint)(file.Sector * ExternalSectorSize), (uint)(file.SectorCount * ExternalSectorSize), (uint)file.Sector,
                              (uint)file.SectorCount, ExternalFlashDevice, (byte)name.Length, name);
            });
            On(1868, request =>
            {
                uint id;
                request.Get(out id);
                bool known = id < Files.Count;
                m_openFile = known ? (int)id : m_openFile;
                return Answer((byte)(known ? 0 : 1));
            });
            On(1872, request =>
            {
                uint id;
                request.Get(out id);
                bool open = id == m_openFile;
                m_openFile = open ? -1 : m_openFile;
                return Answer((byte)(open ? 0 : 1));
            });
            On(1028, request =>
            {
                byte device;
                request.Get(out device);
                byte[] name = Encoding.UTF8.GetBytes("external");
                uint sectors = (uint)(ExternalFlash.Length / ExternalSectorSize);
                return device != ExternalFlashDevice ? Answer((byte)1, 0u, 0u, 0u, 0u, 0u)
                                             : Answer((byte)0, sectors, (uint)ExternalSectorSize, (uint)(ExternalFlash.Length / ExternalPageSize),
                                                      (uint)ExternalPageSize, (uint)name.Length, name);
            });
            On(1032, request =>
            {
                byte device;
                uint sector;
                request.Get(out device);
                request.Get(out sector);
                return Answer(InOpenFile(device, sector) ? EraseSector(ExternalFlash, ExternalSectorSize, sector) : (byte)1);
            });
            On(1036, request =>
            {
                byte device;
                uint sector, page, length;
                byte[] data;
                request.Get(out device);
                request.Get(out sector);
                request.Get(out page);
                request.Get(out length);
                request.Get(out data, (int)length);
                bool fits = InOpenFile(device, sector) && length <= ExternalPageSize;
                return Answer(fits ? WritePage(ExternalFlash, ExternalSectorSize, ExternalPageSize, sector, page, data) : (byte)1);
            });
            On(6656, request =>
            {
                List<string> languages = PackLanguages();
                byte[] names = Encoding.UTF8.GetBytes(string.Concat(languages.Select(l => l + "\0")));
                return Answer((byte)languages.Count, (uint)names.Length, names);
            });
            On(6660, request =>
            {
                byte language;
                request.Get(out language);
                Language = language < PackLanguages().Count ? language : Language;
                return Answer();
            });
            On(6664, request => Answer(Language));
        }

        private bool InOpenFile(byte device, uint sector)
        {
            return device == ExternalFlashDevice && m_openFile >= 0 &&
                   sector >= Files[m_openFile].Sector && sector < Files[m_openFile].Sector + Files[m_openFile].SectorCount;
        }

        /// <summary>
        /// The language names of the pack in the "sampleplayer" file: "LPCK", u32 version, u32
        /// speak count, 16-byte speak names, u32 language count, per language u32 offset and a
        /// 16-byte name. None when the file holds no pack.
        /// </summary>
        private List<string> PackLanguages()
        {
            var languages = new List<string>();
            FlashFile file = Files.Find(f => f.Name == "sampleplayer");
            int start = file == null ? 0 : file.Sector * ExternalSectorSize;
            if (file == null || Encoding.ASCII.GetString(ExternalFlash, start, 4) != "LPCK")
            {
                return languages;
            }
            long end = start + (long)file.SectorCount * ExternalSectorSize;
            long position = start + 12 + 16L * BitConverter.ToUInt32(ExternalFlash, start + 8);
            uint count = position + 4 <= end ? BitConverter.ToUInt32(ExternalFlash, (int)position) : 0;
            if (position + 4 + 20L * count > end)
            {
                return languages;
            }
            for (int i = 0; i < count; i++)
            {
                languages.Add(Encoding.UTF8.GetString(ExternalFlash, (int)position + 4 + 20 * i + 4, 16).TrimEnd('\0'));
            }
            return languages;
        }
    }
}
