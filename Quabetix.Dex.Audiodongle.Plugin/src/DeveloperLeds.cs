/*
 * Reads and drives the device's LEDs over a shared protocol connection. Each request call is
 * paired with its response call, and any call that fails throws a DexException named after it.
 * Info first asks for the LED count, then queries each LED by zero-based index and builds one
 * entry per LED. Set and Get address a single LED by that same index, and Set always sends the
 * TEST set mode.
 */
using System;
using System.Collections.Generic;
using Quabetix.Dex.AudiodongleProtocol;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.Utilities;

namespace Quabetix.Dex.Audiodongle.Plugin
{
    public class DeveloperLeds : ILeds
    {
        private ProtocolSysDef m_protocol;

        private bool disposed = false;

        public DeveloperLeds(ProtocolSysDef protocol)
        {
            m_protocol = protocol;
        }

        /// <summary>
        /// Runs the same count exchange that Info uses; each call queries the device again, and
        /// nothing is cached.
        /// </summary>
        public uint LedCount()
        {
            bool status = m_protocol.LedCountReq();
            if(!status)
            {
                throw new DexException("LedCountReq");
            }

            status = m_protocol.LedCountResp(out uint count);
            if(!status)
            {
                throw new DexException("LedCountResp");
            }
            return count;
        }

        public List<DeveloperLedEntry> Info()
        {
            bool status = m_protocol.LedCountReq();
            if(!status)
            {
                throw new DexException("LedCountReq");
            }

            status = m_protocol.LedCountResp(out uint count);
            if(!status)
            {
                throw new DexException("LedCountResp");
            }

            List<DeveloperLedEntry> entries = new List<DeveloperLedEntry>();

            for(uint i = 0; i < count; i++)
            {
                // Defaults are filled first, so an LED whose reply has a nonzero status code is
                // still listed, with only its index label, zero value and zero range.
                DeveloperLedEntry entry = new DeveloperLedEntry();
                entry.id = i;
                entry.name = "LED[" + i.ToString() + "]";
                entry.value = 0;
                entry.min = 0;
                entry.max = 0;
                entry.mode = DeveloperLedEntry.EMode.eOff;
                entry.color = DeveloperLedEntry.EColor.eBlack;

                status = m_protocol.LedInfoReq(i);
                if(!status)
                {
                    throw new DexException("LedInfoReq");
                }

                status = m_protocol.LedInfoResp(out byte statuscode, out byte mode, out byte color, out uint group, out uint value, out uint min, out uint max, out byte[] namebuf);
                if(!status)
                {
                    throw new DexException("LedInfoResp");
                }

                // Only a zero status code copies the reply's fields into the entry.
                if(statuscode == 0)
                {   //Success
                    // A color or mode byte outside the known values keeps the defaults of eBlack
                    // and eOff.
                    switch(color)
                    {
                        case 0: entry.color = DeveloperLedEntry.EColor.eRed; break;
                        case 1: entry.color = DeveloperLedEntry.EColor.eGreen; break;
                        case 2: entry.color = DeveloperLedEntry.EColor.eBlue; break;
                        case 3: entry.color = DeveloperLedEntry.EColor.eBlack; break;
                    }
                    switch (mode)
                    {
                        case 0: entry.mode = DeveloperLedEntry.EMode.eOff; break;
                        case 1: entry.mode = DeveloperLedEntry.EMode.eOn; break;
                    }

                    entry.group = group;
                    entry.value = value;
                    entry.min = min;
                    entry.max = max;
                    // The device's name is appended to the index label: index 2 with the name mic
                    // gives LED[2] mic, after NUL padding is trimmed.
                    entry.name = entry.name + " " + System.Text.Encoding.UTF8.GetString(namebuf, 0, namebuf.Length).Trim('\0');

                    // The range is normalised so that min ends up below max. Min 50 and max 10 are
                    // swapped to 10 and 50, and equal bounds such as 7 and 7 become 7 and 8, so
                    // callers always get a non-empty range.
                    if (entry.min > entry.max)
                    {
                        uint temp = entry.min;
                        entry.min = entry.max;
                        entry.max = temp;
                    }
                    else if (entry.min == entry.max)
                    {
                        entry.max = entry.min + 1;
                    }
                }
                entries.Add(entry);
            }

            return entries;
        }

        public void Set(uint id, uint value)
        {
            // The response carries nothing but success, so nothing is read back to confirm the
            // value.
            bool status = m_protocol.LedSetReq(id, value, (byte)ProtocolSysDef.ELedSetMode.TEST);
            if(!status)
            {
                throw new DexException("LedSetReq");
            }

            status = m_protocol.LedSetResp();
            if(!status)
            {
                throw new DexException("LedSetResp");
            }
        }

        public uint Get(uint id)
        {
            bool status = m_protocol.LedGetReq(id);
            if(!status)
            {
                throw new DexException("LedGetReq");
            }

            status = m_protocol.LedGetResp(out uint value);
            if(!status)
            {
                throw new DexException("LedGetResp");
            }
            return value;
        }

        /// <summary>
        /// Only sets the flag: the shared protocol is not closed here.
        /// </summary>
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
