/*
 * Gives the host access to the device's LEDs through the ILeds interface by pairing each request
 * on the supplied ProtocolSys object with a read of its response. Any step that returns false
 * raises DexException carrying that step's name. Info asks for the LED count, then queries each
 * LED index in turn and translates the raw reply fields into DeveloperLedEntry records.
 */
using System;
using System.Collections.Generic;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class DeveloperLeds : Quabetix.Dex.DeviceInterface.ILeds, IDisposable
    {
        private Quabetix.Dex.Ag5ProtocolUsb.ProtocolSys m_protocolSys;
        private Quabetix.Dex.Driver.UsbDriver.UsbDriver m_usbDriver;

        public DeveloperLeds(Quabetix.Dex.Driver.UsbDriver.UsbDriver usbDriver, Quabetix.Dex.Ag5ProtocolUsb.ProtocolSys protocolSys)
        {
            m_usbDriver = usbDriver;
            m_protocolSys = protocolSys;
        }

        /// <summary>
        /// A fresh count request is sent on every call and nothing is cached, so each call costs
        /// one exchange.
        /// </summary>
        public UInt32 LedCount()
        {
            if (!m_protocolSys.LedCountReq()) { throw new Quabetix.Dex.DeviceInterface.DexException("LedCountReq"); }
            bool status;
            UInt32 numberLeds;
            status = m_protocolSys.LedCountResp(out numberLeds);
            if (!status) { throw new Quabetix.Dex.DeviceInterface.DexException("LedCountResp"); }
            return numberLeds;
        }

        /// <summary>
        /// Builds one entry per index from 0 to count minus 1, and a count of 0 gives an empty
        /// list. Every field gets a default first, so an LED whose reply is not decoded still
        /// appears as, say, "LED[2]": off, blue, with a 0 to 0 range.
        /// </summary>
        public List<Quabetix.Dex.DeviceInterface.DeveloperLedEntry> Info()
        {
            if (!m_protocolSys.LedCountReq()) { throw new Quabetix.Dex.DeviceInterface.DexException("LedCountReq"); }
            bool status;
            UInt32 numberLeds;
            status = m_protocolSys.LedCountResp(out numberLeds);
            if (!status) { throw new Quabetix.Dex.DeviceInterface.DexException("LedCountResp"); }
            List<Quabetix.Dex.DeviceInterface.DeveloperLedEntry> retList = new List<Quabetix.Dex.DeviceInterface.DeveloperLedEntry>();
            for (UInt32 i = 0; i < numberLeds; i++)
            {
                Quabetix.Dex.DeviceInterface.DeveloperLedEntry entry = new Quabetix.Dex.DeviceInterface.DeveloperLedEntry();
                entry.id = i;
                entry.name = "LED[" + i + "]";
                entry.value = 0;
                entry.min = 0;
                entry.max = 0;
                entry.mode = Quabetix.Dex.DeviceInterface.DeveloperLedEntry.EMode.eOff;
                entry.color = Quabetix.Dex.DeviceInterface.DeveloperLedEntry.EColor.eBlue;

                if (!m_protocolSys.LedInfoReq(i)) { throw new Quabetix.Dex.DeviceInterface.DexException("LedInfoReq"); }
                byte pioPortFrom, modeAdjust, color;
                UInt32 groupMembership, value, adjustMin, adjustMax;
                byte[] label;
                status = m_protocolSys.LedInfoResp(out pioPortFrom, out modeAdjust, out color, out groupMembership, out value, out adjustMin, out adjustMax, out label);
                if (!status) { throw new Quabetix.Dex.DeviceInterface.DexException("LedInfoResp"); }
                // Reply fields are applied only when pioPortFrom is 0. For any other value the
                // defaults above stand and no label is appended.
                if (pioPortFrom == 0)
                {
                    // Colour bytes 0 to 3 map to red, green, blue and black, and any other byte
                    // keeps the default blue. Likewise, a mode byte other than 0 or 1 keeps eOff.
                    switch (color)
                    {
                        case 0: entry.color = Quabetix.Dex.DeviceInterface.DeveloperLedEntry.EColor.eRed; break;
                        case 1: entry.color = Quabetix.Dex.DeviceInterface.DeveloperLedEntry.EColor.eGreen; break;
                        case 2: entry.color = Quabetix.Dex.DeviceInterface.DeveloperLedEntry.EColor.eBlue; break;
                        case 3: entry.color = Quabetix.Dex.DeviceInterface.DeveloperLedEntry.EColor.eBlack; break;
                    }
                    switch (modeAdjust)
                    {
                        case 0: entry.mode = Quabetix.Dex.DeviceInterface.DeveloperLedEntry.EMode.eOff; break;
                        case 1: entry.mode = Quabetix.Dex.DeviceInterface.DeveloperLedEntry.EMode.eOn; break;
                    }
                    entry.group = groupMembership;
                    entry.value = value;
                    entry.min = adjustMin;
                    entry.max = adjustMax;
                    // The label bytes are read as UTF-8 with NUL characters trimmed from both
                    // ends, then appended after a space to the "LED[i]" prefix.
                    entry.name += " " + System.Text.Encoding.UTF8.GetString(label, 0, label.Length).Trim('\0');

                    // Normalises the range for callers. For example, 200 and 50 are swapped to 50
                    // and 200, and equal bounds such as 10 and 10 become 10 and 11 so the range is
                    // not empty.
                    if (entry.min > entry.max)
                    {
                        UInt32 temp = entry.min;
                        entry.min = entry.max;
                        entry.max = temp;
                    }
                    else if (entry.min == entry.max)
                    {
                        entry.max = entry.min + 1;
                    }
                }
                retList.Add(entry);
            }
            return retList;
        }

        /// <summary>
        /// Set and Get address LEDs by the same ids Info reports, 0 to count minus 1. No range
        /// check is made here before the request goes out.
        /// </summary>
        public void Set(UInt32 id, UInt32 value)
        {
            if (!m_protocolSys.LedSetReq(id, value, 1)) { throw new Quabetix.Dex.DeviceInterface.DexException("LedSetReq"); }
            if (!m_protocolSys.LedSetResp()) { throw new Quabetix.Dex.DeviceInterface.DexException("LedSetResp"); }
        }

        /// <summary>
        /// Returns only the value. Colour, mode and label are available only through Info.
        /// </summary>
        public UInt32 Get(UInt32 id)
        {
            if (!m_protocolSys.LedGetReq(id)) { throw new Quabetix.Dex.DeviceInterface.DexException("LedGetReq"); }
            UInt32 value;
            if (!m_protocolSys.LedGetResp(out value)) { throw new Quabetix.Dex.DeviceInterface.DexException("LedGetResp"); }
            return value;
        }

        private bool disposed = false;
        /// <summary>
        /// Only records that disposal happened; the protocol and driver objects passed to the
        /// constructor are not released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}
