/*
 * A quote-list value cell that gets a process-wide unique key when it is built, and turns
 * double-clicks into opening other views for the row's instrument. A double-click first raises
 * CellDoubledClicked so subscribers can claim it through Handled; otherwise the click opens, in
 * order of precedence, the navigator for cells with a PDF viewer, the chart for one field, a watch
 * list, or the portrait. Holding Ctrl opens the chart instead. Tooltip text, size and painting are
 * delegated to the column's cell viewer, and Dispose detaches the cell from its tooltip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Xceed.Grid;
using Xceed.Grid.Editors;
using Infragistics.Win.UltraWinGrid;

using MarketManager.Ui.Interfaces;
using MarketManager.Data;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.WatchLists;
using Raldator.Common.Data;
using MarketManager.Data.Common;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Quotelist.CellEditors;
using Raldator.Gdi;

namespace MarketManager.Ui.Quotelist.Cells
{
    /// <summary>
    /// Hands out keys; every read of Count increments a shared counter atomically, so reads on
    /// different threads get distinct values. The counter starts at 1, so the first key handed out
    /// is 2.
    /// </summary>
    public class CellCounter
    {
        private static long count = 1;

        public static long Count
        {
          get { return System.Threading.Interlocked.Increment(ref count); }
        }
        
    }
    public class QuotelistValueCell : ValueCell, IValueCell, ITooltipCell, IToolTipSupported, IDisposable
    {
        private long key;
        
        StyleProperties styleProperties = new StyleProperties();
        private CellToolTip toolTipParent = null;

        #region Constructors

        public QuotelistValueCell()
        {
            Initialize();
        }

        /// <summary>
        /// Used by CreateInstance; Initialize gives the copy a new key instead of the template's.
        /// </summary>
        protected QuotelistValueCell(QuotelistValueCell template)
            : base(template)
        {
            Initialize();
        }

        public QuotelistValueCell(Column parentColumn)
            : base(parentColumn)
        {
            Initialize();
        }

        private DateTime nextRepaintTime;

        #endregion

        /// <summary>
        /// Always returns Borders.Empty, so these cells never draw borders.
        /// </summary>
        public override Borders Borders
        {
            get
            {
                return Borders.Empty;
            }

        }

        // Schlüsel für die Identifizierung im Updater
        public long Key 
        {
            get { return key; }
            set { key = value; }
        }

        public System.DateTime NextRepaintTime
        {
            get { return nextRepaintTime; }
            set { nextRepaintTime = value; }
        }

        private void Initialize()
        {
            // Runs from every constructor, so each cell gets a different key.
            key = CellCounter.Count;
        }


        /// <summary>
        /// Cloning goes through the template constructor, so a clone gets its own key.
        /// </summary>
        protected override Cell CreateInstance()
        {
            return new QuotelistValueCell(this);
        }

        public event System.EventHandler<CellClickedEventArgs> CellDoubledClicked;
        protected void OnCellDoubledClicked(CellClickedEventArgs e)
        {
            if (CellDoubledClicked != null)
                CellDoubledClicked(this, e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // A double-click on a SYMBOL cell that is being edited stays with the editor; no event
            // is raised and no view is opened.
            if ((FieldName.Equals("SYMBOL")) && (this.IsBeingEdited))
                return;
            
            if (ParentRow is QuotelistValueRow)
            {
                QuotelistValueRow row = ParentRow as QuotelistValueRow;
                string instrument = row.Instrument;


                // Subscribers run before any default handling and can set Handled to stop it.
                CellClickedEventArgs evArgs = new CellClickedEventArgs(this, instrument, false);
                OnCellDoubledClicked(evArgs);

                DataObject dataObj = new DataObject();
                FieldLists fl = new FieldLists();

                // An empty instrument leaves the field list empty but the data object is still
                // passed on.
                if (!String.IsNullOrEmpty(instrument))
                    fl.Add(evArgs.Instrument, "18");

                dataObj.SetFieldLists(fl);

                #region Handle...

                // Everything below runs only if no subscriber set Handled.
                if (!evArgs.Handled)
                {
                    // Cells whose viewer is a PDF viewer that reports a PDF for this cell take
                    // this branch and never reach the chart, watch list or portrait routing.
                    if ((CellViewerManager is IDzPdfCellViewer) && ((CellViewerManager as IDzPdfCellViewer).HasPdf(this)))
                    {
                        QuotelistValueRow currentRow = ParentRow as QuotelistValueRow;
                        if (currentRow != null)
                        {
                            if (currentRow.InstrumentAvailable)
                            {
                                // The field list is replaced here by one built from the
                                // instrument, and the viewer's key is added as string data for the
                                // navigator.
                                dataObj.SetFieldLists(new FieldLists(instrument));
                                ((System.Windows.Forms.DataObject)dataObj).SetData(new string[] { (CellViewerManager as IDzPdfCellViewer).Key });
                                MainUi.Instance.ShowControl(ControlType.Navigator, dataObj);
                            }
                            else
                            {
                                string pibUrl;
                                // Without an available instrument, the navigator opens only if the
                                // row has a PIB URL parameter; otherwise the click does nothing.
                                if (currentRow.TryGetParameterValue(PibCellViewer_CapitalMarketFavorites.PibUrlKey, out pibUrl))
                                {
                                    ((System.Windows.Forms.DataObject)dataObj).SetData(new string[] { "PIB", pibUrl, currentRow.GetParameterValue("PibTitle"), "Produktinfo" });
                                    MainUi.Instance.ShowControl(ControlType.Navigator, dataObj);
                                }
                            }

                            evArgs.Handled = true;
                        }

                        // This returns whether or not the row cast succeeded.
                        return;
                    }

                    if (row.InstrumentAvailable)
                    {
                        // Without Ctrl: the column with FieldID "106101" opens the chart;
                        // otherwise a watch list or chain opens the watch list; otherwise the
                        // portrait opens.
                        if ((Control.ModifierKeys & Keys.Control) != Keys.Control) // Strg-Taste ist nicht gedrückt
                        {

                            QuoteListColumn column = null;
                            if (ParentColumn is QuoteListColumn)
                            {
                                column = (QuoteListColumn)ParentColumn;
                                if (column.FieldID.Equals("106101"))
                                {
                                    evArgs.Handled = true;
                                    MainUi.Instance.ShowControl(ControlType.Chart, dataObj);
                                }
                            }

                            if ((!evArgs.Handled) && (WatchListControl.IsWatchListOrChain(dataObj)))
                            {
                                evArgs.Handled = true;
                                MainUi.Instance.ShowControl(ControlType.WatchList, dataObj);
                            }

                            if (!evArgs.Handled)
                                MainUi.Instance.ShowControl(ControlType.Portrait, dataObj);

                        }

                        // With Ctrl held, the chart opens whatever the column.
                        if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            MainUi.Instance.ShowControl(ControlType.Chart, dataObj);
                        }

                    }
                }

                #endregion
            }

        }

        /// <summary>
        /// Clears the cell from its tooltip and drops the link so the tooltip no longer refers to
        /// it; calling it again does nothing.
        /// </summary>
        public void Dispose()
        {
            if (toolTipParent != null)
            {
                toolTipParent.ResetCell();
                toolTipParent = null;
            }

        }

        /// <summary>
        /// The explicit IDisposable implementation forwards to the public Dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
        }

        #region IToolTipSupported Member
        public string GetCellText(Point mouseLocation)
        {
            return this.GetCellText();
        }

        public string GetCellText()
        {
            // The text comes from the column's cell viewer when there is one, otherwise from
            // Value.ToString().
            if (this.ParentColumn.CellViewerManager != null)
                return (this.ParentColumn.CellViewerManager as BaseCellViewer).GetCellText(this);

            return this.Value.ToString();
        }

        public Size GetFittedSize(GdiGraphics graphics)
        {
            if (this.ParentColumn.CellViewerManager != null)
            {
                Size s = (this.ParentColumn.CellViewerManager as BaseCellViewer).GetFittedSizeCore(this, graphics);
                // Adds 2 pixels to the viewer's width only; for example 50×16 becomes 52×16.
                return new Size(s.Width + 2, s.Height);
            }

            // With no cell viewer the fitted size is 0×0.
            return new Size(0, 0);
        }

        public Point Location
        {
            get
            {
                return Bounds.Location;
                
            }
        }

        public int Width
        {
            get { return Bounds.Width; }
        }

        public bool IsToolTipSupported
        {
            get
            {
                // Tooltips are supported only when the column has a cell viewer that reports
                // support.
                if (this.ParentColumn.CellViewerManager != null)
                {
                    return (this.ParentColumn.CellViewerManager as BaseCellViewer).IsToolTipSupported;
                }
                return false;

            }
        }

        public CellToolTip ParentToolTip
        {
            get { return toolTipParent; }
            set { toolTipParent = value; }
        }

        public void PaintCell(GdiGraphics gdiGraphics, Rectangle rect)
        {
            (this.CellViewerManager as IQuotelistCellViewer).PaintCell(this, ParentColumn, gdiGraphics, rect);

            // After the cell is painted, an attached tooltip decides whether to show itself.
            if (toolTipParent != null)
            {
                toolTipParent.CheckAndShowToolTip();
            }
        }
        public int Height
        {
            // The height is taken from the parent row, not from the cell's own bounds.
            get { return this.ParentRow.Height; }
        }
        #endregion

        #region IStyleable Members

        public StyleProperties StyleProperties
        {
            // Each cell owns its own StyleProperties instance, exposed read-only.
            get { return styleProperties; }
        }

        #endregion

    }
}
