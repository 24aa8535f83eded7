/*
 * Supplies an ISMA yield as six derived fields under ids 102121 to 102126: price, source field id,
 * type, date, time and quality. The constructor names the trace id and the configuration file
 * shared with the last-price and default yield providers, then calls ReadConfig.
 * InitializeMetaData registers the metadata in FieldCache.MetaData under "ismaYieldProvider".
 * FillListFieldIdData maps the ISMAYield tables of the PriorityFieldIds configuration to
 * FieldIdsData entries for the PriorityFieldProviderBase logic.
 */
using System.Collections.Generic;

using MarketManager.Core;
using MarketManager.Data.Xml.Schemes;
using GALSATO.MarketServer.Subscriber;

using MarketManager.Data.Fields;

namespace MarketManager.Data.Fields
{
    sealed class ISMAYieldFieldProvider : PriorityFieldProviderBase
    {
        public ISMAYieldFieldProvider(FieldServer fieldServer)
            : base(fieldServer)
        {
            traceClassId = "ISMAYieldFieldProvider";
            configFileName = "LastPriceFieldIds.xml";
            // traceClassId and configFileName are set first, so any use of them inside ReadConfig
            // sees these values.
            this.ReadConfig();
        }

        public override string Id
        {
            get { return "ismaYieldProvider"; }
        }


        protected override void InitializeMetaData()
        {
            priceFieldId = "102121";
            fieldIdFieldId = "102122";
            typeFieldId = "102123";
            dateFieldId = "102124";
            timeFieldId = "102125";
            qualityFieldId = "102126";

            List<FieldMetaData> fieldMeta = new List<FieldMetaData>();
            fieldMeta.Add(new FieldMetaData(priceFieldId, AppUtils.Translations["FS.ISMAYFP.Yield_Title"], "", AppUtils.Translations["FS.ISMAYFP.YieldPrice_Desc"], FieldDataType.Double, true, false));
            fieldMeta.Add(new FieldMetaData(fieldIdFieldId, AppUtils.Translations["FS.ISMAYFP.YieldFieldId_Title"], "", AppUtils.Translations["FS.ISMAYFP.YieldFieldId_Desc"], FieldDataType.String, true, false));
            fieldMeta.Add(new FieldMetaData(typeFieldId, AppUtils.Translations["FS.ISMAYFP.YieldType_Title"], "", AppUtils.Translations["FS.ISMAYFP.YieldType_Desc"], FieldDataType.String, true, false));
            fieldMeta.Add(new FieldMetaData(dateFieldId, AppUtils.Translations["FS.ISMAYFP.YieldDate_Title"], "", AppUtils.Translations["FS.ISMAYFP.YieldDate_Desc"], FieldDataType.Date, true, false));
            fieldMeta.Add(new FieldMetaData(timeFieldId, AppUtils.Translations["FS.ISMAYFP.YieldTime_Title"], "", AppUtils.Translations["FS.ISMAYFP.YieldTime_Desc"], FieldDataType.Time, true, false));

            fieldMeta.Add(new FieldMetaData(qualityFieldId, AppUtils.Translations["FS.ISMAYFP.YieldQuality_Title"], "", AppUtils.Translations["FS.ISMAYFP.YieldQuality_Desc"], FieldDataType.Int, true, false));

            // The metadata is keyed by this provider's Id, which keeps it apart from the other
            // providers reading the same configuration file.
            FieldCache.MetaData.Add(this.Id, fieldMeta);

            // dateFieldId is included in this list, as its metadata is registered.
            fieldIds = new string[] { priceFieldId, fieldIdFieldId, typeFieldId, dateFieldId, timeFieldId, qualityFieldId };
        }

        /// <summary>
        /// Walks every ISMAYieldFields child row of every ISMAYieldFieldIds row and adds one entry
        /// per row, in row order. Null id columns are tested with the Is...Null methods and become
        /// null ids, because the typed-row accessor would throw on them. Quality is cast to
        /// LastPriceAndYieldQuality.
        /// </summary>
        protected override List<FieldIdsData> FillListFieldIdData(PriorityFieldIds priorityFieldsIds)
        {
            List<FieldIdsData> list = new List<FieldIdsData>();

            foreach (PriorityFieldIds.ISMAYieldFieldIdsRow fieldSetRow in priorityFieldsIds.ISMAYieldFieldIds.Rows)
            {
                foreach (PriorityFieldIds.ISMAYieldFieldsRow fieldRow in fieldSetRow.GetISMAYieldFieldsRows())
                {
                    string priceId = null;
                    string dateId = null;
                    string timeId = null;

                    if (!fieldRow.IsYieldPriceIdNull())
                    {
                        priceId = fieldRow.YieldPriceId;
                    }
                    if (!fieldRow.IsYieldDateIdNull())
                    {
                        dateId = fieldRow.YieldDateId;
                    }
                    if (!fieldRow.IsYieldTimeIdNull())
                    {
                        timeId = fieldRow.YieldTimeId;
                    }

                    // Example: a row with YieldPriceId and YieldDateId but no time column gives
                    // FieldIdsData(priceId, dateId, null, quality).
                    list.Add(new FieldIdsData(priceId, dateId, timeId, (LastPriceAndYieldQuality)fieldRow.Quality));

                }
            }

            return list;
        }

    }
}
