/*
 * Base for per-board tables giving a board's reported name, its port count and the pin names of
 * each port.
 */
using System.Collections.Generic;

namespace Quabetix.Dex.Ag5.Plugin
{
    public abstract class Board
    {
        public abstract string BoardName();
        public abstract int PortCount();
        public abstract List<string> PinNames(int port);
    }
}
