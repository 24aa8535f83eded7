/*
 * Shows a three-column grid of the standard headings whose EditableBy matches a given value, with
 * each heading's mapped user heading and an active flag, and keeps the headings manager's mappings
 * in step with edits. InitializeGrid rebuilds the table from the HeadingsManager singleton, fills
 * the rows, installs a list editor on column 1 and wires the editor and width events. Clicking
 * column 2 leaves at most one row active and raises OnUpdateTable with either the standard name or
 * the mapped user heading. The width handlers keep columns 0 and 1 filling the grid beside the
 * fixed 20-pixel column 2.
 */
using MarketManager.Core;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;
using HeadingCaptionDataTable = MarketManager.Core.Xml.Schemes.Headings.HeadingCaptionDataTable;
using HeadingCaptionRow = MarketManager.Core.Xml.Schemes.Headings.HeadingCaptionRow;
using MarketManager.Ui.Quotelist;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarketManager.Ui.Quotelist
{
    public class StandardHeadingsGrid : UserControl
    {
        /// <summary>
        /// Subscribers get a standard heading name with userDefined false, or a mapped user heading
        /// name with userDefined true; an empty name with false means no row is active.
        /// </summary>
        public delegate void OnUpdateTableHandler(string heading, bool userDefined);
        public event OnUpdateTableHandler OnUpdateTable;

        private ControlType tableControl = 0;
        public ControlType TableControl
        {
            set { this.tableControl = value; }
        }

        /// <summary>
        /// activeHeading holds the standard name of the active row, or empty; activeUserHeading
        /// holds that row's mapped user heading, or empty when unmapped or nothing is active.
        /// InitUpdateButtons compares against it to avoid raising OnUpdateTable again for an
        /// unchanged mapping.
        /// </summary>
        private string activeHeading = string.Empty;
        private string activeUserHeading = string.Empty;

        private const string columnStdHeading = "Standard Heading";
        private const string columnUserHeading = "User Heading";
        private const string columnDropDownHeading = "QUOTELIST.SAVE_HEADER_UserHeadings";
        private const string columnTag = "UNIVERSAL.Tag";
        private const string columnUpdate = "QUOTELIST.Update";
        /// <summary>
        /// Translation key for the "no user heading" list entry; its tag is this text prefixed with
        /// an underscore, which HeadingIsEmpty treats as no mapping.
        /// </summary>
        private const string none = "QUOTELIST.NO_USER_HEADER";
        private const string standardHeadingPrefix = "QUOTELIST.USERHEADER_Standard";
        private const int difToRight = 18;
        private string editableBy = string.Empty;
        public string EditableBy { set { this.editableBy = value; } }
        private TableControl<TableGrid> gridControl;
        /// <summary>
        /// Reads through gridControl, which Dispose sets to null, so it is only usable before
        /// disposal.
        /// </summary>
        internal TableGrid Grid { get { return gridControl.Table; } }

        internal Painters PainterCollection { set { Grid.PainterCollection = value; } }

        private System.ComponentModel.IContainer components = null;

        public StandardHeadingsGrid()
        {
            InitializeComponent();

            gridControl = new MarketManager.Ui.Matrix.TableControl<MarketManager.Ui.Matrix.TableGrid>();
            Grid.SelectedType = MarketManager.Ui.Matrix.SelectedType.Rows;
            Grid.ColumnWidthType = MarketManager.Ui.Matrix.ColumnWidthType.Table;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.gridControl);
            Grid.BorderType = Matrix.BorderType.AllLines;
            Grid.CanMoveRows = false;
            Grid.CanMoveColumns = false;
            Grid.CanSortColumns = false;
            Grid.SelectedType = Matrix.SelectedType.Rows;
            // No columns exist yet, so this call returns at its Count check; real fitting happens
            // after InitializeGrid and on resize.
            OptimizeColumnWidths();

            // Resizing the inner grid control re-fits columns, as well as OnSizeChanged of this
            // control.
            this.gridControl.SizeChanged += gridControl_SizeChanged;
        }

        internal MarketManager.Ui.Look.IAppearance ConfigAppearance
        {
            set
            {
                gridControl.Appearance = value;
                MarketManager.Ui.Look.AppearanceUtil.ApplyAppearance(this, value);
            }
        }

        MarketManager.Ui.HeadingsManager.HeadingsManager HeadingsManager { get { return MarketManager.Ui.HeadingsManager.HeadingsManager.Instance; } }

        public void InitializeGrid(string editableBy)
        {
            this.editableBy = editableBy;

            // Old columns' editors and width events must be unhooked before DeleteTable, or a
            // rebuild would leave stale subscriptions. On the first call there are no columns and
            // nothing is detached.
            DettachEvents();

            Grid.DeleteTable();
            Row row = Grid.AddHeaderRow(0);
            Grid.SuspendPaint();

            ColumnProperty prop = new ColumnProperty();
            prop.ColumnName = AppUtils.Translations["QUOTELIST.SAVE_HEADER_StandardHeadings"];
            prop.TextOptions = new Raldator.Gdi.TextOptions(new Raldator.Gdi.TextAlignment(StringAlignment.Near, StringAlignment.Center), true, false);
            Column col = Grid.AddColumn(0, prop);

            prop = new ColumnProperty();
            prop.ColumnName = AppUtils.Translations["QUOTELIST.Mapping"];
            prop.TextOptions = new Raldator.Gdi.TextOptions(new Raldator.Gdi.TextAlignment(StringAlignment.Near, StringAlignment.Center), true, false);
            Column col2 = Grid.AddColumn(1, prop);

            // Column 2 holds an int flag, 0 or 1, drawn by ActiveAndUpdateCellViewer.
            Column col3 = Grid.AddColumn(2);
            col3.ColumnProperty.ColumnName = "";
            col3.CellViewer = new ActiveAndUpdateCellViewer(gridControl.Table.PainterCollection);

            row.CellViewer = new MarketManager.Ui.Matrix.CellViewers.StandardHeaderCellViewer(gridControl.Table.PainterCollection);

            if (HeadingsManager != null)
            {
                HeadingCaptionDataTable captionTable = HeadingsManager.StandardHeadings.HeadingCaption;
                // A null filter selects every caption row, sorted by the table's first column.
                DataRow[] headingList = captionTable.Select(null, captionTable.Columns[0].ColumnName);

                // i counts only shown rows so row indexes stay contiguous: with sorted headings A,
                // B, C where only A and C match editableBy, they land in rows 0 and 1.
                int i = 0;
                foreach (DataRow rw in headingList)
                {
                    HeadingCaptionRow headingRow = (HeadingCaptionRow)rw;

                    // Rows with a null EditableBy are never shown; the match is an exact,
                    // case-sensitive string comparison.
                    bool visible = !headingRow.IsEditableByNull() && headingRow.EditableBy.Equals(editableBy);

                    if (visible)
                    {
                        UserHeadingMapping head;
                        HeadingsManager.TryGetUnderlyingMapping(headingRow.Name, out head);
                        // A null mapping leaves column 1 empty, a null VisibleName falls back to
                        // Name for the display text, and every row starts inactive.
                        FillRow(i, headingRow.Name, (headingRow.IsVisibleNameNull()) ? headingRow.Name : headingRow.VisibleName, (head != null) ? head.UserHeaderName : string.Empty, 0);
                        i++;
                    }
                }

                // User headings
                captionTable = HeadingsManager.UserHeadings.HeadingCaption;
                // Creates the column 1 list editor on the first build; AttachEvents below
                // subscribes to that editor.
                InitListEditor();
            }

            Grid.Columns[0].MinWidth = 50;
            Grid.Columns[0].MaxWidth = 1500;

            Grid.Columns[1].MinWidth = 50;
            Grid.Columns[1].MaxWidth = 1500;

            // Min, max and explicit width are all 20, pinning column 2 so the fitting code can
            // subtract a constant width.
            Grid.Columns[2].ColumnProperty.ExplicitWidth = 20;
            Grid.Columns[2].MinWidth = 20;
            Grid.Columns[2].MaxWidth = 20;
            Grid.Columns[2].ColumnProperty.IsExcplicitWidth = true;

            Grid.Columns.AutoSizeMode = Matrix.AutoSizeMode.FittedSize;

            // Removing before adding keeps a single subscription across repeated InitializeGrid
            // calls.
            Grid.OnCellClick -= grid_OnCellClick;
            Grid.OnCellClick += grid_OnCellClick;


            AttachEvents();

            Grid.AutoSizeColumn(Grid.Columns[0], false);
            Grid.ResumePaint();
        }

        /// <summary>
        /// Acts only on value-row cells in column 2. Clicking flips the flag and clears every other
        /// row, so at most one row is active: with row 3 active, clicking row 1 sets row 1 to 1 and
        /// row 3 to 0, and clicking row 1 again sets it to 0, so ApplyHeading raises an empty
        /// heading.
        /// </summary>
        private void grid_OnCellClick(List<MatrixCell> selectedCells, MouseEventArgs e)
        {
            ValueCell cell = Grid.CurrentCell;

            if (cell != null && (cell.Column.Index == 2) && cell.Row.RowType == RowType.ValueRow)
            {
                Grid.SuspendPaint();
                // The cast needs an int in the cell; FillRow and InitUpdateButtons only store 0 or
                // 1.
                cell.Value = ((int)cell.Value != 0) ? 0 : 1;

                foreach (MatrixCell item in Grid.GetCellsForColumn(Grid.Columns[2]))
                {
                    if (item != cell)
                    {
                        item.Value = 0;
                    }
                }

                ApplyHeading(cell.Row.Index);

                Grid.ResumePaint();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            OptimizeColumnWidths();
        }

        void gridControl_SizeChanged(object sender, EventArgs e)
        {
            OptimizeColumnWidths();
        }

        /// <summary>
        /// Auto-sizes column 0 to its content. If its width did not change, column 1 is re-fitted
        /// here directly, so it still follows a grid resize.
        /// </summary>
        void OptimizeColumnWidths()
        {
            if (gridControl != null && Grid != null && Grid.Columns.Count > 0)
            {
                var colWidth = Grid.Columns[0].Width;
                Grid.AutoSizeColumn(Grid.Columns[0], true);
                if (colWidth == Grid.Columns[0].Width)
                {
                    OptimizeColumnWidth(0);
                }
            }
        }

        /// <summary>
        /// Rewrites every column 1 value equal to oldName, then rebuilds the list editor so its
        /// entries show the new name. activeUserHeading is left as it was.
        /// </summary>
        internal void RenameUserHeading(string oldName, string newName)
        {
            Grid.SuspendPaint();
            foreach (Row row in Grid.Rows)
            {
                ValueCell cell = Grid.GetValueCell(row.Index, 1);
                if (cell.Value.ToString() == oldName)
                {
                    cell.Value = newName;
                }
            }

            InitListEditor();

            Grid.ResumePaint();
        }

        /// <summary>
        /// Derives the active state from the row's flag. For row "Bid" mapped to "MyBid" and
        /// switched on, the event gets ("MyBid", true); unmapped it gets ("Bid", false); switched
        /// off, ("", false).
        /// </summary>
        private void ApplyHeading(int rowIndex)
        {
            if ((int)Grid.GetValueCell(rowIndex, 2).Value == 0)
            {
                this.activeHeading = string.Empty;
            }
            else
            {
                this.activeHeading = Grid.GetValueCell(rowIndex, 0).Value.ToString();
            }

            this.activeUserHeading = !string.IsNullOrEmpty(this.activeHeading) ? Grid.GetValueCell(rowIndex, 1).Value.ToString() : string.Empty;

            if (OnUpdateTable != null)
            {
                if (this.activeUserHeading.Equals(string.Empty))
                {
                    OnUpdateTable(this.activeHeading, false);
                }
                else
                {
                    OnUpdateTable(this.activeUserHeading, true);
                }
            }
        }


        /// <summary>
        /// Picks the partner of the given column: index 0 resizes column 1, any other index resizes
        /// column 0.
        /// </summary>
        private void OptimizeColumnWidth(int index)
        {
            if (gridControl.Columns.Count > 0)
            {
                OptimizeColumnWidth((index == 0) ? 1 : 0, index);
            }
        }

        /// <summary>
        /// Gives columnIndex the space left over, for example grid 480, other column 200 and column
        /// 2 at 20 give 260. The handler is unhooked during the assignment so this width change
        /// does not trigger another re-fit.
        /// </summary>
        private void OptimizeColumnWidth(int columnIndex, int otherColumnIndex)
        {
            Grid.Columns[columnIndex].OnWidthChanged -= StandardHeadingsGrid_OnWidthChanged;
            Grid.Columns[columnIndex].Width = Grid.Width - Grid.Columns[otherColumnIndex].Width - Grid.Columns[2].Width; ;
            Grid.Columns[columnIndex].OnWidthChanged += StandardHeadingsGrid_OnWidthChanged;
        }

        /// <summary>
        /// Matches on the stored standard Name, not the display text. The selection is cleared at
        /// each match, so only the last matching row stays selected.
        /// </summary>
        internal void SelectHeader(string heading)
        {
            foreach (Row row in Grid.Rows)
            {
                if (row.Cells[Grid.Columns[0]].Value.ToString().Equals(heading))
                {
                    Grid.SelectedRows.Clear();
                    row.IsSelected = true;

                    Grid.SelectedRows.Add(row);
                }
            }
        }

        /// <summary>
        /// Sets the flag on rows matching heading and clears it on all others. OnUpdateTable fires
        /// only when the matching row's mapping differs from activeUserHeading, so reapplying the
        /// same heading with the same mapping raises nothing.
        /// </summary>
        public void InitUpdateButtons(string heading)
        {
            foreach (Row row in Grid.Rows)
            {
                if (row.Cells[Grid.Columns[0]].Value.ToString().Equals(heading))
                {
                    row.Cells[Grid.Columns[2]].Value = 1;
                    activeHeading = heading;
                    if (!activeUserHeading.Equals(row.Cells[Grid.Columns[1]].Value.ToString()) && OnUpdateTable != null)
                    {
                        activeUserHeading = row.Cells[Grid.Columns[1]].Value.ToString();
                        if (string.IsNullOrEmpty(activeUserHeading))
                        {
                            OnUpdateTable(activeHeading, false);
                        }
                        else
                        {
                            OnUpdateTable(activeUserHeading, true);
                        }
                    }
                }
                else
                {
                    row.Cells[Grid.Columns[2]].Value = 0;
                }

            }

        }

        private void FillRow(int rowIndex, string stdName, string stdVisibleName, string userName, int active)
        {
            // Column 0 keeps the internal Name as Value, which lookups and mappings use, and the
            // display name as Text.
            Row row = Grid.AddValueRow(rowIndex, false);
            this.Grid.GetValueCell(rowIndex, 0).Value = stdName;
            this.Grid.GetValueCell(rowIndex, 0).Text = stdVisibleName;

            this.Grid.GetValueCell(rowIndex, 1).Value = userName;
            this.Grid.GetValueCell(rowIndex, 2).Value = active;
        }

        /// <summary>
        /// True when any row's column 1 holds userHeading, meaning that user heading is mapped to
        /// some standard heading.
        /// </summary>
        public bool IsUserHeadingAsStandard(string userHeading)
        {
            foreach (Row row in Grid.Rows)
            {
                if (Grid.GetValueCell(row.Index, 1).Value.ToString().Equals(userHeading))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The cell must be a ValueCell; the result is the value in columnIndex of the same row.
        /// </summary>
        private string GetHeadingName(MatrixCell cell, int columnIndex)
        {
            return Grid.GetValueCell(((cell as ValueCell).Row.Index), columnIndex).Value.ToString();
        }

        private void DettachEvents()
        {
            if (Grid.Columns.Count > 1)
            {
                Grid.Columns[1].CellEditor.OnCellEditorBeforeValueChanging -= CellEditor_OnCellEditorBeforeValueChanging;
                Grid.Columns[1].CellEditor.OnCellEditorValueChanged -= CellEditor_OnCellEditorValueChanged;
                Grid.Columns[0].OnWidthChanged -= StandardHeadingsGrid_OnWidthChanged;
                Grid.Columns[1].OnWidthChanged -= StandardHeadingsGrid_OnWidthChanged;
            }
        }

        private void AttachEvents()
        {
            Grid.Columns[1].CellEditor.OnCellEditorBeforeValueChanging += CellEditor_OnCellEditorBeforeValueChanging;
            Grid.Columns[1].CellEditor.OnCellEditorValueChanged += CellEditor_OnCellEditorValueChanged;
            Grid.Columns[0].OnWidthChanged += StandardHeadingsGrid_OnWidthChanged;
            Grid.Columns[1].OnWidthChanged += StandardHeadingsGrid_OnWidthChanged;
        }

        /// <summary>
        /// Runs before the editor writes the new value, so the row's old mapping (old user heading,
        /// standard name) is removed. The matching add happens in
        /// CellEditor_OnCellEditorValueChanged, turning a change from X to Y into delete X and add
        /// Y.
        /// </summary>
        private void CellEditor_OnCellEditorBeforeValueChanging(Control control, MatrixCell cell, bool hasValueChange)
        {
            string oldHeaderName = GetHeadingName(cell, 1);

            if (!HeadingIsEmpty(oldHeaderName))
            {
                HeadingsManager.DeleteUserHeadingMapping(new UserHeadingMapping(oldHeaderName, GetHeadingName(cell, 0)));
            }
        }

        /// <summary>
        /// Caps a column at the control width minus 70, for example 410 when Width is 480, then
        /// hands the remaining space to the partner column.
        /// </summary>
        private void StandardHeadingsGrid_OnWidthChanged(int columnIndex, int width)
        {
            if (Grid.Columns[columnIndex].Width > (Width - 70))
            {
                Grid.Columns[columnIndex].OnWidthChanged -= StandardHeadingsGrid_OnWidthChanged;
                Grid.Columns[columnIndex].Width = Width - 70;
                Grid.Columns[columnIndex].OnWidthChanged += StandardHeadingsGrid_OnWidthChanged;
            }

            OptimizeColumnWidth(columnIndex);
        }

        /// <summary>
        /// Counts an empty value or the underscore-prefixed none tag as no mapping.
        /// </summary>
        private bool HeadingIsEmpty(string headingName)
        {
            return headingName.ToString() == "_" + AppUtils.Translations[none] || string.IsNullOrEmpty(headingName);
        }

        /// <summary>
        /// Choosing the none entry clears the cell, so no mapping is added; any other choice adds a
        /// mapping from the new column 1 value to the row's standard Name.
        /// </summary>
        private void CellEditor_OnCellEditorValueChanged(Control control, MatrixCell cell, bool hasValueChange)
        {
            if (cell != null)
            {
                if (HeadingIsEmpty(cell.Value.ToString()))
                {
                    cell.Value = "";
                }
                else
                    HeadingsManager.AddUserHeadingMapping(new UserHeadingMapping(GetHeadingName(cell, 1), GetHeadingName(cell, 0)));
            }
        }

        /// <summary>
        /// Builds the dropdown source: display text plus tag, with the none entry first, then user
        /// headings whose Visible is null or true. The editor is created once and later only its
        /// DataTable is swapped, so the handlers attached to it stay in place.
        /// </summary>
        internal void InitListEditor()
        {
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.Add(AppUtils.Translations["QUOTELIST.Mapping"], typeof(string));
            table.Columns.Add("Tag", typeof(string));
            // The underscore-prefixed tag tells the none choice apart from a user heading whose
            // name equals the translated none text.
            table.Rows.Add(new object[] { AppUtils.Translations[none], "_" + AppUtils.Translations[none] });

            foreach (HeadingCaptionRow rw in this.HeadingsManager.UserHeadings.HeadingCaption)
            {
                bool visible = (rw.IsVisibleNull()) || rw.Visible;

                if (visible)
                {
                    table.Rows.Add(new object[] { string.Format("{0}", rw.Name), rw.Name });
                }
            }

            if (Grid.Columns[1].CellEditor == null)
            {
                Grid.Columns[1].CellEditor = new ListCellEditor(table, 0, 1, false, false);
            }
            else
            {
                (Grid.Columns[1].CellEditor as ListCellEditor).DataTable = table;
            }
        }

        /// <summary>
        /// Toggles activeHeading against the row's tag cell in the update column, then raises
        /// OnUpdateTable with the same user-or-standard rule as ApplyHeading.
        /// </summary>
        private void grid_ClickCellButton(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            if (e.Cell == e.Cell.Row.Cells[columnUpdate])
            {
                if (this.activeHeading.Equals(e.Cell.Row.Cells[columnTag].Value.ToString()))
                {
                    this.activeHeading = string.Empty;
                }
                else
                {
                    this.activeHeading = e.Cell.Row.Cells[columnTag].Value.ToString();
                }

                this.activeUserHeading = !string.IsNullOrEmpty(this.activeHeading) ? e.Cell.Row.Cells[columnUserHeading].Value.ToString() : string.Empty;

                if (OnUpdateTable != null)
                {
                    if (this.activeUserHeading.Equals(string.Empty))
                    {
                        OnUpdateTable(this.activeHeading, false);
                    }
                    else
                    {
                        OnUpdateTable(this.activeUserHeading, true);
                    }
                }
            }
        }

        /// <summary>
        /// Events are detached first, while Grid is still reachable through gridControl, which is
        /// then disposed and set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DettachEvents();

            if (gridControl != null)
            {
                this.gridControl.Dispose();
                this.gridControl = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets font-based scaling, a white background and a default size of 480 by 418.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "StandardHeadingsGrid";
            this.Size = new System.Drawing.Size(480, 418);
            this.ResumeLayout(false);
        }
    }
}
