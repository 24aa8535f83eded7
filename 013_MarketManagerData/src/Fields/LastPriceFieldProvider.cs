/*
 * Registers six last-price fields with the field cache under this provider's id and reads its
 * priority configuration from LastPriceFieldIds.xml. The field ids it assigns, and the
 * FieldIdsData list built by FillListFieldIdData, are held in members of the
 * PriorityFieldProviderBase it derives from.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Xml.Schemes;
namespace MarketManager.Data.Fields
{
    internal sealed class LastPriceFieldProvider : PriorityFieldProviderBase
    {
        internal const string lastPriceFieldId = "102001";

        public LastPriceFieldProvider(FieldServer fieldServer)
            : base(fieldServer)
        {
            traceClassId = "LastPriceFieldProvider";
            configFileName = "LastPriceFieldIds.xml";
            ReadConfig();
        }

        public override string Id
        {
            get { return "lastPriceProvider"; }
        }

        protected override void InitializeMetaData()
        {
            // The price field uses the public constant; the other five ids follow it in sequence.
            priceFieldId = LastPriceFieldProvider.lastPriceFieldId;
            fieldIdFieldId = "102002";
            typeFieldId = "102003";
            dateFieldId = "102004";
            timeFieldId = "102005";
            qualityFieldId = "102006";

            List<FieldMetaData> metaData = new List<FieldMetaData>();
            metaData.Add(new FieldMetaData(priceFieldId, AppUtils.Translations["FS.LPFP.LastPrice_Title"], "", AppUtils.Translations["FS.LPFP.LastPrice_Desc"], FieldDataType.Double, true, false));
            metaData.Add(new FieldMetaData(fieldIdFieldId, AppUtils.Translations["FS.LPFP.LastPriceFieldId_Title"], "", AppUtils.Translations["FS.LPFP.LastPriceFieldId_Desc"], FieldDataType.String, true, false));
            metaData.Add(new FieldMetaData(typeFieldId, AppUtils.Translations["FS.LPFP.LastPriceType_Title"], "", AppUtils.Translations["FS.LPFP.LastPriceType_Desc"], FieldDataType.String, true, false));
            metaData.Add(new FieldMetaData(dateFieldId, AppUtils.Translations["FS.LPFP.LastPriceDate_Title"], "", AppUtils.Translations["FS.LPFP.LastPriceDate_Desc"], FieldDataType.Date, true, false));
            metaData.Add(new FieldMetaData(timeFieldId, AppUtils.Translations["FS.LPFP.LastPriceTime_Title"], "", AppUtils.Translations["FS.LPFP.LastPriceTime_Desc"], FieldDataType.Date, true, false));
            metaData.Add(new FieldMetaData(qualityFieldId, AppUtils.Translations["FS.LPFP.LastPriceQuality_Title"], "", AppUtils.Translations["FS.LPFP.LastPriceQuality_Desc"], FieldDataType.Int, true, false));
            // All six fields are registered as one group keyed by Id.
            FieldCache.MetaData.Add(Id, metaData);

            // Every field defined in the metadata is part of fieldIds.
            fieldIds = new string[] { priceFieldId, fieldIdFieldId, typeFieldId, dateFieldId, timeFieldId, qualityFieldId };
        }

        /// <summary>
        /// Flattens the configuration: for each LastPriceFieldIds row, every child LastPriceFields
        /// row becomes one FieldIdsData. Each holds the price, date and time field ids plus a
        /// quality, cast from the stored integer to LastPriceAndYieldQuality. Row order is kept,
        /// and a row with no children adds nothing.
        /// </summary>
        protected override List<FieldIdsData> FillListFieldIdData(PriorityFieldIds priorityFieldsIds)
        {
            List<FieldIdsData> listFieldIdData = new List<FieldIdsData>();
            foreach (PriorityFieldIds.LastPriceFieldIdsRow row in priorityFieldsIds.LastPriceFieldIds.Rows)
            {
                foreach (PriorityFieldIds.LastPriceFieldsRow r in row.GetLastPriceFieldsRows())
                {
                    listFieldIdData.Add(new FieldIdsData(r.LastPriceId, r.LastPriceDateId, r.LastPriceTimeId, (LastPriceAndYieldQuality)r.Quality));
                }
            }
            return listFieldIdData;
        }
    }
}
