/*
 * Drives the device's indicator tests over ProtocolSys. The three listing methods each request the
 * pattern, indicator and effect counts, then query the name of each item of one kind by index.
 * Each start and stop method sends one request and then waits for its acknowledgement. Any failure
 * becomes a DexException naming the step. List positions in the results equal the byte index used
 * in the name queries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quabetix.Dex.DeviceInterface;
using Quabetix.Dex.Ag5ProtocolUsb;
using Quabetix.Dex.Driver.UsbDriver;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class DeveloperIndicators : IIndicators
    {
        private UsbDriver m_usbDriver;
        private ProtocolSys m_protocolSys;

        public DeveloperIndicators(UsbDriver usbDriver, ProtocolSys protocolSys)
        {
            m_usbDriver = usbDriver;
            m_protocolSys = protocolSys;
        }

        /// <summary>
        /// All three counts come back on every call, but only the indicator count is used here.
        /// </summary>
        public List<string> GetIndicators()
        {
            if (!m_protocolSys.IndicatorCountReq())
            {
                throw new DexException("IndicatorCountReq");
            }
            if (!m_protocolSys.IndicatorCountResp(out UInt32 Patterns, out UInt32 Indicators, out UInt32 Effects))
            {
                throw new DexException("IndicatorCountResp");
            }

            List<string> Results = new List<string>();
            for (byte indicator = 0; indicator < Indicators; indicator++)
            {
                if (!m_protocolSys.IndicatorInfoIndicatorReq(indicator))
                {
                    throw new DexException("IndicatorInfoIndicatorReq");
                }
                bool result = m_protocolSys.IndicatorInfoIndicatorResp(out byte Status, out byte[] Name);
                // Only a Status of 1 counts as a device-side failure. Any other status value is
                // accepted.
                if (!result || Status == 1)
                {
                    throw new DexException("IndicatorInfoIndicatorResp");
                }

                // Encoding.Default decodes with the platform's default encoding. No NUL trimming
                // is done here, so any padding the device sends stays in the string.
                Results.Add(Encoding.Default.GetString(Name));
            }

            return Results;
        }

        /// <summary>
        /// Uses the same count exchange as GetIndicators, then walks the pattern count with the
        /// pattern name query.
        /// </summary>
        public List<string> GetPatterns()
        {
            if (!m_protocolSys.IndicatorCountReq())
            {
                throw new DexException("IndicatorCountReq");
            }
            if (!m_protocolSys.IndicatorCountResp(out UInt32 Patterns, out UInt32 Indicators, out UInt32 Effects))
            {
                throw new DexException("IndicatorCountResp");
            }

            List<string> Results = new List<string>();
            for (byte pattern = 0; pattern < Patterns; pattern++)
            {
                if (!m_protocolSys.IndicatorInfoPatternReq(pattern))
                {
                    throw new DexException("IndicatorInfoPatternReq");
                }
                bool result = m_protocolSys.IndicatorInfoPatternResp(out byte Status, out byte[] Name);
                if (!result || Status == 1)
                {
                    throw new DexException("IndicatorInfoPatternResp");
                }

                Results.Add(Encoding.Default.GetString(Name));
            }

            return Results;
        }

        /// <summary>
        /// Uses the same count exchange as GetIndicators, then walks the effect count with the
        /// effect name query.
        /// </summary>
        public List<string> GetEffects()
        {
            if (!m_protocolSys.IndicatorCountReq())
            {
                throw new DexException("IndicatorCountReq");
            }
            if (!m_protocolSys.IndicatorCountResp(out UInt32 Patterns, out UInt32 Indicators, out UInt32 Effects))
            {
                throw new DexException("IndicatorCountResp");
            }

            List<string> Results = new List<string>();
            for (byte effect = 0; effect < Effects; effect++)
            {
                if (!m_protocolSys.IndicatorInfoEffectReq(effect))
                {
                    throw new DexException("IndicatorInfoEffectReq");
                }
                bool result = m_protocolSys.IndicatorInfoEffectResp(out byte Status, out byte[] Name);
                if (!result || Status == 1)
                {
                    throw new DexException("IndicatorInfoEffectResp");
                }

                Results.Add(Encoding.Default.GetString(Name));
            }

            return Results;
        }

        /// <summary>
        /// Sends the indicator, pattern, colour and mode in a single request. The response carries
        /// no data, so success only means the device acknowledged it. If the request fails, the
        /// response is never read.
        /// </summary>
        public void StartIndicator(byte indicator, byte pattern, byte red, byte green, byte blue, byte mode)
        {
            bool request = m_protocolSys.IndicatorTestStartReq(indicator, pattern, red, green, blue, mode);
            if (!request)
            {
                throw new DexException("IndicatorTestStartReq");
            }
            bool response = m_protocolSys.IndicatorTestStartResp();
            if (!response)
            {
                throw new DexException("IndicatorTestStartResp");
            }
        }

        /// <summary>
        /// Stops the test on one indicator, by the same index that was passed to StartIndicator.
        /// </summary>
        public void StopIndicator(byte indicator)
        {
            bool request = m_protocolSys.IndicatorTestStopReq(indicator);
            if (!request)
            {
                throw new DexException("IndicatorTestStopReq");
            }
            bool response = m_protocolSys.IndicatorTestStopResp();
            if (!response)
            {
                throw new DexException("IndicatorTestStopResp");
            }
        }

        /// <summary>
        /// Uses its own command pair, separate from StartIndicator. The matching stop call is
        /// StopIndicatorOverlay.
        /// </summary>
        public void StartIndicatorOverlay(byte indicator, byte pattern, byte red, byte green, byte blue, byte mode)
        {
            bool request = m_protocolSys.IndicatorOverlayTestStartReq(indicator, pattern, red, green, blue, mode);
            if (!request)
            {
                throw new DexException("IndicatorOverlayTestStartReq");
            }
            bool response = m_protocolSys.IndicatorOverlayTestStartResp();
            if (!response)
            {
                throw new DexException("IndicatorOverlayTestStartResp");
            }
        }

        public void StopIndicatorOverlay(byte indicator)
        {
            bool request = m_protocolSys.IndicatorOverlayTestStopReq(indicator);
            if (!request)
            {
                throw new DexException("IndicatorOverlayTestStopReq");
            }
            bool response = m_protocolSys.IndicatorOverlayTestStopResp();
            if (!response)
            {
                throw new DexException("IndicatorOverlayTestStopResp");
            }
        }

        /// <summary>
        /// Unlike the indicator tests, this takes no indicator or mode, only an effect index and a
        /// colour.
        /// </summary>
        public void StartEffect(byte effect, byte red, byte green, byte blue)
        {
            bool request = m_protocolSys.IndicatorEffectTestStartReq(effect, red, green, blue);
            if (!request)
            {
                throw new DexException("IndicatorEffectTestStartReq");
            }
            bool response = m_protocolSys.IndicatorEffectTestStartResp();
            if (!response)
            {
                throw new DexException("IndicatorEffectTestStartResp");
            }
        }

        /// <summary>
        /// Takes no argument, so it names no particular effect to stop.
        /// </summary>
        public void StopEffect()
        {
            bool request = m_protocolSys.IndicatorEffectTestStopReq();
            if (!request)
            {
                throw new DexException("IndicatorEffectTestStopReq");
            }
            bool response = m_protocolSys.IndicatorEffectTestStopResp();
            if (!response)
            {
                throw new DexException("IndicatorEffectTestStopResp");
            }
        }

        /// <summary>
        /// This is the overlay counterpart of StartEffect and has its own stop command,
        /// StopEffectOverlay.
        /// </summary>
        public void StartEffectOverlay(byte effect, byte red, byte green, byte blue)
        {
            bool request = m_protocolSys.IndicatorEffectOverlayTestStartReq(effect, red, green, blue);
            if (!request)
            {
                throw new DexException("IndicatorEffectOverlayTestStartReq");
            }
            bool response = m_protocolSys.IndicatorEffectOverlayTestStartResp();
            if (!response)
            {
                throw new DexException("IndicatorEffectOverlayTestStartResp");
            }
        }

        /// <summary>
        /// Like StopEffect, this names no effect and only needs the acknowledgement to succeed.
        /// </summary>
        public void StopEffectOverlay()
        {
            bool request = m_protocolSys.IndicatorEffectOverlayTestStopReq();
            if (!request)
            {
                throw new DexException("IndicatorEffectOverlayTestStopReq");
            }
            bool response = m_protocolSys.IndicatorEffectOverlayTestStopResp();
            if (!response)
            {
                throw new DexException("IndicatorEffectOverlayTestStopResp");
            }
        }

        #region IDispose implementation
        // Flag: Has Dispose already been called?
        private bool disposed;

        /// <summary>
        /// Only sets the flag. The driver and protocol references are left as they are.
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
