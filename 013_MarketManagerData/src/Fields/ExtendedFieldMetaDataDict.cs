using System.Data.SqlClient;

using MarketManager.Core;
using static MarketManager.Data.Fields.HistFieldProvider;
using static MarketManager.Data.Fields.ReutersPageFragmentFieldProvider;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Helper class for ExtendedFieldMetaDataDict, this class
    /// supports an Indexer for MetadataDictonaries and a CreateDynamicMetaData-
    /// Method which creates the MetaData from a fieldId if this
    /// isnt a static metadata
    /// </summary>
    internal class ExtendedFieldMetaDataDict : FieldMetaDataDict
    {
        internal ExtendedFieldMetaDataDict()
            : base()
        { }


        /// <summary>
        /// The providers are tried in a fixed order and the first match wins. If a field id matched
        /// two providers, reordering these checks would change the result. Returns true even if the
        /// provider yields null.
        /// </summary>
        internal static bool CreateDynamicMetaData(string fieldId, FieldMetaDataDict metaDataDict, out FieldMetaData fieldMetaData)
        {
            fieldMetaData = null;

            if (ReutersPageFragmentFieldMetaData.IsDynamicFieldId(fieldId))
            {
                //Reuters Page Fragment Fields.
                fieldMetaData = ReutersPageFragmentFieldMetaData.GetFieldMetaData(metaDataDict, fieldId);
                return true;
            }
            else if (HistoricFieldMetaData.IsDynamicFieldId(fieldId))
            {
                //Historic Fields.
                fieldMetaData = HistoricFieldMetaData.GetFieldMetaData(metaDataDict, fieldId);
                return true;
            }
            else if (PerfFieldMetaData.IsDynamicFieldId(fieldId))
            {
                //Perf Fields.
                fieldMetaData = PerfFieldMetaData.GetFieldMetaData(metaDataDict, fieldId);
                return true;
            }
            else if (CurrencyOptionMetaData.IsDynamicFieldId(fieldId))
            {
                //CurrencyOption Fields.
                fieldMetaData = CurrencyOptionMetaData.GetFieldMetaData(metaDataDict, fieldId);
                return true;
            }
            else if (VwapFieldMetaData.IsDynamicFieldId(fieldId))
            {
                //VWAP Fields.
                fieldMetaData = VwapFieldMetaData.GetFieldMetaData(metaDataDict, fieldId);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Check if fieldId corresponds to a dynamic field and create an appropriate
        /// FieldMetaData object. If no dynamic field is found, the base implementation
        /// is used.
        /// </summary>
        /// <param name="fieldId">FiledID of the requested Metadata</param>
        protected override FieldMetaData CreateDynamicMetaData(string fieldId)
        {
            FieldMetaData fieldMetaData;
            if (CreateDynamicMetaData(fieldId, this, out fieldMetaData))
            {
                return fieldMetaData;
            }
            return base.CreateDynamicMetaData(fieldId);
        }
    }
}
