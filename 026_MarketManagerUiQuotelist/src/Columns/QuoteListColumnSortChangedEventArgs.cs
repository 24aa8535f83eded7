/*
 * Carries the column whose sort changed. Handled starts from the constructor argument and any
 * handler can change it, while Column is fixed at construction.
 */
using System;

namespace MarketManager.Ui.Quotelist.Columns {
    public class QuoteListColumnSortChangedEventArgs : EventArgs {
        private bool handled = false;
        private QuoteListColumn sortedColumn = null;

        public QuoteListColumnSortChangedEventArgs( QuoteListColumn column, bool handled ) {
            this.handled = handled;
            this.sortedColumn = column;
        }

        public bool Handled {
            get {
                return handled;
            }
            set {
                handled = value;
            }
        }

        public QuoteListColumn Column {
            get { return sortedColumn; }
        }

    }
}
