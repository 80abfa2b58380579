/*
 * Console commands for a device's settings and language packs. Each reaches the device through the
 * Settings or Localization property, which asks m_device for the interface on every read. When
 * none is given, the property throws InvalidOperationException, and Main prints that like any
 * other error a command throws. language-write is the one asynchronous command: it blocks on a
 * ManualResetEventSlim that its status handler sets.
 */
namespace Quabetix.Dex.Example
{
    using System;
    using Quabetix.Dex.DeviceInterface;
    using Quabetix.Dex.DeviceInterface.Settings;

    /// <summary>
    /// Commands of ISettings and ILocalization.
    /// </summary>
    internal static partial class Host
    {
        private static ISettings Settings
        {
            get { return m_device.GetSettingsInterface() ?? throw new InvalidOperationException("no settings interface"); }
        }

        private static ILocalization Localization
        {
            get { return m_device.GetLocalizationInterface() ?? throw new InvalidOperationException("no localization interface"); }
        }

        [Command("descriptors", "")]
        private static void Descriptors(string[] args)
        {
            foreach (Descriptor d in Settings.GetDescriptors())
            {
                Console.WriteLine("{0} {1}[{2}] {3}..{4} {5}", d.name, d.eType, d.count, d.min, d.max, d.ePermission);
            }
        }

        /// <summary>
        /// settings [prefix] [style]: a word that is a style name is taken as the style.
        /// </summary>
        [Command("settings", "[prefix] [default|decimal|hex|hexnoprefix|compacthex]")]
        private static void SettingsList(string[] args)
        {
            string[] styles = { "default", "decimal", "hex", "hexnoprefix", "compacthex" };
            // A style is the first word that exactly matches a name in styles, and the prefix is
            // the first word that is not that style. For 'settings hex audio' the style is hex and
            // the prefix is audio. For 'settings hex' the prefix stays null, so every setting is
            // listed. For 'settings audio' the style is null and default is used.
            string style = Array.Find(args, a => Array.IndexOf(styles, a) >= 0);
            string prefix = Array.Find(args, a => a != style);
            var format = new FormatStyle { Style = style ?? "default" };
            var settings = prefix == null ? Settings.GetSettings(format) : Settings.GetSettingsStartWith(prefix, format);
            settings.ForEach(s => Console.WriteLine("{0} = {1}", s.Item1, s.Item2));
        }

        [Command("get", "<target.name> [style]")]
        private static void Get(string[] args)
        {
            // The style word is passed on unchecked; with none given, default is used.
            Console.WriteLine("{0} = {1}", args[0], Settings.GetSetting(args[0], new FormatStyle { Style = args.Length > 1 ? args[1] : "default" }));
        }

        [Command("set", "<target.name> <value[,value...]>")]
        private static void Set(string[] args)
        {
            // Main splits on spaces and drops empty words, so the value is the remaining words
            // joined again with single spaces: 'set a.b 1  2' sends '1 2'. With only a name the
            // value is an empty string, and with no words at all args[0] throws.
            Settings.SetSetting(args[0], string.Join(" ", args, 1, args.Length - 1));
            Console.WriteLine("set " + args[0]);
        }

        [Command("languages", "")]
        private static void Languages(string[] args)
        {
            var languages = Localization.GetLanguages();
            // The printed index is the one that 'language <index>' passes to SelectLanguage.
            for (int i = 0; i < languages.Count; i++)
            {
                Console.WriteLine("language {0}: {1}", i, languages[i]);
            }
        }

        [Command("language", "[index]")]
        private static void Language(string[] args)
        {
            if (args.Length > 0)
            {
                Console.WriteLine("selected: " + Localization.SelectLanguage(int.Parse(args[0])));
            }
            Console.WriteLine("current: " + Localization.CurrentLanguage());
        }

        [Command("language-verify", "<file>")]
        private static void LanguageVerify(string[] args)
        {
            var names = Localization.VerifyLanguageFile(System.IO.File.ReadAllBytes(args[0]));
            Console.WriteLine(names == null ? "not a language pack" : "languages: " + string.Join(", ", names));
        }

        [Command("language-write", "<file>")]
        private static void LanguageWrite(string[] args)
        {
            ILocalization localization = Localization;
            var done = new System.Threading.ManualResetEventSlim();
            LocalizationProgressHandler progress = (sender, percent) => Console.WriteLine("progress: {0:0}%", percent);
            LocalizationStatusHandler status = (sender, e) =>
            {
                Console.WriteLine("status: {0} {1} (success {2})", e.Status, e.Message, e.Success);
                done.Set();
            };
            // The handlers are attached before WriteLanguageFile, so a status raised during the
            // call still reaches done. The first status event of any kind releases the wait, and
            // Wait has no timeout, so the command blocks until such an event arrives.
            localization.WriteProgress += progress;
            localization.WriteStatus += status;
            try
            {
                if (localization.WriteLanguageFile(System.IO.File.ReadAllBytes(args[0])))
                {
                    done.Wait();
                }
                else
                {
                    Console.WriteLine("not written");
                }
            }
            finally
            {
                // Detaching in finally keeps a later language-write from printing each event
                // twice.
                localization.WriteProgress -= progress;
                localization.WriteStatus -= status;
            }
        }
    }
}
