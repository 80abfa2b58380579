/*
 * Pin-name tables used when the device reports "ag5-hw2": 32 names on port 0 and 16 on port 1,
 * indexed by pin number. For example, port 0 pin 31 reads "UNUSED" and port 1 pin 4 reads
 * "ANT_SW".
 */
using System.Collections.Generic;

namespace Quabetix.Dex.Ag5.Plugin
{
    public class BoardAg5Hw2 : Board
    {
        private List<string> namesPort0 = new List<string> { "DSP_INT", "MAIN_INT", "DCDC_MODE", "DCDC_EN", "DSP_UART_RX", "BT_MAIN", "MAIN_BT", "RF_TX", "RF_RX", "PMU_CE", "PMU_PG", "UART_BT_CTS", "UART_BT_RTS", "I2C_SDA", "I2C_SCL", "MFI_I2C_SDA", "MFI_I2C_SCL", "DEBUG_TX", "NRF_RESET", "FLASH_CLK", "TDM_BCLK", "FLASH_MOSI", "DSP_MOSI", "FLASH_MISO", "DSP_MISO", "DSP_CLK", "DEBUG_RX", "DSP_UART_TX", "CSR_VREG_ENABLE", "LED_ENABLE", "ACC_INT", "UNUSED" };
        private List<string> namesPort1 = new List<string> { "NRF_SWO", "DSP_CS", "FLASH_CS", "FLASH_RESET", "ANT_SW", "ACC_INT2", "PMU_LP", "PMU_INT", "UART_BT_TX", "UART_BT_RX", "BT_RESET", "DSP_RESET", "BTN_MULTIFUNC", "BTN_VOL_UP", "BTN_VOL_DOWN", "BTN_PROGRAM" };

        public override string BoardName() { return "ag5-hw2"; }
        public override int PortCount() { return 2; }
        public override List<string> PinNames(int port)
        {
            if (port == 0) return namesPort0;
            if (port == 1) return namesPort1;
            // Ports other than 0 and 1 get null. The two valid ports hand back the stored list
            // itself, so a caller's changes remain for later calls.
            return null;
        }
    }
}
