/*
 * Supplies a future last price as six derived fields under ids 102011 to 102016: price, source
 * field id, type, date, time and quality. The constructor sets the trace id and the configuration
 * file shared with the yield providers before calling ReadConfig. InitializeMetaData registers the
 * metadata in FieldCache.MetaData under this provider's Id. FillListFieldIdData reads the
 * FutureLastPrice tables of the configuration into FieldIdsData entries.
 */
using System.Collections.Generic;

using MarketManager.Core;
using MarketManager.Data.Xml.Schemes;
using GALSATO.MarketServer.Subscriber;

using MarketManager.Data.Fields;

namespace MarketManager.Data.Fields
{
    sealed class FutureLastPriceFieldProvider : PriorityFieldProviderBase
    {
        /// <summary>
        /// Internal, so other code in the assembly can refer to the price id without an instance.
        /// </summary>
        internal const string lastPriceFieldId = "102011";

        public FutureLastPriceFieldProvider(FieldServer fieldServer)
            : base(fieldServer)
        {
            traceClassId = "FutureLastPriceFieldProvider";
            configFileName = "LastPriceFieldIds.xml";
            // The assignments above precede ReadConfig, so any use of them during that call sees
            // these values.
            this.ReadConfig();
        }

        public override string Id
        {
            get { return "futureLastPriceFieldProvider"; }
        }

        protected override void InitializeMetaData()
        {
            priceFieldId = lastPriceFieldId;
            fieldIdFieldId = "102012";
            typeFieldId = "102013";
            dateFieldId = "102014";
            timeFieldId = "102015";
            qualityFieldId = "102016";

            List<FieldMetaData> fieldMeta = new List<FieldMetaData>();
            fieldMeta.Add(new FieldMetaData(priceFieldId, AppUtils.Translations["FS.FLPFP.FutureLastPrice_Title"], "", AppUtils.Translations["FS.FLPFP.FutureLastPrice_Desc"], FieldDataType.Double, true, false));
            fieldMeta.Add(new FieldMetaData(fieldIdFieldId, AppUtils.Translations["FS.FLPFP.FutureLastPriceFieldId_Title"], "", AppUtils.Translations["FS.FLPFP.FutureLastPriceFieldId_Desc"], FieldDataType.String, true, false));
            fieldMeta.Add(new FieldMetaData(typeFieldId, AppUtils.Translations["FS.FLPFP.FutureLastPriceType_Title"], "", AppUtils.Translations["FS.FLPFP.FutureLastPriceType_Desc"], FieldDataType.String, true, false));
            fieldMeta.Add(new FieldMetaData(dateFieldId, AppUtils.Translations["FS.FLPFP.FutureLastPriceDate_Title"], "", AppUtils.Translations["FS.FLPFP.FutureLastPriceDate_Desc"], FieldDataType.Date, true, false));
            fieldMeta.Add(new FieldMetaData(timeFieldId, AppUtils.Translations["FS.FLPFP.FutureLastPriceTime_Title"], "", AppUtils.Translations["FS.FLPFP.FutureLastPriceTime_Desc"], FieldDataType.Time, true, false));

            fieldMeta.Add(new FieldMetaData(qualityFieldId, AppUtils.Translations["FS.FLPFP.FutureLastPriceQuality_Title"], "", AppUtils.Translations["FS.FLPFP.FutureLastPriceQuality_Desc"], FieldDataType.Int, true, false));

            FieldCache.MetaData.Add(this.Id, fieldMeta);

            // dateFieldId is included in this list, as its metadata is registered.
            fieldIds = new string[] { priceFieldId, fieldIdFieldId, typeFieldId, dateFieldId, timeFieldId, qualityFieldId };
        }

        /// <summary>
        /// Every FutureLastPriceFields child row of every FutureLastPriceFieldIds row becomes one
        /// FieldIdsData, in row order. LastPriceId, LastPriceDateId and LastPriceTimeId are passed
        /// straight from the typed-row properties, and Quality is cast to LastPriceAndYieldQuality.
        /// </summary>
        protected override List<FieldIdsData> FillListFieldIdData(PriorityFieldIds priorityFieldsIds)
        {
            List<FieldIdsData> list = new List<FieldIdsData>();

            foreach (PriorityFieldIds.FutureLastPriceFieldIdsRow fieldSetRow in priorityFieldsIds.FutureLastPriceFieldIds.Rows)
            {
                foreach (PriorityFieldIds.FutureLastPriceFieldsRow fieldRow in fieldSetRow.GetFutureLastPriceFieldsRows())
                {
                    list.Add(new FieldIdsData(fieldRow.LastPriceId, fieldRow.LastPriceDateId, fieldRow.LastPriceTimeId, (LastPriceAndYieldQuality)fieldRow.Quality));
                }
            }

            return list;
        }
    }
}
