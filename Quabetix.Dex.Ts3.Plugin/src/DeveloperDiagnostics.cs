/*
 * Exposes device logs through IDiagnostics by exchanging paired request and response calls with
 * the driver's Protocol object. LogInfo first asks for the number of logs, then queries each log
 * by key to build a map from key to log name. LogReadAll queries one log's id range, then fetches
 * each entry id in that range in turn. Every request is followed by its response before the next
 * request is sent, and a false return from either step throws DexException named after that call.
 * LogHeader supplies the column titles for the three items LogReadAll puts in each entry.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Diagnostics;

namespace Quabetix.Dex.Ts3.Plugin
{
    public class DeveloperDiagnostics : IDiagnostics, IDisposable
    {
        #region Private Fields

        //====================================================================
        // PRIVATE

        private Ts3DeviceInterface.ProtocolSys m_protocolSys;
        private Ts3DeviceInterface.ILincolnDriver m_driver;
        private bool disposed = false;
        #endregion
        #region Public Methods
        /// <summary>
        /// Caches driver.Protocol once here, and all later calls go through that cached object. A
        /// null driver throws at this point.
        /// </summary>
        public DeveloperDiagnostics(Ts3DeviceInterface.ILincolnDriver driver)
        {
            m_driver = driver;
            m_protocolSys = m_driver.Protocol;
        }

        /// <summary>
        /// Returns a map from log key to log name. Each key is the loop index, so the keys run from
        /// 0 to the count minus 1 with no gaps.
        /// </summary>
        public Dictionary<byte, string> LogInfo()
        {
            var logInfo = new Dictionary<byte, string>();

            var result = m_protocolSys.LogCountReq();
            if (!result)
            {
                throw new DexException("LogCountReq");
            }
            uint logCount;

            result = m_protocolSys.LogCountResp(out logCount);
            if (!result)
            {
                throw new DexException("LogCountResp");
            }

            // Keys are sent and stored as bytes, so the count is capped at 255 to keep every key
            // in byte range. A reported count of 300 queries only keys 0 through 254.
            const uint LogMax = 255;
            if (logCount > LogMax)
            {
                logCount = LogMax;
            }

            for (uint logKey = 0; logKey < logCount; logKey++)
            {
                result = m_protocolSys.LogInfoReq((byte)logKey);
                if (!result)
                {
                    throw new DexException("LogInfoReq");
                }

                ushort firstId;
                ushort lastId;
                byte[] logName = null;

                result = m_protocolSys.LogInfoResp(out firstId, out lastId, out logName);
                if (!result)
                {
                    throw new DexException("LogInfoResp");
                }

                // The name is decoded as UTF-8, and NUL characters are trimmed from both ends. A
                // padded name such as "sys" followed by zero bytes comes back as "sys".
                string name = System.Text.Encoding.UTF8.GetString(logName, 0, logName.Length).Trim('\0');
                logInfo[(byte)logKey] = name;
            }
            return logInfo;
        }

        /// <summary>
        /// Ignores key and returns the same three column titles every time, in the order LogReadAll
        /// adds items to each entry.
        /// </summary>
        public List<string> LogHeader(byte key)
        {
            var result = new List<string>();
            result.Add("ID");
            result.Add("Type");
            result.Add("Message");
            return result;
        }

        /// <summary>
        /// Reads the entries of the log with the given key, from the first id to the last id that
        /// LogInfoResp reports for that log.
        /// </summary>
        public List<LogEntry> LogReadAll(byte key)
        {
            var entries = new List<LogEntry>();

            var result = m_protocolSys.LogInfoReq(key);

            if (!result)
            {
                throw new DexException("LogInfoReq");
            }

            ushort firstId;
            ushort lastId;
            byte[] logName = null;

            result = m_protocolSys.LogInfoResp(out firstId, out lastId, out logName);

            if (!result)
            {
                throw new DexException("LogInfoResp");
            }

            // The range is inclusive and computed in ushort arithmetic. For example, firstId 10
            // and lastId 14 give five ids, 10 through 14.
            var numLogs = (ushort)(lastId - firstId + 1);
            var currentId = firstId;
            for(int i = 0; i < numLogs; i++)
            {
                result = m_protocolSys.LogIdGetReq(key, currentId);
                if (!result)
                {
                    throw new DexException("LogIdGetReq");
                }

                byte status;
                byte logType;
                byte[] msg;

                result = m_protocolSys.LogIdGetResp(out status, out logType, out msg);
                if (!result )
                {
                    throw new DexException("LogIdGetResp");
                }

                // Only entries with status 0 are returned. For any other status the entry is
                // skipped, but currentId still advances, so the next id is fetched.
                if (status == 0)
                {
                    var message = System.Text.Encoding.UTF8.GetString(msg, 0, msg.Length).Trim('\0');

                    string type = "";
                    // Type codes 0 to 4 map to names; any other code leaves type as the empty
                    // value set above.
                    switch(logType)
                    {
                        case 0:
                            type = "FATAL";
                            break;
                        case 1:
                            type = "ERROR";
                            break;
                        case 2:
                            type = "WARNING";
                            break;
                        case 3:
                            type = "INFO";
                            break;
                        case 4:
                            type = "BINARY";
                            break;
                    }

                    // Items are added as id, type, message, matching the column order from
                    // LogHeader.
                    var entry = new LogEntry();
                    entry.Items.Add(currentId.ToString());
                    entry.Items.Add(type);
                    entry.Items.Add(message);
                    entries.Add(entry);
                }
                currentId++;
            }


            return entries;
        }

        public void LogClear(byte key)
        {
            // Not supported on Ts3
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Only marks the instance as disposed. The driver is not disposed here, and a second call
        /// does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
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
