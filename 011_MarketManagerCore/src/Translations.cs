using System.Collections.Generic;
using System.IO;

namespace MarketManager.Core
{
    /// <summary>
    /// The texts of the current culture, from Translations/Translations_&lt;culture&gt;.xml beside
    /// the program; a key without a text is returned as it is.
    /// </summary>
    public class Translations : ITranslations
    {
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public Translations()
        {
            string fileName = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Translations, false),
                "Translations_" + AppUtils.Settings.CultureString + ".xml");

            if (!SettingsBase.ReadFile(fileName, texts))
            {
                AppUtils.messages.Add("Translations: " + fileName);
                AppUtils.Logger.Info("Translations: Datei '" + fileName + "' konnte nicht gelesen werden.");
            }
        }

        /// <summary>
        /// The texts of one culture's folder, as 018's Translator reads them: Translations.xml
        /// (Key/Value entries like the settings files), then TempTranslations.txt, whose
        /// "key=value" lines add or replace texts not yet in the XML file. A missing file adds
        /// nothing.
        /// </summary>
        public Translations(string tempTranslationsFileName, string translationsFileName)
        {
            SettingsBase.ReadFile(translationsFileName, texts);
            if (File.Exists(tempTranslationsFileName))
            {
                foreach (string line in File.ReadAllLines(tempTranslationsFileName))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                        texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
        }

        public string this[string key]
        {
            get
            {
                string text;
                return key != null && texts.TryGetValue(key, out text) ? text : key;
            }
        }

        /// <summary>
        /// The text of a key of the search metadata (metadata true) or of the program; both are
        /// kept in the one file, and a key without a text is returned as it is.
        /// </summary>
        public string this[string key, bool metadata]
        {
            get { return this[key]; }
        }
    }
}
