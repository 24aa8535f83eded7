/*
 * Converts a map from string keys to StringList values into an array of key and values-array
 * pairs, and back again. The class is marked Serializable and has a parameterless constructor and
 * settable properties.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Metadata;

namespace MarketManager.Ui.Search
{
    [Serializable]
    public class ConfigDictionaryEntry
    {
        private string key;
        private string[] values;

        public ConfigDictionaryEntry()
        {
        }

        public ConfigDictionaryEntry(string key, string[] values)
        {
            this.key = key;
            this.values = values;
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }


        public string[] Values
        {
            get { return values; }
            set { values = value; }
        }


        /// <summary>
        /// Each dictionary pair becomes one entry whose Values is the StringList's ToArray result.
        /// A null dictionary yields null, and an empty one yields an empty array.
        /// </summary>
        internal static ConfigDictionaryEntry[] Create(Dictionary<string, StringList> dictionary)
        {
            if (dictionary != null)
            {
                List<ConfigDictionaryEntry> configDictionaryEntryList = new List<ConfigDictionaryEntry>();
                foreach (KeyValuePair<string, StringList> keyValuePair in dictionary)
                    configDictionaryEntryList.Add(new ConfigDictionaryEntry(keyValuePair.Key, keyValuePair.Value.ToArray()));
                return configDictionaryEntryList.ToArray();
            }
            else
                return null;
        }

        /// <summary>
        /// A null array yields null. Two entries with the same Key make Dictionary.Add throw
        /// ArgumentException, and a null Key throws ArgumentNullException.
        /// </summary>
        internal static Dictionary<string, StringList> Create(ConfigDictionaryEntry[] array)
        {
            if (array != null)
            {
                Dictionary<string, StringList> dictionary = new Dictionary<string, StringList>();
                foreach (ConfigDictionaryEntry configDictionaryEntry in array)
                    dictionary.Add(configDictionaryEntry.Key, new StringList(configDictionaryEntry.Values));
                return dictionary;
            }
            else
                return null;
        }
    }



}
