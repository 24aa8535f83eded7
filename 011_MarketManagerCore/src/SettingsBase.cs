using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace MarketManager.Core
{
    /// <summary>
    /// A store of string values by key with typed getters; a value that is missing or does not
    /// parse gives the default. Files hold &lt;Settings&gt;&lt;Setting Key="..." Value="..."/&gt;...
    /// </summary>
    public class SettingsBase
    {
        protected Dictionary<string, string> values = new Dictionary<string, string>();

        public string this[string key]
        {
            get { string value; return TryGetValue(key, out value) ? value : null; }
            set
            {
                string old = this[key];
                values[key] = value;

                if (old != value)
                {
                    OnChanged(key);
                }
            }
        }

        /// <summary>
        /// Called after a value was set to a new value or removed.
        /// </summary>
        protected virtual void OnChanged(string key)
        {
        }

        protected virtual bool TryGetValue(string key, out string value)
        {
            return values.TryGetValue(key, out value);
        }

        public void Add(string key, string value)
        {
            this[key] = value;
        }

        /// <summary>
        /// Stores the flag as GetBool reads it back.
        /// </summary>
        public void Add(string key, bool value)
        {
            this[key] = value.ToString();
        }

        public bool Remove(string key)
        {
            if (!values.Remove(key))
            {
                return false;
            }

            OnChanged(key);
            return true;
        }

        public string GetString(string key, string defaultValue)
        {
            string value;
            return TryGetValue(key, out value) ? value : defaultValue;
        }

        public bool GetBool(string key, bool defaultValue)
        {
            bool result;
            return bool.TryParse(GetString(key, null), out result) ? result : defaultValue;
        }

        public int GetInt(string key, int defaultValue)
        {
            int result;
            return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public double GetDouble(string key, double defaultValue)
        {
            double result;
            return double.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>
        /// Splits the value (or defaultValue) at separator; empty entries are dropped.
        /// </summary>
        public List<string> GetSettingsList(string key, string defaultValue, char separator)
        {
            return new List<string>(GetString(key, defaultValue).Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// A list separated by ';', as the language lists of the settings are.
        /// </summary>
        public List<string> GetSettingsList(string key, string defaultValue)
        {
            return GetSettingsList(key, defaultValue, ';');
        }

        /// <summary>
        /// Adds the pairs of a settings file to values; a missing file adds nothing and returns false.
        /// </summary>
        internal static bool ReadFile(string fileName, IDictionary<string, string> values)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            try
            {
                foreach (XElement element in XDocument.Load(fileName).Root.Elements())
                {
                    values[(string)element.Attribute("Key")] = (string)element.Attribute("Value");
                }

                return true;
            }
            catch (Exception e)
            {
                AppUtils.messages.Add(fileName + ": " + e.Message);
                AppUtils.Logger.Info("Settings: Datei '" + fileName + "' konnte nicht gelesen werden (" + e.Message + ").");
            }

            return false;
        }

        internal static bool WriteFile(string fileName, IDictionary<string, string> values)
        {
            try
            {
                XElement root = new XElement("Settings");

                foreach (KeyValuePair<string, string> pair in values)
                {
                    root.Add(new XElement("Setting", new XAttribute("Key", pair.Key), new XAttribute("Value", pair.Value ?? "")));
                }

                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                new XDocument(root).Save(fileName);

                return true;
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info("Settings: Datei '" + fileName + "' konnte nicht geschrieben werden (" + e.Message + ").");
            }

            return false;
        }
    }
}
