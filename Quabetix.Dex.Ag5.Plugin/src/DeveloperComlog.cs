/*
 * Reads the device's communication log over the shared ProtocolSys link. Info lists the log
 * channels and what each one carries, and Read collects buffered log records. Each exchange sends
 * a request and then reads its matching response. A false result from either call becomes a
 * DexException that names the step that failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.Driver.UsbDriver;
using Quabetix.Dex.Ag5Protocol;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class DeveloperComlog : IComlog
    {
        private ProtocolSys m_protocolSys;
        UsbDriver m_usbDriver;

        public DeveloperComlog(UsbDriver usbDriver, ProtocolSys protocolSys)
        {
            m_usbDriver = usbDriver;
            m_protocolSys = protocolSys;
        }
        #region IComlog Members
        /// <summary>
        /// Asks for the channel count once, then does one info exchange per channel index from 0 to
        /// count minus 1. A count of zero gives an empty dictionary. A type byte outside 0 to 3
        /// leaves the entry's type unassigned.
        /// </summary>
        public Dictionary<byte, DeveloperComlogInfo> Info()
        {
            {
                if (!m_protocolSys.ComlogChannelCountReq())
                {
                    throw new DexException("ComlogChannelCountReq");
                }
                if (!m_protocolSys.ComlogChannelCountResp(out byte ChannelNbr))
                {
                    throw new DexException("ComlogChannelCountResp");
                }

                var info = new Dictionary<byte, DeveloperComlogInfo>();
                for (byte channel = 0x00; channel < ChannelNbr; channel++)
                {
                    var comlog = new DeveloperComlogInfo();
                    comlog.channel = channel;
                    if (!m_protocolSys.ComlogChannelInfoReq(channel))
                    {
                        throw new DexException("ComlogChannelInfoReq");
                    }
                    if (!m_protocolSys.ComlogChannelInfoResp(out byte ComlogType, out byte[] ProtocolName, out byte[] ChannelName))
                    {
                        throw new DexException("ComlogChannelInfoResp");
                    }
                    switch (ComlogType)
                    {
                        case 0: comlog.type = DeveloperComlogInfo.EType.Unknown; break;
                        case 1: comlog.type = DeveloperComlogInfo.EType.InData; break;
                        case 2: comlog.type = DeveloperComlogInfo.EType.OutData; break;
                        case 3: comlog.type = DeveloperComlogInfo.EType.Log; break;
                    }
                    // Trim('\0') removes the NUL padding around the fixed-size name fields before
                    // they are stored.
                    comlog.name = Encoding.UTF8.GetString(ProtocolName, 0, ProtocolName.Length).Trim('\0');
                    comlog.protocol = Encoding.UTF8.GetString(ChannelName, 0, ChannelName.Length).Trim('\0');

                    info.Add(channel, comlog);
                }

                return info;
            }
        }


        /// <summary>
        /// Does at most five request and response rounds. It stops early once the device reports
        /// zero bytes remaining, so any data left after five rounds waits for the next call.
        /// </summary>
        public List<DeveloperComlogEntry> Read()
        {
            var entries = new List<DeveloperComlogEntry>();
            for (int read = 0; read < 5; read++)
            {
                if (!m_protocolSys.ComlogReadReq())
                {
                    throw new DexException("ComlogReadReq");
                }                
                if (!m_protocolSys.ComlogReadResp(out Byte[] buffer, out UInt32 nBytes_remaining))
                {
                    throw new DexException("ComlogReadResp");
                }

                Typestream rs = new Typestream(buffer);
                // avail counts the bytes not yet parsed. Each record has an 8-byte header (2
                // length, 1 channel, 1 encoding, 4 time) and then datalen bytes. Example: a
                // 20-byte buffer whose first datalen is 6 uses 14 bytes, leaving 6, and the loop
                // ends.
                int avail = buffer.Length;
                while (avail > 8)
                {
                    // Only read the length in order to determine how much data is available
                    rs.Get(out UInt16 datalen);
                    rs.Get(out Byte channel);
                    rs.Get(out Byte octetenc);
                    rs.Get(out UInt32 time);
                    // The header has already been consumed at this point. A record whose payload
                    // runs past the buffer is dropped together with the rest of this buffer.
                    if (avail < (8 + datalen))
                    {
                        // To few bytes in the buffer - terminate
                        break;
                    }
                    rs.Get(out Byte[] message, datalen);
                    avail -= (8 + datalen);		// remove used bytes from buffer
                    DeveloperComlogEntry entry = new DeveloperComlogEntry();
                    entry.time = time;
                    entry.channel = channel;
                    entry.message = message;
                    entries.Add(entry);
                }
                if (nBytes_remaining == 0)
                {
                    break;
                }
            }
            return entries;
        }
        #endregion

        #region IDispose implementation
        // Flag: Has Dispose already been called?
        bool disposed = false;

        /// <summary>
        /// Releases nothing. It only records that Dispose was called.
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
