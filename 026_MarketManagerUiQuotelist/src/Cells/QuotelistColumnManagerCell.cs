/*
 * A column-header cell for the quote list that holds its own style settings and passes
 * double-clicks on to subscribers through a typed event.
 */
using System;
using System.Windows.Forms;

using Xceed.Grid;
using Xceed.Grid.Editors;

using MarketManager.Ui.Interfaces;
using MarketManager.Data;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using Raldator.Common.Data;
using MarketManager.Data.Common;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Quotelist.CellEditors;

namespace MarketManager.Ui.Quotelist.Cells
{
    public class QuotelistColumnManagerCell : ColumnManagerCell, IValueCell
    {
        public event CellDoubleClickHandler OnCellDoubleClick;
        /// <summary>
        /// Each header cell owns its own StyleProperties instance, exposed read-only through
        /// StyleProperties.
        /// </summary>
        StyleProperties styleProperties = new StyleProperties();

        public QuotelistColumnManagerCell(Column parentColumn)
            : base(parentColumn)
        {
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // The base handling runs before subscribers are told.
            base.OnDoubleClick(e);

            if (OnCellDoubleClick != null)
            {
                // When the event data is not a MouseEventArgs, the "as" cast passes null to
                // subscribers.
                OnCellDoubleClick(this, e as MouseEventArgs);
            }
        }

        #region IStyleable Members

        public StyleProperties StyleProperties
        {
            get { return styleProperties; }
        }

        #endregion

        public delegate void CellDoubleClickHandler(QuotelistColumnManagerCell cell, MouseEventArgs e);
    }
}
