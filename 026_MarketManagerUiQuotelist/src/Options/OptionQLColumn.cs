using System;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;
using MarketManager.Ui.Quotelist.Options;

namespace MarketManager.Ui.Quotelist.Options
{
    /// <summary>
    /// Spaltenklasse für die spezielle Spaltenkategorist OptionGroupColumnType.OptionInstrumentColumns.
    /// </summary>
    [Obsolete("Benutzen Sie stattdessen das neue MultiInstrumentOptionPanel")]
    internal class OptionQLColumn : QuoteListColumn
    {
        /// <summary>
        /// Unspecified until OptionType is set; nothing in this class assigns it. The field name
        /// and data type go unchanged to the base column.
        /// </summary>
        private OptionColumnType optionType = OptionColumnType.Unspecified;

        /// <summary>
        /// Erstellt eine neue OquoteListColumn Objekt.
        /// </summary>
        /// <param name="fieldName">Der Name des Feldes welches auf dieser Spalte angezeigt wird.</param>
        /// <param name="dataType">Datentyp der Spalte.</param>
        public OptionQLColumn(string fieldName, Type dataType)
            : base(fieldName, dataType)
        {
        }
        /// <summary>
        /// Liefert oder setzt den OptionColumnType der Spalte.
        /// </summary>
        internal OptionColumnType OptionType
        {
            get
            {
                return optionType;
            }
            set
            {
                optionType = value;
            }
        }
    }
}
