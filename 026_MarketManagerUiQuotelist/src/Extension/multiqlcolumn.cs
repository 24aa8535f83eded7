/*
 * A quote list column that also records which instrument it belongs to by index. Assigning field
 * metadata copies that metadata's instrument index onto the column. HasValidInstrumentIndex then
 * reports whether an index has been set.
 */
namespace MarketManager.Ui.Quotelist.Extension
{
    using MarketManager.Ui.Quotelist.Options;
    using System;
    using MarketManager.Ui.Quotelist.Columns;

    public class MultiQLColumn : QuoteListColumn
    {
        private FieldMetadataColumnInfo fieldMetadataInfo;

        /// <summary>
        /// The value -1 means no instrument is assigned, and HasValidInstrumentIndex reports false
        /// for it.
        /// </summary>
        private int instrumentIndex = -1;

        public MultiQLColumn(string fieldName, Type dataType) : base(fieldName, dataType)
        {
        }

        public FieldMetadataColumnInfo FieldMetadataInfo
        {
            get
            {
                return fieldMetadataInfo;
            }
            set
            {
                fieldMetadataInfo = value;
                // The assigned value must not be null, because its InstrumentIndex is read at
                // once. The index can still be changed later through InstrumentIndex.
                InstrumentIndex = fieldMetadataInfo.InstrumentIndex;
            }
        }

        public int InstrumentIndex
        {
            get
            {
                return this.instrumentIndex;
            }
            set
            {
                instrumentIndex = value;
            }
        }

        public bool HasValidInstrumentIndex
        {
            get
            {
                // Zero counts as valid, so only negative indexes such as the default -1 fail this
                // check.
                return this.InstrumentIndex >= 0;
            }
        }
    }
}
