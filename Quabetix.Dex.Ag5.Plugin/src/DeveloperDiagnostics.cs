/*
 * Gives access to the device's numbered logs over ProtocolSys request and response pairs. LogInfo
 * maps log ids to names, LogReadAll fetches every entry of one log as rows of ID, level and text,
 * and LogClear empties a log. Each step throws a DexException naming itself when either the
 * request or the response fails. LogHeader supplies column titles matching the three items
 * LogReadAll puts in each row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Diagnostics;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.Driver.UsbDriver;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class DeveloperDiagnostics : IDiagnostics
    {
        ProtocolSys m_protocolSys;
        UsbDriver m_usbDriver;

        public DeveloperDiagnostics(UsbDriver usbDriver, ProtocolSys protocolSys)
        {
            m_usbDriver = usbDriver;
            m_protocolSys = protocolSys;
        }

        #region IDiagnostics Members
        public Dictionary<byte, string> LogInfo()
        {
            Dictionary<byte, string> log_info = new Dictionary<byte, string>();

            if (!m_protocolSys.LogCountReq())
            {
                throw new DexException("LogCountReq");
            }

            if (!m_protocolSys.LogCountResp(out UInt32 logcount))
            {
                throw new DexException("LogCountResp");
            }
            // The maximum logcount is 0xFF.
            if (logcount > 0xFF)
            {
                logcount = 0xFF;
            }

            for (UInt32 logid = 0; logid < logcount; logid++)
            {
                if (!m_protocolSys.LogInfoReq((byte)logid))
                {
                    throw new DexException("LogInfoReq");
                }
                if (!m_protocolSys.LogInfoResp(out UInt16 logmin, out UInt16 logmax, out byte[] name))
                {
                    throw new DexException("LogInfoResp");
                }
                string str = Encoding.UTF8.GetString(name, 0, name.Length).Trim('\0');
                // The indexer is used instead of Add, so a repeated id overwrites the earlier name
                // rather than throwing.
                log_info[(byte)logid] = str;
            }
            return log_info;
        }

        /// <summary>
        /// The key is ignored, so every log gets the same three columns.
        /// </summary>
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
            List<LogEntry> log_entries = new List<LogEntry>();

            if (!m_protocolSys.LogInfoReq(key))
            {
                throw new DexException("LogInfoReq");
            }
            if (!m_protocolSys.LogInfoResp(out UInt16 logmin, out UInt16 logmax, out byte[] name))
            {
                throw new DexException("LogInfoResp");
            }

            // The range is inclusive: min 10 and max 14 give 5 ids. The arithmetic is 16-bit, so
            // min 5 and max 3 wraps to 65535 queries.
            UInt16 count = (ushort)(logmax - logmin + 1);
            UInt16 id = logmin;
            for (int i = 0; i < count; i++)
            {
                if (!m_protocolSys.LogIdGetReq(key, id))
                {
                    throw new DexException("LogIdGetReq");
                }
                if (!m_protocolSys.LogIdGetResp(out Byte resultCode, out Byte PmcLogLevel, out Byte[] Message))
                {
                    throw new DexException("LogIdGetResp");
                }
                // A nonzero result code skips that id and adds no row, but id still advances
                // below.
                if (resultCode == 0)
                {
                    string txt = Encoding.UTF8.GetString(Message, 0, Message.Length).Trim('\0');
                    string type = "";
                    // A level outside 0 to 4 leaves the type column as an empty string.
                    switch (PmcLogLevel)
                    {
                        case 0x00:
                            type = "FATAL";
                            break;
                        case 0x01:
                            type = "ERROR";
                            break;
                        case 0x02:
                            type = "WARNING";
                            break;
                        case 0x03:
                            type = "INFO";
                            break;
                        case 0x04:
                            type = "BINARY";
                            break;
                    }

                    LogEntry logEntry = new LogEntry();
                    logEntry.Items.Add(id.ToString());
                    logEntry.Items.Add(type);
                    logEntry.Items.Add(txt);
                    log_entries.Add(logEntry);
                }

                id++;
            }

            return log_entries;
        }

        public void LogClear(byte key)
        {
            if (!m_protocolSys.LogClearReq(key))
            {
                throw new DexException("LogClearReq");
            }
            // The || short-circuits, so status is only checked after a successful response. A
            // nonzero status also throws.
            if (!m_protocolSys.LogClearResp(out byte status) || status != 0)
            {
                throw new DexException("LogClearResp");
            }
        }
        #endregion

        #region IDispose implementation
        // Flag: Has Dispose already been called?
        bool disposed = false;

        /// <summary>
        /// Only sets the flag. There is nothing here to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Note disposing has been done.
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
