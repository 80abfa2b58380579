/*
 * Exposes the device's general-purpose I/O ports through IPins, using the driver's Protocol object
 * for every operation. PortCount and PortState read from the device, and the output and configure
 * methods each send one request and then read its response. Whenever a request or response call
 * returns false, the method throws DexException named after that call. PortState turns the raw
 * reply into one entry per pin, adds a display name from the fixed name tables for ports 0 and 1,
 * and decodes each pin's configuration code. The configure methods send the same codes 0 to 5 that
 * PortState decodes, so a pin configured here reads back with the matching configuration.
 */
using System;
using System.Collections.Generic;
using Quabetix.Dex.DeviceInterface;

namespace Quabetix.Dex.Ts3.Plugin
{
    public class DeveloperPins : IPins, IDisposable
    {
        #region Private Fields

        //====================================================================
        // PRIVATE

        private Ts3DeviceInterface.ProtocolSys m_protocolSys;
        private Ts3DeviceInterface.ILincolnDriver m_driver;
        private bool disposed = false;

        /// <summary>
        /// Display names for port 0, indexed by pin number, with 32 entries from PA0 to PA31.
        /// Entries without a signal name carry only the pin label.
        /// </summary>
        private List<string> namesPortA = new List<string>() { "PA0 GREEN",
                                                               "PA1 BLUE",
                                                               "PA2 RED",
                                                               "PA3 I2C_SDA",
                                                               "PA4 I2C_SCL",
                                                               "PA5 RADIO_NCS",
                                                               "PA6 PSU_DCDC",
                                                               "PA7 PSU_RF",
                                                               "PA8 RF_FE_ENA",
                                                               "PA9 UART_RX",
                                                               "PA10 UART_TX",
                                                               "PA11 FLASH_NCS",
                                                               "PA12 SPI_MISO",
                                                               "PA13 SPI_MOSI",
                                                               "PA14 SPI_SCLK",
                                                               "PA15",
                                                               "PA16 PSU_TOSLINK",
                                                               "PA17",
                                                               "PA18 THERMISTOR",
                                                               "PA19 MCU_BTN_0",
                                                               "PA20 PSU_MON",
                                                               "PA21 MAPX_1V05_MON",
                                                               "PA22 WAKEUP_SPDIF",
                                                               "PA23",
                                                               "PA24 MCU_BTN_1",
                                                               "PA25",
                                                               "PA26 FLASH_RESET",
                                                               "PA27 NXP_MCU_HS",
                                                               "PA28",
                                                               "PA29 RADIO_RESET",
                                                               "PA30 RADIO_SRQ",
                                                               "PA31 WAKEUP_ANALOG",
                                                           };

        /// <summary>
        /// Display names for port 1, indexed by pin number, with 15 entries from PB0 to PB14. Port
        /// 1 pins from 15 upward fall back to the generic name built in PortState.
        /// </summary>
        private List<string> namesPortB = new List<string>() { "PB0 MAPX_RESET",
                                                               "PB1 ANALOG_PEAK",
                                                               "PB2 MAPX_FLASH_WP",
                                                               "PB3 TOSLINK_OUT_ENABLE",
                                                               "PB4 JLINK_TDI",
                                                               "PB5 JLINK_TDO",
                                                               "PB6 JLINK_SWDIO",
                                                               "PB7 JLINK_SWCLK",
                                                               "PB8 XTAL_XOUT",
                                                               "PB9 XTAL_XIN",
                                                               "PB10 USB_DDM",
                                                               "PB11 USB_DDP",
                                                               "PB12 ERASE",
                                                               "PB13 JACK_DETECT_ANY",
                                                               "PB14 JACK_DETECT_MET" };
        #endregion
        #region Public Methods
        /// <summary>
        /// Caches driver.Protocol once for all pin operations. A null driver throws here.
        /// </summary>
        public DeveloperPins(Ts3DeviceInterface.ILincolnDriver driver)
        {
            m_driver = driver;
            m_protocolSys = m_driver.Protocol;
        }

        /// <summary>
        /// Asks the device how many ports it has and returns the count exactly as the response
        /// reports it. Each count request is followed by its response before returning.
        /// </summary>
        public byte PortCount()
        {
            var result = m_protocolSys.PioPortCountReq();
            if (!result)
            {
                throw new DexException("PioPortCountReq");
            }
            
            byte portCount;
            result = m_protocolSys.PioPortCountResp(out portCount);
            if (!result)
            {
                throw new DexException("PioPortCountResp");
            }
            return portCount;
        }

        /// <summary>
        /// Returns one entry per pin of the given port, in pin order, built from a single state
        /// request and its response.
        /// </summary>
        public List<DeveloperPinEntry> PortState(byte port)
        {
            var result = m_protocolSys.PioPortStateReq(port);
            if (!result)
            {
                throw new DexException("PioPortStateReq");
            }

            byte status;
            byte numPins;
            uint inputPins = 0;
            uint outputPins = 0;
            byte[] configPins = null;

            // inputPins and outputPins are bit masks where bit i belongs to pin i. configPins
            // holds one configuration code per pin.
            result = m_protocolSys.PioPortStateResp(out status, out numPins, out inputPins, out outputPins, out configPins);
            if (!result)
            {
                throw new DexException("PioPortStateResp");
            }

            // A false return and a nonzero status are separate failures. The response call can
            // succeed while the device reports an error in status, and that case throws as well.
            if (status != 0)
            {
                throw new DexException("EPioPortStateStatus");
            }
            var list = new List<DeveloperPinEntry>();

            // numPins from the reply sets the loop length. configPins is indexed by pin number, so
            // it must hold at least numPins codes.
            for (byte i = 0; i < numPins; ++i)
            {
                var entry = new DeveloperPinEntry();
                entry.port = port;
                entry.pin = i;

                // Default name, for example "PIO[2,5]" for port 2 pin 5. It is replaced only for
                // port 0 or port 1, and only when the pin index falls inside that port's name
                // table. For instance, port 0 pin 3 becomes "PA3 I2C_SDA", while port 1 pin 20
                // stays "PIO[1,20]".
                var name = "PIO[" + port.ToString() + "," + i.ToString() + "]";
                if (port == 0)
                {
                    if (i < namesPortA.Count)
                    {
                        name = namesPortA[i];
                    }
                }
                else if (port == 1)
                {
                    if (i < namesPortB.Count)
                    {
                        name = namesPortB[i];
                    }
                }
                entry.name = name;

                // Starts at 0 and is then overwritten below from the output mask or the input
                // mask, depending on the decoded configuration.
                entry.value = 0;

                // Codes 0 to 7 map to their own configurations. Any code above 7 is treated as
                // Reserved1, the same as code 7.
                switch (configPins[i])
                {
                    case 0:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationInputFloating;
                        break;
                    case 1:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationInputPullup;
                        break;
                    case 2:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationInputPulldown;
                        break;
                    case 3:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationOutput;
                        break;
                    case 4:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrain;
                        break;
                    case 5:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationOutputOpenDrainPullup;
                        break;
                    case 6:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationReserved0;
                        break;
                    case 7:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationReserved1;
                        break;
                    default:
                        entry.ePinConfiguration = DeveloperPinEntry.EPinConfiguration.eConfigurationReserved1;
                        break;
                }
                list.Add(entry);

                // For push-pull outputs, the pin's value comes from the output state mask. For
                // every other configuration it comes from the input value mask. Example: with
                // outputPins = 0x4, pin 2 reads 1.
                if (entry.ePinConfiguration == DeveloperPinEntry.EPinConfiguration.eConfigurationOutput)
                {
                    entry.value = (byte)((outputPins >> i) & 1);
                }
                else
                {
                    entry.value = (byte)((inputPins >> i) & 1);
                }
            }
            return list;
        }

        /// <summary>
        /// Drives one pin's output by sending a set request for the port and pin, then reading the
        /// matching response. Throws DexException when either call returns false.
        /// </summary>
        public void OutputPinSet(byte port, byte pin)
        {
            var result = m_protocolSys.PioPinOutputSetReq(port, pin);
            if (!result)
            {
                throw new DexException("PioPinOutputSetReq");
            }

            byte status;
            result = m_protocolSys.PioPinOutputSetResp(out status);
            if (!result)
            {
                throw new DexException("PioPinOutputSetResp");
            }
        }

        /// <summary>
        /// Counterpart of OutputPinSet for clearing one pin's output, with the same request,
        /// response and exception handling.
        /// </summary>
        public void OutputPinClear(byte port, byte pin)
        {
            var result = m_protocolSys.PioPinOutputClearReq(port, pin);
            if (!result)
            {
                throw new DexException("PioPinOutputClearReq");
            }

            byte status;
            result = m_protocolSys.PioPinOutputClearResp(out status);
            if (!result)
            {
                throw new DexException("PioPinOutputClearResp");
            }
        }


        /// <summary>
        /// Sends configuration code 0, which PortState decodes as eConfigurationInputFloating, then
        /// reads the response. Throws DexException when either call returns false.
        /// </summary>
        public void ConfigureInputFloating(byte port, byte pin)
        {
            var result = m_protocolSys.PioPinConfigureReq(port, pin, 0);
            if (!result)
            {
                throw new DexException("PioPinConfigureReq");
            }

            byte status;
            result = m_protocolSys.PioPinConfigureResp(out status);
            if (!result)
            {
                throw new DexException("PioPinConfigureResp");
            }

        }
        /// <summary>
        /// Sends configuration code 1, which PortState decodes as eConfigurationInputPullup, then
        /// reads the response.
        /// </summary>
        public void ConfigureInputPullup(byte port, byte pin)
        {
            var result = m_protocolSys.PioPinConfigureReq(port, pin, 1);
            if (!result)
            {
                throw new DexException("PioPinConfigureReq");
            }

            byte status;
            result = m_protocolSys.PioPinConfigureResp(out status);
            if (!result)
            {
                throw new DexException("PioPinConfigureResp");
            }
        }

        /// <summary>
        /// Sends configuration code 2, which PortState decodes as eConfigurationInputPulldown, then
        /// reads the response.
        /// </summary>
        public void ConfigureInputPulldown(byte port, byte pin)
        {
            var result = m_protocolSys.PioPinConfigureReq(port, pin, 2);
            if (!result)
            {
                throw new DexException("PioPinConfigureReq");
            }

            byte status;
            result = m_protocolSys.PioPinConfigureResp(out status);
            if (!result)
            {
                throw new DexException("PioPinConfigureResp");
            }
        }

        /// <summary>
        /// Configuration code 3 matches eConfigurationOutput in the decoding used by PortState.
        /// </summary>
        public void ConfigureOutput(byte port, byte pin)
        {
            var result = m_protocolSys.PioPinConfigureReq(port, pin, 3);
            if (!result)
            {
                throw new DexException("PioPinConfigureReq");
            }

            byte status;
            result = m_protocolSys.PioPinConfigureResp(out status);
            if (!result)
            {
                throw new DexException("PioPinConfigureResp");
            }
        }

        /// <summary>
        /// Configuration code 4 matches output_opendrain in the decoding used by PortState.
        /// </summary>
        public void ConfigureOutputOpenDrain(byte port, byte pin)
        {
            var result = m_protocolSys.PioPinConfigureReq(port, pin, 4);
            if (!result)
            {
                throw new DexException("PioPinConfigureReq");
            }

            byte status;
            result = m_protocolSys.PioPinConfigureResp(out status);
            if (!result)
            {
                throw new DexException("PioPinConfigureResp");
            }
        }
        /// <summary>
        /// Configuration code 5 matches output_opendrain_pullup in the decoding used by PortState.
        /// </summary>
        public void ConfigureOutputOpenDrainPullup(byte port, byte pin)
        {
            var result = m_protocolSys.PioPinConfigureReq(port, pin, 5);
            if (!result)
            {
                throw new DexException("PioPinConfigureReq");
            }

            byte status;
            result = m_protocolSys.PioPinConfigureResp(out status);
            if (!result)
            {
                throw new DexException("PioPinConfigureResp");
            }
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
