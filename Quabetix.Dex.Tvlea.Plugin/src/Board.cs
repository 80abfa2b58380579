/*
 * Describes boards by a name, a port count and a table of pin names for each port. The abstract
 * Board declares the three queries. The seven subclasses, one per board name from tvlea-hw0 to
 * tvlea-hw6, answer them from fixed data: a string, the number 2, and two string lists held in
 * fields. A caller reads PortCount, then calls PinNames for each port from 0 up to that count
 * minus one, and gets null for any other port. Empty strings hold the places of pins that have no
 * name, so the names after them keep their indexes.
 */
using System.Collections.Generic;
using Quabetix.Dex.TvleaProtocol;

namespace Quabetix.Dex.Tvlea.Plugin
{
    /// <summary>
    /// In every subclass shown, PinNames returns a list for ports 0 through PortCount() - 1 and
    /// returns null for any other port.
    /// </summary>
    public abstract class Board
    {
        /// <summary>
        /// Returns the name that identifies the board, for example "tvlea-hw3" for BoardTvleaHw3.
        /// </summary>
        public abstract string BoardName ();
        public abstract int PortCount ();
        /// <summary>
        /// A name's index in the returned list is its pin index on that port.
        /// </summary>
        public abstract List<string> PinNames (int port);
    }

    /// <summary>
    /// Port 0 holds 32 names, with empty entries at indexes 9, 10, 11 and 31. Port 1 holds 15
    /// names, with empty entries at indexes 2 and 12.
    /// </summary>
    public class BoardTvleaHw0 : Board
    {
        /// <summary>
        /// Index 0 is the first pin. An empty string keeps an unnamed pin's place, so the pins
        /// after it keep their indexes.
        /// </summary>
        private List<string> namesPort0 = new List<string>{"MUX_IN","DSP_MASTER_SPI_MISO","BTN_PAIRING","BTN_STEREO_MONO","ANT_CTRL","FLASH_CS_DSP","DSP_SYNC","CODEC_MCLK","RADIO_DBG_UART_TX","","","","DSP_MASTER_SPI_CLK","DSP_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MISO","RADIO_MASTER_SPI_CLK","FLASH_CS_RADIO","RADIO_RESET","FLASH_CLK","LED_RED","FLASH_DI", "FLASH_DO","FLASH_WP","LED_BLUE","LED_GREEN","RADIO_DSP_UART_TX","RADIO_DSP_UART_RX","DSP_ONOFF","DSP_WAKEUP","MUX_EN",""};
        private List<string> namesPort1 = new List<string>{"FLASH_RESET","DSP_EN","","RADIO_DEBUG0","RADIO_DEBUG1","RADIO_DEBUG2","RADIO_MASTER_SPI_CS","DSP_MASTER_SPI_CS","RADIO_SYNC","RADIO_DBG_UART_RX","DSP_RESET","DSP_PMIC","","BTN_BLE_WICL","RF_FE_EN"};

        public override string BoardName()
        {
            return "tvlea-hw0";
        }

        /// <summary>
        /// Stays at 2 to match the two branches in PinNames. If it were raised without adding a
        /// table, PinNames would return null for the new port.
        /// </summary>
        public override int PortCount()
        {
            return 2;
        }

        /// <summary>
        /// Returns the field itself, not a copy, so any change a caller makes to the list shows up
        /// in later calls on this instance.
        /// </summary>
        public override List<string> PinNames(int port)
        {
            if (port==0) return this.namesPort0;
            if (port==1) return this.namesPort1;
            // A port other than 0 or 1 gives null, not an empty list, so callers must check for
            // it.
            return null;
        }
    }

    /// <summary>
    /// Both tables match BoardTvleaHw0 entry for entry; only BoardName differs.
    /// </summary>
    public class BoardTvleaHw1 : Board
    {
        private List<string> namesPort0 = new List<string>{"MUX_IN","DSP_MASTER_SPI_MISO","BTN_PAIRING","BTN_STEREO_MONO","ANT_CTRL","FLASH_CS_DSP","DSP_SYNC","CODEC_MCLK","RADIO_DBG_UART_TX","","","","DSP_MASTER_SPI_CLK","DSP_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MISO","RADIO_MASTER_SPI_CLK","FLASH_CS_RADIO","RADIO_RESET","FLASH_CLK","LED_RED","FLASH_DI", "FLASH_DO","FLASH_WP","LED_BLUE","LED_GREEN","RADIO_DSP_UART_TX","RADIO_DSP_UART_RX","DSP_ONOFF","DSP_WAKEUP","MUX_EN",""};
        private List<string> namesPort1 = new List<string>{"FLASH_RESET","DSP_EN","","RADIO_DEBUG0","RADIO_DEBUG1","RADIO_DEBUG2","RADIO_MASTER_SPI_CS","DSP_MASTER_SPI_CS","RADIO_SYNC","RADIO_DBG_UART_RX","DSP_RESET","DSP_PMIC","","BTN_BLE_WICL","RF_FE_EN"};

        public override string BoardName()
        {
            return "tvlea-hw1";
        }

        public override int PortCount()
        {
            return 2;
        }

        public override List<string> PinNames(int port)
        {
            if (port==0) return this.namesPort0;
            if (port==1) return this.namesPort1;
            return null;
        }
    }

    /// <summary>
    /// Compared with hw1, port 0 swaps the MISO and MOSI names at indexes 1 and 13 and fills empty
    /// indexes 9, 10, 11 and 31. Port 1 gains a sixteenth entry at index 15.
    /// </summary>
    public class BoardTvleaHw2 : Board
    {
        private List<string> namesPort0 = new List<string>{"MUX_IN","DSP_MASTER_SPI_MOSI","BTN_PAIRING","BTN_STEREO_MONO","ANT_CTRL","FLASH_CS_DSP","DSP_SYNC","CODEC_MCLK","RADIO_DBG_UART_TX","UNUSED1","UNUSED2","LED2_RED","DSP_MASTER_SPI_CLK","DSP_MASTER_SPI_MISO","RADIO_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MISO","RADIO_MASTER_SPI_CLK","FLASH_CS_RADIO","RADIO_RESET","FLASH_CLK","LED_RED","FLASH_DI", "FLASH_DO","FLASH_WP","LED_BLUE","LED_GREEN","RADIO_DSP_UART_TX","RADIO_DSP_UART_RX","DSP_ONOFF","DSP_WAKEUP","MUX_EN","LED2_GREEN"};
        /// <summary>
        /// Indexes 2 and 12 are still empty here.
        /// </summary>
        private List<string> namesPort1 = new List<string>{"FLASH_RESET","DSP_EN","","RADIO_DEBUG0","RADIO_DEBUG1","RADIO_DEBUG2","RADIO_MASTER_SPI_CS","DSP_MASTER_SPI_CS","RADIO_SYNC","RADIO_DBG_UART_RX","DSP_RESET","DSP_PMIC","","BTN_BLE_WICL","RF_FE_EN","LED2_BLUE"};

        public override string BoardName()
        {
            return "tvlea-hw2";
        }

        public override int PortCount()
        {
            return 2;
        }

        public override List<string> PinNames(int port)
        {
            if (port==0) return this.namesPort0;
            if (port==1) return this.namesPort1;
            return null;
        }
    }

    /// <summary>
    /// Compared with hw2, RADIO_SYNC moves to port 0 index 6 and DSP_SYNC to port 1 index 8. The
    /// LED names gain TOP_ and BACK_ prefixes, and BOOT_MODE0 and BOOT_MODE1 take port 0 index 28
    /// and port 1 index 5. Port 1 indexes 2, 12 and 14 now have names, so neither table has an
    /// empty entry.
    /// </summary>
    public class BoardTvleaHw3 : Board
    {
        private List<string> namesPort0 = new List<string>{"MUX_IN","DSP_MASTER_SPI_MOSI","BTN_PAIRING","BTN_STEREO_MONO","ANT_CTRL","FLASH_CS_DSP","RADIO_SYNC","CODEC_MCLK","RADIO_DBG_UART_TX","UNUSED1","UNUSED2","TOP_LED_RED","DSP_MASTER_SPI_CLK","DSP_MASTER_SPI_MISO","RADIO_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MISO","RADIO_MASTER_SPI_CLK","FLASH_CS_RADIO","RADIO_RESET","FLASH_CLK","BACK_LED_RED","FLASH_DI", "FLASH_DO","FLASH_WP","BACK_LED_BLUE","BACK_LED_GREEN","RD_UART_TX","RD_UART_RX","BOOT_MODE0","DSP_WAKEUP","MUX_EN","TOP_LED_GREEN"};
        private List<string> namesPort1 = new List<string>{"FLASH_RESET","DSP_EN","UNUSED3","RADIO_DEBUG0","RADIO_DEBUG1","BOOT_MODE1","RADIO_MASTER_SPI_CS","DSP_MASTER_SPI_CS","DSP_SYNC","RADIO_DBG_UART_RX","DSP_RESET","DSP_PMIC","RD_UART_RTS","BTN_BLE_WICL","RD_UART_CTS","TOP_LED_BLUE"};

        public override string BoardName()
        {
            return "tvlea-hw3";
        }

        public override int PortCount()
        {
            return 2;
        }

        public override List<string> PinNames(int port)
        {
            if (port==0) return this.namesPort0;
            if (port==1) return this.namesPort1;
            return null;
        }
    }

    /// <summary>
    /// Same as hw3, except that RD_UART_CTS and RD_UART_RTS trade places at port 1 indexes 12 and
    /// 14.
    /// </summary>
    public class BoardTvleaHw4 : Board
    {
        private List<string> namesPort0 = new List<string>{"MUX_IN","DSP_MASTER_SPI_MOSI","BTN_PAIRING","BTN_STEREO_MONO","ANT_CTRL","FLASH_CS_DSP","RADIO_SYNC","CODEC_MCLK","RADIO_DBG_UART_TX","UNUSED1","UNUSED2","TOP_LED_RED","DSP_MASTER_SPI_CLK","DSP_MASTER_SPI_MISO","RADIO_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MISO","RADIO_MASTER_SPI_CLK","FLASH_CS_RADIO","RADIO_RESET","FLASH_CLK","BACK_LED_RED","FLASH_DI", "FLASH_DO","FLASH_WP","BACK_LED_BLUE","BACK_LED_GREEN","RD_UART_TX","RD_UART_RX","BOOT_MODE0","DSP_WAKEUP","MUX_EN","TOP_LED_GREEN"};
        private List<string> namesPort1 = new List<string>{"FLASH_RESET","DSP_EN","UNUSED3","RADIO_DEBUG0","RADIO_DEBUG1","BOOT_MODE1","RADIO_MASTER_SPI_CS","DSP_MASTER_SPI_CS","DSP_SYNC","RADIO_DBG_UART_RX","DSP_RESET","DSP_PMIC","RD_UART_CTS","BTN_BLE_WICL","RD_UART_RTS","TOP_LED_BLUE"};

        public override string BoardName()
        {
            return "tvlea-hw4";
        }

        public override int PortCount()
        {
            return 2;
        }

        public override List<string> PinNames(int port)
        {
            if (port==0) return this.namesPort0;
            if (port==1) return this.namesPort1;
            return null;
        }
    }

    /// <summary>
    /// Both tables match BoardTvleaHw4 exactly.
    /// </summary>
    public class BoardTvleaHw5 : Board
    {
        private List<string> namesPort0 = new List<string>{"MUX_IN","DSP_MASTER_SPI_MOSI","BTN_PAIRING","BTN_STEREO_MONO","ANT_CTRL","FLASH_CS_DSP","RADIO_SYNC","CODEC_MCLK","RADIO_DBG_UART_TX","UNUSED1","UNUSED2","TOP_LED_RED","DSP_MASTER_SPI_CLK","DSP_MASTER_SPI_MISO","RADIO_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MISO","RADIO_MASTER_SPI_CLK","FLASH_CS_RADIO","RADIO_RESET","FLASH_CLK","BACK_LED_RED","FLASH_DI", "FLASH_DO","FLASH_WP","BACK_LED_BLUE","BACK_LED_GREEN","RD_UART_TX","RD_UART_RX","BOOT_MODE0","DSP_WAKEUP","MUX_EN","TOP_LED_GREEN"};
        private List<string> namesPort1 = new List<string>{"FLASH_RESET","DSP_EN","UNUSED3","RADIO_DEBUG0","RADIO_DEBUG1","BOOT_MODE1","RADIO_MASTER_SPI_CS","DSP_MASTER_SPI_CS","DSP_SYNC","RADIO_DBG_UART_RX","DSP_RESET","DSP_PMIC","RD_UART_CTS","BTN_BLE_WICL","RD_UART_RTS","TOP_LED_BLUE"};

        public override string BoardName()
        {
            return "tvlea-hw5";
        }

        public override int PortCount()
        {
            return 2;
        }

        public override List<string> PinNames(int port)
        {
            if (port==0) return this.namesPort0;
            if (port==1) return this.namesPort1;
            return null;
        }
    }

    /// <summary>
    /// Starts from the hw5 tables: port 0 index 7 becomes RADIO_DEBUG0_NC and port 1 index 3
    /// becomes UNUSED4.
    /// </summary>
    public class BoardTvleaHw6 : Board
    {
        private List<string> namesPort0 = new List<string>{"MUX_IN","DSP_MASTER_SPI_MOSI","BTN_PAIRING","BTN_STEREO_MONO","ANT_CTRL","FLASH_CS_DSP","RADIO_SYNC","RADIO_DEBUG0_NC","RADIO_DBG_UART_TX","UNUSED1","UNUSED2","TOP_LED_RED","DSP_MASTER_SPI_CLK","DSP_MASTER_SPI_MISO","RADIO_MASTER_SPI_MOSI","RADIO_MASTER_SPI_MISO","RADIO_MASTER_SPI_CLK","FLASH_CS_RADIO","RADIO_RESET","FLASH_CLK","BACK_LED_RED","FLASH_DI", "FLASH_DO","FLASH_WP","BACK_LED_BLUE","BACK_LED_GREEN","RD_UART_TX","RD_UART_RX","BOOT_MODE0","DSP_WAKEUP","MUX_EN","TOP_LED_GREEN"};
        private List<string> namesPort1 = new List<string>{"FLASH_RESET","DSP_EN","UNUSED3","UNUSED4","RADIO_DEBUG1","BOOT_MODE1","RADIO_MASTER_SPI_CS","DSP_MASTER_SPI_CS","DSP_SYNC","RADIO_DBG_UART_RX","DSP_RESET","DSP_PMIC","RD_UART_CTS","BTN_BLE_WICL","RD_UART_RTS","TOP_LED_BLUE"};

        public override string BoardName()
        {
            return "tvlea-hw6";
        }

        public override int PortCount()
        {
            return 2;
        }

        public override List<string> PinNames(int port)
        {
            if (port==0) return this.namesPort0;
            if (port==1) return this.namesPort1;
            return null;
        }
    }
}
