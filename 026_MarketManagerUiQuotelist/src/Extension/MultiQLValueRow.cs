/*
 * A quote list value row that also carries the group of instrument keys it belongs to and a flag
 * marking it as always selected; both are plain stored values with no logic of their own.
 */
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Rows;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Extension
    {
    public class MultiQLValueRow : QuotelistValueRow
        {
        private MultiInstruments multiInstruments;

        public MultiInstruments MultiInstruments
            {
            get { return multiInstruments; }
            set { multiInstruments = value; }
            }
        private bool isAlwaysSelected = false;

        public bool IsAlwaysSelected
            {
            get { return isAlwaysSelected; }
            set { isAlwaysSelected = value; }
            }
        }
    }
