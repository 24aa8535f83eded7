/*
 * Sets up the priority-based provider for a yield value: it names its config file, registers six
 * output fields under its own provider id, and turns the loaded XML rows into the ordered source
 * entries that the base class walks. ReadConfig in the base class builds the path from
 * configFileName and calls back into FillListFieldIdData.
 */
using MarketManager.Core;
using MarketManager.Data.Xml.Schemes;
using System.Collections.Generic;

namespace MarketManager.Data.Fields
{
    sealed class AnyYieldFieldProvider : PriorityFieldProviderBase
    {
        public AnyYieldFieldProvider(FieldServer fieldServer) : base(fieldServer)
    {
            // Both fields must be set before ReadConfig runs, because it logs under traceClassId
            // and reads configFileName. With the empty default, Path.Combine would return just the
            // config directory.
            traceClassId = "AnyYieldFieldProvider";
            configFileName = "LastPriceFieldIds.xml";
            ReadConfig();
        }

        public override string Id
        {
            get { return "anyYieldProvider"; }
        }

        protected override void InitializeMetaData()
        {
            // The same six ids are used for the metadata below, for fieldIds, and as write targets
            // in the base class's ProcessFieldCacheChange.
            priceFieldId = "102101";
            fieldIdFieldId = "102102";
            typeFieldId = "102103";
            dateFieldId = "102104";
            timeFieldId = "102105";
            qualityFieldId = "102106";

            List<FieldMetaData> metaData = new List<FieldMetaData>();
            metaData.Add(new FieldMetaData(priceFieldId, AppUtils.Translations["FS.YFP.Yield_Title"], "", AppUtils.Translations["FS.YFP.YieldPrice_Desc"], FieldDataType.Double, true, false));
            metaData.Add(new FieldMetaData(fieldIdFieldId, AppUtils.Translations["FS.YFP.YieldFieldId_Title"], "", AppUtils.Translations["FS.YFP.YieldFieldId_Desc"], FieldDataType.String, true, false)); // keine Balken...
            metaData.Add(new FieldMetaData(typeFieldId, AppUtils.Translations["FS.YFP.YieldType_Title"], "", AppUtils.Translations["FS.YFP.YieldType_Desc"], FieldDataType.String, true, false));
            metaData.Add(new FieldMetaData(dateFieldId, AppUtils.Translations["FS.YFP.YieldDate_Title"], "", AppUtils.Translations["FS.YFP.YieldDate_Desc"], FieldDataType.Date, true, false));
            metaData.Add(new FieldMetaData(timeFieldId, AppUtils.Translations["FS.YFP.YieldTime_Title"], "", AppUtils.Translations["FS.YFP.YieldTime_Desc"], FieldDataType.Time, true, false));
            metaData.Add(new FieldMetaData(qualityFieldId, AppUtils.Translations["FS.YFP.YieldQuality_Title"], "", AppUtils.Translations["FS.YFP.YieldQuality_Desc"], FieldDataType.Int, true, false));
            // The metadata is registered under this provider's Id. The quality field is typed Int
            // because the base class writes the LastPriceAndYieldQuality value into it as a long.
            FieldCache.MetaData.Add(Id, metaData);

            // dateFieldId is included in this list, as its metadata is registered.
            fieldIds = new string[] { priceFieldId, fieldIdFieldId, typeFieldId, dateFieldId, timeFieldId, qualityFieldId };

        }

        protected override List<FieldIdsData> FillListFieldIdData(PriorityFieldIds priorityFieldsIds)
        {
            List<FieldIdsData> result = new List<FieldIdsData>();
            // Entries are appended in row order, parent by parent, and that order is the priority
            // order in which the base class tries them.
            foreach (PriorityFieldIds.AnyYieldFieldIdsRow fieldIdsRow in priorityFieldsIds.AnyYieldFieldIds.Rows)
            {
                foreach (PriorityFieldIds.AnyYieldFieldsRow fieldIdRow in fieldIdsRow.GetAnyYieldFieldsRows())
                {
                    // Absent columns stay null. The base class skips a date or time update when
                    // the id is null or empty, and CheckFieldId accepts empty ids.
                    string priceId = null;
                    string dateId = null;
                    string timeId = null;
                    // The price id is read only when it is non-null, so a row without a price id
                    // yields a null price id.
                    if (!fieldIdRow.IsYieldPriceIdNull())
                        priceId = fieldIdRow.YieldPriceId;
                    if (!fieldIdRow.IsYieldDateIdNull())
                        dateId = fieldIdRow.YieldDateId;
                    if (!fieldIdRow.IsYieldTimeIdNull())
                        timeId = fieldIdRow.YieldTimeId;

                    // The row's Quality is cast directly to LastPriceAndYieldQuality and is later
                    // stored unchanged in the quality target field.
                    result.Add(new FieldIdsData(priceId, dateId, timeId, (LastPriceAndYieldQuality)fieldIdRow.Quality));
                }
            }
            return result;
        }
    }
}
