/*
 * Builds a settings binary from a settings XML file without using m_device. A null result from
 * ReadSettingsFile is reported as not a settings file. WriteDexImageSettingsBinary reports its
 * success as a bool, and on success the size printed is read back from the written file.
 */
namespace Quabetix.Dex.Example
{
    using System;
    using System.IO;
    using Quabetix.Dex.Utilities;

    /// <summary>
    /// The settings binary of DexSettings; needs no device.
    /// </summary>
    internal static partial class Host
    {
        [Command("settings-binary", "<in.xml> <out.bin>")]
        private static void SettingsBinary(string[] args)
        {
            DexSettings settings = DexSettings.ReadSettingsFile(args[0]);
            if (settings == null)
            {
                Console.WriteLine("not a settings file");
            }
            else if (settings.WriteDexImageSettingsBinary(args[1]))
            {
                Console.WriteLine("written: {0} ({1} bytes)", args[1], new FileInfo(args[1]).Length);
            }
            else
            {
                Console.WriteLine("not written");
            }
        }
    }
}
