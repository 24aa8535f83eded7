/*
 * Lays out and keeps in step the quote list's pinned header area: a text row (headerControl with
 * its twin headerControlFix), splitters, and a header grid whose column widths mirror the main
 * gridControl. Size and text events from the header controls feed back into InitHeaderPanel, which
 * measures the visible grid columns and stacks the pieces from the top. YOffset and
 * YLocationForHeader place the panel and its children while the list scrolls. The rest covers
 * editing header and footer text, toggling column locks in both grids, cell popups and fitted
 * tooltip sizes, swapping this list for another control type, performance column dialogs, and
 * dropping field subscriptions that no column still uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.Controls;
using Xceed.Grid;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Extension;
using MarketManager.Ui.Quotelist.Header;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Matrix.DynamicDialogs;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.HeadingsManager;
using HeadingCaptionRow = MarketManager.Core.Xml.Schemes.Headings.HeadingCaptionRow;
using MarketManager.Ui.Quotelist.HeaderAndFooter;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Data;
using MarketManager.Ui.Quotelist.Footer;
using MarketManager.Ui.Performance;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Tools;
using Infragistics.Win;
using MarketManager.Data.Web;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel : FieldsControl, 
        IConnectableControl, 
        ISupportInitialize, 
        IControlType,
        IReportControl,
        IReportOwner,
        MarketManager.Ui.Controls.IFixHeaderTable,
        MarketManager.Ui.ISupportQuotePanelScrollOnRowSelection,
        IIgnoreApplyAppearance,
        ITooltipTableContainer    
    {
        #region Methoden
        /// <summary>
        /// Casts each DataRow to the typed HeadingCaptionRow and fills a null VisibleName from Name
        /// on the row itself, so callers see the change in the source rows. With withSort the list
        /// is ordered by VisibleName; otherwise it keeps the input order.
        /// </summary>
        static List<HeadingCaptionRow> GetHeadings(System.Data.DataRow[] rows, bool withSort)
        {
            List<HeadingCaptionRow> result = new List<HeadingCaptionRow>();
            foreach (System.Data.DataRow row in rows)
            {
                HeadingCaptionRow headingRow = (HeadingCaptionRow)row;

                headingRow.VisibleName = !headingRow.IsVisibleNameNull() ? headingRow.VisibleName : headingRow.Name;

                result.Add(headingRow);
            }

            if (withSort)
            {
                // Sorts in place with string.CompareTo, which compares by the current culture
                // rather than ordinally.
                result.Sort(HeadingVisibleNameComparisonFunction);
            }

            return result;
        }

        private static int HeadingVisibleNameComparisonFunction(HeadingCaptionRow lhs, HeadingCaptionRow rhs)
        {           
                // A negative, zero or positive result places lhs before, level with, or after rhs
                // in the sort.
                return lhs.VisibleName.CompareTo(rhs.VisibleName);           
        }

        public Panel GetHeaderPanel()
        {            
            // Returns the container that holds the pinned text row and the column header grid,
            // sized by InitHeaderPanel.
            return this.headerPanelFix;
        }

        /// <summary>
        /// initialisiert den Container in dem die Columnsüberschriften angezeigt werden, insbesodnere wird die Gesamtbreite und -höhe bestimmt
        /// </summary>
        /// <param name="callOnRepaintHeader"></param>
        public void InitHeaderPanel(bool callOnRepaintHeader)
        {
            //Wenn das Control schon disposed wurde, wird hier sofort abgebrochen
            if (this.Disposing == true)
            {
                // A control that is being disposed must not be measured or resized, so the layout
                // is skipped.
                return;
            }

            //Stop when header couldn’t be measured, because some parts are not build yet
            if (!this.SetHeaderHeight() || this.addAndRemoveSuspended > 0)
            {
                // SetHeaderHeight returns false while parts of the header are still unbuilt, and
                // addAndRemoveSuspended counts open add/remove batches; in either case the layout
                // waits for a later call.
                return;
            }

            // nextY is the running top edge: each visible piece is placed at nextY and then pushes
            // it down by its own height.
            int nextY = 0;
            // Width from the visible grid columns; every piece placed below gets this same width,
            // so the header lines up with the data columns.
            int headerWidth = this.GridWidth();

            //Mit der BoolText die Textzeile sichtbar machen oder nicht
            if (this.canTextRowBeEnabled == true)
            {
                // The pinned copy of the text row is shown only when the list has a header and the
                // fixed header box is turned on; otherwise the splitter under the scrolling header
                // is shown again.
                if ((this.isHeaderPresent) && (this.HeaderBoxFix == true))
                {                    
                    this.headerControlFix.Location = new System.Drawing.Point(0, 0);
                    this.headerControlFix.Visible = true;
                    this.topSplitter.Visible = false;
                    this.topSplitterFix.Visible = true;
                    this.topSplitterFix.Width = headerWidth;
                    this.topSplitterFix.Location = new Point(0, this.headerControl.Height);
                    // The next piece starts below the text row and its splitter.
                    nextY = this.headerControl.Height + this.topSplitter.Height;                 
                }
                else
                {
                    this.topSplitter.Visible = true;
                    this.topSplitterFix.Visible = false;
                    this.headerControlFix.Visible = false;
                }
            }
            //Mit der BoolColumn die Columnüberschriften sichtbar machen oder nicht)
            if (this.ColumnHeaderFix == true)
            {                
                // The header grid goes under the text row when one is shown, otherwise at the top,
                // and the grid and the panel itself take on the measured width.
                this.headerGrid.Location = new System.Drawing.Point(0, nextY);
                this.headerGrid.Width = headerWidth;
                this.gridControl.Width = headerWidth;
                this.Width = headerWidth;
                nextY += this.headerGrid.Height;
            }
            else
            {
                // A zero width hides the column header row without removing it.
                this.headerGrid.Width = 0;
            }
            // The panel height runs through the virtual SetHeightForFixPanel hook. For example, a
            // 22-pixel text row, a 3-pixel splitter and a 20-pixel header grid give nextY = 45.
            this.headerPanelFix.Size = new System.Drawing.Size(headerWidth, this.SetHeightForFixPanel(nextY));            

            if (this.OnRepaintHeader != null & callOnRepaintHeader == true)
            {
                // Listeners are told only when callOnRepaintHeader is true, so layout passes that
                // do not change what is shown can run without repainting.
                this.OnRepaintHeader(this);
            }
        }

        /// <summary>
        /// Sums the widths of the visible columns and adds one pixel. For example, columns of 80
        /// and 120 with a hidden 50 give 201; no visible columns give 0, not 1.
        /// </summary>
        private int GridWidth()
        {
            int totalWidth = 0;

            foreach (Column col in this.gridControl.Columns)
            {
                if (col.Visible == true)
                {
                    totalWidth += col.Width;
                }
            }

            return totalWidth > 0 ? totalWidth + 1 : 0;
        }

        /// <summary>
        /// Hook for derived panels to change the fixed panel height; this version returns the
        /// stacked height unchanged.
        /// </summary>
        protected virtual int SetHeightForFixPanel(int height)
        {
            return height;
        }

        /// <summary>
        /// Returns the vertical position for the pinned header relative to the parent. It stays 0
        /// unless the panel has scrolled up. Without a fixed header box it follows the grid top,
        /// clamped at 0. Once the grid's bottom, less the column header row and any pinned text
        /// row, goes above 0, that negative value wins, so the header slides out with the last
        /// rows.
        /// </summary>
        public int YLocationForHeader()
        {
            int result = 0;

            if ((this.gridControl != null) && (this.headerControl != null) && (this.columnManagerRow != null))
            {
                // Height that the pinned text row and its splitter take above the column headers,
                // or 0 when there is no pinned text row.
                int textRowHeight = ((this.isHeaderPresent) && (this.HeaderBoxFix == true)) ? this.headerControl.Height + this.topSplitter.Height : 0;
                if (this.HeaderBoxFix == false)
                {
                    result = Math.Max(this.gridControl.Top + this.Top, 0);
                }

                // For example, with gridControl.Bottom = 300, Top = -400, a 20-pixel column header
                // row and no text row, this is 300 - 400 - 20 = -120, which is returned.
                int widgetLocationY = this.gridControl.Bottom + this.Top - (this.columnManagerRow.Height + textRowHeight);
                if (widgetLocationY < 0)
                {
                    result = widgetLocationY;
                }
            }

            return result;
        }

        /// <summary>
        /// The getter is the grid's top edge in parent coordinates. The setter shifts it by value
        /// rather than assigning it.
        /// </summary>
        public int YOffset
        {
            get { return this.Location.Y + this.gridControl.Location.Y; }
            set
            {
                // Lower bound for the panel's own Y location; past it, the remaining shift goes to
                // the child controls.
                int min_depth = -32768;

                // The panel would pass the bound, so it is pinned at the bound and the leftover
                // shift goes to its children.
                if (this.Location.Y + this.gridControl.Location.Y + value <= min_depth)
                {
                    // panel Location
                    int prev_y = (min_depth - this.Location.Y);
                    // For example, with Location.Y = -32000, grid Y = 40 and value = -1000, prev_y
                    // is -768, the panel goes to -32768 and next_y is -232, so the grid moves to
                    // -192.
                    this.Location = new Point(this.Location.X, min_depth);
                    int next_y = value - prev_y;

                    // gridControl Location
                    this.gridControl.Location = new Point(this.gridControl.Location.X, this.gridControl.Location.Y + next_y);
                    // headerGrid Location
                    if (this.isHeaderPresent)
                    {
                        // The header, footer and their splitters move by the same leftover amount,
                        // so they keep their places relative to the grid.
                        this.headerControl.Location = new Point(this.headerControl.Location.X, this.headerControl.Location.Y + next_y);
                        // headerSplitter
                        this.topSplitter.Location = new Point(this.topSplitter.Location.X, this.headerControl.Location.Y + this.headerControl.Height);
                    }
                    // footerBox
                    if (this.isFooterPresent)
                    {
                        this.footerControl.Location = new Point(this.footerControl.Location.X, this.footerControl.Location.Y + next_y);
                        // footerSplitter
                        this.bottomSplitter.Location = new Point(this.bottomSplitter.Location.X, this.footerControl.Location.Y + this.footerControl.Height);
                    }
                }
                else
                {
                    // Within range, any shift already held by the children (header Y, or grid Y
                    // when there is no header) is moved back into the panel's location. For
                    // example, with Location.Y = 100, header Y = -50 and value = 10, the panel
                    // goes to 60.
                    this.Location = new Point(this.Location.X, this.Location.Y + (this.isHeaderPresent ? this.headerControl.Location.Y : this.gridControl.Location.Y) + value);

                    // After that the children are stacked again from 0: header, top splitter,
                    // grid, footer, bottom splitter.
                    int current_y = 0;
                    if (this.isHeaderPresent)
                    {
                        this.headerControl.Location = new Point(this.headerControl.Location.X, 0);
                        this.topSplitter.Location = new Point(this.topSplitter.Location.X, this.headerControl.Height);

                        current_y += this.headerControl.Height + this.topSplitter.Height;
                    }

                    this.gridControl.Location = new Point(this.gridControl.Location.X, current_y);

                    current_y += this.gridControl.Height;

                    if (this.isFooterPresent)
                    {
                        this.footerControl.Location = new Point(this.footerControl.Location.X, current_y);
                        current_y += this.footerControl.Height;

                        this.bottomSplitter.Location = new Point(this.bottomSplitter.Location.X, current_y);
                    }
                }
            }
        }

        /// <summary>
        /// Zweispaltig: Wenn der Header aktiviert ist, wird der 
        /// Header versteckt. Damit ist die Textzeile verdeckt.
        /// </summary>
        /// <param name="y"></param>
        public void MoveGrid(int y)
        {
            // Shifts the grid relative to where it is now and sets its X back to 0; a positive y
            // moves it down.
            this.GridControl.Location = new Point(0, this.GridControl.Location.Y + y);
        }

        public void ResetHeaderFix()
        {
            if (this.isHeaderPresent == true)
            {                
                // Only shows the scrolling header's splitter again. Header visibility is left to
                // InitHeaderPanel.
                this.topSplitter.Visible = true;                
            }
        }

        private bool IsHeaderPanelVisible            
        {
            get
            {
                // True while the panel straddles its parent's top edge, with its top at or above 0
                // and its bottom below it.
                if ((this.Top <= 0) && (this.Bottom > 0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private void columnManagerCell_OnCellDoubleClick(QuotelistColumnManagerCell cell, MouseEventArgs e)
        {
            // A double-click within 3 pixels of the cell's right edge does not toggle the lock.
            // For example, with width 100, e.X = 98 leaves 2 and skips the toggle, while e.X = 90
            // toggles it.
            if (((VisualGridElement)cell).Bounds.Width - e.X > 3)
            {
                this.ChangeColumnLockState(((Cell)cell).ParentColumn as QuoteListColumn);
            }

            // Set for every double-click on a column header cell, whether or not the lock changed.
            this.hasDoubleClick = true;
        }

        /// <summary>
        /// Only field columns can be locked. None and Menu go to MenuAndEdit, and MenuAndEdit goes
        /// back to Menu, so later double-clicks switch between those two.
        /// </summary>
        private void ChangeColumnLockState(QuoteListColumn column)
        {
            if ((column != null) && (column.ColumnType == QuotelistColumnType.Field))
            {
                QuotelistColumnLocked lockMode = column.IsLocked;
                switch(column.IsLocked)
                {
                case QuotelistColumnLocked.None :
                case QuotelistColumnLocked.Menu :
                    lockMode = QuotelistColumnLocked.MenuAndEdit;
                    // Open editors are closed when editing is locked, so no cell stays in edit
                    // mode under the lock.
                    this.LeaveEditForAllCells();
                    break;

                case QuotelistColumnLocked.MenuAndEdit :
                    lockMode = QuotelistColumnLocked.Menu;
                    break;
                }

                (this.gridControl.Columns[column.Index] as QuoteListColumn).IsLocked = lockMode;
                (this.headerGrid.Columns[column.Index] as QuoteListColumn).IsLocked = lockMode;
            }
        }

        /// <summary>
        /// Detaches first so that repeated calls leave one subscription per event. Removing a new
        /// delegate works because delegates with the same target and method compare equal.
        /// </summary>
        private void AddHeaderControlEvents(QuotelistHeaderControl headerControl)
        {
            this.RemoveHeaderControlEvents(headerControl);

            headerControl.TextChanged += new EventHandler(this.headerControl_TextChanged);
            headerControl.DoubleClick += new EventHandler(headerControl_DoubleClick);
            headerControl.SizeChanged += new EventHandler(this.headerControl_SizeChanged);
        }

        void headerControl_DoubleClick(object sender, EventArgs e)
        {
            // Serves both header and footer controls. Read-only controls and lists that belong to
            // a DZ index list parent do not open the editor.
            QuotelistHeaderAndFooterControl headerAndFooter = sender as QuotelistHeaderAndFooterControl;
            if ((headerAndFooter.CanEdit == false) || (this.IsParentDZIndexList == true))
                return;

            // The editor starts from the control's current text and user appearance. The dialog
            // caption is a translation key built from the control's FormText.
            TextRowEditor textRowEditor = new TextRowEditor(headerAndFooter.DefaultAppearance);
            textRowEditor.RowText = headerAndFooter.Text;
            textRowEditor.UserAppearanceSettings = headerAndFooter.UserAppearanceSettings;            

            var dialogResult = MarketManager.Ui.Look.Controls.ThemeDialog.ShowConfigControl(textRowEditor, AppUtils.Translations["QUOTELIST_HEADER_CONTROL_EDITOR_" + headerAndFooter.FormText]);
            if (dialogResult == DialogResult.OK)
            {
                if (sender is QuotelistHeaderControl)
                {
                    // Header edits go to both the scrolling header and its pinned copy so they
                    // show the same text and look.
                    this.headerControl.Text = textRowEditor.RowText;
                    this.headerControl.UserAppearanceSettings = textRowEditor.UserAppearanceSettings;

                    // header in fixheaderbox synchronisiern.
                    this.headerControlFix.Text = textRowEditor.RowText;
                    this.headerControlFix.UserAppearanceSettings = textRowEditor.UserAppearanceSettings;
                }
                else if (sender is QuotelistFooterControl)
                {
                    this.footerControl.Text = textRowEditor.RowText;
                    this.footerControl.UserAppearanceSettings = textRowEditor.UserAppearanceSettings;
                }
            }

            // The editor is disposed whether the dialog was confirmed or cancelled.
            textRowEditor.Dispose();
            textRowEditor = null;
        }

        private void RemoveHeaderControlEvents(QuotelistHeaderControl headerControl)
        {
            headerControl.TextChanged -= new EventHandler(this.headerControl_TextChanged);
            headerControl.SizeChanged -= new EventHandler(this.headerControl_SizeChanged);
            headerControl.DoubleClick -= new EventHandler(headerControl_DoubleClick);
        }
        
        private void headerControl_TextChanged(object sender, EventArgs e)
        {
            // Copies the changed text to both header controls. The checks skip controls that
            // already match, so the update does not bounce between them when both have this
            // handler.
            string text = (sender as QuotelistHeaderControl).Text;

            if (this.headerControl.Text != text)
            {
                this.headerControl.Text = text;
            }

            if (this.headerControlFix.Text != text)
            {
                this.headerControlFix.Text = text;
            }
        }

        private void headerControl_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the two header controls the same size, then lays out the header panel again
            // and raises OnRepaintHeader, because the text row height sets where the header grid
            // goes.
            Size size = (sender as QuotelistHeaderControl).Size;

            if (this.headerControl.Size.Equals(size) == false)
            {
                this.headerControl.Size = size;
            }

            if (this.headerControlFix.Size.Equals(size) == false)
            {
                this.headerControlFix.Size = size;                
            }

            this.InitHeaderPanel(true);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                // Zero or negative heights are ignored, so the panel keeps its last positive
                // height.
                if (value > 0)
                {
                    base.Height = value;
                }
            }
        }
        #endregion

        public event GridMouseWheelHandler GridMouseWheel;

        #region Variablen	

        /// <summary>
        /// Dieses Event wird ausgelöst, wenn sich die Selektionszeile des Grids ändert.
        /// </summary>
        public event UserRowSelectionChangedHandler UserRowSelectionChanged;   
        #endregion

        public Field GetFieldData()
        {
            // Uses the mouse location saved in m_mouseLocation, not the live cursor. It returns
            // the cell's field only for a value cell and null for headers, empty space or other
            // elements.
            var visualGridElementAtPoint = this.gridControl.GetVisualGridElementAtPoint(this.m_mouseLocation);
            if (visualGridElementAtPoint is ValueCell)
            {                                
                var cell = visualGridElementAtPoint as ValueCell; 
                return BaseCellViewer.GetCellField(cell);
            }
            else return null;
        }

        public void OpenSearchDialog()
        {
            // The search dialog opens only when a search helper exists and shortcuts are on for
            // this panel.
            if (this.searchDialogHelper != null)
            {
                if (this.UseShortCut)
                {
                    this.searchDialogHelper.ShowSearchDialog();
                }
            }
        }

        public bool UseShortCut
        {
            get
            {
                return this.useShortCut;
            }
            set
            {
                this.useShortCut = value;
            }
        }

        
        #region Tooltip
        
        void cell_MouseLeave(object sender, EventArgs e)
        {
            // Logs the cursor position against the position where the last popup was opened.
            var cell = (sender as Cell);
            Point current = Cursor.Position;
            Point mouseLocation = this.gridControl.PointToClient(Cursor.Position);
            bool point = cell.RectangleToClient((cell).Bounds).Contains(mouseLocation);
            AppUtils.Logger.Info("cell_MouseLeave: Cursor: " + current.X + "/" + current.Y + "m_mousePosition: " + this.m_mousePosition.X + "/" + this.m_mousePosition.Y);
        }

        void cell_MouseEnter(object sender, EventArgs e)
        {
            // Looks up the derivatives popup in the main UI's tool registry; without it nothing
            // happens.
            var popup = GetPopupMenuTool(PopupMenuDerivates);
            Point mouseLocation = this.gridControl.PointToClient(Cursor.Position);
            if (popup != null)
            {
                AppUtils.Logger.Info("cell_MouseEnter: " + Cursor.Position.X + "/" + Cursor.Position.Y);
                // The popup reopens only on the first entry or when the cursor has moved more than
                // 5 pixels on either axis since the last popup. For example, a last position of
                // (200,300) and a new one of (203,304) keep the old popup, while (206,300) reopens
                // it.
                if ((this.m_mousePosition == Point.Empty) || (Math.Abs(this.m_mousePosition.X - Cursor.Position.X) > 5) || (Math.Abs(this.m_mousePosition.Y - Cursor.Position.Y) > 5))
                {
                    ClosePopup(popup);
                    this.m_mousePosition = Cursor.Position;

                    // The popup opens 5 pixels up and left of the cursor. The entered cell is
                    // drawn in gold.
                    popup.ShowPopup(new Point(Cursor.Position.X - 5, Cursor.Position.Y - 5));
                    var cell = (sender as Cell);
                    cell.BackColor = Color.Gold;
                   
                }
            }
        }
        
        void ClosePopup(PopupMenuTool popup)
        {
            // Closes the popup only when it exists and is open.
            if ( (popup != null) && (popup.IsOpen))
            {
                    popup.ClosePopup();            
            }
        }

        PopupMenuTool GetPopupMenuTool(string key)
        {
            ToolBase toolBase;
            // Returns null when the key is not registered or the tool is not a popup menu.
            if (MainUi.Instance.TryGetTool(key, out toolBase))
            {
                return toolBase as PopupMenuTool;
            }
            else return null;
        }

        Infragistics.Win.DefaultableBoolean GetInfragisticsBoolValue(bool value)
        {
            // Maps a plain bool onto the Infragistics true/false values, never Default.
            return value ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
        }

        private void CloseToolTip()
        {
            if (this.toolTip != null)
            {
                // Clearing the tooltip's cell hides it.
                this.toolTip.Cell = null;
            }
        }

        public Size GetFittedSize(ITooltipCell cell)
        {
            // Measures with the panel's shared gdiGraphics according to the cell type. Header
            // cells are measured through their BaseCellViewer, and text and value rows measure
            // themselves.
            if (cell is QuotelistValueCell)
            {
                var valueCell = cell as QuotelistValueCell;
                return valueCell.GetFittedSize(this.gdiGraphics);
            }
            else if (cell is QuotelistColumnManagerCell)
            {
                var valueCell = cell as QuotelistColumnManagerCell;
                return (valueCell.CellViewerManager as BaseCellViewer).GetFittedSizeCore(valueCell, this.gdiGraphics);
            }
            else if (cell is QuotelistTextRow) 
            {
                var textRow = cell as QuotelistTextRow;
                return textRow.GetFittedSize(this.gdiGraphics);
            }
            else if (cell is QuotelistValueRow) 
            {
                var valueRow = cell as QuotelistValueRow;
                return valueRow.GetFittedSize(this.gdiGraphics);
            }

            // Any other ITooltipCell type raises an exception.
            throw new Exception("In die Methode QuotePanel.GetFitterSize() wurde ein Object übergeben, dass den Bearbeitungstypen nicht entspricht. Bitte Prüfen!!!");
        }

        #endregion

        public static DialogResult ShowConfigurationDialog(DynamicElement[] elements, IConfigAppearance configAppearance)
        {
            // Returns OK only when the user confirmed the dialog. The dialog control is disposed
            // in both cases.
            var res = DialogResult.Cancel;
            var content = new DynamicDialogControl(elements);
            if (MarketManager.Ui.Look.Controls.ThemeDialog.ShowConfigControl(content, AppUtils.Translations["UNIVERSAL.Konfiguration"]) == DialogResult.OK)
            {
                // Reads the edited elements back from the dialog.
                elements = content.GetElements(true);
                res = DialogResult.OK;
                
            }

            content.Dispose();
            content = null;
            return res;
        }

        #region Private Methoden        

        /// <summary>
        /// Returns the popup key for a cell: the derivatives menu for a logo cell whose field has
        /// DZ data, the PDF menu for a PDF cell, otherwise an empty string. A logo cell without DZ
        /// data falls through to the PDF check.
        /// </summary>
        public static string GetPopupMenuByCell(ValueCell cell)
        {            
            // Das Popup für das Icon
            if (cell.CellViewerManager is VrLogoCellViewer)
            {
                Field field = cell.Value as Field;
                if (field != null)
                {
                    if (VrLogoCellViewer.FieldHasDzAny(field) == true)
                    {
                        return PopupMenuDerivates;
                    }
                }
            }
            
            if (cell.CellViewerManager is PdfCellViewer) 
            {
                return PopupMenuPdf;
            }
           
            return "";
        }
        
        
        public void ReplaceQuote(ControlType controlType, DataObject dataObject)
        {
            
            // Builds the replacement control for the given type and data object.
            var replaceControl = MainUi.Instance.CreateControl(controlType, dataObject);

            // The container is the grandparent. This panel's direct parent is detached, replaced
            // and disposed as a whole.
            var container = this.Parent.Parent;
            if (container != null)
            {
                // Layout is suspended while the old parent is detached and the new control is
                // added, so the container lays out only once.
                container.SuspendLayout();
                // => Grid.OnColumnManagerSizeChanged() - Cleanup and counter measures
                this.Parent.Parent = null;

                replaceControl.Dock = DockStyle.Fill;
                container.Controls.Add(replaceControl);

                if (replaceControl is ISelectedQuotePanelControl)
                {
                    var qp1 = ((replaceControl as ISelectedQuotePanelControl).SelectedQuotePanel as QuotePanel);
                    if (qp1 != null)
                    {
                        // Carries this list's serialized columns over to the new control's
                        // selected quote panel, if it has one.
                        qp1.CreateColumnsFromColumnList(this.GetSerializedColumns(), true);
                    }
                }

                // The detached parent still has its last size, so the new control opens with the
                // same bounds.
                if (replaceControl is IOpenSizeControl)
                {
                    (replaceControl as IOpenSizeControl).OpenBounds = new Rectangle(new Point(0, 0), this.Parent.Size);
                }

                if (replaceControl is IDataContextOwner)
                {
                    // Controls that own a data context are connected to the feed.
                    MainUi.Instance.ConnectControlToFeed(replaceControl as IDataContextOwner);
                }

                //window title
                MainUi.Instance.SetWindowTitle(replaceControl, AppUtils.Translations["ControlType.QuoteList"]);
                container.ResumeLayout();
                // Disposed last, after the columns and size have been read from this panel and its
                // parent.
                this.Parent.Dispose();
            }
        }

        /// <summary>
        /// Walks up the parent chain and returns the serializable properties of the nearest control
        /// that implements ISerializableControl.
        /// </summary>
        private ISerializableProperties GetSerializableProperties(Control control)
        {
            if (control is ISerializableControl)
            {
                return ((ISerializableControl)control).SerializableProperties;
            }
            else
            {
                return GetSerializableProperties(control.Parent);
            }
        }                
        #endregion
        
        public event CancelEventHandler BeforeGridSorted;
        public event UserRowDraggedHandler UserDragged;

        #region Performance

        //event Handler für den Dialog
        private void ShowPerformanceInputDialog(bool insert)
        {
            // The new performance column is first appended at index -1. Only in insert mode, with
            // a selected column, is it moved to just after that column and given a number format.
            var performanceInput = new PerformanceInput();
            if (MarketManager.Ui.Look.Controls.ThemeDialog.ShowConfigControl(performanceInput, AppUtils.Translations["UI.QUOTELIST_PERFORMANCE_INPUT_FORM_Eigenschaften der Performance"]) == DialogResult.OK)
            {                
                if (performanceInput.PerformanceParameter != null)
                {
                    // AddColumn may return null, and that case is checked before the column is
                    // moved.
                    var column = this.AddColumn(performanceInput.FieldId, -1);
                    if (this.selectedColumn != null)
                    {
                        if (insert == true && (column != null))
                        {                            
                            this.SetVisibleIndexToColumn(column, this.selectedColumn.VisibleIndex + 1);
                            setColumnFormat(column, "###,###,###,##0.00"); /* MKG2-1738 <issue-number> */                      }
                    }
                }
            }

            // The input form is disposed whether the dialog was confirmed or not.
            performanceInput.Dispose();
            performanceInput = null;
        }

        //event Handler für den Dialog
        private void EditPerformance()
        {
            // Only dynamic (performance) fields can be edited this way. Confirming points the
            // selected column at the new field id and title, rebinds its cells and recalculates
            // widths.
            if (this.SelectedColumn != null)
            {
                string fieldID = this.SelectedColumn.FieldID;
                string dynamicFieldName;
                if (this.Fields.FieldServer.IsDynamicField(fieldID, out dynamicFieldName) == true)
                {
                    var performanceInput = new PerformanceInput();
                    // Loads the existing parameters into the form so the user edits the current
                    // settings.
                    performanceInput.SetFieldID(fieldID);
                    if (MarketManager.Ui.Look.Controls.ThemeDialog.ShowConfigControl(performanceInput, AppUtils.Translations["UI.QUOTELIST_PERFORMANCE_INPUT_FORM_Eigenschaften der Performance"]) == DialogResult.OK)
                    {
                        performanceInput.InitParameter();
                        if (performanceInput.PerformanceParameter != null)
                        {
                            // The new field id replaces the old one on the column before the old
                            // id is checked below.
                            this.SelectedColumn.FieldID = performanceInput.FieldId;
                            this.SelectedColumn.Title = performanceInput.FieldTitle;
                            this.AssignCellFields(selectedColumn);
                            this.SetControlsWidth();

                            //check ob das Originalfeld noch in der Quotelist gebraucht wird!
                            this.CheckRemoveField(fieldID);

                        }
                    }
                }
            }
        }

        //event Handler für den Dialog
        private void ShowSettingsDialog()
        {            
        }
        #endregion Performance

        public List<Xceed.Grid.Row> SelectedRows
        {
            get
            {
                // Returns the grid's selected rows.
                return this.GridControl.SelectedRows;
            }
        }

        #region GridHintergrundBild malen

        /// <summary>
        /// Die zu zeichnenden Bilder.
        /// </summary>
        public virtual List<ImageInfo> GridBackImages
        {
            get
            {
                // Images that the grid draws as background when CanPaintBackImages is set.
                return this.gridBackImages;
            }
            set
            {
                this.gridBackImages = value;
            }
        }
        
        /// <summary>
        /// Gibt an/Bestimmt ob die im Grid hintherlegten Hintergundbilder gemalt werden.
        /// </summary>
        public bool CanPaintBackImages 
        {
            get { return this.canPaintBackImages; } 
            set { this.canPaintBackImages = value; } 
        }

        /// <summary>
        /// Löscht die zu zeichnenden Bilder.
        /// </summary>
        public void ClearGridBackImages()
        {
            // Clears the list in place, so anyone holding the same list sees it empty.
            gridBackImages.Clear();
        }    

        #endregion GridHintergrundBild malen

        public int RowCount
        {
            get
            {
                // Counts the grid's header rows, which hold the quote rows.
                return this.GridControl.HeaderRows.Count;
            }
        }
        
        /// <summary>
        /// Funktion zum Bestimmen des Namens eines evtl. verlinkten Underlying
        /// </summary>
        public string UnderlyingUserHeader
        {
            // Name of a user heading that the list may be linked to; HasUnderlyingUserHeader
            // checks whether it resolves.
            get { return this.underlyingUserHeader; }
            set { this.underlyingUserHeader = value; }
        }

        public string UnderlyingHeader
        {
            get { return this.underlyingHeader; }
            set { this.underlyingHeader = value; }
        }

        public bool HasUnderlyingUserHeader
        {
            get
            {
                // False when there is no headings manager, the name is empty, or no user heading
                // has that name. Exceptions from the lookup are logged and also give false.
                bool result = false;


                if (HeadingsManager.HeadingsManager.Instance != null)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(this.underlyingUserHeader) == false)
                        {
                            result = HeadingsManager.HeadingsManager.Instance.GetUserHeadingRowByName(this.underlyingUserHeader) != null;
                        }
                    }
                    catch (Exception ex)
                    {
                        AppUtils.Logger.Info("QuoteWindow: Fehler: " + ex.ToString());
                    }
                }

                return result;
            }
        }

        public int HeaderHeight
        {
            get
            {
                // 0 when the header control is missing or turned off, so callers can add the
                // result without checking.
                if ((this.headerControl != null) && (this.isHeaderPresent == true))
                {
                    return this.headerControl.Height;
                }
                else return 0;
            }
        }

        public int FooterHeight
        {
            get
            {
                // Like HeaderHeight, but for the footer.
                if ((this.footerControl != null) && (this.isFooterPresent == true))
                {
                    return this.footerControl.Height;
                }
                else return 0;
            }
        }

        public bool CanSubscribeSymbolField
        {
            // Setting whether the symbol field may be subscribed.
            get { return this.canSubscribeSymbolField; }
            set { this.canSubscribeSymbolField = value; }
        }

        /// <summary>
        /// Counts value rows whose Instrument equals the given one, ordinal and case-sensitive.
        /// Empty input, a missing grid or rows without an instrument add nothing.
        /// </summary>
        private int GetSubscribedRowsCount(string instrument)
        {
            int count = 0;

            if (!string.IsNullOrEmpty(instrument))
            {
                if (this.gridControl != null)
                {
                    foreach (Xceed.Grid.Row row in this.gridControl.HeaderRows)
                    {
                        if (row is QuotelistValueRow)
                        {
                            var valueRow = row as QuotelistValueRow;
                            if (!string.IsNullOrEmpty(valueRow.Instrument))
                            {
                                if (valueRow.Instrument.Equals(instrument))
                                {
                                    count++;
                                }
                            }
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Counts the columns bound to fieldId; a count of 0 means no column uses the field.
        /// </summary>
        private int GetSubscribedColumnCount(string fieldId)
        {
            int count = 0;
            if (this.gridControl != null)
            {
                foreach (Column col in this.gridControl.Columns)
                {
                    if (col is QuoteListColumn)
                    {
                        var column = col as QuoteListColumn;
                        if (column.FieldID.Equals(fieldId))
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        private void CheckRemoveField(string fieldId)
        {
            // Subscriptions are removed only when no column uses the field any more. This runs
            // after a column has been pointed at another field, as in EditPerformance.
            if ((this.gridControl != null) && (this.GetSubscribedColumnCount(fieldId).Equals(0)))
            {
                // Add/remove is suspended so the removals for all rows are applied as one batch
                // when ResumeAddRemove runs.
                this.Fields.SuspendAddRemove();

                foreach (Xceed.Grid.Row row in this.gridControl.HeaderRows)
                {
                    if (row is QuotelistValueRow)
                    {
                        var valueRow = row as QuotelistValueRow;
                        if (!string.IsNullOrEmpty(valueRow.Instrument))
                        {
                            // Each instrument row drops its subscription for the field; rows
                            // without an instrument have none to drop.
                            this.Fields.Remove(valueRow.Instrument, fieldId);
                        }
                    }
                }

                this.Fields.ResumeAddRemove();
            }
        }

        public void SelectRow(int rowIndex)
        {
            // MKGWEB-663 <issue-number>: reintegration
            try
            {
                if (this.gridControl != null)
                {
                    // Makes the row current and selected. A bad index throws inside the try, and
                    // the exception is caught, so nothing changes.
                    this.gridControl.CurrentRow = this.gridControl.HeaderRows[rowIndex];
                    this.gridControl.HeaderRows[rowIndex].IsSelected = true;
                }
            }
            catch (Exception) { /* might mean that rowindex > rowcount; to avoid gui-thread blocking this should be handled sufficiently */ }
        }

        public void MarkRowsAsAlwaysSelected(List<int> rowIndexes)
        {
            // MKGWEB-663 <issue-number>: ported from QuoteWindow / use of "MarkAndUnMarkThisQuoteWindowsRowsAlwaysSelected(rowIndexes)"
            try
            {
                // Indexes outside 0..count-1 are skipped, and only MultiQLValueRow rows are
                // marked; other row types are left as they are.
                if (rowIndexes != null)
                {
                    foreach (int rowIndex in rowIndexes)
                    {
                        if ((rowIndex >= 0) && (rowIndex < this.gridControl.HeaderRows.Count))
                        {
                            if (this.gridControl.HeaderRows[rowIndex] is MarketManager.Ui.Quotelist.Extension.MultiQLValueRow)
                            {
                                (this.gridControl.HeaderRows[rowIndex] as MarketManager.Ui.Quotelist.Extension.MultiQLValueRow).IsAlwaysSelected = true;
                            }
                        }
                    }
                }

            }
            catch (Exception) { /* might mean that rowindex > rowcount; to avoid gui-thread blocking this should be handled sufficiently */ }
        }

         public void UnMarkRowsAsAlwaysSelected(List<int> rowIndexes)
        {
            // MKGWEB-663 <issue-number>: ported from QuoteWindow / use of "MarkAndUnMarkThisQuoteWindowsRowsAlwaysSelected(rowIndexes)"
            try
            {
                // Same as MarkRowsAsAlwaysSelected but clears the flag. A null list or bad indexes
                // leave every row unchanged.
                if (rowIndexes != null)
                {
                    foreach (int rowIndex in rowIndexes)
                    {
                        if ((rowIndex >= 0) && (rowIndex < this.gridControl.HeaderRows.Count))
                        {
                            if (this.gridControl.HeaderRows[rowIndex] is MarketManager.Ui.Quotelist.Extension.MultiQLValueRow)
                            {
                                (this.gridControl.HeaderRows[rowIndex] as MarketManager.Ui.Quotelist.Extension.MultiQLValueRow).IsAlwaysSelected = false;
                            }
                        }
                    }
                }

            }
            catch (Exception) { /* might mean that rowindex > rowcount; to avoid gui-thread blocking this should be handled sufficiently */ }
         }
    }
}
