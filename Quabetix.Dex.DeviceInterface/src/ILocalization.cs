using System;
using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Languages of a device. WriteLanguageFile runs in the background and reports through the
    /// events.
    /// </summary>
    #region Public interface ILocalization
    public interface ILocalization : IDisposable {
        event LocalizationStatusHandler WriteStatus;
        event LocalizationProgressHandler WriteProgress;

        bool WriteLanguageFile(byte[] data);
        bool SelectLanguage(int language);
        int CurrentLanguage();
        List<string> GetLanguages();
        List<string> VerifyLanguageFile(byte[] data);
    }
    #endregion Public interface ILocalization
}
