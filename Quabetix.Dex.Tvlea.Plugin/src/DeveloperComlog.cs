/*
 * Reads the device's communication-log channels through a Protocol object. Info asks for the
 * channel count, then for each channel's type, name and protocol string. Read polls for packed log
 * records and splits them into entries. Every request is followed at once by its matching response
 * call on the same protocol object, and protocol failures come out as DexException with a short
 * tag. Nothing but the protocol reference is kept between calls, so each call goes back to the
 * device.
 */
using System;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.TvleaProtocol;
using Quabetix.Dex.Utilities;
using System.Collections.Generic;
using System.Text;

namespace Quabetix.Dex.Tvlea.Plugin
{
    public class DeveloperComlog : IComlog, IDisposable
    {
        private Protocol m_protocol;
        private bool disposed = false;


        public DeveloperComlog(Protocol protocol)
        {
            m_protocol = protocol;
        }


        /// <summary>
        /// Returns one entry per channel, keyed by channel index 0..count-1, so a count of zero
        /// yields an empty dictionary. A ProtocolException at any step discards the partial result
        /// and becomes a DexException tagged Comlog.
        /// </summary>
        public Dictionary<byte, DeveloperComlogInfo> Info()
        {
            Dictionary<byte, DeveloperComlogInfo> comlogInfo = new Dictionary<byte, DeveloperComlogInfo>();

            try
            {
                byte channel_count;

                m_protocol.ComlogChannelCountReq();

                m_protocol.ComlogChannelCountResp(out channel_count);

                for (byte comlog_id = 0; comlog_id < channel_count; comlog_id++)
                {
                    DeveloperComlogInfo info = new DeveloperComlogInfo();

                    info.channel = comlog_id;
                    m_protocol.ComlogChannelInfoReq(comlog_id);

                    byte type;
                    byte[] name;
                    byte[] protocol;
                    m_protocol.ComlogChannelInfoResp(out type, out name, out protocol);

                    // Type codes outside 0x00–0x03 match no case, so info.type keeps whatever the
                    // newly constructed info holds.
                    switch (type)
                    {
                        case 0x00: info.type = DeveloperComlogInfo.EType.Unknown; break;
                        case 0x01: info.type = DeveloperComlogInfo.EType.InData; break;
                        case 0x02: info.type = DeveloperComlogInfo.EType.OutData; break;
                        case 0x03: info.type = DeveloperComlogInfo.EType.Log; break;
                    }

                    // Names arrive as NUL-padded byte fields, so the padding is trimmed. The
                    // protocol string also gets a tvlea\ prefix, so a reply of abc becomes
                    // tvlea\abc.
                    info.name = Encoding.UTF8.GetString(name, 0, name.Length).Trim('\0');
                    info.protocol = "tvlea\\" + Encoding.UTF8.GetString(protocol, 0, protocol.Length).Trim('\0');

                    comlogInfo.Add(comlog_id, info);
                }
            }
            catch (ProtocolException)
            {
                throw new Quabetix.Dex.DeviceInterface.DexException("Comlog");
            }

            return comlogInfo;
        }


        // Read comlog
        public List<DeveloperComlogEntry> Read()
        {
            List<DeveloperComlogEntry> messageList = new List<DeveloperComlogEntry>();

            // Polls at most five times and stops early once a reply reports nothing remaining.
            // Records from all polls are appended to one list, in the order they arrive.
            for (int i = 0; i < 5; i++)
            {
                byte[] values;
                uint remaining = 0;

                try
                {
                    m_protocol.ComlogReadReq();

                    m_protocol.ComlogReadResp(out values, out remaining);
                }
                catch (ProtocolException)
                {
                    throw new Quabetix.Dex.DeviceInterface.DexException("ComlogRead");
                }

                // parse
                Typestream ts = new Typestream(values);
                // Each record is a ushort length, a channel byte, a reserve byte and a uint time,
                // which are the 8 header bytes, followed by length message bytes. rem counts the
                // bytes of this reply not yet consumed.
                Int32 rem = values.Length;
                while (rem > 8)         // 8 is header part without data
                {
                    ushort length;
                    ts.Get(out length);

                    byte channel;
                    ts.Get(out channel);

                    byte reserve;
                    ts.Get(out reserve);

                    uint time;
                    ts.Get(out time);

                    // is the messge complete?
                    if (rem < 8 + length)
                        break;

                    // The completeness check above stops parsing when the header promises more
                    // bytes than remain. For example, rem 20 with length 15 needs 23, so that
                    // partial record is not turned into an entry.
                    byte[] message;
                    ts.Get(out message, length);

                    // Example: rem 30 and length 10 leaves 12, and parsing continues only while
                    // more than 8 bytes remain.
                    rem -= (8 + length);

                    // processes message

                    DeveloperComlogEntry entry = new DeveloperComlogEntry();
                    entry.time = time;
                    entry.channel = channel;
                    entry.message = message;
                    messageList.Add(entry);
                }

                //  it might take a few polls before the plug-in has finished
                //  reading the HIDtwo. 
                    
                //  setting a low iteration count might result in aborted
                //  reception, when the comlog is read with sparse intervals

                //  setting to high iteration count will result slow reception
                //  by the host.

                if (remaining == 0)
                    break;
            }


            return messageList;
        }


        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only marks the object disposed; the protocol object passed to the constructor is not
        /// released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }
    }
}
