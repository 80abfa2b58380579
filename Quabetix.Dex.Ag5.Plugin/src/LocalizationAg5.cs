/*
 * Manages language packs on a device over a request/response protocol. It lists, reads and selects
 * the device's languages, checks a language pack locally, and writes a pack into a named flash
 * file. Writes are queued by WriteLanguageFile and carried out on a background thread started in
 * the constructor. That thread reads the device's file table, opens the target file, erases and
 * programs its flash sectors page by page, closes the file, and reports through the WriteProgress
 * and WriteStatus events. Every device operation is a request followed by its matching response on
 * the shared ProtocolSys, and a failed exchange ends the operation with false or null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.Driver.UsbDriver;
using Quabetix.Dex.Hudson;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class LocalizationAg5 : ILocalization, IDisposable
    {
        // Supported protocol level.
        public static int SupportedProtocolRevision = 11;

        protected Thread thread;
        /// <summary>
        /// Cancelling this token wakes the worker thread out of its blocking Take and ends Loop;
        /// Dispose is the only place in this class that cancels it.
        /// </summary>
        private CancellationTokenSource cts;
        private ProtocolSys m_protocolSys;
        /// <summary>
        /// Holds write requests in arrival order; WriteLanguageFile adds to it from any caller
        /// thread and only Loop removes from it, so writes run one at a time.
        /// </summary>
        private BlockingCollection<LocalizationThreadMessage> messageQueue;
        private bool disposed;

        /// <summary>
        /// For queued writes both events are raised on the worker thread, not on the thread that
        /// called WriteLanguageFile.
        /// </summary>
        public event LocalizationStatusHandler WriteStatus;
        public event LocalizationProgressHandler WriteProgress;

        private class LocalizationThreadMessage
        {
            public int id;
            public byte[] data;
        }

        private enum EMessage : int
        {
            WRITE = 0,
        }

        /// <summary>
        /// The queue and token source are created before the thread starts because the thread
        /// lambda reads cts.Token and Loop takes from messageQueue as soon as it runs. The thread
        /// is a background thread, so it does not keep the process alive if Dispose is never
        /// called.
        /// </summary>
        public LocalizationAg5(ProtocolSys protocolSys)
        {
            this.m_protocolSys = protocolSys;
            messageQueue = new BlockingCollection<LocalizationThreadMessage>();
            cts = new CancellationTokenSource();

            this.thread = new Thread(() => Loop(cts.Token));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Write process is enqueued for execution. Status updates will be generated
        /// </summary>
        /// <param name="data">Byte array of data to be written</param>
        public bool WriteLanguageFile(byte[] data)
        {
            LocalizationThreadMessage ltm = new LocalizationThreadMessage();
            ltm.id = (int)EMessage.WRITE;
            ltm.data = data;
            // Add only enqueues, so the true returned here says nothing about whether the device
            // was written; that result arrives later through WriteStatus.
            messageQueue.Add(ltm);
            return true;
        }

        /// <summary>
        /// Select next language as default
        /// </summary>
        /// <param name="language">Index of language in the device in the range [0..255]</param>
        /// <returns></returns>
        public bool SelectLanguage(int language)
        {
            // Only one byte is supported
            if (language >= 256)
                return false;

            // The response is read only after the request was sent, and a device that accepts the
            // request but fails the response still yields false.
            if (!m_protocolSys.LocalizationSetLanguageReq((byte)language))
                return false;

            if (!m_protocolSys.LocalizationSetLanguageResp())
                return false;

            return true;
        }

        /// <summary>
        /// Read devices current language
        /// </summary>
        /// <returns>Current language</returns>
        public int CurrentLanguage()
        {
            // A failure returns 0, the same value as language index 0, so a caller cannot tell a
            // failed read from the first language.
            if (!m_protocolSys.LocalizationGetLanguageReq())
                return 0;

            byte language;
            if (!m_protocolSys.LocalizationGetLanguageResp(out language))
                return 0;

            return language;
        }

        /// <summary>
        /// Retrieve the list of languages in the device
        /// </summary>
        /// <returns>List of languages in the device, or null on fail</returns>
        public List<string> GetLanguages()
        {
            if (!m_protocolSys.LocalizationListReq())
                return null;

            byte count = 0;
            byte[] data = null;

            if (!m_protocolSys.LocalizationListResp(out count, out data))
                return null;

            List<string> listOfLanguage = new List<string>();

            //After receiving the byte data. Parse the data to list of string.
            List<byte> byteBuffer = new List<byte>();

            // The response holds zero-terminated UTF-8 names back to back. Each zero byte closes
            // the name collected so far, runs of zeros add nothing because the buffer is then
            // empty, and bytes after the last zero are not added. For example
            // 'E','N',0,0,'D','E',0 gives [EN, DE].
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != 0x00)
                {
                    byteBuffer.Add(data[i]);
                }
                else if (byteBuffer.Count() > 0)
                {
                    byte[] byteData = byteBuffer.ToArray();
                    string str = Encoding.UTF8.GetString(byteData, 0, byteData.Length).Trim('\0');
                    listOfLanguage.Add(str);
                    byteBuffer.Clear();
                }
            }

            return listOfLanguage;
        }

        // Datastructures for localization pack V2
        private class PackSpeak
        {
            /// <summary>
            /// Each speak entry occupies 16 bytes in the pack, all of them this name field.
            /// </summary>
            public string name;
        };

        /// <summary>
        /// Each language entry occupies 20 bytes in the pack: a 4-byte little-endian offset
        /// followed by a 16-byte name.
        /// </summary>
        private class PackLanguage
        {
            public uint offset;
            public string name;
        };

        private class Pack
        {
            /// <summary>
            /// Holds the four raw bytes at pack offsets 4 to 7; they are copied, not interpreted.
            /// </summary>
            public byte[] Version = new byte[4];
            public List<PackSpeak> SpeakList = new List<PackSpeak>();
            public List<PackLanguage> LanguageList = new List<PackLanguage>();
        };

        // Retrieve CRC stored in the last four bytes of data
        private uint ReadPackCrc(byte[] data)
        {
            int offset = data.Length - 4;
            // Assembles the trailer little-endian, with the byte at Length-4 least significant, so
            // trailing bytes 0x78,0x56,0x34,0x12 give 0x12345678. Callers must ensure at least
            // four bytes exist.
            return (uint)(data[offset + 0]) | (uint)(data[offset + 1] << 8) | (uint)(data[offset + 2] << 16) | (uint)(data[offset + 3] << 24);
        }

        // Retrive speak from data
        private PackSpeak ReadPackSpeak(byte[] data, int offset)
        {
            var ps = new PackSpeak();
            // Names are fixed 16-byte UTF-8 fields padded with zero bytes; Trim removes the
            // padding. The caller has already checked that these 16 bytes lie inside data.
            ps.name = Encoding.UTF8.GetString(data, offset, 16).Trim('\0');
            return ps;
        }

        // Retrive language from data
        private PackLanguage ReadPackLanguage(byte[] data, int offset)
        {
            var pl = new PackLanguage();
            // Same little-endian assembly as ReadPackCrc; the name field follows at offset + 4.
            pl.offset = (uint)(data[offset + 0]) | (uint)(data[offset + 1] << 8) | (uint)(data[offset + 2] << 16) | (uint)(data[offset + 3] << 24);
            pl.name = Encoding.UTF8.GetString(data, offset + 4, 16).Trim('\0');
            return pl;
        }

        // Retrive Language Pack V2 from data or fail.
        // Returns null on fail
        private Pack ReadPack(byte[] data)
        {
            // Check Magic
            if (data[0] != 'L' || data[1] != 'P' || data[2] != 'C' || data[3] != 'K')
                return null;

            // Check packsize
            if (data.Length < 20)
                return null;

            // Check CRC
            uint crcComputed = Crc32.Compute(data, 0, data.Length - 4, 0xFFFFFFFF);
            // The CRC covers every byte except the 4-byte trailer. Any mismatch with the trailer
            // rejects the whole pack before its fields are read.
            uint crcInFile = ReadPackCrc(data);

            if (crcComputed != crcInFile)
                return null;

            // Create pack
            var p = new Pack();
            p.Version[0] = data[4];
            p.Version[1] = data[5];
            p.Version[2] = data[6];
            p.Version[3] = data[7];

            // point to first speak
            int ptrPack = 8;

            // Bytes 0-3 hold the magic, 4-7 the version and 8-11 the speak count, little-endian.
            uint NoOfSpeaks = (uint)(data[ptrPack + 0]) | (uint)(data[ptrPack + 1] << 8) | (uint)(data[ptrPack + 2] << 16) | (uint)(data[ptrPack + 3] << 24);

            // After this ptrPack is 12, so with 2 speaks the table needs 12 + 2*16 = 44 bytes, and
            // a 40-byte pack is rejected by the next check.
            ptrPack += 4;

            // Check size again
            if ((NoOfSpeaks * 16 + ptrPack) > data.Length)
                return null;

            for (uint i = 0; i < NoOfSpeaks; i++)
            {
                var ps = ReadPackSpeak(data, ptrPack);

                if (ps == null)
                    return null;

                p.SpeakList.Add(ps);

                ptrPack += 16;
            }

            // The language count follows directly after the last speak entry, at 12 +
            // NoOfSpeaks*16; with 2 speaks it sits at bytes 44-47 and the entries start at 48.
            uint NoOfLanguages = (uint)(data[ptrPack + 0]) | (uint)(data[ptrPack + 1] << 8) | (uint)(data[ptrPack + 2] << 16) | (uint)(data[ptrPack + 3] << 24);

            ptrPack += 4;

            // Check size again
            if ((NoOfLanguages * 20 + ptrPack) > data.Length)
                return null;

            // With 3 languages the entries span bytes 48 to 107, 20 bytes each.
            for (uint i = 0; i < NoOfLanguages; i++)
            {
                var pl = ReadPackLanguage(data, ptrPack);

                if (pl == null)
                    return null;

                p.LanguageList.Add(pl);

                ptrPack += 20;
            }

            // Pack seems to be OK so retun a valid pack
            return p;
        }

        /// <summary>
        /// Parses a language file data
        /// </summary>
        /// <param name="data">Raw byte array data of a language file</param>
        /// <returns>List of languages contained in that file, or null on fail</returns>
        public List<string> VerifyLanguageFile(byte[] data)
        {
            // Try to decode language pack V2
            var p = ReadPack(data);

            // Only the language names are returned; speak entries, version and offsets are
            // bounds-checked but not passed on. A pack that fails any check in ReadPack gives
            // null.
            if (p != null)
            {
                List<string> listOfLanguageV2 = new List<string>();

                for (int i = 0; i< p.LanguageList.Count(); i++)
                {
                    listOfLanguageV2.Add(p.LanguageList[i].name);
                }

                return listOfLanguageV2;
            }
            return null;
        }

        /// <summary>
        /// Thread execution entry point. It will sit in a loop waiting for messages to
        /// be queued and then the write process will be performed
        /// </summary>
        /// <param name="token">Token to use to cancel execution</param>
        public void Loop(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // Take blocks until a message is queued. Cancelling the token makes it throw
                    // OperationCanceledException, which the outer catch turns into leaving the
                    // loop.
                    LocalizationThreadMessage ltm = messageQueue.Take(token);

                    switch (ltm.id)
                    {
                        case (int)EMessage.WRITE:
                            try
                            {
                                // A false result from WriteProcess ends in a failed status.
                                if (WriteProcess(ltm.data))
                                {
                                    // Progress is set to 100 right before the success status, so a
                                    // listener always sees completion even if no 100 was raised
                                    // during the write.
                                    WriteProgress?.Invoke(this, 100);
                                    WriteStatus?.Invoke(this, new DeviceInterfaceLocalizationStatusArgs(DeviceInterfaceLocalizationStatusArgs.EWriteStatus.PROGRAMMING_SUCCESS, "File was correctly written", success: true));
                                }
                                else
                                    WriteStatus?.Invoke(this, new DeviceInterfaceLocalizationStatusArgs(DeviceInterfaceLocalizationStatusArgs.EWriteStatus.PROGRAMMING_FAILED, "Write failed", success: false));
                            }
                            catch (Exception ex)
                            {
                                // Only USB driver errors become a failed status and keep the loop
                                // running. Any other exception is rethrown, reaches the outer
                                // catch and stops the worker thread, after which queued writes are
                                // no longer processed.
                                if (ex is UsbDriverException)
                                    WriteStatus?.Invoke(this, new DeviceInterfaceLocalizationStatusArgs(DeviceInterfaceLocalizationStatusArgs.EWriteStatus.PROGRAMMING_FAILED, "Write failed", success: false));
                                else
                                    throw ex;
                            }

                            break;

                        // Unknown ids are dropped; EMessage defines only WRITE.
                        default:
                            break;
                    }
                }
                catch (Exception )
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Write process. Writes the data into the device's language file in flash.
        /// </summary>
        /// <param name="data"></param>
        public bool WriteProcess(byte[] data)
        {
            // Erasing flash
            try
            {
                // The pack always goes into the flash file named "sampleplayer".
                if (!FileWrite("sampleplayer", data))
                    return false;
            }
            catch(OperationCanceledException)
            {
                // Cancellation during the write is reported as a plain failure instead of reaching
                // Loop.
                return false;
            }

            return true;
        }
		
		
        /// <summary>
        /// One entry of the device's file table as built by ReadFileDir. Id is the table index used
        /// by the open and close requests, and Device and Sector locate the file for
        /// FlashWriteFile.
        /// </summary>
        public class FlashFileInfo
        {
            public uint Id;
            public string Name;
            public uint Address;
            public uint Size;
            public uint Sector;
            public uint SectorCount;
            public byte Device;
        }

        /// <summary>
        /// Files are queried one index at a time from 0 up to the reported count, each with its own
        /// request and response. Any failed exchange returns null rather than a partial table.
        /// Names are used as keys after trimming zero padding, so two entries with the same name
        /// leave only the later one.
        /// </summary>
        public Dictionary<string, FlashFileInfo> ReadFileDir()
        {
            var dirs = new Dictionary<string, FlashFileInfo>();

            // Get number of files
            if (!m_protocolSys.SystemFileCountReq())
                return null;

            uint numberfiles;

            if (!m_protocolSys.SystemFileCountResp(out numberfiles))
                return null;

            // Read table
            for(uint i=0;i< numberfiles;i++)
            {
                // Get info of each file
                if (!m_protocolSys.SystemFileInfoReq(i))
                    return null;
                byte[] namebytes;
                var info = new FlashFileInfo();
                info.Id = i;
                // The response writes its values straight into the fields of info.
                if (!m_protocolSys.SystemFileInfoResp(out info.Address, out info.Size, out info.Sector, out info.SectorCount, out info.Device, out namebytes))
                    return null;

                info.Name = System.Text.Encoding.UTF8.GetString(namebytes, 0, namebytes.Length).Trim('\0');
                dirs[info.Name] = info;
            }

            return dirs;
        }


        /// <summary>
        /// Open succeeds only when both exchanges succeed and the device reports status 0; any
        /// nonzero status gives false.
        /// </summary>
        public bool FileOpen (FlashFileInfo info)
        {
            if (!m_protocolSys.SystemFileOpenReq(info.Id))
                return false;
            byte status;
            if (!m_protocolSys.SystemFileOpenResp(out status))
                return false;

            if (status != 0)
                return false;

            return true;
        }

        /// <summary>
        /// Same pattern as FileOpen, using the close request and response.
        /// </summary>
        public bool FileClose(FlashFileInfo info)
        {
            if (!m_protocolSys.SystemFileCloseReq(info.Id))
                return false;
            byte status;
            if (!m_protocolSys.SystemFileCloseResp(out status))
                return false;

            if (status != 0)
                return false;

            return true;
        }

        /// <summary>
        /// The target is looked up by name in a directory read fresh on every call. A failed
        /// directory read, a missing name or a refused open all give false with nothing written.
        /// </summary>
        public bool FileWrite(string Name, byte[] data)
        {
            var files = ReadFileDir();

            if (files != null && files.TryGetValue(Name, out var info) && FileOpen(info))
            {
                // selecting default language to avoid conflicting with midlife IFT
                SelectLanguage(0);

                // Do flash memory download;
                bool fw = FlashWriteFile(info.Device, (int)info.Sector, data);

                // Close is attempted whether or not the flash write succeeded, and its result does
                // not affect the returned value.
                FileClose(info);

                return fw;
            }
            else
                return false;
        }


        public bool FlashWriteFile(int Device, int Sector, byte[] data)
        {
            byte device = (byte)Device;
            uint sector = (uint)Sector;

            // Obtain sector size
            if (!m_protocolSys.FlashInfoReq(device, 0))
                return false;

            byte status;
            uint sectorno;
            uint sectorsize;
            uint pagesize;
            byte[] deviceid;

            if (!m_protocolSys.FlashInfoResp(out status, out sectorno, out sectorsize, out _, out pagesize, out deviceid))
                return false;

            // A status of 1 is treated as failure and other values are accepted; the same test
            // follows each erase and page write below.
            if (status == 1)
                return false;

            // Check file fits in flash;

            uint fs = sectorsize * (sectorno - sector);

            // Capacity is counted from the start sector to the device's last sector. With
            // sectorsize 4096, sectorno 16 and start sector 10 it is 6 * 4096 = 24576 bytes, so a
            // larger pack is refused before anything is erased.
            if (fs < data.Length)
                return false;

            // write to flash

            uint remaining = (uint)data.Length;
            // Pages per sector. With 4096-byte sectors and 256-byte pages there are 16, so pageid
            // runs 0 to 15 before moving to the next sector.
            uint pages = sectorsize / pagesize;
            uint written = 0;
            uint pageid = 0;
            uint sectorid = sector;
            byte[] pagebuffer = new byte[pagesize];
            int iprogress = -1;
            int iNewProgress = -1;

            while (remaining > 0)
            {
                // Progress is the integer percentage of bytes already sent and is raised only when
                // it changes. With 600 bytes and 256-byte pages the values are 0, 42 and 85 before
                // the final 100.
                iNewProgress = ((100 * (data.Length - (int)remaining)) / data.Length);
                if (iNewProgress != iprogress)
                {
                    iprogress = iNewProgress;
                    WriteProgress?.Invoke(this, (double)iprogress);
                }

                // A sector is erased just before its first page is written, so sectors past the
                // end of the data are left untouched.
                if (pageid == 0)
                {
                    // Erase sector;
                    if (!m_protocolSys.FlashEraseSectorReq(device, sectorid))
                        return false;
                    if (!m_protocolSys.FlashEraseSectorResp(out status))
                        return false;
                    if (status == 1)
                        return false;
                }

                 // Create page buffer;
                for (uint i = 0;i< pagesize;i++)
                {
                    // Refilling with 0xFF on each pass pads the short final page with the
                    // erased-flash value instead of bytes left from the previous page. For 600
                    // bytes the last page holds 88 data bytes and 168 bytes of 0xFF.
                    pagebuffer[i] = 0xff;
                }

                uint pagesizecopy = (remaining < pagesize) ? remaining : pagesize;

                Array.Copy(data, written, pagebuffer, 0, pagesizecopy);

                // Write page
                if (!m_protocolSys.FlashWritePageReq(device, sectorid, pageid, pagebuffer))
                    return false;
                if (!m_protocolSys.FlashWritePageResp(out status))
                    return false;
                if (status == 1)
                    return false;

                remaining -= pagesizecopy;
                written += pagesizecopy;
                pageid++;

                // After the last page of a sector, move to page 0 of the next sector, which
                // triggers its erase on the next pass.
                if (pageid >= pages)
                {
                    pageid = 0; sectorid++;
                }
            }
            
            // Force flush of progress indicator to 100%
            iNewProgress = ((100 * (data.Length - (int)remaining)) / data.Length);
            // After the loop remaining is 0, so this yields 100 unless that value was already
            // reported.
            if (iNewProgress != iprogress)
            {
                iprogress = iNewProgress;
                WriteProgress?.Invoke(this, (double)iprogress);
            }

            return true;
        }

        /// <summary>
        /// Cancelling wakes the worker out of Take. Join waits at most one second, so a write still
        /// in progress can outlive Dispose. The disposed flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    cts.Cancel();
                    thread.Join(1000);
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
