/*
 * Hosts a scrollable window that stacks a primary arbitrage grid and, when the permission check
 * passes and the control can be created, a second grid for the same instrument beneath it. The
 * constructor builds both panels from an ArbitrageTableElement and wires their events.
 * arbitrageObjects holds the panels in top-to-bottom order, and layout, autosizing, reporting and
 * coordinate translation all walk that list. Instrument changes and incoming instrument lists
 * clear the list, re-add the tables to the base scroll container and restack them. Settings are
 * written back into the shared properties object, and saved scroll positions are restored once the
 * host calls ControlDisplayed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;

using MarketManager.Data;
using static MarketManager.Data.DataCore.Permissions;
using MarketManager.Data.Fields;
using MarketManager.Data.Update;
using MarketManager.Ui;
using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Style;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Tools;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Look;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Frame.Quotes;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.HeadingsManager;

using Xceed.Grid;
using BRANODOR.Workspace;

using DataObject = MarketManager.Ui.DataObject;


namespace BRANODOR.Quotes
{
    /// <summary>
    /// Most members forward to arbitragePanel, which exists only if construction ran with
    /// MainUi.Instance set and an ArbitrageTableElement as properties.
    /// </summary>
    [Serializable]
    public class ArbitrageWindow : ScrollableTableControl, ISerializableControl, ICompositeInstrumentControl, IDataContextOwner,
                                IControlType, IToolEventHandler, IInstrumentControl, IBookmarkControl, ISetDataObjectControl,
                                IFillDataObjectControl, IReportControl, IDisplayedNotificationControl, IReportOwner, IAutoSizeControl,
                                ITitleControl, IToolFieldDataCopy, IEventControl, INotifyDisplay
    {
        /// <summary>
        /// Both image lists are filled from embedded resources in InitializeComponent and owned by
        /// components, so disposing components releases them.
        /// </summary>
        private System.Windows.Forms.ImageList IL_PRINT_NORMAL_16;
        private System.Windows.Forms.ImageList IL_NORMAL;

        private System.Windows.Forms.OpenFileDialog OPEN_DIALOG;
        private System.Windows.Forms.SaveFileDialog SAVE_DIALOG;

        private const string popup_menu = "PM_ARBITRAGE_WINDOW";
        private const string popup_menu_panel = "PM_ARBITRAGE";
        private const string defaultSectype = "Arbitrage Liste";


        /// <summary>
        /// Created and given its metadata in Initialize, before any panel is built.
        /// </summary>
        private StandardQuoteListHeader standardQuoteListHeaders;
        private IContainer components = null;

        /// <summary>
        /// Primary grid, always the first entry of arbitrageObjects; it is the fallback target for
        /// tool clicks and the source of Instrument and Title.
        /// </summary>
        private ArbitragePanel arbitragePanel = null;
        /// <summary>
        /// Stays null unless the permission check passes and CreateControl returns true; every use
        /// in this class checks it for null first.
        /// </summary>
        private ReutersArbitrageQuoteControl reutersArbitragePanel = null;
        private List<QuotePanel> autoSizeQuotePanels = new List<QuotePanel>();
        private ControlAutoSizeMode autoSizeMode = ControlAutoSizeMode.None;
        /// <summary>
        /// Single settings object shared with both panels through SetSettings and with the theme
        /// helper; the SerializableProperties getter and the configuration dialog write into it.
        /// </summary>
        private ArbitrageTableElement properties;
        private ThemeManagerHelper themeManagerHelper = null;
        /// <summary>
        /// Set true only as the constructor's last step, so SerializableProperties does not read
        /// panel state during construction.
        /// </summary>
        private bool initializeSerializableProperties = false;
        /// <summary>
        /// The order of entries is the vertical stacking order. Entry 0 is arbitragePanel and the
        /// optional second panel follows it. Offsets in ArrangeGrids and in the drag and
        /// row-selection translation are sums of the heights of earlier entries.
        /// </summary>
        private List<QuotePanel> arbitrageObjects;
        private ControlEventHelper controlEventHelper;
        /// <summary>
        /// Last panel clicked. It receives dropdown, value-change and field-copy requests and stays
        /// null until a click occurs.
        /// </summary>
        private QuotePanel selectedQuotePanel;

        /// <summary>
        /// Steps run in a fixed order. dataContext must exist before Initialize hands it to the
        /// panels, and Initialize must run before the theme helper, whose callback touches the
        /// panels. No panel is created when MainUi.Instance is null or properties is another type.
        /// </summary>
        public ArbitrageWindow(ISerializableProperties properties)
        {
            this.InitializeComponent();
            // Null when no MainUi instance exists; Initialize copies this value into both panels.
            this.dataContext = MainUi.Instance?.DataCore.DataContextManager.GetContext(this);
            this.controlEventHelper = new ControlEventHelper(this);

            if (MainUi.Instance != null)
            {
                if (properties is ArbitrageTableElement)
                {
                    // Must be assigned before Initialize, because Initialize reads
                    // this.properties, not only its parameter, when applying the appearance.
                    this.properties = properties as ArbitrageTableElement;

                    this.Initialize(this.properties);

                    // The helper invokes ApplyAppearanceChanges with the current theme, which
                    // needs the panels created just above.
                    this.themeManagerHelper = new ThemeManagerHelper(this.ApplyAppearanceChanges, this.properties);

                    this.arbitragePanel.CreateColumns(this.properties);

                    if (this.reutersArbitragePanel != null)
                    {
                        this.reutersArbitragePanel.LoadHeader();
                    }

                    this.arbitragePanel.Click += new EventHandler(this.arbitragePanel_Click);

                    // Forwards to arbitragePanel.Instrument, so restoring the saved instrument
                    // goes through the panel's own setter.
                    this.Instrument = this.properties.Instrument;
                    this.arbitragePanel.ExportSettings = this.properties.ExportSettings;

                    // From here on, reading SerializableProperties refreshes the stored values
                    // from live panel state.
                    this.initializeSerializableProperties = true;
                }
            }
        }

        /// <summary>
        /// Makes the primary grid the target for later tool and field-copy requests.
        /// </summary>
        private void arbitragePanel_Click(object sender, EventArgs e)
        {
            this.selectedQuotePanel = this.arbitragePanel;
        }

        /// <summary>
        /// Starts from a fresh ArbitrageTableElement with default settings.
        /// </summary>
        public ArbitrageWindow()
            : this(new ArbitrageTableElement())
        {
        }

        #region Appearence
        /// <summary>
        /// Pushes the content appearance to each panel and then to the window itself, and
        /// invalidates the window so it repaints with the new look.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            this.arbitragePanel.ContentAppearance = this.properties.Appearances.Content;
            if (this.reutersArbitragePanel != null)
            {
                this.reutersArbitragePanel.ContentAppearance = this.properties.Appearances.Content;
            }

            base.ApplyAppearance(this.properties.Appearances.Content);
            base.Invalidate();
        }
        #endregion

        /// <summary>
        /// Builds the header metadata and the primary panel, adds the optional second panel, wires
        /// events and adds the primary panel to the container. The direct call to
        /// arbitragePanel_InstrumentChanged at the end resets scrolling and rebuilds
        /// arbitrageObjects. This leaves the window in the same state as after any instrument
        /// change.
        /// </summary>
        private void Initialize(ArbitrageTableElement properties)
        {
            this.standardQuoteListHeaders = new StandardQuoteListHeader();
            this.standardQuoteListHeaders.LoadMetaData();

            this.arbitrageObjects = new List<QuotePanel>();
            this.arbitragePanel = new ArbitragePanel();
            this.arbitragePanel.DataContext = this.dataContext;
            this.arbitragePanel.CanShowFieldEditor = true;
            this.arbitragePanel.SetSettings(properties);

            // Both the permission and a successful CreateControl are required; otherwise
            // reutersArbitragePanel remains null.
            if (MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.Reuters))
            {
                if (ReutersArbitrageQuoteControl.CreateControl(out this.reutersArbitragePanel))
                {
                    this.reutersArbitragePanel.DataContext = this.dataContext;
                    this.reutersArbitragePanel.SetSettings(properties);
                    this.reutersArbitragePanel.Click += new EventHandler(this.reutersArbitragePanel_Click);
                    this.reutersArbitragePanel.ReutersInstrumentsReceived += new EventHandler(this.ReutersInstrumentsReceived);
                    // Both panels share the autosize and drag handlers. Those handlers tell the
                    // panels apart by sender or by walking arbitrageObjects.
                    this.reutersArbitragePanel.AutoSizeColumnsCompleted += new EventHandler(this.arbitragePanel_AutoSizeColumnsCompleted);
                    this.reutersArbitragePanel.UserDragged += new UserRowDraggedHandler(this.arbitragePanel_UserDragged);
                    this.reutersArbitragePanel.SizeChanged += new EventHandler(reutersArbitragePanel_SizeChanged);
                }
            }

            this.arbitragePanel.InstrumentChanged += new EventHandler(this.arbitragePanel_InstrumentChanged);
            this.arbitragePanel.UserDragged += new UserRowDraggedHandler(this.arbitragePanel_UserDragged);
            this.arbitragePanel.SizeChanged += new EventHandler(this.arbitragePanel_SizeChanged);
            this.arbitragePanel.ArbitrageInstrumentsReceived += new ArbitragePanel.ArbitrageInstrumentsReceivedHandler(this.arbitragePanel_ArbitrageInstrumentsReceived);
            this.arbitragePanel.AutoSizeColumnsCompleted += new EventHandler(this.arbitragePanel_AutoSizeColumnsCompleted);
            this.arbitragePanel.Location = new Point(0, 0);

            // This addition is cleared and redone by the arbitragePanel_InstrumentChanged call
            // below.
            this.arbitrageObjects.Add(this.arbitragePanel);
            base.AddControl(this.arbitragePanel);

            AppearanceUtil.ApplyAppearance(this, this.properties.Appearances.Content);
            arbitragePanel_InstrumentChanged(this, EventArgs.Empty);
        }

        private void reutersArbitragePanel_Click(object sender, EventArgs e)
        {
            this.selectedQuotePanel = this.reutersArbitragePanel;
        }

        /// <summary>
        /// When a panel's height changes, scrollbars are recomputed first and then any pending
        /// saved position is reapplied. Last, the panels are restacked, because every lower panel's
        /// y depends on the heights above it.
        /// </summary>
        private void arbitragePanel_SizeChanged(object sender, EventArgs e)
        {
            base.RefreshScrollbarsAndHeader();
            AdjustScrollbarValues();
            ArrangeGrids();
        }

        /// <summary>
        /// Same sequence as for the primary panel, so a size change in either grid restacks both.
        /// </summary>
        private void reutersArbitragePanel_SizeChanged(object sender, EventArgs e)
        {
            base.RefreshScrollbarsAndHeader();
            AdjustScrollbarValues();
            ArrangeGrids();
        }

        /// <summary>
        /// Resets the window to hold only the primary grid, scrolled to the origin. The second
        /// panel is detached here and rejoins only in ReutersInstrumentsReceived.
        /// </summary>
        private void arbitragePanel_InstrumentChanged(object sender, EventArgs e)
        {
            // While any panel holds this status, arbitragePanel_AutoSizeColumnsCompleted returns
            // without requesting a size.
            this.arbitragePanel.Status = ArbitragePanelStatus.InstrumentChanged;
            // Scrolls to the origin without raising change notifications.
            this.ScrollbarHelper.SetVerticalScrollbarValueWithoutChange(0);
            this.ScrollbarHelper.SetHorizontalScrollbarValueWithoutChange(0);

            this.arbitrageObjects.Clear();
            base.RemoveAllTables();

            this.arbitragePanel.Location = new Point(0, 0);

            this.arbitragePanel.ResetMinMaxList();
            this.arbitrageObjects.Add(this.arbitragePanel);
            base.AddControl(this.arbitragePanel);

            // The second panel is detached and given the new instrument only when its instrument
            // differs from the primary panel's.
            if (this.reutersArbitragePanel != null && this.reutersArbitragePanel.Instrument != this.arbitragePanel.Instrument)
            {
                this.reutersArbitragePanel.Parent = null;
                this.reutersArbitragePanel.Instrument = this.arbitragePanel.Instrument;
            }

            this.ArrangeGrids();
            base.RefreshScrollbarsAndHeader();
            AdjustScrollbarValues();
        }
        
        /// <summary>
        /// The instrument array is ignored; the primary panel's notification triggers the same
        /// rebuild as the second panel's.
        /// </summary>
        private void arbitragePanel_ArbitrageInstrumentsReceived(string[] instruments)
        {
            ReutersInstrumentsReceived(this, EventArgs.Empty);
        }

        /// <summary>
        /// Requests a host size only once every panel has finished column autosizing. It returns if
        /// any panel is in another state, and also if all panels are already SizeChanged, which
        /// stops a repeat request. Example: panels needing 300x200 and 250x120 with header rows
        /// give a requested size of 304x324. With no header rows at all, the height is fixed at
        /// 100.
        /// </summary>
        private void arbitragePanel_AutoSizeColumnsCompleted(object sender, EventArgs e)
        {
            if (MainUi.Instance != null)
            {
                int i = 0;
                foreach (QuotePanel x in this.arbitrageObjects)
                {
                    if (x.Status == ArbitragePanelStatus.SizeChanged)
                    {
                        i = i + 1;
                    }

                    // One panel still loading or changing instrument blocks the request, even when
                    // the rest are ready.
                    if (x.Status != ArbitragePanelStatus.ColumnsAutoSized && x.Status != ArbitragePanelStatus.SizeChanged)
                    {
                        return;
                    }
                }

                // If all panels are already SizeChanged, the size was already requested; returning
                // avoids sending it again.
                if (i == this.arbitrageObjects.Count)
                {
                    return;
                }

                int height = 0;
                int width = 0;
                int numberOfHeaders = 0;
                foreach (QuotePanel x in this.arbitrageObjects)
                {
                    Size s = x.RequiredBounds;
                    width = Math.Max(width, s.Width);
                    height += s.Height;
                    // Marking each panel SizeChanged makes the next completion event return early
                    // unless a panel's status changes again.
                    x.Status = ArbitragePanelStatus.SizeChanged;
                    numberOfHeaders = numberOfHeaders + x.GridControl.HeaderRows.Count;
                }

                if (numberOfHeaders > 0)
                {
                    MainUi.Instance.AutoSizeRequest(this, new Size(width + 4, height + 4));
                }
                else
                {
                    MainUi.Instance.AutoSizeRequest(this, new Size(width + 4, 100));
                }
            }
        }

        /// <summary>
        /// Converts a row rectangle from panel coordinates to window coordinates by adding the
        /// heights of the panels stacked above the sender. Example: sender is the second panel, the
        /// first is 180 high and the row's y is 40, so p is 220. A sender not in the list gets the
        /// total height of all panels.
        /// </summary>
        private void panel_UserRowSelectionChanged(object sender, Rectangle rowRect)
        {
            int p = 0;
            foreach (Control x in this.arbitrageObjects)
            {
                if (x.Equals(sender))
                {
                    p += rowRect.Location.Y;
                    break;
                }
                p += x.Height;
            }

            QuotePanel q = sender as QuotePanel;
            // Raised only when a subscriber exists and the sender is a QuotePanel, whose header
            // and footer heights are passed along.
            if (this.UserRowSelectionChanged != null && q != null)
            {
                this.UserRowSelectionChanged(sender, rowRect, new Rectangle(rowRect.X, p, rowRect.Width, rowRect.Height), q.HeaderHeight, q.FooterHeight);
            }
        }

        /// <summary>
        /// Translates a drag point from panel to window coordinates in the same way as row
        /// selection. X and AutoScrollOffset pass through unchanged, and y becomes the heights
        /// above the sender plus the drag y.
        /// </summary>
        private void arbitragePanel_UserDragged(object sender, UserDraggedEventArgs eventArgs)
        {
            int offset = 0;
            foreach (Control x in this.arbitrageObjects)
            {
                if (x.Equals(sender))
                {
                    offset += eventArgs.DraggedLocation.Y;
                    break;
                }
                offset += x.Height;
            }

            if (this.UserDragged != null && sender != null)
            {
                this.UserDragged(sender, new UserDraggedEventArgs(new Point(eventArgs.DraggedLocation.X, offset), eventArgs.AutoScrollOffset));
            }
        }

        /// <summary>
        /// Rebuilds the table list with the primary panel first. The second panel is reattached and
        /// appended only when it holds at least one entry in Rics; otherwise it stays detached and
        /// hidden.
        /// </summary>
        private void ReutersInstrumentsReceived(object sender, EventArgs eventArgs)
        {
            if (this.reutersArbitragePanel != null)
            {
                this.reutersArbitragePanel.Parent = null;
                this.arbitrageObjects.Clear();
                base.RemoveAllTables();
                this.arbitrageObjects.Add(this.arbitragePanel);
                base.AddControl(this.arbitragePanel);

                if (this.reutersArbitragePanel.Rics != null && this.reutersArbitragePanel.Rics.Length > 0)
                {
                    this.reutersArbitragePanel.Parent = this;
                    // Each re-add calls AddHeader with a translated caption before the panel joins
                    // the list.
                    this.reutersArbitragePanel.AddHeader(AppUtils.Translations["FRAME.QUOTEWINDOW_Daten von Reuters"], 21);
                    this.arbitrageObjects.Add(this.reutersArbitragePanel);
                    base.AddControl(this.reutersArbitragePanel);
                }

                this.ArrangeGrids();
            }
        }

        /// <summary>
        /// Stacks the panels top to bottom, starting at the base control's Offset. Example: offset
        /// (0,-50) and heights 200 and 150 place the panels at y = -50 and y = 150. Null entries
        /// are skipped and do not advance y.
        /// </summary>
        private void ArrangeGrids()
        {
            this.SuspendLayout();
            Point offset = this.Offset;

            int y = offset.Y;
            int x = offset.X;

            foreach (var o in this.arbitrageObjects)
            {
                if (o != null)
                {
                    // Detaching and reattaching each panel makes it a child of this window again,
                    // including a panel detached earlier.
                    o.Parent = null; ;
                    o.Parent = this;
                    o.Location = new Point(x, y);
                    y = y + o.Height;
                }
            }

            // Layout is suspended during the loop so the new positions are applied in one pass.
            this.ResumeLayout(true);
        }

        #region Component Designer generated code
        /// <summary>
        /// BeforeDispose is raised while everything is still alive, and AfterDispose only after
        /// base.Dispose. Handlers are removed before each panel is disposed so late panel events no
        /// longer reach this window. The panels are released whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            AppUtils.Logger.Info("Dispose ArbitrageWindow");
            this.OnBeforeDispose();

            if (this.controlEventHelper != null)
            {
                this.controlEventHelper.Dispose();
                this.controlEventHelper = null;
            }
            this.selectedQuotePanel = null;

            // Removes the drag handlers wired in InitializeComponent.
            this.DragEnter -= this.QuoteWindow_DragEnter;
            this.DragDrop -= this.QuoteWindow_DragDrop;

            this.arbitrageObjects?.Clear();

            if (this.arbitragePanel != null)
            {
                // The theme helper is disposed only inside this check, which matches construction,
                // where it is created after the panel.
                if (this.themeManagerHelper != null)
                {
                    this.themeManagerHelper.Dispose();
                    this.themeManagerHelper = null;
                }

                this.arbitragePanel.InstrumentChanged -= this.arbitragePanel_InstrumentChanged;
                this.arbitragePanel.Click -= this.arbitragePanel_Click;
                this.arbitragePanel.SizeChanged -= this.arbitragePanel_SizeChanged;
                this.arbitragePanel.ArbitrageInstrumentsReceived -= this.arbitragePanel_ArbitrageInstrumentsReceived;
                this.arbitragePanel.AutoSizeColumnsCompleted -= this.arbitragePanel_AutoSizeColumnsCompleted;
                this.arbitragePanel.UserDragged -= this.arbitragePanel_UserDragged;

                this.arbitragePanel.Dispose();
                this.arbitragePanel = null;
            }

            if (this.reutersArbitragePanel != null)
            {
                this.reutersArbitragePanel.Click -= this.reutersArbitragePanel_Click;
                this.reutersArbitragePanel.ReutersInstrumentsReceived -= this.ReutersInstrumentsReceived;
                this.reutersArbitragePanel.AutoSizeColumnsCompleted -= this.arbitragePanel_AutoSizeColumnsCompleted;
                this.reutersArbitragePanel.UserDragged -= this.arbitragePanel_UserDragged;
                this.reutersArbitragePanel.SizeChanged -= this.reutersArbitragePanel_SizeChanged;

                this.reutersArbitragePanel.Dispose();
                this.reutersArbitragePanel = null;
            }

            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);

            this.OnAfterDispose();
        }

        /// <summary>
        /// Loads the image lists from resources, enables dropping onto the window and wires the
        /// drag handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(ArbitrageWindow));
            this.components = new System.ComponentModel.Container();
            this.IL_PRINT_NORMAL_16 = new System.Windows.Forms.ImageList(this.components);
            this.SAVE_DIALOG = new System.Windows.Forms.SaveFileDialog();
            this.IL_NORMAL = new System.Windows.Forms.ImageList(this.components);
            this.OPEN_DIALOG = new System.Windows.Forms.OpenFileDialog();
            // 
            // IL_PRINT_NORMAL_16
            // 
            this.IL_PRINT_NORMAL_16.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.IL_PRINT_NORMAL_16.ImageSize = new System.Drawing.Size(16, 16);
            this.IL_PRINT_NORMAL_16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(Resources.GetObject("IL_PRINT_NORMAL_16.ImageStream")));
            this.IL_PRINT_NORMAL_16.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // IL_NORMAL
            // 
            this.IL_NORMAL.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.IL_NORMAL.ImageSize = new System.Drawing.Size(16, 16);
            this.IL_NORMAL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(Resources.GetObject("IL_NORMAL.ImageStream")));
            this.IL_NORMAL.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // ArbitrageWindow
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "ArbitrageWindow";
            this.Size = new System.Drawing.Size(720, 568);
            this.DragEnter += new DragEventHandler(this.QuoteWindow_DragEnter);
            this.DragDrop += new DragEventHandler(this.QuoteWindow_DragDrop);

        }
        #endregion

        /// <summary>
        /// Shows a copy cursor for fields, field lists and layout elements; any other data gets
        /// None, so Windows refuses the drop.
        /// </summary>
        private void QuoteWindow_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Field))
              || e.Data.GetDataPresent(typeof(FieldLists))
              || e.Data.GetDataPresent(typeof(LayoutElement)))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }
            else
            {
                e.Effect = System.Windows.Forms.DragDropEffects.None;
            }
        }

        /// <summary>
        /// Checks formats in a fixed priority order: LayoutElement, then FieldLists, then Field.
        /// Only the first format present is examined.
        /// </summary>
        private void QuoteWindow_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(LayoutElement)))
            {
                LayoutElement layoutElement = e.Data.GetData(typeof(LayoutElement)) as LayoutElement;
            }
            else if (e.Data.GetDataPresent(typeof(FieldLists)))
            {
                FieldLists fieldLists = (FieldLists)e.Data.GetData(typeof(FieldLists));
                // An empty instrument list leaves the current instrument unchanged; otherwise the
                // first instrument is used.
                if (fieldLists.Instruments.Length > 0)
                {
                    this.Instrument = fieldLists.Instruments[0];
                }
            }
            else if (e.Data.GetDataPresent(typeof(Field)))
            {
                Field field = (Field)e.Data.GetData(typeof(Field));
                this.Instrument = field.Instrument;
            }
        }

        private void SaveLayout(ArbitragePanel selectedArbitragePanel)
        {
        }

        private void LoadLayout(ArbitragePanel selectedArbitragePanel)
        {
        }

        #region IControl implementation

        #region ISerializableControl

        /// <summary>
        /// After construction, each read copies the live instrument, columns, export settings,
        /// scroll positions and host container properties into properties. It then returns that
        /// same object. Reading therefore has side effects, and ShowConfigurationDialog reads it
        /// many times.
        /// </summary>
        public ArbitrageTableElement SerializableProperties
        {
            get
            {
                if (this.initializeSerializableProperties)
                {
                    this.properties.Instrument = this.arbitragePanel.Instrument;
                    this.properties.ColumnList = this.arbitragePanel.GetSerializedColumns();
                    this.properties.ExportSettings = this.arbitragePanel.ExportSettings;
                    this.properties.ControlProperties.HorizontalScrollPosition = this.ScrollbarHelper.HorizontalScrollBar.Value;
                    this.properties.ControlProperties.VerticalScrollPosition = this.ScrollbarHelper.VerticalScrollBar.Value;

                    if (MainUi.Instance != null)
                    {
                        this.properties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                    }
                }
                return this.properties;
            }
        }

        /// <summary>
        /// Returns the same object as the public property, including the refresh.
        /// </summary>
        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return SerializableProperties; }
        }
        #endregion

        #region ICompositeInstrumentControl

        private string compositeInstrument;
        private bool compositeInstrumentEnabled = true;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CompositeInstrumentEnabled
        {
            get
            {
                return this.compositeInstrumentEnabled;
            }
            set
            {
                this.compositeInstrumentEnabled = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CompositeInstrument
        {
            get
            {
                return this.compositeInstrument;
            }
            // Null is ignored and the previous value kept. Other values are always stored but
            // reach the panel only while CompositeInstrumentEnabled is true; enabling later does
            // not push the stored value.
            set
            {
                if (value != null)
                {
                    this.compositeInstrument = value;

                    if (this.compositeInstrumentEnabled)
                    {
                        this.arbitragePanel.Instrument = this.compositeInstrument;
                    }
                }
            }
        }
        #endregion

        #region IControlType
        public ControlType ControlType
        {
            get
            {
                // Reports the quote type no matter which panels are present.
                return ControlType.Quote;
            }
        }
        #endregion

        #region IToolEventHandler
        /// <summary>
        /// Handled starts false. CONFIGURATION is handled here, and PRINT is handled only when a
        /// MainUi instance exists. Every other key goes to arbitragePanel, not to the selected
        /// panel, and that panel decides whether to set Handled.
        /// </summary>
        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
            e.Handled = false;

            switch (e.Tool.Key)
            {
                case "CONFIGURATION":
                    this.ShowConfigurationDialog();
                    e.Handled = true;
                    break;

                case "PRINT":
                    if (MainUi.Instance != null)
                    {
                        MainUi.Instance.PrintControl(this);
                        e.Handled = true;
                    }
                    break;
                default:
                    this.arbitragePanel.ToolClickHandler(e);
                    break;
            }
        }

        /// <summary>
        /// The selected panel adjusts the menu first. PRINT is then enabled only if the primary
        /// panel has instruments, and the host handler runs last with the adjusted menu.
        /// </summary>
        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            this.selectedQuotePanel?.BeforeToolDropdown(e);

            if (e.Tool is PopupMenuTool)
            {
                PopupMenuTool menu = e.Tool as PopupMenuTool;
                if (menu.Tools.Exists("PRINT"))
                {
                    if (this.arbitragePanel.Instruments.Length == 0)
                    {
                        menu.Tools["PRINT"].SharedProps.Enabled = false;
                    }
                    else
                    {
                        menu.Tools["PRINT"].SharedProps.Enabled = true;
                    }
                }
            }

            if (MainUi.Instance != null)
            {
                ((IToolEventHandler)MainUi.Instance).HandleBeforeToolDropdown(e);
            }
        }

        /// <summary>
        /// Re-enables PRINT on close, because SharedProps changes apply to every instance of that
        /// tool, not just this dropdown.
        /// </summary>
        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
            this.selectedQuotePanel?.AfterToolCloseup(e);

            if (e.Tool is PopupMenuTool)
            {
                PopupMenuTool menu = e.Tool as PopupMenuTool;
                if (menu.Tools.Exists("PRINT"))
                {
                    menu.Tools["PRINT"].SharedProps.Enabled = true;
                }
            }
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {
            this.selectedQuotePanel?.ToolValueChanged(e);
        }

        #endregion

        #region IInstrumentControl
        /// <summary>
        /// Reads and writes go straight to arbitragePanel; setting may trigger the
        /// instrument-change rebuild.
        /// </summary>
        public string Instrument
        {
            get
            {
                return this.arbitragePanel.Instrument;
            }
            set
            {
                this.arbitragePanel.Instrument = value;
            }
        }
        #endregion

        #region ISetDataObjectControl

        /// <summary>
        /// Only FieldLists is accepted, and the first instrument is used; an empty list leaves the
        /// instrument unchanged.
        /// </summary>
        public void SetDataObject(DataObject dataObject)
        {
            if (dataObject.GetDataPresent(typeof(FieldLists)))
            {
                FieldLists fieldLists = (FieldLists)dataObject.GetData(typeof(FieldLists));
                if (fieldLists.Instruments.Length > 0)
                {
                    this.Instrument = fieldLists.Instruments[0];
                }
            }
        }

        #endregion

        #region IDataObjectControl
        /// <summary>
        /// Only the primary panel contributes data.
        /// </summary>
        public void FillDataObject(DataObject dataObject)
        {
            this.arbitragePanel.FillDataObject(dataObject);
        }
        #endregion

        #region IReportControl
        /// <summary>
        /// Output is the title, then each panel's objects followed by a DummyReportObject. Two
        /// panels give: title, first panel's objects, dummy, second panel's objects, dummy. The
        /// dummy is added even for a null entry, and each panel must implement IReportControl or
        /// the cast throws.
        /// </summary>
        public IReportObject[] GetReportObjects()
        {
            List<IReportObject> objects = new List<IReportObject>();

            objects.Add(ReportHelper.GetReportTitleObject(this));

            foreach(QuotePanel x in this.arbitrageObjects)
            {
                if(x != null)
                {
                    objects.AddRange(((IReportControl)x).GetReportObjects());
                }
                objects.Add(new DummyReportObject());
            }

            return objects.ToArray();
        }
        #endregion

        #region IDisplayedNotificationControl

        /// <summary>
        /// Set by ControlDisplayed and cleared by AdjustScrollbarValues once the saved positions
        /// fit; while it is set, every size change retries the restore.
        /// </summary>
        private bool m_controlDisplayed = false;

        /// <summary>
        /// The host calls this when the control is shown, which starts the one-time scroll and
        /// container restore.
        /// </summary>
        public void ControlDisplayed()
        {
            this.m_controlDisplayed = true;
            this.PostInitialize();
        }

        #endregion

        /// <summary>
        /// Restores scroll positions, then the host container properties. A failed scroll restore
        /// is logged at info level and swallowed so the container step still runs.
        /// </summary>
        private void PostInitialize()
        {
            // Can Fail
            try
            {
                this.AdjustScrollbarValues();
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }

            if (MainUi.Instance != null)
            {
                MainUi.Instance.SetContainerProperties(this, this.properties.ControlProperties.ContainerProperties);
            }
        }

        /// <summary>
        /// Applies the saved positions only when both are below their scrollbars' Maximum. If
        /// either is out of range, the flag stays set and a later size change retries. Example:
        /// saved vertical 300 with maximum 250 does nothing; after the panels grow to maximum 800,
        /// both positions are applied and the flag clears. Saved values of zero are not assigned.
        /// </summary>
        private void AdjustScrollbarValues()
        {
            if (this.m_controlDisplayed)
            {
                this.SuspendLayout();

                try
                {
                    if (this.properties.ControlProperties.HorizontalScrollPosition < this.ScrollbarHelper.HorizontalScrollBar.Maximum &&
                        this.properties.ControlProperties.VerticalScrollPosition < this.ScrollbarHelper.VerticalScrollBar.Maximum)
                    {
                        if (this.properties.ControlProperties.HorizontalScrollPosition > 0)
                        {
                            this.ScrollbarHelper.HorizontalScrollBar.Value = this.properties.ControlProperties.HorizontalScrollPosition;
                        }

                        if (this.properties.ControlProperties.VerticalScrollPosition > 0)
                        {
                            this.ScrollbarHelper.VerticalScrollBar.Value = this.properties.ControlProperties.VerticalScrollPosition;
                        }

                        this.m_controlDisplayed = false;
                    }
                }
                catch (Exception e)
                {
                    AppUtils.Logger.Info(e);
                }

                this.ResumeLayout();
            }
        }

        #region IReportOwner
        /// <summary>
        /// Printing uses landscape A4 without fitting to page width.
        /// </summary>
        public bool FitX
        {
            get
            {
                return false;
            }
        }

        public bool Landscape
        {
            get
            {
                return true;
            }
        }

        public System.Drawing.Printing.PaperKind ReportPaperKind
        {
            get
            {
                return System.Drawing.Printing.PaperKind.A4;
            }
        }
        #endregion

        #region IUserRowSelectableControl
        /// <summary>
        /// Raised by panel_UserRowSelectionChanged with the rectangle in both panel and window
        /// coordinates.
        /// </summary>
        public event UserRowSelectionChangedHandler UserRowSelectionChanged;
        #endregion

        #region IAutoSizeControl
        public ControlAutoSizeMode AutoSizeMode
        {
            get
            {
                return this.autoSizeMode;
            }
            set
            {
                this.autoSizeMode = value;
            }
        }
        #endregion

        #region ITitleControl
        /// <summary>
        /// The title comes from the primary panel only.
        /// </summary>
        public string Title
        {
            get
            {
                return this.arbitragePanel.Title;
            }
        }
        #endregion

        #region IUserDraggableControl
        /// <summary>
        /// Raised by arbitragePanel_UserDragged for drags in either panel, with the point in window
        /// coordinates.
        /// </summary>
        public event UserRowDraggedHandler UserDragged;
        #endregion

        #endregion

        /// <summary>
        /// Builds dialog elements from the current settings; SortTimerInterval is limited to 5
        /// through 60. On OK, each value is written into properties and then applied to the primary
        /// panel and, if present, the second panel. Any other result changes nothing.
        /// </summary>
        private void ShowConfigurationDialog()
        {
            DynamicElement[] values = new DynamicElement[]
            {
                new DynamicBoolElement("GridVisible", AppUtils.Translations["GRID_VISIBLE"], this.SerializableProperties.GridVisible),
                new DynamicBoolElement("AlternateRowsColored", this.SerializableProperties.AlternateRowsColored),
                new DynamicBoolElement("OptimizeRowHeight", this.SerializableProperties.OptimizeRowHeight),
                new DynamicBoolElement("ColumnHeaderFix", this.SerializableProperties.ColumnHeaderFix),
                new DynamicIntegerElement("SortTimerInterval", AppUtils.Translations["SORT_TIMER_INTERVALL"], this.SerializableProperties.SortTimerInterval, 5, 60)
            };

            if (QuotePanel.ShowConfigurationDialog(values, this.SerializableProperties.Appearances.Config) == DialogResult.OK)
            {
                foreach (DynamicElement element in values)
                {
                    // Ids match the elements built above, and an id not listed here is ignored.
                    switch (element.Id)
                    {
                        case "GridVisible":
                            this.SerializableProperties.GridVisible = ((DynamicBoolElement)element).Value;
                            this.arbitragePanel.GridVisible = this.SerializableProperties.GridVisible;
                            if (this.reutersArbitragePanel != null)
                            {
                                this.reutersArbitragePanel.GridVisible = this.SerializableProperties.GridVisible;
                            }
                            break;

                        case "OptimizeRowHeight":
                            this.SerializableProperties.OptimizeRowHeight = ((DynamicBoolElement)element).Value;
                            this.arbitragePanel.RowHeightOptimized = this.SerializableProperties.OptimizeRowHeight;
                            if (this.reutersArbitragePanel != null)
                            {
                                this.reutersArbitragePanel.RowHeightOptimized = this.SerializableProperties.OptimizeRowHeight;
                            }
                            break;

                        case "AlternateRowsColored":
                            this.SerializableProperties.AlternateRowsColored = ((DynamicBoolElement)element).Value;
                            this.arbitragePanel.AlternateRowsColored = this.SerializableProperties.AlternateRowsColored;
                            if (this.reutersArbitragePanel != null)
                            {
                                this.reutersArbitragePanel.AlternateRowsColored = this.SerializableProperties.AlternateRowsColored;
                            }
                            break;

                        case "ColumnHeaderFix":
                            this.SerializableProperties.ColumnHeaderFix = ((DynamicBoolElement)element).Value;
                            this.arbitragePanel.ColumnHeaderFix = this.SerializableProperties.ColumnHeaderFix;
                            if (this.reutersArbitragePanel != null)
                            {
                                this.reutersArbitragePanel.ColumnHeaderFix = this.SerializableProperties.ColumnHeaderFix;
                            }
                            break;

                        case "SortTimerInterval":
                            this.SerializableProperties.SortTimerInterval = ((DynamicIntegerElement)element).Value;
                            this.arbitragePanel.SortTimerInterval = this.SerializableProperties.SortTimerInterval;
                            if (this.reutersArbitragePanel != null)
                            {
                                this.reutersArbitragePanel.SortTimerInterval = this.SerializableProperties.SortTimerInterval;
                            }
                            break;
                    }
                }
            }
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

        /// <summary>
        /// Reacts only to the right button. A column-header cell opens the column menu, and a value
        /// cell opens the menu from GetPopupMenuByCell if that menu is not empty. Every other case,
        /// including a sender that is not a QuotePanel, opens the general list menu.
        /// </summary>
        public void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                QuotePanel arbitragePanel = sender as QuotePanel;
                if (arbitragePanel != null)
                {
                    QuoteGrid grid = (sender as QuotePanel).GridControl;
                    VisualGridElement element = grid.GetVisualGridElementAtPoint(e.Location);

                    if (element is ColumnManagerCell)
                    {
                        MainUi.Instance.ShowPopupMenu("PM_COLUMN_ARBITRAGE_LIST", this);
                        return;
                    }
                    else if (element is ValueCell)
                    {
                        string menu = QuotePanel.GetPopupMenuByCell(element as ValueCell);
                        if (!String.IsNullOrEmpty(menu))
                        {
                            MainUi.Instance.ShowPopupMenu(menu, this);
                            return;
                        }
                    }
                }

                MainUi.Instance.ShowPopupMenu("PM_ARBITRAGE_LIST", this);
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

        #region IToolFieldDataCopy
        /// <summary>
        /// Returns null until a panel has been clicked.
        /// </summary>
        public Field GetFieldData()
        {
            if (this.selectedQuotePanel != null)
            {
                return this.selectedQuotePanel.GetFieldData();
            }

            return null;
        }
        #endregion

        #region IEventControl
        public event EventHandler BeforeDispose;

        /// <summary>
        /// Raised at the start of Dispose, while the panels and helpers still exist.
        /// </summary>
        private void OnBeforeDispose()
        {
            if (this.BeforeDispose != null)
            {
                this.BeforeDispose(this, EventArgs.Empty);
            }
        }

        public event EventHandler AfterDispose;

        /// <summary>
        /// Raised after base.Dispose, when all panels have been released.
        /// </summary>
        private void OnAfterDispose()
        {
            if (this.AfterDispose != null)
            {
                this.AfterDispose(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IDataContextOwner
        /// <summary>
        /// Obtained once in the constructor and passed to both panels in Initialize.
        /// </summary>
        private DataContext dataContext;

        public DataContext DataContext
        {
            get
            {
                return this.dataContext;
            }
        }
        #endregion

        #region INotifyDisplay
        /// <summary>
        /// Forwards the visibility state to each existing panel.
        /// </summary>
        public void DisplayChanged(bool isDisplayed)
        {
            this.arbitragePanel.IsDisplayed = isDisplayed;

            if (this.reutersArbitragePanel != null)
            {
                this.reutersArbitragePanel.IsDisplayed = isDisplayed;
            }
        }
        #endregion
    }
}
