/*
 * Reads device logs over a shared protocol connection using paired request and response calls,
 * each request followed by its matching response before the next request goes out. LogInfo lists
 * the available logs by index. LogReadAll walks one log's range of entry IDs and turns each entry
 * into an ID, type and message row, matching the columns LogHeader names. Any failed request or
 * response throws a DexException named after that call.
 */
using System;
using System.Collections.Generic;
using Quabetix.Dex.AudiodongleProtocol;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Diagnostics;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Audiodongle.Plugin
{
    public class DeveloperDiagnostics : IDiagnostics
    {
        private ProtocolSysDef m_protocol;

        private bool disposed = false;

        public DeveloperDiagnostics(ProtocolSysDef protocol)
        {
            m_protocol = protocol;
        }

        public Dictionary<byte, string> LogInfo()
        {
            Dictionary<byte, string> info = new Dictionary<byte, string>();

            bool status = m_protocol.LogCountReq();
            if(!status)
            {
                throw new DexException("LogCountReq");
            }

            status = m_protocol.LogCountResp(out uint count);
            if(!status)
            {
                throw new DexException("LogCountResp");
            }

            // Log keys are single bytes, so the count is clamped: a reported count of 300 becomes
            // 255, and indices 0 through 254 are read.
            if (count > 255)
            {
                count = 255;
            }

            for (uint i = 0; i < count; i++)
            {
                status = m_protocol.LogInfoReq((byte)i);
                if(!status)
                {
                    throw new DexException("LogInfoReq");
                }

                status = m_protocol.LogInfoResp(out ushort firstid, out ushort lastid, out byte[] description);
                if(!status)
                {
                    throw new DexException("LogInfoResp");
                }

                // Description bytes are decoded as UTF-8, and NUL padding is trimmed from both
                // ends.
                string sDescription = System.Text.Encoding.UTF8.GetString(description, 0, description.Length).Trim('\0');
                info[(byte)i] = sDescription;
            }
            return info;
        }

        public List<string> LogHeader(byte key)
        {
            List<string> header = new List<string>();
            
            header.Add("ID");
            header.Add("Type");
            header.Add("Message");

            return header;
        }

        public List<LogEntry> LogReadAll(byte key)
        {
            List<LogEntry> log = new List<LogEntry>();

            if(!m_protocol.LogInfoReq(key))
            {
                throw new DexException("LogInfoReq");
            }

            if(!m_protocol.LogInfoResp(out ushort firstid, out ushort lastid, out byte[] description))
            {
                throw new DexException("LogInfoResp");
            }

            // Entry IDs form an inclusive range: firstid 10 and lastid 14 give 5 entries, 10
            // through 14.
            ushort count = (ushort)(lastid - firstid + 1);

            ushort entry = firstid;

            for(int i = 0; i < count; i++)
            {
                if(!m_protocol.LogIdGetReq(key, entry))
                {
                    throw new DexException("LogIdGetReq");
                }

                if(!m_protocol.LogIdGetResp(out byte status, out byte mainType, out byte[] body))
                {
                    throw new DexException("LogIdGetResp");
                }

                // Entries with a nonzero status are skipped without an error, so the result can
                // hold fewer rows than the range.
                if(status == 0)
                {
                    string message = System.Text.Encoding.UTF8.GetString(body, 0, body.Length).Trim('\0');

                    string type = "";

                    // Type codes outside 0 to 4 leave the type column as an empty string.
                    switch(mainType)
                    {
                        case 0: type = "FATAL"; break;
                        case 1: type = "ERROR"; break;
                        case 2: type = "WARNING"; break;
                        case 3: type = "INFO"; break;
                        case 4: type = "BINARY"; break;
                    }

                    LogEntry content = new LogEntry();
                    content.Items.Add(entry.ToString());
                    content.Items.Add(type);
                    content.Items.Add(message);

                    log.Add(content);
                }

                // The ID advances even for skipped entries, so each ID in the range is requested
                // once.
                entry++;
            }
            return log;
        }

        public void LogClear(byte key)
        {
            //Not supported
        }

        protected virtual void Dispose(bool disposing)
        {
            if(!disposed)
            {
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
