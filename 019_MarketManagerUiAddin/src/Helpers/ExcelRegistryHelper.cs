using System;
using System.IO;
using Microsoft.Win32;

namespace MarketManager.Ui.Addin.Helpers
{
    /// <summary>
    /// Registers an Excel add-in workbook (.xla) so that Excel opens it on start: a value OPEN,
    /// OPEN1, OPEN2... under the current user's Excel options holding the quoted path.
    /// </summary>
    public static class ExcelRegistryHelper
    {
        private const string OptionsKey = @"Software\Microsoft\Office\16.0\Excel\Options";

        public static void RegisterXLA(string directory, string fileName)
        {
            string entry = "\"" + Path.Combine(directory, fileName) + "\"";
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(OptionsKey))
            {
                int index = 0;
                string name;
                while (key.GetValue(name = OpenValueName(index)) is string value)
                {
                    if (value.IndexOf(fileName, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        break;
                    }
                    index++;
                }
                key.SetValue(name, entry);
            }
        }

        public static void UnRegisterXLA(string directory, string fileName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OptionsKey, true))
            {
                if (key == null)
                    return;
                foreach (string name in key.GetValueNames())
                {
                    if (name.StartsWith("OPEN", StringComparison.Ordinal) && key.GetValue(name) is string value
                        && value.IndexOf(fileName, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        key.DeleteValue(name);
                    }
                }
            }
        }

        /// <summary>
        /// The language id (LCID) of Office's user interface as Excel last used it; when Office
        /// names none, the current UI culture's when fallBackToUiCulture is set, else 0.
        /// </summary>
        public static int GetExcelLastUILang(bool fallBackToUiCulture)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\16.0\Common\LanguageResources"))
            {
                int language;
                if (key != null && int.TryParse(Convert.ToString(key.GetValue("UILanguage")), out language))
                {
                    return language;
                }
            }
            return fallBackToUiCulture ? System.Globalization.CultureInfo.CurrentUICulture.LCID : 0;
        }

        private static string OpenValueName(int index)
        {
            return index == 0 ? "OPEN" : "OPEN" + index;
        }
    }
}
