/*
 * Supplies a default yield as six derived fields under ids 102111 to 102116: price, source field
 * id, type, date, time and quality. The constructor sets the trace id and the configuration file
 * that the last-price and ISMA yield providers also use, then calls ReadConfig. InitializeMetaData
 * registers the six metadata entries in FieldCache.MetaData under this provider's Id.
 * FillListFieldIdData turns the DefYield tables of the PriorityFieldIds configuration into
 * FieldIdsData entries for the PriorityFieldProviderBase logic.
 */
using System.Collections.Generic;

using MarketManager.Core;
using MarketManager.Data.Xml.Schemes;
using GALSATO.MarketServer.Subscriber;

using MarketManager.Data.Fields;

namespace MarketManager.Data.Fields
{
    sealed class DefYieldFieldProvider : PriorityFieldProviderBase
    {
        public DefYieldFieldProvider(FieldServer fieldServer)
            : base(fieldServer)
        {
            traceClassId = "DefYieldFieldProvider";
            configFileName = "LastPriceFieldIds.xml";
            // traceClassId and configFileName are assigned before ReadConfig, so any use of them
            // during that call sees these values.
            this.ReadConfig();
        }

        public override string Id
        {
            get { return "defYieldProvider"; }
        }

        protected override void InitializeMetaData()
        {
            priceFieldId = "102111";
            fieldIdFieldId = "102112";
            typeFieldId = "102113";
            dateFieldId = "102114";
            timeFieldId = "102115";
            qualityFieldId = "102116";
            
            List<FieldMetaData> fieldMeta = new List<FieldMetaData>();
            fieldMeta.Add(new FieldMetaData(priceFieldId, AppUtils.Translations["FS.DEFYFP.Yield_Title"], "", AppUtils.Translations["FS.DEFYFP.YieldPrice_Desc"], FieldDataType.Double, true, false));
            fieldMeta.Add(new FieldMetaData(fieldIdFieldId, AppUtils.Translations["FS.DEFYFP.YieldFieldId_Title"], "", AppUtils.Translations["FS.DEFYFP.YieldFieldId_Desc"], FieldDataType.String, true, false));
            fieldMeta.Add(new FieldMetaData(typeFieldId, AppUtils.Translations["FS.DEFYFP.YieldType_Title"], "", AppUtils.Translations["FS.DEFYFP.YieldType_Desc"], FieldDataType.String, true, false));
            fieldMeta.Add(new FieldMetaData(dateFieldId, AppUtils.Translations["FS.DEFYFP.YieldDate_Title"], "", AppUtils.Translations["FS.DEFYFP.YieldDate_Desc"], FieldDataType.Date, true, false));
            fieldMeta.Add(new FieldMetaData(timeFieldId, AppUtils.Translations["FS.DEFYFP.YieldTime_Title"], "", AppUtils.Translations["FS.DEFYFP.YieldTime_Desc"], FieldDataType.Time, true, false));

            fieldMeta.Add(new FieldMetaData(qualityFieldId, AppUtils.Translations["FS.DEFYFP.YieldQuality_Title"], "", AppUtils.Translations["FS.DEFYFP.YieldQuality_Desc"], FieldDataType.Int, true, false));

            // The metadata list is keyed by Id, so it is bound to "defYieldProvider" and not to
            // the other providers sharing the configuration file.
            FieldCache.MetaData.Add(this.Id, fieldMeta);

            // dateFieldId is included in this list, as its metadata is registered.
            fieldIds = new string[] { priceFieldId, fieldIdFieldId, typeFieldId, dateFieldId, timeFieldId, qualityFieldId };
        }

        /// <summary>
        /// Flattens every DefYieldFields child row of every DefYieldFieldIds row into one list in
        /// row order. A null YieldPriceId, YieldDateId or YieldTimeId column becomes a null id
        /// instead of reaching the typed-row accessor, which would throw on a null column. Quality
        /// is cast straight to LastPriceAndYieldQuality.
        /// </summary>
        protected override List<FieldIdsData> FillListFieldIdData(PriorityFieldIds priorityFieldsIds)
        {
            List<FieldIdsData> list = new List<FieldIdsData>();

            foreach (PriorityFieldIds.DefYieldFieldIdsRow fieldSetRow in priorityFieldsIds.DefYieldFieldIds.Rows)
            {
                foreach (PriorityFieldIds.DefYieldFieldsRow fieldRow in fieldSetRow.GetDefYieldFieldsRows())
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

                    // Example: a row with only YieldPriceId set gives FieldIdsData(priceId, null,
                    // null, quality).
                    list.Add(new FieldIdsData(priceId, dateId, timeId, (LastPriceAndYieldQuality)fieldRow.Quality));

                }
            }

            return list;
        }
    }
}
