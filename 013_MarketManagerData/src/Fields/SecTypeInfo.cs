/*
 * Loads security type descriptions from SecTypeInfos.xml in the configured XML directory into a
 * dictionary keyed by SecType. Each entry keeps the numeric id, the alpha code, the name, the
 * field ids listed for the type, and a display name translated on first use. Rows whose id isn't
 * recognised are logged and skipped, and a failed load leaves the dictionary empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MarketManager.Core;
using MarketManager.Core.Xml;
using MarketManager.Data.Common;
using MarketManager.Data.Xml.Schemes;
namespace MarketManager.Data.Fields
{
    public class SecTypeInfoDict : IEnumerable<SecTypeInfoDict.SecTypeInfo>, IEnumerable
    {
        public class SecTypeInfo
        {
            int id;
            string alpha;
            string name;
            string displayName;
            string[] fieldIds;

            internal SecTypeInfo(SecTypeInfos.SecTypeInfoRow secTypeInfoRow)
            {
                this.id = secTypeInfoRow.id;
                this.alpha = secTypeInfoRow.alpha;
                this.name = secTypeInfoRow.name;

                List<string> fieldIdList = new List<string>();
                foreach (SecTypeInfos.FieldRow fieldRow in secTypeInfoRow.GetFieldRows())
                {
                    fieldIdList.Add(fieldRow.id);
                }
                this.fieldIds = fieldIdList.ToArray();
            }

            public int Id
            {
                get { return id; }
            }

            public string Alpha
            {
                get { return alpha; }
            }

            public string Name
            {
                get { return name; }
            }
            
            public string DisplayName
            {
                get
                {
                    // Translated on first read from the key "SecType." plus the enum's name, or
                    // the number itself when the id has no named member. An empty translation is
                    // looked up again on the next read.
                    if (string.IsNullOrEmpty(displayName))
                    {
                        displayName = AppUtils.Translations["SecType." + ((SecType)id)];
                    }
                    return displayName;
                }
            }

            public string[] FieldIds
            {
                get { return fieldIds; }
            }
        }

        Dictionary<SecType, SecTypeInfo> dictionary = new Dictionary<SecType, SecTypeInfo>();
        static string secTypeInfosFile = "SecTypeInfos.xml";

        internal SecTypeInfoDict()
        {
            var schema = new SecTypeInfos();
            string filename = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.Xml), secTypeInfosFile);
            // When the file fails to load, nothing is added and Count is 0.
            if (XmlSerializationHelper.LoadXmlFile(filename, schema, true))
            {
                try
                {
                    if (schema != null)
                    {
                        foreach (SecTypeInfos.SecTypeInfoRow row in schema.SecTypeInfo.Rows)
                        {
                            SecType secType;
                            if (SecurityTypeCache.TryParse(row.id, out secType))
                            {
                                // A second row with the same type makes Dictionary.Add throw,
                                // which surfaces as CorruptedConfigFileException.
                                dictionary.Add(secType, new SecTypeInfo(row));
                            }
                            else
                            {
                                AppUtils.Logger.Info("SecTypeInfoDict: Unbekannte SecTypeInfo (" + row.id + ").");
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure while reading rows, including one in SecTypeInfo's constructor,
                    // is wrapped together with the file name.
                    throw new CorruptedConfigFileException(filename, "Failed to interpret secType file.", ex);
                }
            }
        }

        public SecTypeInfo this[SecType secType]
        {
            // Throws KeyNotFoundException for a type that was not loaded from the file.
            get { return dictionary[secType]; }
        }

        public int Count
        {
            get { return dictionary.Count; }
        }

        public IEnumerator<SecTypeInfoDict.SecTypeInfo> GetEnumerator()
        {
            // Yields the infos in the dictionary's value order, which Dictionary does not
            // guarantee.
            return dictionary.Values.GetEnumerator();
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
