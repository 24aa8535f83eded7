/*
 * Holds a table mapping period strings to calendar dates. The table is read once from
 * ChainDateTranslatorConfig.xml in the configured config directory and shared through the static
 * Instance property. Each ChainPeriodDate entry's Date text is parsed with the fixed pattern
 * dd.MM.yyyy under the invariant culture. TryGetPeriodDate reports a hit only for entries whose
 * date parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Globalization;
using System.IO;

using MarketManager.Core;
using static MarketManager.Core.AppUtils;
using MarketManager.Core.Xml;
using MarketManager.Data.Fields;

namespace MarketManager.Data.DataLinking.Chaining
{
    [Serializable]
    [XmlRoot(ElementName = "ChainDateTranslatorConfig")]
    public class ChainDateTranslatorConfig
    {
        /// <summary>
        /// Filled on the first TryGetPeriodDate call and kept afterwards, so Periods assigned later
        /// are not seen by lookups.
        /// </summary>
        private Dictionary<string, DateTime?> periodsDict;

        private const string filePeriodDateTranslatorConfigXML = "ChainDateTranslatorConfig.xml";

        private static ChainDateTranslatorConfig instance;

        public ChainPeriodDate[] Periods { get; set; }

        public bool TryGetPeriodDate(string period, out DateTime date)
        {
            var result = false;
            date = DateTime.MinValue;

            // A null Periods array counts as empty. A duplicate or null Period value makes
            // ToDictionary throw, and a null period argument makes TryGetValue throw.
            if (periodsDict == null)
                periodsDict = (Periods ?? new ChainPeriodDate[0]).ToDictionary(p => p.Period, p => p.ToDate);

            DateTime? refDate;
            if (periodsDict.TryGetValue(period, out refDate))
            {
                // Entries whose Date failed to parse are stored as null. They return false and
                // leave date at DateTime.MinValue, the same as an unknown period.
                if(refDate.HasValue)
                {
                    date = refDate.Value;
                    result = true;
                }
            }
            return result;
        }

        public static ChainDateTranslatorConfig Instance
        {
            get
            {
                // The first load is kept even when it is the empty fallback, so the file is not
                // read again after a failed load.
                if (instance == null)
                {
                    instance = LoadData();
                }

                return instance;
            }
        }

        private static ChainDateTranslatorConfig LoadData()
        {
            var filePath = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Config), filePeriodDateTranslatorConfigXML);

            ChainDateTranslatorConfig result = null;

            try
            {
                var raw = File.ReadAllText(filePath);
                result = XmlSerializationHelper.Deserialize<ChainDateTranslatorConfig>(raw);
            }
            catch(Exception ex)
            {
                // A read or deserialization error is only logged. An empty configuration is
                // returned, so callers get false from every lookup instead of an exception.
                AppUtils.Logger.Info("ChainPeriodDateTranslatorConfig: Lesen der Periodendefinition fehlgeschlagen (ChainDateTranslatorConfig.xml).");
                AppUtils.Logger.Info(ex.ToString());
                result = new ChainDateTranslatorConfig();
            }

            return result;
        }
    }

    [Serializable]
    public class ChainPeriodDate
    {
        [XmlAttribute]
        public string Period { get; set; }


        [XmlAttribute]
        public string Date { get; set; }


        [XmlIgnore]
        internal DateTime? ToDate
        {
            get
            {
                DateTime? result = null;
                DateTime dateTime;

                // Parsing is exact: text in another layout, such as with slashes or a time part,
                // or a null Date, yields null rather than a guessed date.
                if(DateTime.TryParseExact(this.Date, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                {
                    result = dateTime;
                }
                
                return result;
            }
        }
    }

    [Serializable]
    public class Month
    {
        [XmlAttribute]
        public string Symbol { get; set; }

        [XmlAttribute]
        public int Number { get; set; }
    }
}
