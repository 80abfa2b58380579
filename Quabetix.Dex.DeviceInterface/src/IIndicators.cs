/*
 * The device's indicators, patterns and effects are listed as name lists, and byte-coded calls
 * start and stop them. Each start and stop call has a separate overlay variant.
 */
using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Light indicators and effects of a device.
    /// </summary>
    #region Public interface IIndicators
    public interface IIndicators {
        List<string> GetIndicators();
        List<string> GetPatterns();
        List<string> GetEffects();
        /// <summary>
        /// Colour is given as separate red, green and blue bytes. Effects take the same colour but
        /// no pattern or mode.
        /// </summary>
        void StartIndicator(byte indicator, byte pattern, byte red, byte green, byte blue, byte mode);
        void StopIndicator(byte indicator);
        void StartIndicatorOverlay(byte indicator, byte pattern, byte red, byte green, byte blue, byte mode);
        void StopIndicatorOverlay(byte indicator);
        void StartEffect(byte effect, byte red, byte green, byte blue);
        /// <summary>
        /// Unlike StopIndicator, this call names nothing to stop.
        /// </summary>
        void StopEffect();
        void StartEffectOverlay(byte effect, byte red, byte green, byte blue);
        void StopEffectOverlay();
    }
    #endregion Public interface IIndicators
}
