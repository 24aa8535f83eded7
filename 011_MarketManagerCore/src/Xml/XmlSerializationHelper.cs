/*
 * Wraps DataSet XML reading and writing, and XmlSerializer object round-trips. The shorter
 * LoadXmlFile overloads default to logging and to XmlReadMode.IgnoreSchema, which reads data into
 * the DataSet's existing tables and discards whatever does not fit them. SaveXmlFile writes
 * without an inline schema, so the files stay plain data that match the typed DataSets.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;

namespace MarketManager.Core.Xml
{
    /// <summary>
    /// Reads and writes the typed DataSets of the configuration files. Loading never throws: a
    /// missing or unreadable file returns false (and is logged when logErrors is true).
    /// </summary>
    public class XmlSerializationHelper
    {
        public static bool LoadXmlFile(string fileName, DataSet dataSet)
        {
            return LoadXmlFile(fileName, dataSet, true);
        }

        public static bool LoadXmlFile(string fileName, DataSet dataSet, bool logErrors)
        {
            return LoadXmlFile(fileName, dataSet, XmlReadMode.IgnoreSchema, logErrors);
        }

        public static bool LoadXmlFile(string fileName, DataSet dataSet, XmlReadMode readMode, bool logErrors)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    if (logErrors)
                    {
                        AppUtils.Logger.Info("XmlSerializationHelper: Datei '" + fileName + "' nicht gefunden.");
                    }

                    return false;
                }

                dataSet.ReadXml(fileName, readMode);
                // Marks every loaded row Unchanged, so a later GetChanges reports only edits made
                // after loading.
                dataSet.AcceptChanges();

                return true;
            }
            catch (Exception e)
            {
                // Rows read before the failure stay in the DataSet; nothing here clears them.
                if (logErrors)
                {
                    AppUtils.Logger.Info("XmlSerializationHelper: Datei '" + fileName + "' konnte nicht gelesen werden (" + e.Message + ").");
                }
            }

            return false;
        }

        public static T Deserialize<T>(string xml)
        {
            return Deserialize<T>(new StringReader(xml));
        }

        /// <summary>
        /// Reads the object and closes the reader.
        /// </summary>
        public static T Deserialize<T>(TextReader reader)
        {
            using (reader)
            {
                // The using block closes the reader after a successful read and also when
                // Deserialize throws, for example on XML that does not match T.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Writes the object and closes the writer.
        /// </summary>
        public static void Serialize(object value, TextWriter writer)
        {
            using (writer)
            {
                // Uses the runtime type of value, so a derived class is written with its own
                // members. The writer is closed even when serialization throws.
                new XmlSerializer(value.GetType()).Serialize(writer, value);
            }
        }

        public static bool SaveXmlFile(string fileName, DataSet dataSet)
        {
            try
            {
                dataSet.WriteXml(fileName, XmlWriteMode.IgnoreSchema);

                return true;
            }
            catch (Exception e)
            {
                // Unlike loading, a failed write is always logged.
                AppUtils.Logger.Info("XmlSerializationHelper: Datei '" + fileName + "' konnte nicht geschrieben werden (" + e.Message + ").");
            }

            return false;
        }
    }
}
