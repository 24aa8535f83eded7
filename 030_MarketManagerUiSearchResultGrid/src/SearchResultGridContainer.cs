/*
 * Shows one page of search results at a time: a ResultGrid sits inside a scrollable container,
 * with a pager docked below it. Callers pass in a page with SetData, giving the total row count,
 * page size and selected page; the pager then works out the page count and whether it is shown.
 * When the user moves to another page, the pager's change is re-raised as PageChanged, so the
 * caller can fetch that page and call SetData again. Grid events for row selection, drag,
 * double-click and sort change are re-raised with this container as the sender. The pager,
 * double-click and sort handlers are wired once in OnLoad, and Dispose unhooks every handler
 * before disposing the child controls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.Look;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Style;
using MarketManager.Ui.Tools;
using MarketManager.Core;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Style;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Data;

namespace MarketManager.Ui.SearchResultGrid
{
    /// <summary>
    /// Its report support puts an optional caller-supplied header and a "page x of y" line in front
    /// of the grid's own report objects, and its connect calls are passed on to the grid.
    /// </summary>
    public class SearchResultGridContainer : UserControl, IReportControl, IDisposable, IConnectableControl, ISupportQuotePanelScrollOnRowSelection
    {
        #region Delegates

        /// <summary>
        /// newPage is the pager's page number; the First action sets it to 1.
        /// </summary>
        public delegate void PageChangedHandler(SearchResultGridContainer sender, int newPage);

        /// <summary>
        /// A handler can fill, replace or null the header through the ref parameter, and must set
        /// handled to true for it to be printed (see ExtendReportObjects).
        /// </summary>
        public delegate void GetReportHeaderDelegate(object sender, ref ReportTable reportHeader, ref bool handled);

        public delegate string GetCustomPopupMenuKeyDelegate();

        public delegate void HandleToolClickDelegate(ToolbarsHelper.ToolClickEventArgs e);

        #endregion Delegates

        #region Event Declarations

        /// <summary>
        /// Raised only for page changes made through the pager while firePageChangedEvent is true,
        /// so Reset does not raise it.
        /// </summary>
        public event PageChangedHandler PageChanged;

        public event EventHandler<CellClickedEventArgs> QuoteListCellDoubledClicked;

        public event EventHandler<QuoteListColumnSortChangedEventArgs> QuoteListColumnSortChanged;

        #endregion Event Declarations

        #region Fields

        /// <summary>
        /// Set to null by Dispose, which is why several members check for null before using it.
        /// </summary>
        public ResultGrid ResultGrid;

        private PagerControl pagerControl;
        private ScrollableTableControl gridContainer;
        /// <summary>
        /// Cleared only while Reset moves the pager back to page 1, so that a programmatic reset
        /// does not make the caller fetch a page.
        /// </summary>
        private bool firePageChangedEvent = true;
        private GetCustomPopupMenuKeyDelegate getPopupMenuKey;
        private HandleToolClickDelegate handleToolClickCallBack;

        public EventHandler CloseOnCTRLSPACEHandler;

        #endregion Fields

        public void AutosizeColumns()
        {
            ResultGrid.AutoSizeColumns(true);
        }

        #region Constructors

        /// <summary>
        /// Chains to the parameterless constructor first, so the pager, container and grid already
        /// exist when the ContentAppearance setter uses them.
        /// </summary>
        public SearchResultGridContainer(IContentAppearance contentAppearance)
            : this()
        {
            ContentAppearance = contentAppearance;
        }

        /// <summary>
        /// Only the selection, drag and size handlers are attached here; the pager, double-click
        /// and sort handlers are attached in OnLoad.
        /// </summary>
        public SearchResultGridContainer()
        {
            InitializeComponent();
            PreviousSearchControlType = ControlType.Unknown;

            gridContainer = new ScrollableTableControl(true, 0);
            pagerControl = new PagerControl();

            ResultGrid = new ResultGrid();
            gridContainer.AddControl(ResultGrid);

            ResultGrid.UserRowSelectionChanged += SearchResultGridContainer_UserRowSelectionChanged;
            ResultGrid.UserDragged += ResultGrid_UserDragged;
            // The grid and this control both listen for size changes, so the scroll step is
            // refreshed whichever one resizes.
            ResultGrid.GridControl.SizeChanged += Control_SizeChanged;

            Controls.Add(gridContainer);
            Controls.Add(pagerControl);
            this.SizeChanged += Control_SizeChanged;
        }

        #endregion Constructors

        #region Event-Handling

        /// <summary>
        /// Forwards a drag only when it comes from a QuotePanel and someone has subscribed, and
        /// passes this container as the sender.
        /// </summary>
        private void ResultGrid_UserDragged(object sender, UserDraggedEventArgs eventArgs)
        {
            QuotePanel quotePanel = sender as QuotePanel;
            if (UserDragged != null && quotePanel != null)
            {
                UserDragged(this, eventArgs);
            }
        }

        /// <summary>
        /// Makes one scroll-arrow step equal to one row: if the first header row is 18 pixels high,
        /// SmallChange becomes 18. When there are no rows, the old value is kept.
        /// </summary>
        private void Control_SizeChanged(object sender, EventArgs e)
        {
            if (ResultGrid.GridControl.HeaderRows.Count > 0)
            {
                gridContainer.ScrollbarHelper.VerticalScrollBar.SmallChange = ResultGrid.GridControl.HeaderRows[0].Height;
            }
        }

        /// <summary>
        /// The header and footer heights are taken from the sending QuotePanel, not from the
        /// incoming arguments.
        /// </summary>
        private void SearchResultGridContainer_UserRowSelectionChanged(object sender, Rectangle rowRect, Rectangle rowRectRelativeToContainer, int headerHeight, int footerHeiht)
        {
            QuotePanel quotePanel = sender as QuotePanel;
            if (UserRowSelectionChanged != null && quotePanel != null)
            {
                UserRowSelectionChanged(this, rowRect, rowRect, quotePanel.HeaderHeight, quotePanel.FooterHeight);
            }
        }

        /// <summary>
        /// Debug.WriteLine is compiled only into builds that define DEBUG; the event is forwarded
        /// either way.
        /// </summary>
        private void ResultGrid_CellDoubledClicked(object sender, Ui.Quotelist.Cells.CellClickedEventArgs e)
        {
            Debug.WriteLine(e.Instrument);
            OnCellDoubledClicked(e);
        }

        private void ResultGrid_ColumnSortChanged(object sender, QuoteListColumnSortChangedEventArgs e)
        {
            OnColumnSortChanged(e);
        }

        public void SetSortColumn(string fieldId, bool ascending)
        {
            SetSortColumn(fieldId, ascending, false);
        }

        /// <summary>
        /// The sort handler is detached while the caller sets the sort itself, so
        /// QuoteListColumnSortChanged is not raised for a sort the caller already knows about; it
        /// is attached again afterwards.
        /// </summary>
        public void SetSortColumn(string fieldId, bool ascending, bool withSort)
        {
            ResultGrid.ColumnSortChanged -= ResultGrid_ColumnSortChanged;
            ResultGrid.SetSortToColumn(fieldId, ascending, withSort);
            ResultGrid.ColumnSortChanged += ResultGrid_ColumnSortChanged;
        }

        /// <summary>
        /// The toolbar click goes straight to the grid, which handles printing.
        /// </summary>
        public void Print(ToolbarsHelper.ToolClickEventArgs e)
        {
            ResultGrid.HandleToolClick(e);
        }

        #endregion Event-Handling

        #region Properties
        /// <summary>
        /// Write-only; the value is handed straight to the grid.
        /// </summary>
        public DataContext DataContext
        {
            set { ResultGrid.DataContext = value; }
        }

        /// <summary>
        /// Returns the pager's height even when the pager is hidden.
        /// </summary>
        public int PagerHeight
        {
            get { return pagerControl.Height; }
        }
        public GetCustomPopupMenuKeyDelegate GetPopupMenuKey
        {
            get { return getPopupMenuKey; }
            set { getPopupMenuKey = value; }
        }

        public HandleToolClickDelegate HandleToolClickCallBack
        {
            get { return handleToolClickCallBack; }
            set { handleToolClickCallBack = value; }
        }
        #endregion Properties

        /// <summary>
        /// Makes sure the OnLoad wiring runs only once; Dispose sets it as well, so a load arriving
        /// after disposal does nothing.
        /// </summary>
        private bool IsLoaded = false;

        /// <summary>
        /// If MainUi.Instance is null at load time, no components are configured, no handlers are
        /// attached, and IsLoaded stays false.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (MainUi.Instance != null && IsLoaded == false)
            {
                this.AddComponents();

                // Each handler is removed before it is added, so it stays subscribed only once,
                // even if SetSortColumn has already attached ColumnSortChanged.
                this.pagerControl.PageNumberChanged -= this.pagerControl_PageNumberChanged;
                this.pagerControl.PagingActionChanged -= this.pagerControl_PagingActionChanged;
                this.ResultGrid.CellDoubledClicked -= this.ResultGrid_CellDoubledClicked;
                this.ResultGrid.ColumnSortChanged -= this.ResultGrid_ColumnSortChanged;

                this.pagerControl.PageNumberChanged += this.pagerControl_PageNumberChanged;
                this.pagerControl.PagingActionChanged += this.pagerControl_PagingActionChanged;
                this.ResultGrid.CellDoubledClicked += this.ResultGrid_CellDoubledClicked;
                this.ResultGrid.ColumnSortChanged += this.ResultGrid_ColumnSortChanged;

                IsLoaded = true;
            }
        }

        /// <summary>
        /// Turns pager buttons into page numbers: on page 3 of 5, Next gives 4, Previous gives 2
        /// and Last gives 5. This handler does not check bounds, so any clamping is up to
        /// PagerControl.
        /// </summary>
        private void pagerControl_PagingActionChanged(PagerControl.PagingAction action)
        {
            switch (action)
            {
                case PagerControl.PagingAction.First:
                    pagerControl.CurrentPage = 1;
                    break;

                case PagerControl.PagingAction.Last:
                    pagerControl.CurrentPage = pagerControl.PageCount;
                    break;

                case PagerControl.PagingAction.Next:
                    pagerControl.CurrentPage = pagerControl.CurrentPage + 1;
                    break;

                case PagerControl.PagingAction.Previous:
                    pagerControl.CurrentPage = pagerControl.CurrentPage - 1;
                    break;
            }
        }

        protected void OnCellDoubledClicked(CellClickedEventArgs e)
        {
            if (QuoteListCellDoubledClicked != null)
            {
                QuoteListCellDoubledClicked(this, e);
            }
        }

        protected void OnColumnSortChanged(QuoteListColumnSortChangedEventArgs e)
        {
            if (QuoteListColumnSortChanged != null)
            {
                QuoteListColumnSortChanged(this, e);
            }
        }

        #region Event-Handling

        /// <summary>
        /// After the caller has handled the new page, the vertical scroll goes back to the top so
        /// the page is shown from its first row; neither step runs while Reset suppresses the
        /// event.
        /// </summary>
        private void pagerControl_PageNumberChanged(int newPageNumber)
        {
            if (PageChanged != null && firePageChangedEvent)
            {
                PageChanged(this, newPageNumber);
                gridContainer.ScrollbarHelper.VerticalScrollBar.Value = 0;
            }
        }

        public void FillDataObject(DataObject dataObject)
        {
            ResultGrid.FillDataObject(dataObject);
        }

        /// <summary>
        /// Docks the grid container to fill the control, with the pager at the bottom. Between
        /// BeginInit and EndInit, the grid is set so users cannot add, delete or move rows, the
        /// instrument column cannot be sorted, symbol cells cannot be edited, automatic sorting is
        /// off, and the grid has no header or footer of its own.
        /// </summary>
        private void AddComponents()
        {
            pagerControl.Dock = DockStyle.Bottom;
            gridContainer.Dock = DockStyle.Fill;

            ((System.ComponentModel.ISupportInitialize)(this.ResultGrid)).BeginInit();

            this.ResultGrid.canManualAddRows = false;
            this.ResultGrid.CanManualDeleteRows = false;
            this.ResultGrid.CanMoveRows = false;
            this.ResultGrid.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.ResultGrid.GridDockStyle = DockStyle.None;
            this.ResultGrid.IsFooterPresent = false;
            this.ResultGrid.IsHeaderPresent = false;
            this.ResultGrid.Location = new System.Drawing.Point(0, 0);
            this.ResultGrid.Name = "ResultGrid";
            this.ResultGrid.InstrumentColumnCanBeSorted = false;
            this.ResultGrid.TabIndex = 0;
            this.ResultGrid.PreventDBSymbolCellEditing = true;
            this.ResultGrid.Owner = this;
            this.ResultGrid.AutoSortGrid = false;
            ((System.ComponentModel.ISupportInitialize)(this.ResultGrid)).EndInit();

            // in search all we need the scrollablegrid because sometime there are more then MaxRows rows
            gridContainer.AddControl(this.ResultGrid);
            this.Controls.Add(gridContainer);
            this.Controls.Add(pagerControl);
        }

        /// <summary>
        /// Moves the pager to page 1 and clears the grid with PageChanged suppressed, then turns
        /// the event back on.
        /// </summary>
        public void Reset()
        {
            firePageChangedEvent = false;
            pagerControl.CurrentPage = 1;
            ResultGrid.Clear();
            firePageChangedEvent = true;
        }

        public void SortResultGrid()
        {
        }

        #endregion Event-Handling

        #region Properties

        // to enable expansion selected rows after switch to another gui element
        public ControlType PreviousSearchControlType { get; private set; }

        /// <summary>
        /// Read straight from the grid, so it reflects whatever the grid currently has selected.
        /// </summary>
        public string SelectedInstrument
        {
            get
            {
                return ResultGrid.SelectedInstrument;
            }
        }

        /// <summary>
        /// Set by SetData together with PreviousSearchControlType, and only when the control type
        /// is not Unknown.
        /// </summary>
        public string PreviousSearchResultControlType { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Unlike Reset, this sets the pager to page 0, hides it, and removes both the rows and the
        /// grid's initial row list.
        /// </summary>
        public void ResetData()
        {
            pagerControl.CurrentPage = 0;
            pagerControl.Visible = false;
            ResultGrid.DeleteAllRows();
            ResultGrid.DeleteInitialRowList();
        }

        /// <summary>
        /// The pager values are set first, then the grid is given its header layout for the result
        /// type, the extra field id, and the rows. For one search type the rows get extra data, and
        /// then the scroll step, column widths and pager visibility are refreshed to fit the new
        /// rows.
        /// </summary>
        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, string searchResultControlType, ControlType searchControlType, string selectedInstrumentAdditionalFieldId)
        {
            pagerControl.CurrentPage = selectedPage;
            pagerControl.RowCount = countAllRows;
            pagerControl.RowsPerPage = pageSize;

            // An Unknown control type leaves the remembered previous search types as they are; the
            // shorter overloads pass Unknown.
            if (searchControlType != ControlType.Unknown)
            {
                PreviousSearchControlType = searchControlType;
                PreviousSearchResultControlType = searchResultControlType;
            }

            // This is set before AddFromFieldList adds the rows.
            ResultGrid.CanSubscribeSymbolField = false;
            ResultGrid.LoadHeader(searchResultControlType);
            ResultGrid.SelectedInstrumentAdditionalFieldId = selectedInstrumentAdditionalFieldId;
            ResultGrid.AddFromFieldList(instrumentList);

            if (searchControlType == ControlType.IntaSearchControl)
            {
                // Only value rows are handled; any other row type in HeaderRows is skipped.
                foreach (var row in ResultGrid.GridControl.HeaderRows)
                {
                    QuotelistValueRow quotelistValueRow = row as QuotelistValueRow;
                    if (quotelistValueRow != null)
                    {
                        // this checking should be done before addFromFieldList, but adding to FieldServer is done by UFO Datacenter via FieldProvider
                        quotelistValueRow.InstrumentAvailable = MainUi.Instance.DataCore.FieldServer.FieldCache[quotelistValueRow.Instrument, "OffertenSearch_HasQuotedata"].ToString() == "1";

                        // The link and title parameters are added only when the cached link is
                        // non-empty, and the link's host goes through UrlManager.TranslateUrlHost
                        // first.
                        string pibUrl = MainUi.Instance.DataCore.FieldServer.FieldCache[quotelistValueRow.Instrument, "OffertenSearch_pibUrl"].ToString();
                        if (!String.IsNullOrEmpty(pibUrl))
                        {
                            quotelistValueRow.AddParameter(Quotelist.CellViewer.PibCellViewer_CapitalMarketFavorites.PibUrlKey, AppUtils.UrlManager.TranslateUrlHost(pibUrl));
                            quotelistValueRow.AddParameter("PibTitle", MainUi.Instance.DataCore.FieldServer.FieldCache[quotelistValueRow.Instrument, "OffertenSearch_bezeichnung"].ToString());
                        }
                    }
                }
            }

            // Re-read here because the rows have just been replaced, and the first row's height
            // may differ from before.
            if (ResultGrid.GridControl.HeaderRows.Count > 0)
            {
                gridContainer.ScrollbarHelper.VerticalScrollBar.SmallChange = ResultGrid.GridControl.HeaderRows[0].Height;
            }

            AutosizeColumns();

            // The pager is shown only when it reports more than one page, so a result that fits on
            // a single page has no pager.
            if (pagerControl.PageCount > 1)
            {
                pagerControl.Visible = true;
            }

            else
            {
                pagerControl.Visible = false;
            }
        }

        /// <summary>
        /// Uses Unknown as the control type and an empty extra field id, so the previous search
        /// types are left alone.
        /// </summary>
        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, string searchResultControlType)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType, ControlType.Unknown, String.Empty);
        }

        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, string searchResultControlType, ControlType searchControlType)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType, searchControlType, String.Empty);
        }

        /// <summary>
        /// Passes Unknown as the control type and forwards to the eight-argument overload below.
        /// </summary>
        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, string searchResultControlType, QuoteListColumn sortedColumn, string selectedInstrumentAdditionalFieldId)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType, ControlType.Unknown, sortedColumn, selectedInstrumentAdditionalFieldId);
        }

        /// <summary>
        /// Forwards to the main overload with the same control type and extra field id.
        /// </summary>
        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, string searchResultControlType, ControlType searchControlType, QuoteListColumn sortedColumn, string selectedInstrumentAdditionalFieldId)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType, searchControlType, selectedInstrumentAdditionalFieldId);
        }

        /// <summary>
        /// The enum's name, from ToString, is used as the result type string that LoadHeader
        /// receives.
        /// </summary>
        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, SearchResultControlType searchResultControlType, ControlType searchControlType, string selectedInstrumentAdditionalFieldId)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType.ToString(), searchControlType, selectedInstrumentAdditionalFieldId);
        }

        /// <summary>
        /// Same defaults as the string overloads: Unknown control type and an empty extra field id.
        /// </summary>
        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, SearchResultControlType searchResultControlType)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType, ControlType.Unknown, String.Empty);
        }

        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, SearchResultControlType searchResultControlType, ControlType searchControlType)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType, searchControlType, String.Empty);
        }

        /// <summary>
        /// Passes Unknown as the control type and forwards to the eight-argument enum overload
        /// below.
        /// </summary>
        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, SearchResultControlType searchResultControlType, QuoteListColumn sortedColumn, string selectedInstrumentAdditionalFieldId)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType, ControlType.Unknown, sortedColumn, selectedInstrumentAdditionalFieldId);
        }

        public void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, SearchResultControlType searchResultControlType, ControlType searchControlType, QuoteListColumn sortedColumn, string selectedInstrumentAdditionalFieldId)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, searchResultControlType, searchControlType, selectedInstrumentAdditionalFieldId);
        }
        #endregion Methods

        #region ISerializableObject-Member
        public void OnDeserializationCompleted()
        {
        }

        /// <summary>
        /// Always null; this control has no serializable properties of its own.
        /// </summary>
        public ISerializableProperties SerializableProperties
        {
            get { return null; }
        }
        #endregion ISerializableObject-Member

        #region Properties

        /// <summary>
        /// Write-only, and it does nothing once Dispose has set ResultGrid to null.
        /// </summary>
        public bool InstrumentColumnVisible
        {
            set
            {
                if (ResultGrid != null)
                {
                    if (value)
                    {
                        ResultGrid.ShowInstrumentColumn();
                    }

                    else
                    {
                        ResultGrid.HideInstrumentColumn();
                    }
                }
            }
        }


        #endregion Properties

        #region Appearance

        /// <summary>
        /// Applies the appearance to the pager, the container, this control and the grid, in that
        /// order. The scroll step is then refreshed because the grid's row height may have changed
        /// with the new appearance.
        /// </summary>
        public IContentAppearance ContentAppearance
        {
            set
            {
                pagerControl.ApplyAppearance(value);
                gridContainer.ApplyAppearance(value);
                AppearanceUtil.ApplyAppearance(this, value, false);
                ResultGrid.ContentAppearance = value;

                if (ResultGrid.GridControl.HeaderRows.Count > 0)
                {
                    gridContainer.ScrollbarHelper.VerticalScrollBar.SmallChange = ResultGrid.GridControl.HeaderRows[0].Height;
                }
            }
        }

        #endregion Appearance

        #region IReportControl-Member

        public event GetReportHeaderDelegate GetReportHeader;

        /// <summary>
        /// Puts the objects in this order: optional header, pager line, then the given objects.
        /// With no GetReportHeader handler, the result is just the pager line followed by
        /// reportObjects.
        /// </summary>
        internal IReportObject[] ExtendReportObjects(IReportObject[] reportObjects)
        {
            List<IReportObject> reportObjectList = new List<IReportObject>();
            if (GetReportHeader != null)
            {
                bool handled = false;
                // An empty header is passed in by ref, so a handler can fill it, swap it for
                // another table, or set it to null.
                ReportTable reportHeader = new ReportTable(new ReportGrid(), ReportControlInsertType.Next, false);
                GetReportHeader(this, ref reportHeader, ref handled);
                // The section is set only when a handler left a header in place.
                if (reportHeader != null)
                    reportHeader.TargetReportSection = ReportSection.PageHeader;

                if (handled && reportHeader != null)
                {
                    reportObjectList.Add(reportHeader);
                }
            }
            reportObjectList.Add(CreateReportPager());
            reportObjectList.AddRange(reportObjects);

            return reportObjectList.ToArray();
        }

        /// <summary>
        /// Makes a single-cell line, 400 wide and without a border, for the page header from the
        /// "SRG.Seite_von" translation. When the pager reports no pages, the page count goes into
        /// both slots, giving "0 of 0" instead of using the current page.
        /// </summary>
        private ReportTable CreateReportPager()
        {
            string pagerInfoText = String.Empty;
            if (pagerControl.PageCount > 0)
            {
                pagerInfoText = String.Format(AppUtils.Translations["SRG.Seite_von"], pagerControl.CurrentPage, pagerControl.PageCount);
            }
            else
            {
                pagerInfoText = String.Format(AppUtils.Translations["SRG.Seite_von"], pagerControl.PageCount, pagerControl.PageCount);
            }

            ReportTable rt = ReportTable.CreateSingleCell(pagerInfoText, 400, ResultGrid.ContentAppearance, ReportControlInsertType.BelowOnly, false, 0, 0);
            rt.TargetReportSection = ReportSection.PageHeader;
            rt.BorderColor = Color.Transparent;
            return rt;
        }

        /// <summary>
        /// Returns only the grid's objects; the header and pager line are added separately by
        /// ExtendReportObjects.
        /// </summary>
        public IReportObject[] GetReportObjects()
        {
            return ResultGrid.GetReportObjects();
        }

        #endregion

        #region IConnectableControl Interface Member

        public event UserRowSelectionChangedHandler UserRowSelectionChanged;

        public event UserRowDraggedHandler UserDragged;

        public event GridMouseWheelHandler GridMouseWheel;

        #endregion

        #region Dispose
        /// <summary>
        /// Guards Dispose so a second call returns at once.
        /// </summary>
        private bool isDisposed = false;
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Handlers are removed from each child before it is disposed. The container's tables are
        /// removed while the grid still exists, and the container itself is disposed last, just
        /// before the base class. Each field is set to null so later calls skip the disposed child.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (isDisposed)
                return;
            // Stops a load arriving after disposal from wiring handlers to controls that have
            // already been disposed.
            this.IsLoaded = true;    //prevent OnLoad
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            SizeChanged -= Control_SizeChanged;

            if (pagerControl != null)
            {
                pagerControl.PageNumberChanged -= pagerControl_PageNumberChanged;
                pagerControl.PagingActionChanged -= pagerControl_PagingActionChanged;
                pagerControl.Dispose();
                pagerControl = null;
            }

            if (gridContainer != null)
            {
                gridContainer.RemoveAllTables();
            }

            if (ResultGrid != null)
            {
                ResultGrid.UserRowSelectionChanged -= SearchResultGridContainer_UserRowSelectionChanged;
                ResultGrid.UserDragged -= ResultGrid_UserDragged;
                ResultGrid.CellDoubledClicked -= ResultGrid_CellDoubledClicked;
                ResultGrid.ColumnSortChanged -= ResultGrid_ColumnSortChanged;

                ResultGrid.GridControl.SizeChanged -= Control_SizeChanged;
                ResultGrid.Dispose();
                ResultGrid = null;
            }

            if (gridContainer != null)
            {
                gridContainer.Dispose();
                gridContainer = null;
            }
            base.Dispose(disposing);
            isDisposed = true;
        }


        #region IDisposable Members

        /// <summary>
        /// The explicit interface call runs the full disposal and stops the finalizer, because
        /// nothing is left to clean up.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Connection

        /// <summary>
        /// Passed on to the grid; does nothing after Dispose.
        /// </summary>
        public void Connect()
        {
            if (ResultGrid != null)
                ResultGrid.Connect();
        }

        /// <summary>
        /// Passed on to the grid; does nothing after Dispose.
        /// </summary>
        public void Disconnect()
        {
            if (ResultGrid != null)
                ResultGrid.Disconnect();
        }
        #endregion

        #endregion Dispose
    }
}
