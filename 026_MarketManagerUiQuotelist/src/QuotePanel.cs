using System;
using Raldator.Util;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using MarketManager.Ui.Controls;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Data;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Search;


using Infragistics.Win.UltraWinToolbars;

using Xceed.Grid;
using MarketManager.Ui.HeadingsManager;

namespace MarketManager.Ui.Quotelist
{
    [Serializable]
    public partial class QuotePanel : FieldsControl, IConnectableControl, System.ComponentModel.ISupportInitialize,
        IControlType, IReportControl, IReportOwner, IFixHeaderTable, ISupportQuotePanelScrollOnRowSelection, IIgnoreApplyAppearance,
        ITooltipTableContainer
    {
        private MarketManager.Ui.Quotelist.Data.QuoteListGovernanceData governanceData;
        private MarketManager.Ui.Quotelist.Data.MinMaxList minMaxList;
        private MarketManager.Ui.Quotelist.Data.FieldIdCellViewerList fieldIdCellViewerList;
        protected MarketManager.Ui.Quotelist.Rows.QuotelistColumnManagerRow columnManagerRow;
        protected MarketManager.Ui.Quotelist.Rows.QuotelistColumnManagerRow columnManagerRowHeader = null;
        private System.Collections.Generic.HashSet<Infragistics.Win.UltraWinToolbars.TextBoxTool> testBoxToolKeyDownList = new System.Collections.Generic.HashSet<Infragistics.Win.UltraWinToolbars.TextBoxTool>();
        private System.Collections.Generic.Dictionary<long, MarketManager.Ui.Quotelist.Cells.QuotelistValueCell> paintUpdateListCell = new System.Collections.Generic.Dictionary<long, MarketManager.Ui.Quotelist.Cells.QuotelistValueCell>();
        private System.Collections.Generic.Dictionary<Xceed.Grid.Row, System.DateTime> paintUpdateListRow = new System.Collections.Generic.Dictionary<Xceed.Grid.Row, DateTime>();
        private object paintUpdateLock = new object();
        protected MarketManager.Ui.Quotelist.Data.FieldCellRelation fieldCellRelation = new MarketManager.Ui.Quotelist.Data.FieldCellRelation();
        protected object fieldCellRelationLock = new object();
        protected internal System.Drawing.Point m_mouseLocation = System.Drawing.Point.Empty;
        private System.Drawing.Point m_mousePosition = System.Drawing.Point.Empty;
        private int oldPositionBottomSplitter = 0;
        private int oldPositionTopSplitter = 0;
        private int oldPositionTopSplitterFix = 0;        
        private bool preventDBSymbolCellEditing = false;
        protected bool SymbolKeyIsUpperCasing = true;
        protected bool AllowColumnsWithSameFieldName = true;
        private int countCommentColumns = 0;
        private MarketManager.Ui.Quotelist.Columns.QuoteListColumn selectedColumn = null;        
        private MarketManager.Ui.Quotelist.Columns.QuoteListColumn sortColumn = null;
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        private System.Windows.Forms.Timer SORT_TIMER = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer repaintTimer = new System.Windows.Forms.Timer();
        private MarketManager.Ui.Quotelist.Grid.QuoteGrid gridControl;
        private MarketManager.Ui.Quotelist.Splitter.QuotelistSplitterControl topSplitter;
        private MarketManager.Ui.Quotelist.Splitter.QuotelistSplitterControl topSplitterFix;
        private MarketManager.Ui.Quotelist.Splitter.QuotelistSplitterControl bottomSplitter;
        private MarketManager.Ui.Quotelist.CellViewer.ColumnHeaderCellViewer headerCellViewer;
        private MarketManager.Ui.Quotelist.CellViewer.CommentHeaderCellViewer commentHeaderCellViewer;
        private MarketManager.Ui.Quotelist.CellEditors.FieldEditor headerFieldListCellEditor;
        
        private List<Xceed.Grid.Row> rowsToMoveList = new List<Xceed.Grid.Row>();
        private bool canMoveRows = true;
        
        private bool canTextRowBeEnabled = false;
        private bool canTextRowBeEdited = false;
        private bool canSplitterRowBeEnabled = false;
        private bool instrumentColumnCanBeSorted = true;
        private bool _canManualAddRows = true;

        private bool canDragDrop = true;
        private Xceed.Grid.DataRow dataRowTemplate1;
        private Xceed.Grid.VisualGridElementStyle dataRowStyle1;
        private int valueRowHeight = 10;
        /// <summary>
        /// Reference widths in pixels per column index. ManuallyChangedColumnWidths compares
        /// current widths against these.
        /// </summary>
        private Dictionary<int, int> columnWidths = new Dictionary<int, int>();
        protected bool isFooterPresent = false;
        protected bool isHeaderPresent = false;

        private Xceed.Grid.VisualGridElement lastGridElementOnLeftMouseDown = null;
        private System.Collections.Generic.Dictionary<string, int> columnsWithSameNameCount = new System.Collections.Generic.Dictionary<string, int>();

        private object gdiLock = new object();
        private System.Drawing.Rectangle m_clipRectangle = System.Drawing.Rectangle.Empty;
        protected MarketManager.Ui.Quotelist.Header.QuotelistHeaderControl headerControl = null;
        protected MarketManager.Ui.Quotelist.Header.QuotelistHeaderControl headerControlFix = null;
        protected MarketManager.Ui.Quotelist.Footer.QuotelistFooterControl footerControl = null;
        protected Xceed.Grid.SortDirection oldSortDirection = SortDirection.None;

        private System.Collections.Generic.List<MarketManager.Ui.HeadingsManager.QuotelistColumnProperty> commentColumns = new System.Collections.Generic.List<QuotelistColumnProperty>();
        private bool canUpdate = false;        
        private int rowHeight = 20;

        private SearchDialogHelper searchDialogHelper = null;
        
        protected MarketManager.Ui.HeadingsManager.StandardQuoteListHeader standardQuoteListHeaders;

        private bool isDisplayed = true;

        private ArbitragePanelStatus status = ArbitragePanelStatus.Default;
        private Raldator.Gdi.GdiGraphics gdiGraphics;
        private Raldator.Gdi.GdiGraphics gdiHeaderGraphics;

        private System.Windows.Forms.Panel headerPanelFix;
        private CellToolTip toolTip;

        public const string PopupMenuDerivates = "PM_DERIVATIVE_DZ";
        public const string PopupMenuPdf = "PM_QUOTELIST_PDF";

        public System.EventHandler<MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs> ToolClick;
        public System.EventHandler<Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs> BeforeToolDropDown;
        private string underlyingUserHeader;
        private string underlyingHeader;

        private System.Collections.Generic.List<Xceed.Grid.Column> sortedGridControlColumns = new System.Collections.Generic.List<Xceed.Grid.Column>();
        private bool isHandlingBeforeToolDropDown = false;
        private System.DateTime timeTest = System.DateTime.Now;

        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        public QuotePanel() : base()
        {
            // These defaults are set before InitializeComponent, so nothing that runs later in the
            // constructor sees the property initialiser values.
            this.CanManualDeleteRows = false;
            this.AutoSortGrid = true;
                        
            this.standardQuoteListHeaders = new StandardQuoteListHeader();

            // InitializeComponent creates gridControl and dataRowStyle1, and the rest of the
            // constructor uses both, so it must run first.
            this.InitializeComponent();

            // Everything below runs only when MainUi.Instance is set. Otherwise headerGrid,
            // governanceData, both manager rows, exportHelper, the search helper and the tooltip
            // all stay null, which is why later members check headerGrid and exportHelper for
            // null.
            if (MainUi.Instance != null)
            {
                //unbind fixed headers from Xceed gridcontrol
                gridControl.FixedHeaderRows.Clear();

                headerGrid = new Grid.QuoteGrid();

                Core.AppUtils.Logger.Info("QuotePanel.ctor: gridControl.GetHashCode() = " + gridControl.GetHashCode() +
                    " headerGrid.GetHashCode() = " + headerGrid.GetHashCode());

                headerPanelFix = new Panel();
                this.Controls.Add(headerPanelFix);

                headerGrid.BorderStyle = BorderStyle.None;
                headerGrid.FixedColumnSplitter.Visible = false;
                headerGrid.FixedColumnSplitter.Width = 0;

                headerGrid.RowSelectorPane.Visible = false;
                headerGrid.RowSelectorPane.Width = 0;
                headerGrid.ScrollBars = GridScrollBars.ForcedBoth;

                // The header grid shares dataRowStyle1 with gridControl, so both trim cell text
                // the same way.
                headerGrid.DataRowTemplateStyles.Add(dataRowStyle1);
                headerGrid.FixedHeaderRows.Clear();

                // Key events from the header grid go to the same handlers as the main grid.
                // GridControl_KeyUp is attached here, and in InitializeComponent only
                // gridControl's KeyDown and KeyUp are wired.
                headerGrid.KeyDown += new KeyEventHandler(QUOTE_GRID_KeyDown);
                headerGrid.KeyUp += new KeyEventHandler(GridControl_KeyUp);
                headerGrid.KeyUp += new KeyEventHandler(QUOTE_GRID_KeyUp);            

            columnManagerRow = new QuotelistColumnManagerRow();
            columnManagerRowHeader = new QuotelistColumnManagerRow();

            // Deserialize may return null. The fallback means FieldIdCellViewerList and MinMaxList
            // are always built from a non-null governance object, so they must be created after
            // this check.
            this.governanceData = QuoteListGovernanceData.Deserialize();

            if (this.governanceData == null)
            {
                this.governanceData = new QuoteListGovernanceData();
            }

            this.fieldIdCellViewerList = new FieldIdCellViewerList(this.governanceData);
            this.minMaxList = new MinMaxList(this.governanceData);

            // Each grid gets its own manager row instance rather than sharing one. ManagerRow is
            // assigned before the row is added to FixedHeaderRows.
            gridControl.ManagerRow = columnManagerRow;
            headerGrid.ManagerRow = columnManagerRowHeader;
            
            gridControl.FixedHeaderRows.Add(columnManagerRow);
            headerGrid.FixedHeaderRows.Add(columnManagerRowHeader);

            this.standardQuoteListHeaders.LoadMetaData();

            this.AddControls();

                // The header grid is placed into headerPanelFix only after AddControls has run.
                headerPanelFix.Controls.Add(headerGrid);

                // With Dock set to None, the panel does not stretch the header grid, so its bounds
                // must be set explicitly.
                headerGrid.Dock = DockStyle.None;

                this.gridControl.ColumnAdded += new ColumnAddedEventHandler(quoteGrid_ColumnAdded);
                this.gridControl.SelectedRowsChanged += gridControl_SelectedRowsChanged;
                this.headerGrid.SelectedRowsChanged += headerGrid_SelectedRowsChanged;                

                this.searchDialogHelper = new MarketManager.Ui.Quotelist.Search.SearchDialogHelper(this);

                exportHelper = new ExportHelper(this, this.ExportSettings);

                CreateGdiGraphics();

                toolTip = new CellToolTip(this);
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            if (this.Parent != null)
            {
                // Logging the same hash code as the constructor ties these entries to one panel
                // instance.
                Core.AppUtils.Logger.Info("QuoteListe mit gridControl.GetHashCode() = " + gridControl.GetHashCode() +
                    " hat den neuen Parent: " + this.Parent.GetType());
            }
        }

        #region Komponenten generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        protected void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuotePanel));
            this.gridControl = new MarketManager.Ui.Quotelist.Grid.QuoteGrid(this.components);
            this.dataRowTemplate1 = new Xceed.Grid.DataRow();
            this.dataRowStyle1 = new Xceed.Grid.VisualGridElementStyle();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).BeginInit();
            this.SuspendLayout();
            // 
            // quoteGrid
            // 
            this.gridControl.AllowCellNavigation = true;
            this.gridControl.AllowDrop = true;
            this.gridControl.BackColor = System.Drawing.Color.White;
            this.gridControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridControl.DataRowTemplate = this.dataRowTemplate1;
            this.gridControl.DataRowTemplateStyles.Add(this.dataRowStyle1);
            this.gridControl.FixedColumnSplitter.Visible = false;
            resources.ApplyResources(this.gridControl, "quoteGrid");
            this.gridControl.HideSelection = true;
            this.gridControl.InactiveSelectionBackColor = System.Drawing.Color.WhiteSmoke;
            this.gridControl.InactiveSelectionForeColor = System.Drawing.Color.DarkGray;
            this.gridControl.Name = "quoteGrid";
            this.gridControl.OverrideUIStyle = true;
            this.gridControl.RowSelectorPane.AllowDrop = true;
            this.gridControl.RowSelectorPane.AllowRowResize = false;
            this.gridControl.RowSelectorPane.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.gridControl.RowSelectorPane.Visible = false;
            this.gridControl.RowSelectorPane.Width = ((int)(resources.GetObject("quoteGrid.RowSelectorPane.Width")));
            this.gridControl.SelectionBackColor = System.Drawing.Color.Transparent;
            this.gridControl.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.gridControl.SelectionVisualStyle.OverrideUIStyle = true;
            this.gridControl.SingleClickEdit = true;
            this.gridControl.SynchronizeDetailGrids = false;
            this.gridControl.UIVirtualizationMode = Xceed.Grid.UIVirtualizationMode.None;
            this.gridControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QUOTE_GRID_KeyDown);
            this.gridControl.SizeChanged += new System.EventHandler(this.QUOTE_GRID_SizeChanged);
            this.gridControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.QUOTE_GRID_KeyUp);
            this.gridControl.UserRowSelectionChanged += new Grid.QuoteGrid.RowSelectionChangedHandler(gridControl_UserRowSelectionChanged);
            // 
            // dataRowTemplate1
            // 
            resources.ApplyResources(this.dataRowTemplate1, "dataRowTemplate1");
            this.dataRowTemplate1.AllowCellNavigation = false;
            this.dataRowTemplate1.RowSelector.AccessibleDefaultActionDescription = resources.GetString("dataRowTemplate1.RowSelector.AccessibleDefaultActionDescription");
            this.dataRowTemplate1.RowSelector.AccessibleDescription = resources.GetString("dataRowTemplate1.RowSelector.AccessibleDescription");
            this.dataRowTemplate1.RowSelector.AccessibleName = resources.GetString("dataRowTemplate1.RowSelector.AccessibleName");
            // 
            // dataRowStyle1
            // 
            this.dataRowStyle1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // QuotePanel
            // 
            this.Controls.Add(this.gridControl);
            resources.ApplyResources(this, "$this");
            this.Name = "QuotePanel";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        bool headerBoxFix = false;

        private bool rowHeightOptimized = false;

        private int sortTimerInterval = 30;

        #region Properties

        ExportHelper exportHelper;
        public ExportSettings ExportSettings
        {
            get
            {
                // Returns null while no helper exists, for example when the constructor skipped
                // the MainUi-dependent setup.
                if (exportHelper != null)
                {
                    return exportHelper.ExportSettings;
                }
                return null;
            }
            // Any previous helper is disposed before a new one replaces it. The setter always
            // creates a helper, even for a null value, so afterwards the getter no longer returns
            // null merely because no helper existed.
            set
            {
                if (exportHelper != null)
                {
                    exportHelper.Dispose();
                    exportHelper = null;
                }
                exportHelper = new ExportHelper(this, value);
            }
        }

        public virtual string PopupColumnMenuKey
        {
            get { return String.Empty; }
        }

        bool columnHeaderFix = true;

        bool alternateRowsColored = true;
        IContentAppearance contentAppearance;

        public IContentAppearance ContentAppearance
        {
            get { return contentAppearance; }
            set
            {
                this.contentAppearance = value;

                // The sort timer is stopped while styles, row heights, alternating colours and
                // column widths are rebuilt, and restarted once they are done. A sort tick in
                // between would work on half-applied layout.
                this.SORT_TIMER.Stop();

                AppearanceUtil.ApplyAppearance(gridControl, contentAppearance);
                AppearanceUtil.ApplyAppearance(headerGrid, contentAppearance);

                // The painter is created only on the first assignment, and its
                // RepaintEnabledChanged handler is attached only then. Later assignments just swap
                // the appearance, so the handler is never subscribed twice.
                if (valuePainter == null)
                {
                    valuePainter = new ContentPainter(contentAppearance);
                    valuePainter.RepaintEnabledChanged += new EventDelegate<PainterBase, bool>(contentPainter_RepaintEnabledChanged);
                }
                else
                {
                    valuePainter.Appearance = contentAppearance;
                }

                // Text rows are styled only when enabled and when the appearance implements
                // ITableTextRowAppearance. The header and footer controls are created lazily the
                // first time this holds.
                if (canTextRowBeEnabled && this.contentAppearance is ITableTextRowAppearance)
                {
                    if (this.headerControl == null)
                    {
                        this.AddHeaderAndFooterControls();
                    }

                    AppearanceUtil.ApplyAppearance(this.headerControl, contentAppearance);
                    AppearanceUtil.ApplyAppearance(this.headerControlFix, contentAppearance);
                    AppearanceUtil.ApplyAppearance(this.footerControl, contentAppearance);

                    this.headerControl.DefaultAppearance = this.contentAppearance as ITableTextRowAppearance;
                    this.headerControlFix.DefaultAppearance = this.contentAppearance as ITableTextRowAppearance;
                    this.footerControl.DefaultAppearance = this.contentAppearance as ITableTextRowAppearance;

                    // The appearance must also implement ITableGridColorAppearance. The "as" cast
                    // yields null otherwise, and reading TableGridColor then throws a
                    // NullReferenceException.
                    Color tableGridColor = (this.contentAppearance as ITableGridColorAppearance).TableGridColor;
                    this.headerControl.BorderColor = tableGridColor;
                    this.headerControlFix.BorderColor = tableGridColor;
                    this.footerControl.BorderColor = tableGridColor;

                    this.topSplitter.BackColor = tableGridColor;
                    this.topSplitterFix.BackColor = tableGridColor;
                    this.bottomSplitter.BackColor = tableGridColor;

                    ApplyTextRowAppearance();
                }

                // Every grid column must be a QuoteListColumn, or the foreach cast throws. Only
                // columns with a non-empty ColumnStyle get their own style reapplied on top of the
                // theme.
                foreach (QuoteListColumn quotelistColumn in this.QUOTE_GRID.Columns)
                {
                    if (quotelistColumn.ColumnStyle != null && !quotelistColumn.ColumnStyle.IsEmpty())
                    {
                        ApplyColumnAppearance(quotelistColumn, quotelistColumn.ColumnStyle);
                    }
                }

                this.ClearGridBackImages();

                SetControlsWidth();
                InitRowsHeight();
                RebuildRowAlternate();
                this.gridControl.Refresh();

                // Column auto-sizing runs after the grid has been refreshed with the new row
                // heights and styles.
                AutoSizeColumns(false);

                 this.SORT_TIMER.Start();

                this.Refresh();

                // The fixed header panel is rebuilt after the refresh.
                InitHeaderPanel(true);
                        
                var parent = this.Parent as Control;
                if (parent != null)
                {
                    // Parents holding several serializable property sets receive the colour
                    // through OnPanelBackColorChanged instead of having their BackColor set. With
                    // no subscriber the colour is dropped. Both branches require the appearance to
                    // implement IDefaultColorsAppearance.
                    if (parent is ISerializableControl && (parent as ISerializableControl).SerializableProperties is IMultipleSerializableProperties)
                    {
                        if(OnPanelBackColorChanged != null)
                        OnPanelBackColorChanged((this.contentAppearance as IDefaultColorsAppearance).DefaultBackground);
                    }
                    else
                    {
                        parent.BackColor = (this.contentAppearance as IDefaultColorsAppearance).DefaultBackground;
                    }
                    
                    // The parent is invalidated in both branches so that its new background gets
                    // painted.
                    parent.Invalidate();
                }

                // The tooltip follows the same appearance as the grids.
                AppearanceUtil.ApplyAppearance(this.toolTip, contentAppearance);
            }
        }

        private ContentPainter valuePainter;

        public ContentPainter ValuePainter
        {
            get
            {
                return valuePainter;
            }
            protected set
            {
                valuePainter = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ArbitragePanelStatus Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MarketManager.Ui.Quotelist.Grid.QuoteGrid GridControl
        {
            get
            {
                return this.gridControl;
            }

            // Only the field is replaced. Event handlers wired in the constructor and
            // InitializeComponent stay attached to the previous grid instance.
            set
            {
                this.gridControl = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MarketManager.Ui.Quotelist.Grid.QuoteGrid HeaderGrid
        {
            get { return headerGrid; }
            set { headerGrid = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsHeaderPresent
        {
            get
            {
                return this.isHeaderPresent;
            }
            set
            {
                this.isHeaderPresent = value;
            }
        }

        Grid.QuoteGrid headerGrid;
        bool hasDoubleClick;
        private const string pm_tool_userHeading = "PM_QUOTELIST_USER_HEADER";
        private const string pm_tool_otherHeading = "PM_QUOTELIST_OTHER_HEADER";
        private const string toolbar_prefix = "PM_QUOTELIST.";
        /// <summary>
        /// Feld, das die selektierte Spalte speichert
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected MarketManager.Ui.Quotelist.Columns.QuoteListColumn SelectedColumn
        {
            get { return selectedColumn; }
            set { selectedColumn = value; }
        }

        /// <summary>
        /// True, wenn die Zeilen per Drag and Drop verschoben werden können; sonst false
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanMoveRows
        {
            get { return canMoveRows; }
            set { canMoveRows = value; }
        }

        public bool CanTextRowBeEnabled
        {
            get { return canTextRowBeEnabled; }
            set { canTextRowBeEnabled = value; }
        }

        public bool CanTextRowBeEdited
        {
            get { return canTextRowBeEdited; }
            set
            {
                canTextRowBeEdited = value;
                // Only headerControl is checked, but footerControl and headerControlFix are
                // written too, so all three are expected to exist together. While they do not
                // exist, the value is only stored in the field.
                if (headerControl != null)
                {
                    headerControl.CanEdit = value;
                    footerControl.CanEdit = value;
                    headerControlFix.CanEdit = value;
                }
            }
        }

        public bool CanSplitterRowBeEnabled
        {
            get { return canSplitterRowBeEnabled; }
            set { canSplitterRowBeEnabled = value; }
        }

        public bool CanShowFieldEditor
        {
            get { return this.gridControl.CanShowFieldEditor; }
            set 
            {
                this.gridControl.CanShowFieldEditor = value;

                // headerGrid is null when the constructor skipped the MainUi-dependent setup. The
                // getter reports only gridControl's setting.
                if (this.headerGrid != null)
                {
                    this.headerGrid.CanShowFieldEditor = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InstrumentColumnCanBeSorted
        {
            get { return instrumentColumnCanBeSorted; }
            set { instrumentColumnCanBeSorted = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFooterPresent
        {
            get { return isFooterPresent; }
            set { isFooterPresent = value; }
        }

        public System.Windows.Forms.Control TopLevelContainer
        {
            get
            {
                Control topLevel = null;

                topLevel = this.Parent;

                // The search starts at Parent, so the panel never returns itself even though it
                // implements IControlType. The result is null when no ancestor implements the
                // interface.
                while (topLevel != null && !(topLevel is IControlType))
                {
                    topLevel = topLevel.Parent;
                }

                return topLevel;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Xceed.Grid.GridControl QUOTE_GRID
        {
            // Same object as GridControl, exposed as the base Xceed type.
            get { return this.gridControl; }
        }

            /// <summary>
            /// Get all instruments in Dataset.
            /// </summary>
            /// <returns>string array with the instruments in Dataset.</returns>
            ///
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] Instruments
        {
            get
            {
                    return this.Fields.GetInstruments();
            }
        }
        /// <summary>
        /// Instrumentsspalte ist bzw. wird angezeigt.
        /// </summary>
        /// <returns>bool</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool InstrumentColumnVisible
        {
            get
            {
                bool result = false;
                QuotelistInstrumentColumn instrumentColumn = this.InstrumentColumn;
                if (instrumentColumn != null)
                {
                    result = instrumentColumn.Visible;
                }

                return result;
            }
            set
            {
                // The setter changes every instrument column, while the getter reads only the
                // first one found. Widths and heights are recalculated afterwards because a shown
                // or hidden column changes the layout.
                foreach (MarketManager.Ui.Quotelist.Columns.QuoteListColumn column in this.gridControl.Columns)
                {
                    if (column is MarketManager.Ui.Quotelist.Columns.QuotelistInstrumentColumn)
                    {
                        column.Visible = value;
                    }
                }

                SetControlsWidth();
                SetControlHeightAndPosition();
            }
        }
        /// <summary>
        /// Instrument-Spalte
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private QuotelistInstrumentColumn InstrumentColumn
        {
            get
            {
                QuotelistInstrumentColumn result = null;

                foreach (QuoteListColumn column in this.gridControl.Columns)
                {
                    if (column is QuotelistInstrumentColumn)
                    {
                        result = column as QuotelistInstrumentColumn;
                        break;
                    }
                }

                return result;
            }
        }
        /// <summary>
        /// Spalte, nach der sortiert ist
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QuoteListColumn SortColumn
        {
            get { return sortColumn; }
        }

        /// <summary>
        /// Attribut, das angibt, ob man den Inhalt der Zellen der Symbol-Spalte editieren kann
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PreventDBSymbolCellEditing
        {
            get
            {
                return this.preventDBSymbolCellEditing;
            }
            set
            {
                preventDBSymbolCellEditing = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoSortGrid { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanManualDeleteRows { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanManualAddColumns { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.DockStyle GridDockStyle
        {
            get
            {
                return this.gridControl.Dock;
            }
            set
            {
                this.gridControl.Dock = value;
            }
        }

        private List<MarketManager.Ui.Quotelist.Columns.QuoteListColumn> ManuallyChangedColumnWidths
        {
            get
            {
                List<MarketManager.Ui.Quotelist.Columns.QuoteListColumn> result = new List<QuoteListColumn>();

                foreach (MarketManager.Ui.Quotelist.Columns.QuoteListColumn column in this.gridControl.Columns)
                {
                    // columnWidths is keyed by column index and must hold an entry for every
                    // column, or the indexer throws KeyNotFoundException. Example: a stored width
                    // of 80 for index 2 and a current width of 95 puts column 2 in the result.
                    if (this.columnWidths[column.Index] != column.Width)
                    {
                        result.Add(column);
                    }
                }

                return result;
            }
        }

        #endregion Properties

        #region Events
        public event System.EventHandler<MarketManager.Ui.Quotelist.Cells.CellClickedEventArgs> CellDoubledClicked;

        public event System.EventHandler<MarketManager.Ui.Quotelist.Columns.QuoteListColumnSortChangedEventArgs> ColumnSortChanged;

        public event System.EventHandler OnInstrumentsChanged;
        #endregion Events

        #region Navigator Eventhandling

        #region Split Navigator
        public event EventHandler HeightChanged;

        public event EventHandler WidthChanged;

        // Repeat of the delegate in QuotePanel.DelegatesAndReport.cs, which compiles.
#if QUOTEPANEL_REPEATS
        public delegate void OnPanelBackColorChangedHandler(Color color);
#endif

        public event OnPanelBackColorChangedHandler OnPanelBackColorChanged;

        // Repeat of the delegate in QuotePanel.DelegatesAndReport.cs, which compiles (InitHeaderPanel raises OnRepaintHeader with the panel).
#if QUOTEPANEL_REPEATS
        public delegate void RepaintHeader(string hdrSrt);
#endif

        public event RepaintHeader OnRepaintHeader;

        // Repeat of the delegate in QuotePanel.DelegatesAndReport.cs, which compiles (ExportHelper's handler takes the panel).
#if QUOTEPANEL_REPEATS
        internal delegate void RecapReceivedHandler(object sender, RecapMessageParametersEventArgs parameters);
#endif
        internal event RecapReceivedHandler OnRecapReceivedQuotePanel;

        #endregion

        #endregion Navigator Eventhandling

        #region Methoden
        public bool IsParentDZIndexList = false;

        #region Felder

        /// <summary>
        /// ermöglicht das Sortieren und schnelle Drag and Drop der Gridelements
        /// </summary>
        protected List<Xceed.Grid.Row> initialRowListBeforeSort = new List<Row>();

        #endregion Felder

        private bool gridVisible = true;

        /// <summary>
        /// active Theme supports so called Old Style 
        /// </summary>
        public bool ActiveThemeSupportsOldStyle = false;

        #endregion

        private int addAndRemoveSuspended = 0;

        protected Xceed.Grid.ValueCell mouseupCell = null;

        private Point m_mouseDownLocation = Point.Empty;

        private bool disposed = false;

        #region Header

        private string popupMenuKey = "PM_QUOTE_LIST";
        private string headerPopupMenuKey = "PM_COLUMN_QUOTE";

        #endregion Header

        private bool isInitializing = false;

        /// <summary>
        /// While initializing, workspace changes are not reported (ISupportInitialize).
        /// </summary>
        public void BeginInit()
        {
            isInitializing = true;
        }

        public void EndInit()
        {
            isInitializing = false;
        }

        private bool useShortCut = false;
        protected System.Collections.Generic.List<MarketManager.Ui.Quotelist.Extension.ImageInfo> gridBackImages = new System.Collections.Generic.List<MarketManager.Ui.Quotelist.Extension.ImageInfo>();
        private bool canPaintBackImages = false;
        private bool canSubscribeSymbolField = true;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool canManualAddRows
        {
            get { return _canManualAddRows; }
            set { _canManualAddRows = value; }
        }
    }
}
