/*
 * Index variant of the quote panel: the value row whose Instrument equals GalsatoKeyIndex is
 * treated as the index row, and the overrides keep that row and the first grid row in front.
 * Sorting by a column reorders only the member value rows and places the index row and the
 * non-value rows above them. Clearing the sort restores the order stored in each row's RowIndex.
 * Drops and drags are checked against the owning QuoteIndexControl: payloads that are not field
 * data are handed to it, and rows whose instrument is already in its composition are refused.
 * Heading tool clicks delete the initial row list and make the parent control rebuild the index
 * panel.
 */
using System; 
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Chains;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Look;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Serialize;
using MarketManager.Ui.Quotelist.WatchLists;
using MarketManager.Ui.Tools;
using ToolClickEventArgs = MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs;

namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// Indexquotetablepanel.
    /// </summary>
    public class QuoteIndexPanel : QuotePanel
    {
        #region Fields
        /// <summary>
        /// SortGrid compares every value row's Instrument with this key to pick the row that stays
        /// on top.
        /// </summary>
        string galsatoKeyIndex = string.Empty;
        /// <summary>
        /// Owning index control, set through Owner; drag, drop and composite-instrument handling
        /// each skip their owner-specific steps while it is null.
        /// </summary>
        QuoteIndexControl owner = null;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Constructors
        /// <summary>
        /// Enables shortcuts, manual column adding, splitter rows and the field editor; the text
        /// row flags are left as the base class sets them.
        /// </summary>
        public QuoteIndexPanel()
        {
            InitializeComponent();
            this.UseShortCut = true;
            this.CanManualAddColumns = true;
            this.CanSplitterRowBeEnabled = true;
            this.CanShowFieldEditor = true;
        }
        #endregion
        #region Properties
        
        /// <summary>
        /// Der galsatoKey des Index
        /// </summary>
        public string GalsatoKeyIndex
        {
            get { return galsatoKeyIndex; }
            set { galsatoKeyIndex = value; }
        }

              
        /// <summary>
        /// Die QuoteIndexControl, die der Owner des QuotePanel ist
        /// </summary>
        internal QuoteIndexControl Owner
        {
            get { return owner; }
            set { owner = value;}
        }
        #endregion


        #region Insert SpacerRow
        /// <summary>
        /// Inserts a spacer row into the header grid first, with false and -1, then into the main
        /// grid at the given position, and returns only the main-grid row.
        /// </summary>
        internal QuotelistSpacerRow InsertSpacerRow(Int32 position)
        {
            this.InsertSpacerRowToHeader(false, -1);
            return this.InsertSpacerRow(false, position);
        }

        #endregion

        #region Drag, Sort
        /// <summary>
        /// Wird eine Komponente abgelegt
        /// </summary>
        /// <param name="e"></param>
        protected override void GridDragDrop(DragEventArgs e)
        {
            // Only DataObject payloads are handled; any other drag data is ignored here.
            if (e.Data is DataObject)
            {
                DataObject dataObject = e.Data as DataObject;
                // Screen coordinates from the drag event are converted to grid client coordinates
                // before hit testing.
                System.Drawing.Point gridPoint = this.GridControl.PointToClient(new System.Drawing.Point(e.X, e.Y));
                // A field metadata list dropped on a column-manager cell counts as a column move;
                // the same list dropped anywhere else goes to the owner.
                bool sortColumn = dataObject.ContainsFieldMetaDataList() && this.GridControl.GetVisualGridElementAtPoint(gridPoint) is QuotelistColumnManagerCell;
                // A single field metadata, or a column move, stays with the base grid handling.
                if (e.Data.GetDataPresent(typeof(FieldMetaData)) || sortColumn)
                {
                    base.GridDragDrop(e);
                }
                else
                {
                    // Every other DataObject is passed to the owning index control, and nothing
                    // happens without an owner.
                    if (this.Owner != null)
                    {
                        this.Owner.SetDataObject(e.Data as DataObject); 
                    }
                }
            }
        }
        /// <summary>
        /// Umplatzieren der Ziele innerhalb des GridControl nach dem Sortieren durch Klick auf die Spaltenüberschrift. 
        /// </summary>
        /// <param name="sortColumn"></param>
        protected override void SortGrid(QuoteListColumn sortColumn)
        {
            // A null column means there is nothing to sort, so row order and selection stay
            // unchanged.
            if (sortColumn == null)
                return;
            // Selections of both grids are captured first so they can be restored after the rows
            // are re-added.
            List<Xceed.Grid.Row> selectedRows = this.GridControl.SelectedRows;
            List<Xceed.Grid.Row> headerSelectedRows = this.HeaderGrid.SelectedRows;
            // Reset case: the column has gone back to no sorting after a sorted state, so rows
            // return to the order of their RowIndex instead of being sorted again.
            if (sortColumn.SortDirection == Xceed.Grid.SortDirection.NoSort && oldSortDirection != Xceed.Grid.SortDirection.NoSort)
            {
                // SortedList is keyed by RowIndex, so rows with RowIndex 3, 1, 2 come back as 1,
                // 2, 3; a duplicate RowIndex or a row that is not an IQuotelistRow makes Add
                // throw, and that row is logged and not re-added below.
                SortedList<Int32, Xceed.Grid.Row> rows = new SortedList<Int32, Xceed.Grid.Row>();
                foreach (Xceed.Grid.Row row in this.GridControl.HeaderRows)
                {
                    try
                    {
                        rows.Add((row as Rows.IQuotelistRow).RowIndex, row);
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info(ex);
                    }
                }
                try
                {
                    // Clearing and refilling share one try, so a failure part way through is only
                    // logged.
                    this.GridControl.HeaderRows.Clear();
                    foreach (Xceed.Grid.Row row in rows.Values)
                    {
                        this.GridControl.HeaderRows.Add(row);
                    }
                    // Alternate row colouring is recomputed because row positions changed.
                    this.RebuildRowAlternate();
                    this.SetSelectedRows(selectedRows, headerSelectedRows);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                }
            }
            else
            {
                // Remembered so a later NoSort click is recognised as a reset to the RowIndex
                // order.
                this.oldSortDirection = sortColumn.SortDirection;
                try
                {
                    Int32 rowCount = 0;
                    Int32 textRowCount = 0;
                    // BeginInit batches the row changes; the finally block calls EndInit in every
                    // case, including the early return when no value row exists.
                    this.GridControl.BeginInit();
                    foreach (Xceed.Grid.Row row in this.GridControl.HeaderRows)
                    {
                        if (row is Rows.QuotelistValueRow)
                        {
                            rowCount++;
                        }
                        if (row is QuotelistSpacerRow)
                        {
                            textRowCount++;
                        }
                    }
                    // With no value rows there is nothing to sort; EndInit still runs in finally,
                    // but the colouring and selection restore at the end are skipped.
                    if (rowCount <= 0)
                        return;
                    // The array size assumes exactly one value row matches GalsatoKeyIndex. With
                    // 11 value rows there are 10 member slots. If no row matches, the eleventh
                    // write goes past the end, the exception is logged below and the grid keeps
                    // its old order.
                    Int32 valueCount = rowCount-1;
                    Object[] values = new Object[valueCount];
                    Rows.QuotelistValueRow[] rows = new Rows.QuotelistValueRow[valueCount];
                    // Spacer rows and any other non-value rows are collected here and later
                    // re-added right under the index row.
                    List<Xceed.Grid.Row> supportRows = new List<Xceed.Grid.Row>();
                    int counter = 0;
                    Boolean isFieldValue = false;
                    QuotelistValueRow indexRow = null;
                    // Each value row except the index row fills the same slot in values and rows,
                    // so sorting the values array carries the matching rows along.
                    foreach (Xceed.Grid.Row row in this.GridControl.HeaderRows)
                    {
                        if (row is QuotelistValueRow)
                        {
                            Rows.QuotelistValueRow valueRow = row as Rows.QuotelistValueRow;
                            if (valueRow.Instrument.Equals(this.GalsatoKeyIndex))
                            {
                                indexRow = valueRow;
                            }
                            else
                            {
                                // A null cell value leaves a null slot, a Field value also sets
                                // isFieldValue, and any other value is stored as it is.
                                if (valueRow.Cells[sortColumn.FieldName].Value == null)
                                    values[counter] = null;
                                if (valueRow.Cells[sortColumn.FieldName].Value != null && valueRow.Cells[sortColumn.FieldName].Value is Field)
                                {
                                    Field field = valueRow.Cells[sortColumn.FieldName].Value as Field;
                                    values[counter] = field;
                                    isFieldValue = true;
                                }
                                if (valueRow.Cells[sortColumn.FieldName].Value != null && !(valueRow.Cells[sortColumn.FieldName].Value is Field))
                                {
                                    values[counter] = valueRow.Cells[sortColumn.FieldName].Value;
                                }
                                rows[counter] = valueRow;
                                counter++;
                            }
                        }
                        else
                        {
                            supportRows.Add(row);
                        }
                    }
                    // Sorting is skipped when the first member's value is null, so the members
                    // keep their current grid order.
                    if (values.Length > 0 && values[0] != null)
                    {
                        // Plain values use the invariant-culture comparer; once any Field has been
                        // seen, all values are copied into a Field array and sorted with the
                        // default comparer for Field, and a mix of Field and other values makes
                        // CopyTo throw before the grid is cleared, so the old order stays.
                        if (!isFieldValue)
                            Array.Sort(values, rows, System.Collections.Comparer.DefaultInvariant);
                        else
                        {
                            Field[] fieldValues = new Field[values.Length];
                            values.CopyTo(fieldValues, 0);
                            Array.Sort<Field, QuotelistValueRow>(fieldValues, rows);
                        }
                    }
                    // Rebuild order is index row, then the non-value rows, then the members; the
                    // non-value rows are added only when an index row was found.
                    this.GridControl.HeaderRows.Clear();
                    if (indexRow != null)
                    {
                        this.GridControl.HeaderRows.Add(indexRow);
                        foreach (Xceed.Grid.Row row in supportRows)
                        {
                            this.GridControl.HeaderRows.Add(row);
                        }
                    }
                    // Example: members A=5, B=2, C=9 sort to B, A, C; Ascending adds B, A, C under
                    // the index row, Descending walks the array backwards and adds C, A, B.
                    if (sortColumn.SortDirection == Xceed.Grid.SortDirection.Ascending)
                    {
                        for (int cnt = 0; cnt < rows.Length; cnt++)
                        {
                            this.GridControl.HeaderRows.Add(rows[cnt]);
                        }
                    }
                    else if (sortColumn.SortDirection == Xceed.Grid.SortDirection.Descending)
                    {
                        for (int cnt = rows.Length - 1; cnt >= 0; cnt--)
                        {
                            this.GridControl.HeaderRows.Add(rows[cnt]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                }
                finally
                {
                    // EndInit has its own try so a failure there is logged instead of leaving
                    // SortGrid as an exception.
                    try
                    {
                        this.GridControl.EndInit();
                    }
                    catch (Exception ex2)
                    {
                        AppUtils.Logger.Info(this.GetType().FullName + ":: Fehler: " + ex2.ToString());
                    }
                }
                // Rows now sit in new positions, so colouring and the saved selections of both
                // grids are re-applied.
                this.RebuildRowAlternate();
                this.SetSelectedRows(selectedRows, headerSelectedRows);
            }
        }
        #endregion
        #region SetCompositeInstrument
        protected override void SetCompositeInstrument(string instrument)
        {
            // When the new instrument differs from the owner's Instrument, the owner's composite
            // mode is switched off and its dock window refreshed before the base handling runs.
            if (this.owner != null && instrument != this.owner.Instrument)
            {
                this.owner.CompositeInstrumentEnabled = false;
                if (MainUi.Instance != null)
                {
                    MainUi.Instance.RefreshDockWindow(this.owner);
                }
            }
            base.SetCompositeInstrument(instrument);
        }
        #endregion

        #region Drag, Drop

        /// <summary>
        /// Wird eine Komponente in die Indexgrid gezogen
        /// </summary>
        /// <param name="e"></param>
        protected override void GridDragEnter(DragEventArgs e)
        {
            // A drag is refused when any dragged value row's instrument is already in the owner's
            // index composition; with no owner, no row list or no match, the base class sets the
            // effect.
            bool isDragInInstruments = false;
            if (this.Owner != null)
            {
                if (e.Data.GetDataPresent(typeof(List<Xceed.Grid.Row>)))
                {
                    List<Xceed.Grid.Row> toBeDropedRows = e.Data.GetData(typeof(List<Xceed.Grid.Row>)) as List<Xceed.Grid.Row>;
                    if (toBeDropedRows != null)
                    {
                        foreach (Xceed.Grid.Row row in toBeDropedRows)
                        {
                            QuotelistValueRow galsatoRow = row as QuotelistValueRow;
                            if (galsatoRow != null)
                            {
                                if (this.Owner.indexCompositionInstruments != null && this.Owner.indexCompositionInstruments.Contains(galsatoRow.Instrument))
                                {
                                    isDragInInstruments = true;
                                    // One matching instrument is enough to refuse the whole drag.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (isDragInInstruments)
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                base.GridDragEnter(e);
            }
        }        
        #endregion

        #region HandleToolClick
        /// <summary>
        /// Heading keys are tried first; the base key handling runs only when they leave the click
        /// unhandled.
        /// </summary>
        protected override void HandleToolClickByKey(ToolClickEventArgs e)
        {
            this.HandleToolClickByHeadings(e);
            if (!e.Handled)
            {
                base.HandleToolClickByKey(e);
            }
        }
        public override void HandleToolClickByHeadings(ToolClickEventArgs e)
        {
            // Only heading keys are handled; every other key returns with Handled untouched, so
            // HandleToolClickByKey passes it on to the base.
            if (e.Tool.Key.StartsWith("changeHeading_") || e.Tool.Key.StartsWith("changeUserHeading_"))
            {
                // The initial row list is deleted before the base applies the heading.
                this.DeleteInitialRowList();
                bool oldValue = e.Handled;
                base.HandleToolClickByHeadings(e);
                // A change of Handled shows that the base applied the heading, and only then is
                // the parent control asked to rebuild the index panel.
                if (oldValue != e.Handled && this.Parent != null)
                {
                    (this.Parent as QuoteIndexControl).InitQuotePanelIndex();
                }
            }
        }
        /// <summary>
        /// Applies a heading key directly by cutting off its prefix and passing the rest as the
        /// heading name; returns false for an already handled click or a key without either prefix.
        /// </summary>
        public bool AddHeadingsToPopupMenu(ToolClickEventArgs e)
        {
            if (e.Handled)
                return false;
            string key = e.Tool.Key;
            if (e.Tool.Key.StartsWith("changeHeading_"))
            {
                // 14 is the length of "changeHeading_", so "changeHeading_X" yields "X".
                key = key.Substring(14, key.Length - 14);
                this.CreateColumnsFromHeading(key, true, true);
                return true;
            }
            else if (e.Tool.Key.StartsWith("changeUserHeading_"))
            {
                // 18 is the length of "changeUserHeading_", so "changeUserHeading_X" yields "X".
                key = key.Substring(18, key.Length - 18);
                this.CreateColumnsFromUserHeading(key, true);
                return true;
            }
            return false;
        }
        #endregion
        #region Height Qote control
        protected override Int32 SetHeightForFixPanel(Int32 height)
        {
            // The height argument is ignored: the fixed panel is as tall as the header grid when
            // the column header is fixed and gets 0 otherwise.
            return this.ColumnHeaderFix ? this.HeaderGrid.Height : 0;
        }
        #endregion
        protected override void HeaderGrid_SelectedRowChanged()
        {
            base.HeaderGrid_SelectedRowChanged();
            // After any header-grid selection change the first main-grid row is selected too, so
            // the grid must hold at least one header row at this point.
            this.GridControl.HeaderRows[0].IsSelected = true;
        }
        protected override void Grid_SelectedRowChanged()
        {
            base.Grid_SelectedRowChanged();
            // Mirrors a selected first grid row into the header grid; this only ever sets the
            // selection there and never clears it.
            if (this.GridControl.HeaderRows[0].IsSelected && !this.HeaderGrid.HeaderRows[0].IsSelected)
            {
                this.HeaderGrid.HeaderRows[0].IsSelected = true;
            }
        }
     
        #region IReportable

        public override IReportObject[] GetReportObjects()
        {
            return GetReportObjects(true);
        }

        #endregion       

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializeComponent
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
