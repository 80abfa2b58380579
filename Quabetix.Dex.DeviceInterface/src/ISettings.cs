/*
 * Settings are read and written by name, and Settings.Descriptor gives each setting's type, count,
 * range and permission. Reads return text formatted by FormatStyle, or numbers. Writes take text,
 * one number or an array.
 */
using System;
using System.Collections.Generic;

namespace Quabetix.Dex.DeviceInterface {
    /// <summary>
    /// Settings of a device, named "target.name".
    /// </summary>
    #region Public interface ISettings
    public interface ISettings : IDisposable {
        List<Settings.Descriptor> GetDescriptors();
        Settings.Descriptor GetDescriptor(string name);
        List<Tuple<string, string>> GetSettings(Settings.FormatStyle style);
        List<Tuple<string, string>> GetSettingsStartWith(string value, Settings.FormatStyle style);
        string GetSetting(string name, Settings.FormatStyle style);
        /// <summary>
        /// It returns an array because a descriptor's count lets one setting hold several values.
        /// </summary>
        double[] GetSettingAsNumber(string name);
        void SetSetting(string name, string value);
        void SetSetting(string name, double value);
        void SetSetting(string name, double[] values);
    }
    #endregion Public interface ISettings
}
