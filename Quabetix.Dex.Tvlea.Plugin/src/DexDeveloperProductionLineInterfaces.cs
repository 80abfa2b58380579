/*
 * Gives device logs and LEDs to the IDiagnostics and ILeds interfaces by turning calls into
 * request and response pairs on a ProtocolSysDef. Each class takes that protocol object in its
 * constructor and keeps it. Every method except LogHeader and Dispose sends a ...Req and then
 * reads the matching ...Resp, so the two calls must stay paired and in order. A ProtocolException
 * from either call is rethrown as a DexException named after the request, and the original
 * exception is not attached. Logs are addressed by byte keys taken from LogInfo, and LEDs by the
 * ids that Info numbers from 0.
 */
using System;
using System.Collections.Generic;
using Quabetix.Dex.TvleaProtocol;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.DeviceInterface.Diagnostics;

namespace Quabetix.Dex.Tvlea.Plugin
{
    /// <summary>
    /// Reads and clears device logs. Each log is addressed by a byte key, which is the same index
    /// that LogInfo uses as its dictionary key.
    /// </summary>
    public class DeveloperDiagnostics : IDiagnostics, IDisposable
    {
        private ProtocolSysDef m_protocol = null;

        public DeveloperDiagnostics (ProtocolSysDef protocol)
        {
          m_protocol = protocol;
        }

        /// <summary>
        /// Asks for the log count, then fetches each log's name by index. The start and end IDs in
        /// each reply are not used here.
        /// </summary>
        public Dictionary<byte, string> LogInfo()
        {
            Dictionary<byte, string> response = new Dictionary<byte, string>();
            uint count;

            // send request and get response(indicates success or error)
            try
            {
                m_protocol.LogCountReq();
                m_protocol.LogCountResp(out count);
            }
            catch (ProtocolException)
            {
                throw new DexException("LogCount");
            }

            // Clamped because keys are bytes: a count of 300 becomes 255, which gives keys 0 to
            // 254.
            if (count > byte.MaxValue)
            {
                count = byte.MaxValue;
            }

            for (uint i=0; i<count; i++) {
                ushort start;
                ushort end;
                byte[] name = null;

                // send request and get response(indicates success or error)
                try
                {
                    m_protocol.LogInfoReq((byte)i);
                    m_protocol.LogInfoResp(out start, out end, out name);
                }
                catch (ProtocolException)
                {
                    throw new DexException("LogInfo");
                }

                // Decodes the name bytes as UTF-8 and trims NUL padding from both ends of the
                // string.
                string logName = System.Text.Encoding.UTF8.GetString (name, 0, name.Length).Trim('\0');
                response[(byte)i] = logName;
            }

            return response;
        }

        /// <summary>
        /// The key is ignored. The three columns follow the order in which LogReadAll adds Items to
        /// each entry.
        /// </summary>
        public List<string> LogHeader(byte key)
        {
            List<string> headers = new List<string>();
            headers.Add("ID");
            headers.Add("Type");
            headers.Add("Message");
            return headers;
        }

        /// <summary>
        /// Fetches the log's ID range first, then reads each ID with its own request and response.
        /// </summary>
        public List<LogEntry> LogReadAll(byte key)
        {
            List<LogEntry> ret = new List<LogEntry>();

            ushort startID;
            ushort endID;
            byte[] name = null;

            // send request and get response(indicates success or error)
            try
            {
                m_protocol.LogInfoReq(key);
                m_protocol.LogInfoResp(out startID, out endID, out name);
            }
            catch (ProtocolException)
            {
                throw new DexException("LogInfo");
            }

            // The range is inclusive: a start of 10 and an end of 14 give 5 entries, with IDs 10
            // to 14.
            ushort numOfEntries = (ushort)(endID - startID + 1);
            ushort currentID = startID;

            for (int i=0; i<numOfEntries; i++) {
                byte status, type;
                byte[] message = null;

                // send request and get response(indicates success or error)
                try
                {
                    m_protocol.LogIdGetReq(key, currentID);
                    m_protocol.LogIdGetResp(out status, out type, out message);
                }
                catch (ProtocolException)
                {
                    throw new DexException("LogIdGet");
                }

                // An entry with a nonzero status is skipped without an error, so the result can be
                // shorter than the ID range.
                if (status == 0) {

                    string messageText = System.Text.Encoding.UTF8.GetString (message, 0, message.Length).Trim('\0');
                    string typeStr = "";

                    // A type code outside 0 to 4 leaves the Type column as an empty string.
                    switch (type) {
                        case 0: typeStr = "FATAL"; break;
                        case 1: typeStr = "ERROR"; break;
                        case 2: typeStr = "WARNING"; break;
                        case 3: typeStr = "INFO"; break;
                        case 4: typeStr = "BINARY"; break;
                    }

                    LogEntry entry = new LogEntry();
                    entry.Items.Add(currentID.ToString());
                    entry.Items.Add(typeStr);
                    entry.Items.Add(messageText);
                    ret.Add(entry);

                }

                // Advances for skipped entries too, so each request asks for the next ID in the
                // range.
                currentID++;

            }

            return ret;
        }

        public void LogClear(byte key)
        {
            byte status;

            // send request and get response(indicates success or error)
            try
            {
                m_protocol.LogClearReq(key);
                m_protocol.LogClearResp(out status);
            }
            catch (ProtocolException)
            {
                throw new DexException("LogClear");
            }

            // A failure the device reports gives the same exception as a protocol failure, so
            // callers cannot tell the two apart by type or message.
            if (status != 0) throw new DexException("LogClear");
        }


        private bool disposed = false;
        /// <summary>
        /// Only sets the flag. The protocol object is neither released nor cleared, and the other
        /// methods do not check the flag.
        /// </summary>
        protected virtual void Dispose (bool disposing)
        {
            if (!disposed) {
                disposed = true;
            }
        }

        public void Dispose ()
        {
            Dispose (true);
        }
    }

    /// <summary>
    /// Counts, describes, writes and reads LEDs through the protocol object given to the
    /// constructor.
    /// </summary>
    public class DeveloperLeds : ILeds, IDisposable
    {
        private ProtocolSysDef m_protocol = null;

        public DeveloperLeds (ProtocolSysDef protocol)
        {
          m_protocol = protocol;
        }

        public uint LedCount ()
        {
            uint numberOfLeds;

            try {
                m_protocol.LedCountReq();
                m_protocol.LedCountResp(out numberOfLeds);
            } catch (ProtocolException) {
                throw new DexException("LedCount");
            }

            return numberOfLeds;
        }

        /// <summary>
        /// Builds one entry per LED that the device reports. If the device returns a nonzero status for
        /// an LED, the entry keeps its defaults: name only, mode eOff, color eBlack, and value, min
        /// and max all 0.
        /// </summary>
        public List<DeveloperLedEntry> Info ()
        {
            uint numberOfLeds;

            try {
                // Sends its own count request instead of calling LedCount, and reports a failure
                // here as "LedCount".
                m_protocol.LedCountReq();
                m_protocol.LedCountResp(out numberOfLeds);
            } catch (ProtocolException) {
                throw new DexException("LedCount");
            }

            List<DeveloperLedEntry> entries = new List<DeveloperLedEntry>();

            DeveloperLedEntry data;
            for (uint ledIndex = 0; ledIndex < numberOfLeds; ledIndex++) {
                data = new DeveloperLedEntry();
                data.id    = ledIndex;
                // This index-based name stays as a prefix. On a valid reply, the device's name is
                // appended after a space, giving "LED[2] " followed by the decoded name.
                data.name  = "LED[" + ledIndex + "]";
                data.value = 0;
                data.min   = 0;
                data.max   = 0;
                data.mode  = DeveloperLedEntry.EMode.eOff;
                data.color = DeveloperLedEntry.EColor.eBlack;

                byte status;
                byte mode;
                byte color;
                uint group;
                uint actual_value;
                uint min, max;
                byte[] name;

                try {
                    m_protocol.LedInfoReq(ledIndex);
                    m_protocol.LedInfoResp(out status, out mode, out color, out group, out actual_value, out min, out max, out name);

                    // A status of zero marks a valid reply; only then are the device fields copied.
                    if (status == 0) {
                        // Unknown color or mode codes keep the defaults of eBlack and eOff.
                        switch (color) {
                            case 0:  data.color = DeveloperLedEntry.EColor.eRed;   break;
                            case 1:  data.color = DeveloperLedEntry.EColor.eGreen; break;
                            case 2:  data.color = DeveloperLedEntry.EColor.eBlue;  break;
                            case 3:  data.color = DeveloperLedEntry.EColor.eBlack; break;
                        }
                        switch (mode) {
                            case 0:  data.mode = DeveloperLedEntry.EMode.eOff; break;
                            case 1:  data.mode = DeveloperLedEntry.EMode.eOn;  break;
                        }

                        data.group = group;
                        data.value = actual_value;
                        data.min   = min;
                        data.max   = max;
                        data.name  = data.name + " " + System.Text.Encoding.UTF8.GetString (name, 0, name.Length).Trim('\0');
                        // Makes min lower than max: min 200 and max 50 become 50 and 200, and
                        // equal values of 7 and 7 become 7 and 8.
                        if (data.min > data.max) {
                            uint temp = data.max;
                            data.max  = data.min;
                            data.min  = temp;
                        } else if (data.min == data.max) {
                            data.max = data.min + 1;
                        }
                    }
                } catch (ProtocolException) {
                    // One failing LED stops the whole call, and the entries already gathered are
                    // not returned.
                    throw new DexException("LedInfo");
                }

                entries.Add(data);
            }

            return entries;
        }

        public void Set (uint id, uint value)
        {
            // Every write passes the TEST mode as its third argument; no parameter selects another
            // mode.
            byte manualOverride = (byte)ProtocolSysDef.ELedSetMode.TEST;

            try {
                m_protocol.LedSetReq(id, value, manualOverride);
                // The response yields no value here, so only a ProtocolException signals a failed
                // write.
                m_protocol.LedSetResp();
            } catch (ProtocolException) {
                throw new DexException("LedSet");
            }
        }

        /// <summary>
        /// Reads the current value of one LED, using the same id numbering that Info assigns.
        /// </summary>
        public uint Get (uint id)
        {
            uint value;

            try {
                m_protocol.LedGetReq(id);
                m_protocol.LedGetResp(out value);
            } catch (ProtocolException) {
                throw new DexException("LedGet");
            }

            return value;
        }

        private bool disposed = false;
        /// <summary>
        /// Only sets the flag; the protocol object stays untouched and the other methods do not
        /// check the flag.
        /// </summary>
        protected virtual void Dispose (bool disposing)
        {
            if (!disposed) {
                disposed = true;
            }
        }

        public void Dispose ()
        {
            Dispose (true);
        }

    }


}
