/*
 * An option grid row that extends QuotelistValueRow with a settable CallPutInstruments pair; the
 * row itself neither creates nor reads that pair.
 */
using System;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Options
{
    [Obsolete("Benutzen Sie stattdessen das neue MultiInstrumentOptionPanel")]
    internal class OptionQLValueRow : QuotelistValueRow
    {
        /// <summary>
        /// Null until a caller assigns it.
        /// </summary>
        private CallPutInstruments callPutInstruments;

        internal CallPutInstruments CallPutInstruments
        {
            get { return callPutInstruments; }
            set { callPutInstruments = value; }
        }

        public OptionQLValueRow()
            : base()
        {

        }
    }
}
