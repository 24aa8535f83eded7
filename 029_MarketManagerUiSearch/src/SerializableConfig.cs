/*
 * Persists two dictionaries of string lists as XML. XmlSerializer cannot handle Dictionary, so the
 * dictionaries are marked XmlIgnore and each is exposed through a ConfigDictionaryEntry array
 * property that converts on get and set. Deserialize and Serialize share one static serializer and
 * log failures instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MarketManager.Data.Metadata;
using MarketManager.Core;

namespace MarketManager.Ui.Search
{
    [Serializable]
    public class SerializableConfig
    {
        public SerializableConfig()
        {
        }

        private Dictionary<string, StringList> displayConfig = null;

        [XmlIgnore]
        public Dictionary<string, StringList> DisplayConfig
        {
            get { return displayConfig; }
            set { displayConfig = value; }
        }

        /// <summary>
        /// The serializer reads this array when writing and assigns it when reading, which rebuilds
        /// the dictionary behind DisplayConfig.
        /// </summary>
        public ConfigDictionaryEntry[] SerializableDisplayConfig
        {
            get
            {
                return ConfigDictionaryEntry.Create(displayConfig);
            }
            set
            {
                displayConfig = ConfigDictionaryEntry.Create(value);
            }
        }

        private Dictionary<string, StringList> metadataConfig = null;

        [XmlIgnore]
        internal Dictionary<string, StringList> MetadataConfig
        {
            get { return metadataConfig; }
            set { metadataConfig = value; }
        }

        /// <summary>
        /// MetadataConfig is internal, yet this public proxy still puts its contents into the XML.
        /// </summary>
        public ConfigDictionaryEntry[] SerializableMetadataConfig
        {
            get
            {
                return ConfigDictionaryEntry.Create(metadataConfig);
            }
            set
            {
                metadataConfig = ConfigDictionaryEntry.Create(value);
            }
        }

        static XmlSerializer serializer = new XmlSerializer(typeof(SerializableConfig));

        /// <summary>
        /// Returns null both when the file is missing and when reading fails; only the failure is
        /// logged.
        /// </summary>
        internal static SerializableConfig Deserialize(string fileName)
        {

            try
            {
                if (File.Exists(fileName))
                {
                    using (StreamReader sr = new StreamReader(fileName))
                    {
                        return (SerializableConfig)serializer.Deserialize(sr);
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("SerializableConfig: Deserialisierung fehlgeschlagen. " + Environment.NewLine + ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// StreamWriter replaces any existing file content; exceptions are logged and not passed to
        /// the caller.
        /// </summary>
        internal static void Serialize(string fileName, SerializableConfig serializableConfig)
        {
            try
            {
                using (StreamWriter sr = new StreamWriter(fileName))
                {
                    serializer.Serialize(sr, serializableConfig);
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("SerializableConfig: Serialisierung fehlgeschlagen. " + Environment.NewLine + ex.ToString());
            }
        }
    }
}
