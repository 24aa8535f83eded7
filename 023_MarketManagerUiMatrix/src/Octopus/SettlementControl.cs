/*
 * Shows the settlement series of one chosen definition in a grid. The combo lists every entry of
 * Settlement.Definitions. Choosing one disposes the previous Settlement, builds a new one on this
 * control's DataContext and gives the grid one row per period, and each DataSeries change rewrites
 * those rows from the newest points. The chosen definition id, scroll positions and container
 * properties live in SettlementControlProperties and are restored at construction and on first
 * display. A disconnect drops the settlement and a reconnect reselects the current item to rebuild
 * it, while a nested mouse helper opens a full quote or a popup menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Raldator.Util;
using Raldator.Common.Data;
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using System.Drawing;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.DataLinking;
using MarketManager.Data.DataLinking.Settlement;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.TimeAndSales;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Tools;
using MarketManager.Core;


namespace MarketManager.Ui.Matrix.Octopus
{
    public class SettlementControl : System.Windows.Forms.UserControl, IControlType, ISerializableControl, IOpenSizeControl, IDisplayedNotificationControl, IBookmarkControl, IToolEventHandler, IFillDataObjectControl, IDataContextOwner
    {
        private const string traceClassId = "SettlementControl";

        public event EventHandler BeforeDispose;

        public event EventHandler AfterDispose;

        /// <summary>
        /// Heading from which the grid columns are created; the three column ids below are looked
        /// up among the columns this heading produces.
        /// </summary>
        private const string headingsKey = "OctopusSettlement";
        private const string columnTimeId = "time";
        private const string columnPriceId = "price";
        private const string columnSettlementId = "settlement";

        private TimeAndSales.ColumnHeader columnTime = null;
        private TimeAndSales.ColumnHeader columnPrice = null;
        private TimeAndSales.ColumnHeader columnSettlement = null;

        /// <summary>
        /// Positions of the close and settlement values inside each data point, read from the
        /// series' InnerValueMapping every time Initialize builds a settlement.
        /// </summary>
        private int indexPrice;
        private int indexSettlement;

        private SettlementControlProperties serializableProperties;
        private Dictionary<string, SettlementDefinition> definitions;
        /// <summary>
        /// One SettlementInfo per definition, filled in the same order as the combo items, so an
        /// index found here is also a valid combo index.
        /// </summary>
        private SettlementInfo[] dataSource;
        private SettlementMouseInputHelper mouseInputHelper;
        private ThemeManagerHelper themeManagerHelper;
        private ContentPainter painter;
        /// <summary>
        /// Makes ControlDisplayed restore container properties and scroll positions only on the
        /// first call.
        /// </summary>
        private bool isDisplayedOnce = false;
        private DataContext datacontext;
        /// <summary>
        /// Current settlement. It is null before any selection, after a disconnect and after
        /// disposal; Instrument and the mouse helper read it.
        /// </summary>
        private Settlement settlement = null;

        #region Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel header;
        private MarketManager.Ui.Look.Controls.ThemeCombo comboEditor;
        private MarketManager.Ui.Look.Controls.ThemeLabel status;
        private MarketManager.Ui.Matrix.TimeAndSales.QuickGrid grid;
        #endregion

        /// <summary>
        /// The `is` test fails for null as well as for any other properties type, so both throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SettlementControl(ISerializableProperties serializableProperties)
        {
            if (serializableProperties is SettlementControlProperties)
            {
                this.serializableProperties = (SettlementControlProperties)serializableProperties;
            }
            else
            {
                throw new ArgumentOutOfRangeException(
                    nameof(serializableProperties),
                    "SerializableProperties wrong type.");
            }

            // The context is fetched before the designer controls exist. Initialize later hands it
            // to every new Settlement, and its connection events drive the dispose and rebuild
            // logic in dataContext_ConnectionStatusChanged.
            datacontext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);
            datacontext.ConnectionStatusChanged += dataContext_ConnectionStatusChanged;

            // Must come before InitializeGrid and InitializeDefinitions. Table returns null until
            // the grid exists, and the combo these methods fill is created here.
            InitializeComponent();

            InitializeGrid();
            InitializeDefinitions();

            // initialize appearances
            themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.serializableProperties);
            
            // initialize selected value
            int selectedIndex = -1;
            // Restores the saved definition by its position in dataSource. An empty or unknown id
            // falls back to the first combo item, and an empty list leaves nothing selected.
            string definitionId = this.serializableProperties.DefinitionId;
            if (!string.IsNullOrEmpty(definitionId))
            {
                selectedIndex = GetIndexOf(definitionId);
            }

            if (selectedIndex > -1)
            {
                comboEditor.SelectedIndex = selectedIndex;
            }
            else if (comboEditor.Items.Count > 0)
            {
                comboEditor.SelectedIndex = 0;
            }

            // Created last because it hooks the mouse events of the grid created by
            // InitializeComponent.
            mouseInputHelper = new SettlementMouseInputHelper(this);
        }

        public SettlementControl()
            : this(new SettlementControlProperties())
        {
        }

        private string TraceInstanceId
        {
            get
            {
                // Per-instance tag for log text, taken from the hash code, so two instances could
                // produce the same value.
                return this.GetHashCode().ToString();
            }
        }

        private TableManagement Table
        {
            get
            {
                // Null while the grid does not exist; every caller checks for this and then does
                // nothing.
                if (grid != null)
                {
                    return grid.TableManagement;
                }

                return null;
            }
        }

        public string Instrument
        {
            get
            {
                if (settlement != null)
                {
                    return (settlement.Instrument);
                }

                return null;
            }
        }

        #region Grid

        /// <summary>
        /// Creates the columns from the heading and caches the three column headers that UpdateGrid
        /// writes into. With no grid, nothing is created and the headers stay null.
        /// </summary>
        private void InitializeGrid()
        {
            TableManagement table = Table;
            if (table != null)
            {
                // create the grid columns
                table.CreateColumnsFromHeading(headingsKey, false, true);

                columnTime = ColumnHelper.GetColumn(table, columnTimeId);
                columnPrice = ColumnHelper.GetColumn(table, columnPriceId);
                columnSettlement = ColumnHelper.GetColumn(table, columnSettlementId);
            }
        }

        private Row GetRow()
        {
            Row row = new Row();
            // Every row gets the same fixed height of 17.
            row.Height = 17;
            
            return row;
        }

        /// <summary>
        /// Replaces all rows with count empty rows, so a count of 0 just clears the table. Layout
        /// is resumed in finally even if an append throws; the error is only logged, and the table
        /// is then resized and repainted.
        /// </summary>
        private void InitializeRows(int count)
        {
            TableManagement table = Table;
            if (table != null)
            {
                grid.SuspendLayout();
                try
                {
                    table.DeleteAllRows();

                    // add a row for the desired last values
                    for (int i = 0; (i < count); i++)
                    {
                        Row row = GetRow();
                        table.Rows.AppendRow(row);
                    }
                }
                catch (Exception exception)
                {
                    AppUtils.Logger.Error(exception);
                }
                finally
                {
                    grid.ResumeLayout();
                }

                grid.ResizeTable();
                grid.Invalidate();
            }
        }
        
        /// <summary>
        /// Takes a snapshot of Settlement.Definitions. One SettlementInfo is created per definition
        /// and added both to dataSource and to the combo in a single loop, which keeps their orders
        /// equal. With no definitions, both stay empty.
        /// </summary>
        private void InitializeDefinitions()
        {
            definitions = Settlement.Definitions;

            int length = definitions.Values.Count;
            dataSource = new SettlementInfo[length];

            comboEditor.Items.Clear();
            int i = 0;
            foreach (SettlementDefinition value in definitions.Values)
            {
                SettlementInfo settlementInfo = new SettlementInfo(value);
                dataSource[i++] = settlementInfo;
                comboEditor.Items.Add(settlementInfo, settlementInfo.Text);
            }
        }

        /// <summary>
        /// Linear search by definition id. It returns the first match, or -1 when nothing matches,
        /// which the constructor treats as "no saved selection".
        /// </summary>
        private int GetIndexOf(string definitionId)
        {
            for (int i = 0; i < dataSource.Length; i++)
            {
                if (dataSource[i].Definition.Id == definitionId)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Maps the newest data points onto the fixed rows, aligned to the bottom. When there are
        /// more points than rows, the oldest are skipped. When there are fewer, the points fill the
        /// last rows and the top rows keep whatever they held.
        /// </summary>
        private void UpdateGrid(IDataSeries dataSeries)
        {
            TableManagement table = Table;
            if (table != null)
            {
                grid.SuspendLayout();
                try
                {
                    // The row count was set by Initialize to the definition period, so it limits
                    // how many points are shown.
                    int maxLastCount = table.Rows.Count;

                    int count = dataSeries.Count;

                    int offs = 0;
                    int diff = 0;
                    // With 5 rows and 8 points, offs is 3 and diff is -3, so points 3..7 go to
                    // rows 0..4. With 5 rows and 2 points, diff is 3, so points 0 and 1 go to rows
                    // 3 and 4.
                    if (count > maxLastCount)
                    {
                        offs = (count - maxLastCount);
                        diff = (-offs);
                    }
                    else if (maxLastCount > count)
                    {
                        diff = maxLastCount - count;
                    }

                    for (int i = offs; (i < count); i++)
                    {
                        IDataPoint dataPoint = dataSeries[i];

                        Row tableRow = table.Rows[i + diff];

                        // Time shows only the time part of the timestamp. Price and settlement are
                        // taken at the indexes resolved when the settlement was built.
                        CellHelper.SetText(tableRow, columnTime, dataPoint.TimeStamp, DateTimeField.DateTimeDisplayType.Time);
                        CellHelper.SetText(tableRow, columnPrice, dataPoint[indexPrice]);
                        CellHelper.SetText(tableRow, columnSettlement, dataPoint[indexSettlement]);
                    }
                }
                catch (Exception exception)
                {
                    AppUtils.Logger.Error(exception);
                }
                finally
                {
                    grid.ResumeLayout();
                    grid.Invalidate();
                }
            }
        }

        private void DataSeries_Changed(object sender, DataChangedEventArgs<DataSeriesAction> e)
        {
            // Change events from any sender that is not an IDataSeries are ignored.
            if (sender is IDataSeries)
            {
                UpdateGrid((IDataSeries)sender);
            }
        }

        /// <summary>
        /// Only the two error states produce a message. Any other status sets the text to null,
        /// which also hides the label.
        /// </summary>
        private void settlement_StatusChanged(object sender, EventArgs e)
        {
            string text;
            switch (settlement.Status)
            {
                case Data.DataLinking.Settlement.SettlementStatus.ErrorMissingPriceTick:
                    text = "At least one price tick is missing.";
                    break;
                case Data.DataLinking.Settlement.SettlementStatus.ErrorWrongDateTime:
                    text = "Wrong date or time.";
                    break;
                default:
                    text = null;
                    break;
            }

            status.Visible = text != null;
            status.Text = text;
        }

        #endregion

        /// <summary>
        /// Detaches the change handler before disposing, so a disposed settlement no longer drives
        /// the grid. The field is then nulled, which makes repeated calls harmless.
        /// </summary>
        private void DisposeSettlement()
        {
            if (settlement != null)
            {
                settlement.DataSeries.Changed -= DataSeries_Changed;
                settlement.Dispose();
                settlement = null;
            }
        }

        /// <summary>
        /// Rebuilds everything for one selection. Rows are cleared, the old settlement is dropped
        /// and the saved id is reset, so a selection that fails below leaves no stale id in the
        /// properties.
        /// </summary>
        private void Initialize(SettlementInfo settlementInfo)
        {
            this.InitializeRows(0);

            // entfernen, falls bereits ausgewählt war 
            this.DisposeSettlement();

            this.serializableProperties.DefinitionId = null;

            SettlementDefinition definition = settlementInfo.Definition;
            // Only definitions loaded by InitializeDefinitions are accepted; any other definition
            // is logged and left without a settlement.
            if (definitions.ContainsValue(definition))
            {
                this.serializableProperties.DefinitionId = definition.Id;

                if (MainUi.Instance != null)
                {
                    DataSeries dataSeries = new DataSeries();
                    // The handler is attached before the Settlement is constructed. Any change
                    // raised while the table still has zero rows writes nothing, because offs then
                    // equals the point count and the loop in UpdateGrid does not run.
                    dataSeries.Changed += this.DataSeries_Changed;

                    this.settlement = new Settlement(this.datacontext, dataSeries, this.settlement_StatusChanged, definition);
                    // The settlement's date is copied into the info. The combo item text is then
                    // refreshed from Text in comboEditor_ItemSelected after Initialize returns.
                    settlementInfo.Date = settlement.Date;

                    // If a value is missing from the mapping, only an error is logged and the
                    // settlement stays in use.
                    if (!dataSeries.InnerValueMapping.TryGetValue(DataValue.Close, out this.indexPrice))
                    {
                        AppUtils.Logger.Error("Index für DataValue.Close konnte nicht ermittelt werden.");
                    }
                    if (!dataSeries.InnerValueMapping.TryGetValue(DataValue.Settlement, out this.indexSettlement))
                    {
                        AppUtils.Logger.Error("Index für DataValue.Settlement konnte nicht ermittelt werden.");
                    }

                    // add rows for synch scroll
                    this.InitializeRows(definition.Period.Value);
                }
                else
                {
                    AppUtils.Logger.Error("Settlement kann nicht erzeugt werden in Initialize, da MainUi.Instance null ist.");
                }
            }
            else
            {
                AppUtils.Logger.Error("Unbekannte SettlementDefinition '" + definition.Id + "' in Initialize.");
            }
        }

        /// <summary>
        /// A SettlementInfo item rebuilds the settlement. Any other value is logged as invalid, and
        /// no selection at all disposes the current settlement. The reconnect logic below relies on
        /// this null branch.
        /// </summary>
        private void comboEditor_ItemSelected(object sender, EventArgs e)
        {
            if (comboEditor.SelectedItem != null)
            {
                object selectedValue = comboEditor.SelectedItem.Value;
                if (selectedValue is SettlementInfo)
                {
                    this.Initialize((SettlementInfo)selectedValue);
                    comboEditor.SelectedItem.Text = ((SettlementInfo)selectedValue).Text;
                }
                else
                {
                    var value = (selectedValue == null) ? "null" : selectedValue.ToString();
                    AppUtils.Logger.Error(string.Format("Ungültiges ListObject '{0}'.", value));
                }
            }
            else
            {
                // aktuelles Settlement entfernen, falls bereits ausgewählt war
                this.DisposeSettlement();
            }
        }

        /// <summary>
        /// Applies the saved container properties through MainUi. ControlDisplayed calls this on
        /// first display, and it does nothing while MainUi.Instance is null.
        /// </summary>
        private void SetContainerProperties()
        {
            if (MainUi.Instance != null)
            {
                MainUi.Instance.SetContainerProperties(this, serializableProperties.ControlProperties.ContainerProperties);
            }
        }

        /// <summary>
        /// Applies only values from 0 up to the scrollbar's current Maximum. For example, a saved
        /// position of 500 against a Maximum of 300 is ignored and the scrollbar keeps its value.
        /// </summary>
        private static void SetScrollValue(ScrollProperties scroll, int value)
        {
            if ((scroll != null) && (value >= 0) && (value <= scroll.Maximum))
            {
                scroll.Value = value;
            }
        }

        /// <summary>
        /// Restores both saved scroll positions; any exception is logged, not rethrown, so the
        /// first display still completes.
        /// </summary>
        private void SetScrollValues()
        {
            if (grid != null)
            {
                try
                {
                    SetScrollValue(grid.HorizontalScroll, serializableProperties.ControlProperties.HorizontalScrollPosition);
                    SetScrollValue(grid.VerticalScroll, serializableProperties.ControlProperties.VerticalScrollPosition);
                }
                catch (Exception exception)
                {
                    AppUtils.Logger.Error(string.Format("Fehlber beim initialen Setzen der Scrollpositionen. Exception: {0}", exception));
                }
            }
        }

        /// <summary>
        /// Other connection states are ignored. Disconnected drops the settlement, and Connected
        /// rebuilds it from the current combo selection.
        /// </summary>
        private void dataContext_ConnectionStatusChanged(object sender, DataContext.ConnectionStatusChangedEventArgs e)
        {
            switch (e.Status)
            {
                case DataContext.ConnectionStatus.Disconnected:
                    DisposeSettlement();
                    AppUtils.Logger.Info("SettlementControl: '" + Instrument + "' SettlementDisposed in ConnectionStatusChanged.");
                    break;
                case DataContext.ConnectionStatus.Connected:
                    // Clearing and then restoring the same item runs comboEditor_ItemSelected
                    // twice: the null pass disposes any settlement, and the restored item builds a
                    // new one on the reconnected context.
                    ThemeComboItem saved = comboEditor.SelectedItem;
                    comboEditor.SelectedItem = null;
                    comboEditor.SelectedItem = saved;
                    AppUtils.Logger.Info("SettlementControl: '" + this.Instrument + "' neu zugewiesen in ConnectionStatusChanged.");
                    break;
            }
        }

        /// <summary>
        /// Callback of ThemeManagerHelper. It styles the header with the config appearance and the
        /// grid with the content appearance.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            if (header != null)
            {
                AppearanceUtil.ApplyAppearance(header, serializableProperties.Appearances.Config, true);
            }

            // The painter is created and attached to the grid only on the first call. Later calls
            // just swap its appearance, so the grid keeps one painter instance.
            if (painter == null)
            {
                painter = new ContentPainter(serializableProperties.Appearances.Content);
                grid.Painter = painter;
            }
            else
            {
                painter.Appearance = serializableProperties.Appearances.Content;
            }

            grid.ContentAppearance = serializableProperties.Appearances.Content;

            Invalidate();
        }

        #region IControlType Members

        public ControlType ControlType
        {
            get
            {
                return ControlType.OctopusSettlement;
            }
        }

        #endregion

        #region ISerializableControl Members

        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get
            {
                return SerializableProperties;
            }
        }

        /// <summary>
        /// Copies the live scroll positions and container properties into the stored object before
        /// returning it, so callers saving the control get its current state. It is the same object
        /// on every call, not a copy.
        /// </summary>
        public SettlementControlProperties SerializableProperties
        {
            get
            {
                // Properties, die extern aus aktuellem Status gewonnen werden, müssen hier angereichert werden
                if (grid != null)
                {
                    if (grid.HorizontalScroll != null)
                    {
                        this.serializableProperties.ControlProperties.HorizontalScrollPosition = grid.HorizontalScroll.Value;
                    }
                    if (grid.VerticalScroll != null)
                    {
                        this.serializableProperties.ControlProperties.VerticalScrollPosition = grid.VerticalScroll.Value;
                    }
                }

                if (MainUi.Instance != null)
                {
                    this.serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                }

                return this.serializableProperties;
            }
        }

        #endregion

        #region IOpenSizeControl Members

        /// <summary>
        /// Always reports the default bounds; assigning a value only logs an error and changes
        /// nothing.
        /// </summary>
        public Rectangle OpenBounds
        {
            get
            {
                return SettlementControlProperties.DefaultBounds;
            }

            set
            {
                AppUtils.Logger.Error("OpenBounds können nicht gesetzt werden.");
            }
        }

        #endregion

        #region IDisplayedNotificationControl Members

        /// <summary>
        /// Scroll positions and container layout can only be applied once the control is shown, and
        /// the flag keeps later calls from overwriting positions the user has changed.
        /// </summary>
        public void ControlDisplayed()
        {
            if (!this.isDisplayedOnce)
            {
                this.isDisplayedOnce = true;
                this.SetContainerProperties();
                this.SetScrollValues();
            }
        }

        #endregion

        #region IToolEventHandler Members

        /// <summary>
        /// These tool handlers are part of IToolEventHandler; this control takes no action for any
        /// tool event.
        /// </summary>
        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
        }

        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
        }

        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {
        }

        #endregion

        #region IFillDataObjectControl Members

        /// <summary>
        /// Leaves the data object unchanged before the helper exists or after disposal.
        /// </summary>
        public void FillDataObject(DataObject dataObject)
        {
            if (mouseInputHelper != null)
            {
                mouseInputHelper.FillDataObject(dataObject);
            }
        }

        #endregion

        #region IDataContextOwner Members

        public DataContext DataContext
        {
            get
            {
                return this.datacontext;
            }
        }

        /// <summary>
        /// Both explicit IsDisposed members report the base control's own IsDisposed state.
        /// </summary>
        bool IToolEventHandler.IsDisposed
        {
            get
            {
                return this.IsDisposed;
            }
        }

        bool IDataContextOwner.IsDisposed
        {
            get
            {
                return this.IsDisposed;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Raised at the start of Dispose(true), before any resources are released.
        /// </summary>
        public void OnBeforeDispose()
        {
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }
        }

        public void OnAfterDispose()
        {
            if (AfterDispose != null)
            {
                AfterDispose(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Teardown order: notify listeners, dispose designer components, drop the settlement
            // and its series handler, dispose the painter, unhook the mouse helper from the grid,
            // then release the theme helper.
            if (disposing)
            {
                OnBeforeDispose();

                if (components != null)
                {
                    components.Dispose();
                }

                this.DisposeSettlement();

                if (painter != null)
                {
                    painter.Dispose();
                    painter = null;
                }

                if (mouseInputHelper != null)
                {
                    mouseInputHelper.Dispose();
                    mouseInputHelper = null;
                }

                DisposeHelper.Dispose(ref themeManagerHelper);
            }
            base.Dispose(disposing);

            // Raised outside the disposing check, so listeners are notified on both dispose paths,
            // after base.Dispose has run.
            OnAfterDispose();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support 
        /// do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettlementControl));
            this.header = new System.Windows.Forms.Panel();
            this.comboEditor = new MarketManager.Ui.Look.Controls.ThemeCombo();
            this.status = new MarketManager.Ui.Look.Controls.ThemeLabel();
            this.grid = new MarketManager.Ui.Matrix.TimeAndSales.QuickGrid();
            this.header.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.Controls.Add(this.comboEditor);
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(200, 29);
            this.header.TabIndex = 0;
            // 
            // comboEditor
            // 
            this.comboEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboEditor.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.comboEditor.Location = new System.Drawing.Point(4, 4);
            this.comboEditor.Name = "comboEditor";
            this.comboEditor.Size = new System.Drawing.Size(192, 21);
            this.comboEditor.SyncWithCurrencyManager = false;
            this.comboEditor.TabIndex = 0;
            this.comboEditor.ItemSelected += new MarketManager.Ui.Look.Controls.ThemeComboItemSelectedEventHandler(this.comboEditor_ItemSelected);
            // 
            // status
            // 
            this.status.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.status.Location = new System.Drawing.Point(0, 377);
            this.status.Name = "status";
            this.status.Size = new System.Drawing.Size(200, 23);
            this.status.TabIndex = 2;
            this.status.Visible = false;
            // 
            // grid
            // 
            this.grid.AllowDrop = true;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 29);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(200, 348);
            this.grid.TabIndex = 1;
            // 
            // SettlementControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.status);
            this.Controls.Add(this.header);
            this.Name = "SettlementControl";
            this.Size = new System.Drawing.Size(200, 400);
            this.header.ResumeLayout(false);
            this.header.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboEditor)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region SettlementMouseInputHelper

        /// <summary>
        /// Connects the grid's mouse input to the parent control. The base class receives the
        /// parent's grid as the control and the parent itself as the popup handler.
        /// </summary>
        private class SettlementMouseInputHelper : MouseInputHelperBase
        {
            private const string popupMenuKey = "PM_OCTOPUS_SETTLEMENT";

            private SettlementControl parent;

            public SettlementMouseInputHelper(SettlementControl parent)
                : base(parent.grid, parent)
            {
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }

                this.parent = parent;
            }

            /// <summary>
            /// Puts the current instrument into the data object as field lists. Nothing is added
            /// while there is no settlement or the instrument is empty.
            /// </summary>
            public override void FillDataObject(DataObject dataObject)
            {
                string priceName = parent.Instrument;
                if (!string.IsNullOrEmpty(priceName))
                {
                    dataObject.SetFieldLists(new FieldLists(priceName));
                }
            }

            /// <summary>
            /// A left double-click opens a full quote for the current instrument. It does nothing
            /// when no instrument is available.
            /// </summary>
            protected override void control_MouseDoubleClick(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left)
                {
                    string priceName = parent.Instrument;
                    if (!string.IsNullOrEmpty(priceName))
                    {
                        DataObject dataObject = new DataObject();
                        dataObject.SetFieldLists(new FieldLists(priceName));

                        base.OpenFullQuote(dataObject);
                    }
                }
            }

            /// <summary>
            /// A right mouse-up shows the popup menu registered under popupMenuKey, with the parent
            /// control handling its tools.
            /// </summary>
            protected override void control_MouseUp(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                {
                    base.ShowPopupMenu(popupMenuKey);
                }
            }
        }

        #endregion
    }
}
