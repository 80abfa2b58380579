/*
 * Holds the pin-name tables for a device that reports its hardware name as "ag5-hw1": 32 names for
 * port 0 and 16 for port 1. A name's position in its list is its pin number, so DeveloperPins
 * labels port 0 pin 17 as "PIO[0,17] ACC_INT_DOUBLE".
 */
using System.Collections.Generic;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class BoardAg5Hw1 : Board
    {
        private List<string> namesPort0 = new List<string> { "DSP_INT", "MAIN_INT", "DCDC_MODE", "DCDC_EN", "DSP_UART_RX", "BT_MAIN", "MAIN_BT", "RF_TX", "RF_RX", "PMU_CE", "PMU_PG", "UART_BT_CTS", "UART_BT_RTS", "I2C_SDA", "I2C_SCL", "MFI_I2C_SDA", "MFI_I2C_SCL", "ACC_INT_DOUBLE", "NRF_RESET", "FLASH_CLK", "TDM_BCLK", "FLASH_MOSI", "DSP_MOSI", "FLASH_MISO", "DSP_MISO", "DSP_CLK", "DEBUG_RX", "DSP_UART_TX", "CSR_VREG_ENABLE", "LED_ENABLE", "ACC_INT", "FM_SENSE" };
        private List<string> namesPort1 = new List<string> { "NRF_SWO", "DSP_CS", "FLASH_CS", "FLASH_RESET", "CSR_CTRL", "NRF_CTRL", "PMU_LP", "PMU_INT", "UART_BT_TX", "UART_BT_RX", "BT_RESET", "DSP_RESET", "BTN_MULTIFUNC", "BTN_VOL_UP", "BTN_VOL_DOWN", "BTN_PROGRAM" };

        public override string BoardName() { return "ag5-hw1"; }
        public override int PortCount() { return 2; }
        public override List<string> PinNames(int port)
        {
            if (port == 0) return namesPort0;
            if (port == 1) return namesPort1;
            // Any port other than 0 or 1 yields null, not an empty list. For valid ports the
            // stored list itself is returned, so a caller's edits to it persist.
            return null;
        }
    }
}
