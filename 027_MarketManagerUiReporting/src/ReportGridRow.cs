/*
 * Keeps the cells of one report row and its height, which starts at 14. The AddCell overloads
 * build a cell and append it to the list. Only the label overload returns the new cell. Dispose
 * disposes each non-null cell.
 */
using System;
using System.Collections.Generic;


using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;


namespace MarketManager.Ui.Reporting {
    public class ReportGridRow : IDisposable {
        #region Fields

        private List<ReportGridCell> cells = new List<ReportGridCell>();
        private int rowHeight = 14;

        #endregion
        #region Properties

        /// <summary>
        /// Returns the live list, so callers can also add or remove cells directly.
        /// </summary>
        public List<ReportGridCell> Cells {
            get { return cells;  }
        }

        public int RowHeight {
            get { return rowHeight;  }
            set { rowHeight = value;  }
        }

        #endregion


        public void AddCell() {
            this.Cells.Add(new ReportGridCell());
        }

        public void AddCell(CellAppearance appearance) {
            this.Cells.Add(new ReportGridCell(string.Empty, appearance));
        }

        public void AddCell(object value, CellAppearance appearance) {
            this.Cells.Add(new ReportGridCell(value, appearance));
        }

        /// <summary>
        /// The cell takes its value from label.Text and builds its appearance from the label.
        /// </summary>
        public ReportGridCell AddCell(AbsoluteColorLabel label) {
            var cell = new ReportGridCell(label.Text, new CellAppearance(label));
            this.Cells.Add(cell);            
            return cell;
        }

        #region IDisposable Members

        public void Dispose() {
            // Null entries are skipped, and the disposed cells stay in the list.
            this.cells.ForEach(p => {
                if(p != null) { p.Dispose(); p = null; } });
        }

        #endregion
    }
}
