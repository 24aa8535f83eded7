using System;
using System.Data;
using System.IO;

namespace MarketManager.Core.Xml
{
    /// <summary>
    /// Reads and writes the typed DataSets of the configuration files. Loading never throws: a
    /// missing or unreadable file returns false (and is logged when logErrors is true).
    /// </summary>
    public class XmlSerializationHelper
    {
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
                dataSet.AcceptChanges();

                return true;
            }
            catch (Exception e)
            {
                if (logErrors)
                {
                    AppUtils.Logger.Info("XmlSerializationHelper: Datei '" + fileName + "' konnte nicht gelesen werden (" + e.Message + ").");
                }
            }

            return false;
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
                AppUtils.Logger.Info("XmlSerializationHelper: Datei '" + fileName + "' konnte nicht geschrieben werden (" + e.Message + ").");
            }

            return false;
        }
    }
}
