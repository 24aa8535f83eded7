/*
 * Shows search results in a quote panel grid that an optional SearchResultGridContainer owner
 * steers through callbacks. LoadHeader clears the rows and builds columns from a "Search_" plus
 * control-type heading, and that heading name later decides which copy entries in the popup menu
 * are enabled. The selection is read either by the base panel or, when an additional field id is
 * set, as that field's cell values; Ctrl+Space can pass the selection to the owner's close
 * handler. Tool clicks, popup menus and report objects go to the owner first and fall back to
 * defaults and the base panel.
 */
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Tools;
using System;
using System.Windows.Forms;
using Xceed.Grid;
using Xceed.Grid.Editors;
using static Xceed.Grid.GridControl;
using Infragistics.Win.UltraWinToolbars;
using System.ComponentModel;
using MarketManager.Core;
using System.Windows.Forms.Design;

namespace MarketManager.Ui.SearchResultGrid
{
    public class ResultGrid : QuotePanel, IControlType, IDisposable, IToolEventHandler, IEventControl
    {
        /// <summary>
        /// Optional container whose callbacks (close handler, popup key, tool click, report
        /// extension) take precedence; every use checks it for null first.
        /// </summary>
        private SearchResultGridContainer owner;

        private ControlEventHelper eventHelper = null;

        /// <summary>
        /// While empty, GetSelectedData defers to the base panel; once set, it names the cell whose
        /// values make up the selection.
        /// </summary>
        private string selectedInstrumentAdditionalFieldId = string.Empty;

        private bool closeOnCTRL_SPACE = true;
        /// <summary>
        /// Starts empty so the first LoadHeader call always builds columns; it also keeps the
        /// current heading name for HandleBeforeToolDropdown.
        /// </summary>
        private string gridHeader = "";

        /// <summary>
        /// Read by HandleBeforeToolDropdown, where false cancels every dropdown.
        /// </summary>
        private bool showContextMenu = true;

        /// <summary>
        /// Keeps Dispose(bool) from reaching the base more than once.
        /// </summary>
        private bool isDisposed = false;
        public ResultGrid()
            : base()
        {
            // Without a MainUi instance the grid keeps whatever the base constructor set, and
            // eventHelper stays null, so the explicit Dispose skips it.
            if (MainUi.Instance != null)
            {
                this.PreventDBSymbolCellEditing = true;
                AllowColumnsWithSameFieldName = false;
                this.eventHelper = new ControlEventHelper(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls, for example one through IDisposable and a later one from the
            // container, log and dispose the base only the first time.
            if (!isDisposed)
            {
                AppUtils.Logger.Info("Beginn Dispose ResultGrid");

                base.Dispose(disposing);

                AppUtils.Logger.Info("Ende Dispose ResultGrid");
                isDisposed = true;
            }
           
        }

        public string SelectedInstrumentAdditionalFieldId
        {
            get
            {
                return this.selectedInstrumentAdditionalFieldId;
            }

            set
            {
                this.selectedInstrumentAdditionalFieldId = value;
            }
        }

        public bool CloseOnCTRL_SPACE
        {
            get
            {
                return closeOnCTRL_SPACE;
            }

            set
            {
                closeOnCTRL_SPACE = value;
            }
        }

        public SearchResultGridContainer Owner
        {
            get
            {
                return this.owner;
            }

            set
            {
                this.owner = value;

            }
        }


        public bool ShowContextMenu
        {
            get
            {
                return showContextMenu;
            }

            set
            {
                showContextMenu = value;
            }
        }

        protected override void GetSelectedData(out object[,] objects, out FieldLists fieldLists)
        {
            objects = null;

            fieldLists = new FieldLists();
            // Null or empty id keeps the base behaviour, and the base result replaces the empty
            // FieldLists created above.
            if (string.IsNullOrEmpty(SelectedInstrumentAdditionalFieldId))
            {
                base.GetSelectedData(out objects, out fieldLists);
            }
            else
            {
                string selectionQueryIdKurz = null;
                // Each selected value row whose cell for the field exists and holds a value adds
                // that value's text, in selection order; objects stays null on this path and no
                // de-duplication is done here.
                foreach (Row aktRow in GridControl.SelectedRows)
                {
                    if (aktRow is QuotelistValueRow)
                    {
                        if ((aktRow as QuotelistValueRow).Cells[SelectedInstrumentAdditionalFieldId] != null)
                        {
                            if ((aktRow as QuotelistValueRow).Cells[SelectedInstrumentAdditionalFieldId].Value != null)
                            {
                                selectionQueryIdKurz = (aktRow as QuotelistValueRow).Cells[SelectedInstrumentAdditionalFieldId].Value.ToString();
                                fieldLists.Add(selectionQueryIdKurz);
                            }
                        }

                    }
                }
            }
        }

        protected override void HandleKeyDown(KeyEventArgs e)
        {
            bool spaceHandled = false;

            // Ctrl+Space is swallowed from the base key handling whenever this option is on, even
            // with no rows selected or no owner handler; e.Handled is set only when the owner
            // handler actually runs.
            if (CloseOnCTRL_SPACE)
            {
                if (e.Control && e.KeyCode == Keys.Space)
                {
                    spaceHandled = true;
                    base.HandleSpaceKeyPressed();

                    if (GridControl.SelectedRows.Count != 0)
                    {
                        if (Owner != null && Owner.CloseOnCTRLSPACEHandler != null)
                        {
                            e.Handled = true;
                            Owner.CloseOnCTRLSPACEHandler(this, EventArgs.Empty);
                        }
                    }
                }
            }
            if (!spaceHandled)
            {
                base.HandleKeyDown(e);
            }
        }

        public string SelectedInstrument
        {
            get
            {
                string search = string.Empty;

                // Gives the instrument of the first value row in SelectedRows, or an empty string
                // when no value row is selected.
                foreach (Row aktRow in GridControl.SelectedRows)
                {
                    if (aktRow is QuotelistValueRow)
                    {
                        search = (aktRow as QuotelistValueRow).Instrument;
                        break;
                    }
                }

                return search;
            }
        }

        public void Clear()
        {
            base.DeleteAllRows();
            base.DeleteInitialRowList();
        }
        public void MarkColumnAsSorted(QuoteListColumn column)
        {
            if (column == null) return;
            // Copies the given column's sort direction onto the first grid column with the same
            // FieldID and stops there; columns of other types are skipped.
            for (int i = 0; i < GridControl.Columns.Count; i++)
            {
                var c = GridControl.Columns[i];
                if (c is QuoteListColumn)
                {
                    if (column.FieldID.Equals((c as QuoteListColumn).FieldID))
                    {
                        c.SortDirection = column.SortDirection;
                        break;
                    }
                }

            }

        }

        internal void HideInstrumentColumn()
        {
            InstrumentColumnVisible = false;
        }

        internal void ShowInstrumentColumn()
        {
            InstrumentColumnVisible = true;
        }

        public void LoadHeader(string controlType)
        {
            try
            {
                // Rows are cleared on every call, even when the heading is unchanged and the
                // columns are kept.
                DeleteAllRows();
                DeleteInitialRowList();

                string header = "";

                header = "Search_" + controlType;

                // For example, "Analysis" gives "Search_Analysis"; a second call with "Analysis"
                // reuses the existing columns, while switching to another type rebuilds them.
                if (!gridHeader.Equals(header))
                {
                    gridHeader = header;
                    AppUtils.Logger.Info("Try to load SearchResultGrid header with name: " + header);
                    CreateColumnsFromHeading(header, true);
                }

                base.AllColumnsMinMaxUpdate();
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so callers get no signal that the columns
                // may be incomplete.
                AppUtils.Logger.Info(ex);
            }
            
        }

        public void ShowPopup()
        {
            string popupMenuName = "PM_SEARCH_RESULT_GRID";

            // The owner's GetPopupMenuKey, when present, replaces the default menu name; with no
            // owner or no callback, PM_SEARCH_RESULT_GRID is shown.
            if (Owner != null)
            {
                if (Owner.GetPopupMenuKey != null)
                {
                    popupMenuName = Owner.GetPopupMenuKey();
                    MainUi.Instance.ShowPopupMenu(popupMenuName, this);

                }
                else
                {
                    MainUi.Instance.ShowPopupMenu(popupMenuName, this);
                }
            }
            else
            {
                MainUi.Instance.ShowPopupMenu(popupMenuName, this);
            }

        }

        protected override void GridDragEnter(DragEventArgs e)
        {
            // Every drag over the grid is refused, so nothing can be dropped onto the result list.
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Recaps reach the quote panel as it takes them.
        /// </summary>
        protected override void OnRecapReceived()
        {
            base.OnRecapReceived();
        }

        internal void SetSortToColumn(string fieldId, bool sortDirection, bool withSort)
        {
            // A null or empty field id clears sorting entirely instead of matching a column. The
            // quote panel sorts whenever it takes a sort column, so withSort is not handed on.
            if (string.IsNullOrEmpty(fieldId))
            {
                base.DeleteSortColumn();
                return;
            }


            foreach (QuoteListColumn aktCol in GridControl.Columns)
            {
                if (!string.IsNullOrEmpty(aktCol.FieldID))
                {
                    if (aktCol.FieldID == fieldId)
                    {
                        // true maps to Ascending and false to Descending.
                        SortDirection sortDir = sortDirection ? SortDirection.Ascending : SortDirection.Descending;

                        if (GridControl.SortedColumns.Count > 0 && GridControl.SortedColumns[0].Index == aktCol.Index && GridControl.SortedColumns[0].SortDirection == sortDir)
                        {
                            return; //parallel wird auch alles sortiert. Letzter wins in diesem Fall muss die zweite Subscription rausgeflogen sein. Manchmal sind aber beide drin, deshalb checken wir die Sortierung bevor wir wieder sortieren und ggf. STACK OVERFULL 
                        }

                        SetSortColumn(aktCol, sortDir);
                        break;
                    }
                }
            }
        }

        public QuoteListColumn GetColumnByFieldId(string fieldId)
        {
            // Returns the first column whose FieldID equals fieldId, or null when none does; a
            // null fieldId matches a column whose FieldID is null.
            foreach (QuoteListColumn col in GridControl.Columns)
            {
                if(col.FieldID == fieldId)
                {
                    return col;
                }
            }

            return null;
        }

        public ControlType ControlType
        {
            get
            {
                // Fixed value; this grid always reports itself as RESULT_GRID.
                return ControlType.RESULT_GRID;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override IReportObject[] GetReportObjects()
        {
            IReportObject[] objects = null;
            // With an owner, the base report objects are passed through the owner's
            // ExtendReportObjects and its result is returned as is.
            if (Owner != null)
            {
                objects = Owner.ExtendReportObjects(base.GetReportObjects());
            }
            else
            {
                objects = base.GetReportObjects();
            }

            return objects;
        }
        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {

            // The owner's callback runs first; if it marks the event handled, neither the cases
            // below nor the base handler run.
            if (Owner != null)
            {
                if (Owner.HandleToolClickCallBack != null)
                {
                    Owner.HandleToolClickCallBack(e);
                }
            }

            if (!e.Handled)
            {
                switch (e.Tool.Key)
                {
                    case "PRINT":
                        {
                            // PRINT counts as handled only when a MainUi instance exists;
                            // otherwise it falls through to the base handler.
                            if (MainUi.Instance != null)
                            {
                                MainUi.Instance.PrintControl(this);
                                e.Handled = true;
                            }

                            break;
                        }
                    case "RTS_OPEN_DETAIL_SEARCH":
                        {
                            Control parent = Parent;
                            // Passes the click to the nearest ancestor that implements
                            // IToolEventHandler; if that ancestor leaves it unhandled, the base
                            // handler still gets it.
                            while (parent != null)
                            {
                                if (parent is IToolEventHandler)
                                {
                                    (parent as IToolEventHandler).HandleToolClick(e);
                                    break;
                                }
                                parent = parent.Parent;
                            }
                            break;
                        }
                }

                if (!e.Handled)
                {
                    base.ToolClickHandler(e);
                }
            }
        }

        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            // Set first, so the key-specific steps below still run on a cancelled dropdown.
            e.Cancel = !showContextMenu;

            if (e.Tool.Key.Equals("PM_QUOTELIST_PDF"))
            {
                base.BeforeToolDropdown(e);
            }

            if (e.Tool.Key.Equals("RTS_OPEN_DETAIL_SEARCH"))
            {
                e.Tool.Control.Text = Translator.Translation("RTS_OPEN_DETAIL_SEARCH");
            }

            if (e.Tool.Key.Equals("PM_SEARCH_RESULT_GRID"))
            {
                // The cast assumes the tool with this key is a PopupMenuTool.
                PopupMenuTool menu = (PopupMenuTool)e.Tool;

                string copyToExcel = "COPY_FOR_EXCEL";
                if (menu.Tools.Exists(copyToExcel))
                {
                    // Heading "Search_Analysis" comes from LoadHeader("Analysis"); for that grid
                    // both copy entries are disabled, and any other heading enables them.
                    if (gridHeader.Equals("Search_Analysis"))
                    {
                        menu.Tools[copyToExcel].SharedProps.Enabled = false;
                    }
                    else
                    {
                        menu.Tools[copyToExcel].SharedProps.Enabled = true;
                    }
                }

                // The same variable is reused for the second copy entry, which follows the same
                // rule.
                copyToExcel = "COPY_FOR_OPEN_OFFICE";
                if (menu.Tools.Exists(copyToExcel))
                {
                    if (gridHeader.Equals("Search_Analysis"))
                    {
                        menu.Tools[copyToExcel].SharedProps.Enabled = false;
                    }
                    else
                    {
                        menu.Tools[copyToExcel].SharedProps.Enabled = true;
                    }
                }
            }
        }

        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {

        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {
        }

        /// <summary>
        /// Calls made through the IDisposable interface reach this re-implementation, which
        /// releases the event helper before Dispose(true); a call to the base type's public Dispose
        /// goes straight to Dispose(bool) and leaves eventHelper as it is.
        /// </summary>
        void IDisposable.Dispose()
        {
            if(eventHelper != null)
            {
                eventHelper.Dispose();
                eventHelper = null;
            }
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void HandleDragDrop(object sender, DragEventArgs e)
        {

        }

        public void HandleDragEnter(object sender, DragEventArgs e)
        {
        }

        public void HandleMouseDown(object sender, MouseEventArgs e)
        {
        }

        public void HandleMouseMove(object sender, MouseEventArgs e)
        {
        }

        public void HandleMouseUp(object sender, MouseEventArgs e)
        {
            // Only the right button opens a menu; other buttons are ignored.
            if (e.Button == MouseButtons.Right)
            {
                if (sender is QuotePanel)
                {
                    var grid = (sender as QuotePanel).GridControl;


                    // Hit-tests the sender's own grid at the mouse position to choose which menu,
                    // if any, to show.
                    VisualGridElement visualElement = grid.GetVisualGridElementAtPoint(e.Location);

                    // A right click on a column header cell shows no menu at all.
                    if(visualElement is ColumnManagerCell)
                    {
                        return;
                    }

                    if(visualElement is ValueCell)
                    {
                        // A value cell can name its own menu; when it names none, the grid's
                        // general popup menu is used below.
                        string popupMenuName = QuotePanel.GetPopupMenuByCell(visualElement as ValueCell);

                        if (!string.IsNullOrEmpty(popupMenuName))
                        {
                            MainUi.Instance.ShowPopupMenu(popupMenuName, this);
                            return;
                        }
                    }
                }
                // Reached for a sender that is not a QuotePanel, for elements that are not value
                // cells, and for value cells without their own menu.
                ShowPopupMenu(this);

            }
        }

        public void HandleDoubleClick(object sender, EventArgs e)
        {

        }

        public void HandleOpenContextMenu(object sender)
        {
        }

        public void HandleKeyUp(object sender, KeyEventArgs e)
        {

        }

        public void ShowPopupMenu(object sender)
        {
            // Same choice as ShowPopup: the owner's key when it provides one, otherwise
            // PM_SEARCH_RESULT_GRID; the sender argument is not used.
            string popupMenuName = "PM_SEARCH_RESULT_GRID";

            if (Owner != null)
            {
                if (Owner.GetPopupMenuKey != null)
                {
                    popupMenuName = Owner.GetPopupMenuKey();
                    MainUi.Instance.ShowPopupMenu(popupMenuName, this);

                }
                else
                {
                    MainUi.Instance.ShowPopupMenu(popupMenuName, this);
                }
            }
            else
            {
                MainUi.Instance.ShowPopupMenu(popupMenuName, this);
            }
        }

        bool IToolEventHandler.IsDisposed
        {
            get
            {
                // Reports the control's own disposed state from the base, not the isDisposed field
                // that Dispose(bool) sets.
                return base.IsDisposed;
            }
        }
    }
}
