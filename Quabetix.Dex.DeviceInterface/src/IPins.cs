/*
 * Pins are controlled one at a time. PortState lists one port's pins as DeveloperPinEntry items,
 * with one call per output level and one per configuration.
 */
using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// The I/O pins of a device, addressed by port and pin.
    /// </summary>
    #region Public interface IPins
    public interface IPins {
        byte PortCount();
        List<DeveloperPinEntry> PortState(byte port);
        void OutputPinSet(byte port, byte pin);
        void OutputPinClear(byte port, byte pin);
        /// <summary>
        /// These six calls match the first six EPinConfiguration codes; the two reserved codes have
        /// no call.
        /// </summary>
        void ConfigureInputFloating(byte port, byte pin);
        void ConfigureInputPullup(byte port, byte pin);
        void ConfigureInputPulldown(byte port, byte pin);
        void ConfigureOutput(byte port, byte pin);
        void ConfigureOutputOpenDrain(byte port, byte pin);
        void ConfigureOutputOpenDrainPullup(byte port, byte pin);
    }
    #endregion Public interface IPins
}
