/*
 * Lists user-defined headings in a three-column grid: an editable name, an active marker and a
 * delete image. InitializeUserGrid rebuilds the rows from the HeadingsManager's HeadingCaption
 * table, sorted by its first column. Editing a name either renames an existing heading, asking
 * first when the new name is already taken, or stores a new heading built from the underlying
 * QuotePanel's serialized columns. Clicks on the marker column toggle the active heading, and
 * clicks on the delete column raise a delete request; the owner is told of each change through the
 * four events. Handlers are detached before each rebuild and on dispose, then reattached, so each
 * stays subscribed once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Raldator.Gdi;
using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;
using HeadingCaptionDataTable = MarketManager.Core.Xml.Schemes.Headings.HeadingCaptionDataTable;
using HeadingCaptionRow = MarketManager.Core.Xml.Schemes.Headings.HeadingCaptionRow;
using DialogResult=System.Windows.Forms.DialogResult;
using Keys=System.Windows.Forms.Keys;
using MouseEventArgs=System.Windows.Forms.MouseEventArgs;
using StringAlignment=System.Drawing.StringAlignment;
using UltraTextEditor=Infragistics.Win.UltraWinEditors.UltraTextEditor;
using UserControl=System.Windows.Forms.UserControl;

namespace MarketManager.Ui.Quotelist
{
    public partial class UserHeadingsGrid : UserControl
    {
        /// <summary>
        /// The handler returns whether the deletion succeeded, and RenameHeader acts on that
        /// result. RenameHeader calls it without a null check, so a subscriber must exist before a
        /// rename can land on a name that is already taken.
        /// </summary>
        public delegate bool OnDeleteUserHeadingHandler(string userHeading);
        public event OnDeleteUserHeadingHandler OnDeleteUserHeading;

        public delegate void OnInsertUserHeadingHandler(string userHeading);
        public event OnInsertUserHeadingHandler OnInsertUserHeading;

        public delegate void OnRenameUserHeadingHandler(string oldUserHeadingName, string newUserHeadingName);
        public event OnRenameUserHeadingHandler OnRenameUserHeading;

        /// <summary>
        /// Receives the newly active heading, or an empty string when the active heading was
        /// toggled off.
        /// </summary>
        public delegate void OnUpdateTableHandler(string heading);
        public event OnUpdateTableHandler OnUpdateTable;

        // nothing is active
        int activeRowIndex = -1;

        string selectedUserHeading = string.Empty;

        // the heading which was choosed for the update
        string activeHeading = string.Empty;

        private const string columnStdHeading = "Standard Heading";
        private const string columnTag = "UNIVERSAL.Tag";
        private const string columnDelete = "Delete";
        private const string columnUpdate = "QUOTELIST.Update";
        private const string standardHeadingPrefix = "QUOTELIST.USERHEADER_Standard";
        private const string newRowText = "QUOTELIST.NEW.USERHEADER";
        private const int difToRight = 19;
        /// <summary>
        /// Passed to Translator.TranslateComponent in the constructor.
        /// </summary>
        private const string prefix = "SAVE_HEADER.";

        private QuotePanel underlyingQuotePanel;
        internal QuotePanel UnderlyingQuotePanel
        {
            get { return underlyingQuotePanel; }
            set { underlyingQuotePanel = value; }
        }

        /// <summary>
        /// The TableGrid inside gridControl. Dispose sets gridControl to null, so this cannot be
        /// used afterwards.
        /// </summary>
        internal TableGrid Grid
        {
            get { return gridControl.Table; }
        }

        /// <summary>
        /// Setter only; it keeps the value and forwards it to gridControl's Appearance.
        /// </summary>
        private IAppearance configAppearance;
        public IAppearance ConfigAppearance
        {
            set
            {
                this.configAppearance = value;
                this.gridControl.Appearance = value;
            }
        }
        internal Painters PainterCollection
        {
            set { this.Grid.PainterCollection = value; }
        }

        /// <summary>
        /// gridControl is created here rather than in InitializeComponent and is added to the
        /// panel's client area. It is set to select whole rows and to forbid moving rows or columns
        /// and sorting. No columns or rows exist until InitializeUserGrid runs.
        /// </summary>
        public UserHeadingsGrid()
        {
            InitializeComponent();

            Translator.TranslateComponent(this, prefix);

            // Create the gridcontrol and assign the current appearance.
            this.gridControl = new MarketManager.Ui.Matrix.TableControl<MarketManager.Ui.Matrix.TableGrid>();
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;

            this.Grid.BorderType = BorderType.AllLines;

            this.Grid.CanMoveRows = false;
            this.Grid.CanMoveColumns = false;
            this.Grid.CanSortColumns = false;
            this.Grid.SelectedType = SelectedType.Rows;

            this.panelTable.ClientArea.Controls.Add(this.gridControl);
        }

        /// <summary>
        /// Handlers are detached before DeleteTable clears the grid, so repeated calls do not stack
        /// subscriptions on the new columns.
        /// </summary>
        public void InitializeUserGrid()
        {
            DettachEvents();

            this.Grid.DeleteTable();

            MarketManager.Ui.Matrix.BaseComponents.Row headerRow = this.Grid.AddHeaderRow(0);
            headerRow.CellViewer = new StandardHeaderCellViewer(gridControl.Table.PainterCollection);

            // Column 0 holds the heading name, with a TextCellEditor whose edits drive renaming
            // and inserting.
            MarketManager.Ui.Matrix.BaseComponents.Column column = this.Grid.AddColumn(0);
            column.ColumnProperty.ColumnName = AppUtils.Translations["QUOTELIST.SAVE_HEADER_UserHeadings"];
            column.CellViewer.TextOptions = new TextOptions(new TextAlignment(StringAlignment.Near, StringAlignment.Center), true, true);
            column.CellEditor = new TextCellEditor();

            // Columns 1 and 2 have equal minimum and maximum widths, which fixes them at 20.
            // OptimizeColumnWidth can then give all remaining width to column 0.
            MarketManager.Ui.Matrix.BaseComponents.Column column2 = this.Grid.AddColumn(1);
            column2.MinWidth = 20;
            column2.MaxWidth = 20;

            MarketManager.Ui.Matrix.BaseComponents.Column column3 = this.Grid.AddColumn(2);
            column3.MinWidth = 20;
            column3.MaxWidth = 20;

            // Column 1 shows the active/update state from its 0 or 1 cell value. Column 2 always
            // shows the delete image, whatever its cell holds.
            column2.CellViewer = new ActiveAndUpdateCellViewer(gridControl.Table.PainterCollection);
            column3.CellViewer = new ImageOrTextCellViewer(gridControl.Table.PainterCollection, ImageOrTextMode.Image, ImageId.Delete);

            // Without a manager instance, the grid keeps only its header row and columns.
            if (HeadingsManager.HeadingsManager.Instance != null)
            {
                HeadingCaptionDataTable table = HeadingsManager.HeadingsManager.Instance.UserHeadings.HeadingCaption;
                // A null filter selects every row, sorted ascending by the table's first column.
                DataRow[] dataRows = table.Select(null, table.Columns[0].ColumnName);

                dataRows = table.Select(null, table.Columns[0].ColumnName);
                foreach (DataRow dr in dataRows)
                {
                    HeadingCaptionRow row = (HeadingCaptionRow) dr;
                    
                    // An unset Visible counts as visible, so only an explicit false hides a
                    // heading.
                    if (row.IsVisibleNull() || row.Visible)
                    {
                        this.AddRow(this.Grid.Rows.Count, row.Name, 0);
                    }
                }
            }
            // AttachEvents reads Columns[0], so it must run after the columns are added. The width
            // is fitted last, once the columns exist.
            AttachEvents();
            OptimizeColumnWidth();
        }

        /// <summary>
        /// Writes the name into column 0 and the active flag into column 1. Column 2 is left
        /// without a value because its viewer draws an image.
        /// </summary>
        private void AddRow(int rowIndex, string name, int active)
        {
            MarketManager.Ui.Matrix.BaseComponents.Row row = this.Grid.AddValueRow(rowIndex, false);
            this.Grid.GetValueCell(rowIndex, 0).Value = name;
            this.Grid.GetValueCell(rowIndex, 1).Value = active;
        }

        /// <summary>
        /// Appends an inactive row to the grid only; the HeadingsManager is not touched.
        /// </summary>
        internal void AddNewRow(string name)
        {
            this.AddRow(this.Grid.Rows.Count, name, 0);
        }

        /// <summary>
        /// Every column-0 cell whose text equals oldName is changed, so duplicate names all get the
        /// new name. Only the display changes.
        /// </summary>
        internal void RenameRow(string oldName, string newName)
        {
            foreach (MatrixCell cell in this.Grid.GetCellsForColumn(this.Grid.Columns[0]))
            {
                if (cell.GetCellText() == oldName)
                {
                    cell.Value = newName;
                }
            }
        }

        /// <summary>
        /// Sets the marker to 1 for rows whose name equals heading and to 0 for all others. For
        /// example, with rows "A" and "B" and heading "A", the markers become 1 and 0. An empty
        /// heading clears every marker.
        /// </summary>
        public void InitUpdateButtons(string heading)
        {
            foreach (MarketManager.Ui.Matrix.BaseComponents.Row row in this.Grid.Rows)
            {
                if (((MatrixCell) this.Grid.GetValueCell(row.Index, 0)).Value.ToString().Equals(heading))
                {
                    ((MatrixCell) this.Grid.GetValueCell(row.Index, 1)).Value = 1;
                }
                else
                {
                    ((MatrixCell) this.Grid.GetValueCell(row.Index, 1)).Value = 0;
                }
            }
        }

        /// <summary>
        /// Works on the current row. A non-null name value marks an existing heading, which is
        /// renamed. A null value marks a row with no stored heading yet, so a new heading is saved
        /// from the panel's columns and OnInsertUserHeading is raised. Nothing happens without a
        /// current row or a manager instance.
        /// </summary>
        private void RenameCellValue(string newUserHeading, string oldUserHeading)
        {
            if (this.Grid.CurrentCell == null || this.Grid.CurrentCell.Row == null)
                return;

            MarketManager.Ui.Matrix.BaseComponents.Row row = this.Grid.CurrentCell.Row;
            this.activeRowIndex = this.Grid.CurrentCell.Row.Index;

            if (HeadingsManager.HeadingsManager.Instance != null)
            {
                if (row.Cells[this.Grid.Columns[0]].Value != null)
                {
                    bool isReplace = RenameHeader(oldUserHeading, newUserHeading);
                    // A declined or failed rename puts the old name back into the editor control,
                    // so the typed text does not stay.
                    if (isReplace == false)
                        ((this.Grid.Columns[0].CellEditor as TextCellEditor).EditorControl as UltraTextEditor).Text = oldUserHeading;
                }
                else
                {
                    // The panel's UnderlyingUserHeader changes only when SaveUserHeading reports
                    // success. The insert event below is raised whether or not a panel was set.
                    if (underlyingQuotePanel != null)
                        if (HeadingsManager.HeadingsManager.Instance.SaveUserHeading(newUserHeading, underlyingQuotePanel.GetSerializedColumns()))
                            underlyingQuotePanel.UnderlyingUserHeader = newUserHeading;

                    if (OnInsertUserHeading != null)
                    {
                        OnInsertUserHeading(newUserHeading);
                    }
                }
                activeRowIndex = -1;
            }
        }

        /// <summary>
        /// Returns false when the user declines to replace an existing heading with the same name,
        /// or when the delete handler refuses. In both cases the manager is left unchanged.
        /// Replacing first deletes the existing target heading through OnDeleteUserHeading and then renames the old one.
        /// </summary>
        private bool RenameHeader(string oldUserHeading, string newUserHeading)
        {
            // This runs before the edited value is committed, so the current row still holds the
            // old name and any match is a different row.
            MarketManager.Ui.Matrix.BaseComponents.Row row = this.HasUserHeading(newUserHeading);
            if (row != null)
            {
                //the heading already exist
                DialogResult result = MarketManager.Ui.Look.Controls.ThemeMessageBox.ShowQuery(this, string.Format(AppUtils.Translations["QUOTELIST.SAVE_HEADER_Überschrift ersetzen"], newUserHeading));
                // Anything other than Yes leaves the manager and grid unchanged.
                if (result == DialogResult.Yes)
                {
                    // The existing heading with the target name is removed first. The rename
                    // follows only if the delete handler reports success.
                    bool succeedInDelete = OnDeleteUserHeading(newUserHeading);
                    if (succeedInDelete)
                    {
                        HeadingsManager.HeadingsManager.Instance.RenameUserHeading(oldUserHeading, newUserHeading);

                        if (OnRenameUserHeading != null)
                        {
                            OnRenameUserHeading.Invoke(oldUserHeading, newUserHeading);
                        }
                        return true;
                    }
                    else
                        return false;                    
                }
                else
                {
                    return false;
                }
            }

            // When no row uses the new name, the heading is renamed in the manager directly and
            // OnRenameUserHeading is raised.
            HeadingsManager.HeadingsManager.Instance.RenameUserHeading(oldUserHeading, newUserHeading);

            if (OnRenameUserHeading != null)
            {
                OnRenameUserHeading(oldUserHeading, newUserHeading);
            }
            return true;
        }

        /// <summary>
        /// Uses case-sensitive string.Equals on each row's column-0 value and returns the first
        /// matching row, or null.
        /// </summary>
        private MarketManager.Ui.Matrix.BaseComponents.Row HasUserHeading(string userHeading)
        {
            foreach (MarketManager.Ui.Matrix.BaseComponents.Row row in this.Grid.Rows)
            {
                if (((MatrixCell) this.Grid.GetValueCell(row.Index, 0)).Value.ToString().Equals(userHeading))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first row with the given name and stops at once, so enumeration does
        /// not continue over the changed Rows collection. Painting is suspended around the change,
        /// and the HeadingsManager is not touched.
        /// </summary>
        internal void DeleteHeader(string userHeading)
        {
            this.Grid.SuspendPaint();
            foreach (MarketManager.Ui.Matrix.BaseComponents.Row row in this.Grid.Rows)
            {
                MarketManager.Ui.Matrix.BaseComponents.ValueCell valueCell = this.Grid.GetValueCell(row.Index, 0);
                if (valueCell.Value.ToString() == userHeading)
                {
                    this.Grid.DeleteRow(row.Index);
                    break;
                }
            }
            this.Grid.ResumePaint();
        }

        /// <summary>
        /// A null or empty name is ignored. If the name already exists, the user is asked to
        /// overwrite it; on Yes its stored columns are replaced and it is selected, with no insert
        /// event because the row is already there. Otherwise the heading is saved,
        /// OnInsertUserHeading is raised, and it is selected.
        /// </summary>
        public void AddNewHeader(string userHeading)
        {
            if (String.IsNullOrEmpty(userHeading))
                return;

            var row = this.HasUserHeading(userHeading);
            if (row != null)
            {
                
                //The name is already exist 
                DialogResult result = MarketManager.Ui.Look.Controls.ThemeMessageBox.ShowQuery(this, string.Format(AppUtils.Translations["QUOTELIST.SAVE_HEADER_Tabellenvorlage ersetzen"], userHeading));
               
                if (result == DialogResult.Yes)
                {
                    if (underlyingQuotePanel != null)
                        if (HeadingsManager.HeadingsManager.Instance.SaveUserHeading(userHeading, underlyingQuotePanel.GetSerializedColumns()))
                        {
                            underlyingQuotePanel.UnderlyingUserHeader = userHeading;
                            SelectHeader(userHeading);
                        }
                }
            }
            else
            {
                if (underlyingQuotePanel != null)
                    if (HeadingsManager.HeadingsManager.Instance.SaveUserHeading(userHeading, underlyingQuotePanel.GetSerializedColumns()))
                        underlyingQuotePanel.UnderlyingUserHeader = userHeading;

                if (OnInsertUserHeading != null)
                {
                    OnInsertUserHeading(userHeading);
                }
                // The row is found here only if it was added to the grid by this point, for
                // example by an OnInsertUserHeading handler.
                this.SelectHeader(userHeading);
            }
        }

        /// <summary>
        /// Clears the current selection, then selects every row whose name matches exactly and
        /// deselects all others.
        /// </summary>
        internal void SelectHeader(string heading)
        {
            this.Grid.SelectedRows.Clear();
            foreach (MarketManager.Ui.Matrix.BaseComponents.Row row in this.Grid.Rows)
            {
                if (((MatrixCell) row.Cells[this.Grid.Columns[0]]).Value.ToString().Equals(heading))
                {
                    row.IsSelected = true;
                    this.Grid.SelectedRows.Add(row);
                }
                else
                {
                    row.IsSelected = false;
                }
            }
        }

        #region EVENTS
        /// <summary>
        /// Column-level handlers are removed only when columns exist, because the first
        /// InitializeUserGrid call runs before any are added.
        /// </summary>
        private void DettachEvents()
        {
            this.Grid.OnCellClick -= new TableGrid.OnCellClickHandler(grid_OnCellClick);
            this.gridControl.SizeChanged -= new EventHandler(gridControl_SizeChanged);
            if (this.gridControl.Columns.Count > 0)
            {
                this.Grid.Columns[0].CellEditor.OnCellEditorBeforeValueChanging -= new CellEditor.CellEditorBeforeValueChangingHandler(CellEditor_OnCellEditorBeforeValueChanging);
                this.Grid.Columns[0].OnWidthChanged -= new Column.WidthChangedHandler(UserHeadingsGrid_OnWidthChanged);
            }
        }

        /// <summary>
        /// Column 0 must already exist.
        /// </summary>
        private void AttachEvents()
        {
            this.Grid.OnCellClick += new TableGrid.OnCellClickHandler(grid_OnCellClick);
            this.gridControl.SizeChanged += new EventHandler(gridControl_SizeChanged);
            this.Grid.Columns[0].CellEditor.OnCellEditorBeforeValueChanging += new CellEditor.CellEditorBeforeValueChangingHandler(CellEditor_OnCellEditorBeforeValueChanging);
            this.Grid.Columns[0].OnWidthChanged += new Column.WidthChangedHandler(UserHeadingsGrid_OnWidthChanged);
        }

        /// <summary>
        /// Any width change on column 0 is overridden so that the column fills the space left by
        /// the two fixed columns. The handler unsubscribes while it sets Width, so the assignment
        /// does not trigger it again.
        /// </summary>
        private void UserHeadingsGrid_OnWidthChanged(int columnIndex, int width)
        {
            if (this.Grid.Columns.Count > 0)
            {
                this.Grid.Columns[0].OnWidthChanged -= new Column.WidthChangedHandler(UserHeadingsGrid_OnWidthChanged);
                this.Grid.Columns[0].Width = this.Grid.Width - this.Grid.Columns[1].Width - this.Grid.Columns[2].Width;
                this.Grid.Columns[0].OnWidthChanged += new Column.WidthChangedHandler(UserHeadingsGrid_OnWidthChanged);
            }
        }

        /// <summary>
        /// Recomputes column 0's width whenever the control is resized.
        /// </summary>
        private void gridControl_SizeChanged(object sender, EventArgs e)
        {
            this.OptimizeColumnWidth();
        }

        /// <summary>
        /// Column 0 takes the grid width minus the two fixed columns. For example, a 300-wide grid
        /// with two 20-wide columns gives 300 - 20 - 20 = 260.
        /// </summary>
        private void OptimizeColumnWidth()
        {
            if (this.Grid.Columns.Count > 0)
                this.Grid.Columns[0].Width = this.Grid.Width - this.Grid.Columns[1].Width - this.Grid.Columns[2].Width;
        }

        /// <summary>
        /// Trailing spaces are trimmed from both the typed and stored names, so "Name " and "Name"
        /// count as unchanged. An empty new name is ignored, as is an unchanged one. The stored
        /// name is read from the current row, so a current cell must exist when this fires.
        /// </summary>
        private void CellEditor_OnCellEditorBeforeValueChanging(System.Windows.Forms.Control control, MarketManager.Ui.Matrix.BaseComponents.MatrixCell cell, bool hasValueChange)
        {
            string val = (control as Infragistics.Win.UltraWinEditors.UltraTextEditor).Text.TrimEnd(' ');
            string oldVal = this.Grid.GetValueCell(this.Grid.CurrentCell.Row.Index, 0).GetCellText().TrimEnd(' ');
            if (!oldVal.Equals(val))
            {
                if (!string.IsNullOrEmpty(val))
                {
                    this.RenameCellValue(val, oldVal);
                }
            }
        }

        /// <summary>
        /// Only clicks on value rows count. On column 1, clicking the active heading's marker
        /// clears the active heading and clicking any other marker makes that heading active; the
        /// markers are redrawn and OnUpdateTable reports the result. On column 2, only the delete
        /// request is raised; its result is ignored and no row is removed here.
        /// </summary>
        private void grid_OnCellClick(List<MarketManager.Ui.Matrix.BaseComponents.MatrixCell> selectedCells, MouseEventArgs e)
        {
            MarketManager.Ui.Matrix.BaseComponents.ValueCell valueCell = this.Grid.CurrentCell;
            if (valueCell != null && valueCell.Row.RowType == RowType.ValueRow)
            {
               
                if (valueCell.Column.Index == 1)
                {
                    if (this.activeHeading.Equals(this.Grid.GetValueCell(valueCell.Row.Index, 0).GetCellText()))
                    {
                        this.activeHeading = string.Empty;
                    }
                    else
                    {
                        this.activeHeading = this.Grid.GetValueCell(valueCell.Row.Index, 0).GetCellText();
                    }
                    this.InitUpdateButtons(this.activeHeading);
                    if (OnUpdateTable != null)
                    {
                        OnUpdateTable(this.activeHeading);
                    }
                }
                else if (valueCell.Column.Index == 2)
                {
                    if (OnDeleteUserHeading != null)
                    {
                        OnDeleteUserHeading(this.Grid.GetValueCell(valueCell.Row.Index, 0).GetCellText());
                    }
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {

        }

        #endregion

        private void ultraTextEditor1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
            }
        }

        #region Overriden Methods

        /// <summary>
        /// DettachEvents reads Grid, so it runs before gridControl is disposed and set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DettachEvents();

            if (this.gridControl != null)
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

        #endregion
    }
}
