/*
 * Shows an instrument's ticks in three tables: all values, trades and bid/ask. Rows come from two
 * sources: live field-cache changes, which OnFieldCacheChanged turns into one row per table
 * through SetTimestampValue, SetCellValues and AddRows, and blocks of history that InitXMLData
 * requests from the IntradayHelper and helper_SucceededEvent merges in. updateType chooses the
 * request window: the current day (Intraday), the saved period (Period), thirteen days ending at
 * lastHistoricTimestamp (Ticks, the Update button) or the span lost while disconnected (Gap).
 * Shared timestamp fields carry the edges of the shown series and of the next request, and
 * maxRowLimit caps the all-values table by trimming its oldest rows and marking the series as cut.
 * Changing the instrument clears all three tables; it then either subscribes the fields and leaves
 * the history request to OnRecapReceived, or requests the period's history directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;

using Raldator.Common.Data;
using Raldator.Util;
using MarketManager.Core;
using MarketManager.Data;
using static MarketManager.Data.DataContext;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.ColumnConfiguration;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Matrix.TimeAndSales.Look;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Tools;
using static MarketManager.Ui.Tools.ToolbarsHelper;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

using UltraToolbarsManager = Infragistics.Win.UltraWinToolbars.UltraToolbarsManager;
using ValueListItem = Infragistics.Win.ValueListItem;
using DropDownStyle = Infragistics.Win.DropDownStyle;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    /// <summary>
    /// Control zeigt historische Times and Sales an.
    /// </summary>
    public partial class TimesAndSalesControl : InstrumentControl, IToolEventHandler, IControlType, ISerializableControl, IOpenSizeControl, IFillDataObjectControl, ISetDataObjectControl, IBookmarkControl, ICompositeInstrumentControl, IReportOwner, IDisplayedNotificationControl, IDataContextOwner, IRequireGapClosing, IReportDataBoundControl, IReportControl
    {
        #region Const
        private const string prefix = "TimesAndSalesControl_";
        private const string HEADING_NAME = "Vertical Quote";
        #endregion

        #region private members
        /// <summary>
        /// Single properties object shared by every method: it holds the tick count, period,
        /// decimal places, row colouring, selected tab and the three column lists. The
        /// SerializableProperties getter refreshes it from the live control before handing it out.
        /// </summary>
        private TimesAndSalesProperties serializableProperties = null;
        /// <summary>
        /// Erster Zeitstempel der dargestellten Zeitreihe
        /// </summary>
        private DateTime firstTimestamp = DateTime.MinValue;
        /// <summary>
        /// Letzter Zeitstempel bei der Darstellung der Zeitreihe
        /// </summary>
        private DateTime lastTimestamp = DateTime.MinValue;
        /// <summary>
        /// Letzter Zeitstempel bei der Darstellung der Zeitreihe mit historischen Daten 
        /// </summary>
        private DateTime lastHistoricTimestamp = DateTime.MinValue;
        /// <summary>
        /// Erster Zeitstempel bei der Darstellung der Zeitreihe mit historischen Daten 
        /// </summary>
        private DateTime firstHistoricTimestamp = DateTime.MinValue;
        /// <summary>
        /// UltraPopupMenu
        /// </summary>
        private const string popupMenu = "PM_TIMES_AND_SALES_VERTICAL";
        /// <summary>
        /// UltraPopupMenu
        /// </summary>
        private const string popupMenuHeader = "PM_TIMES_AND_SALES_VERTICAL_HEADER";

        /// <summary>
        /// Fetches historic ticks for InitXMLData and reports the finished block through
        /// SucceededEvent, which helper_SucceededEvent handles.
        /// </summary>
        private IntradayHelper intradayHelper;
        /// <summary>
        /// Chooses the time window in InitXMLData; set by the constructor, the toolbar buttons, the
        /// configuration dialog, reconnects and recaps.
        /// </summary>
        private TimeAndSalesUpdateType updateType = TimeAndSalesUpdateType.None;

        /// <summary>
        /// Upper bound on rows in the all-values table. The constructor replaces this zero with the
        /// application setting TIME_AND_SALES_VERTICAL_LIMIT_ROWS, or 10000 when that setting is
        /// absent.
        /// </summary>
        private int maxRowLimit = 0;
        /// <summary>
        /// Minimum number of rows dropped once the limit is passed; it is also kept free as
        /// headroom when InitXMLData sizes a request.
        /// </summary>
        private int deleteLimit = 1;
        private const string TIME_AND_SALES_LIMIT_ROWS = "TIME_AND_SALES_VERTICAL_LIMIT_ROWS";

        /// <summary>
        /// Produces the request id that InitXMLData sends along. helper_SucceededEvent only merges
        /// results whose UserData matches this identifier.
        /// </summary>
        private RequestIdentifier requestIdentifier = new RequestIdentifier();

        private string title = "";
        private const string titleFieldId = "49";
        private DateTime date;
        /// <summary>
        /// Texts written into the cells of fields 53 and 63 in place of the fields' own values (see
        /// SetCellValues).
        /// </summary>
        private string field53Text = string.Empty;
        private string field63Text = string.Empty;

        /// <summary>
        /// True once rows were dropped or a request was limited; InitPeriodText then puts "*"
        /// before the start time. SetInstrument clears it.
        /// </summary>
        private bool isCut = false;

        /// <summary>
        /// Started on reconnect and stopped by OnRecapReceived, SetInstrument, RemoveEvents and
        /// Dispose.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Subscribed on every AddFields along with the column fields. This keeps the date and time
        /// fields that SetTimestampValue reads (25 and 82) in each change even when no column shows
        /// them.
        /// </summary>
        private string[] DateTimeFieldIds = { "80", "281", "82", "25" };

        /// <summary>
        /// Heading names for the three tables' column sets; HEADER_DEFINE_AS_DEFAULT and
        /// DELETE_USER_HEADER always handle all three together.
        /// </summary>
        private const string headingAllData = "TimeAndSalesVertical_AllData";
        private const string headingLast = "TimeAndSalesVertical_Last";
        private const string headingAskBid = "TimeAndSalesVertical_AskBid";

        /// <summary>
        /// Live rows are still stored while this is false, but PaintWithNewRow is skipped. It is
        /// false between a disconnect and the next connect.
        /// </summary>
        bool canPaint = false;

        /// <summary>
        /// Set first in Dispose so that SetInstrument no longer clears the tables or starts
        /// requests.
        /// </summary>
        private bool inDisposing = false;
       
        #region Toolbar

        /// <summary>
        /// Keys of the five tools that InitializeComponent creates on the single toolbar;
        /// ultraToolbarsManager1_ToolClick and ToolValueChanged switch on them.
        /// </summary>
        private const string toolIntraday = "TIME_AND_SALES_INTRADAY";
        private const string toolUpdate = "TIME_AND_SALES_UPDATE";
        private const string toolTicks = "TIME_AND_SALES_TICK_COUNT";
        private const string toolPeriod = "TIME_AND_SALES_PERIOD";
        private const string toolPeriodText = "TIME_AND_SALES_PERIOD_TEXT";
        #endregion

        #region Appearance
        /// <summary>
        /// Row keys (from GetKeyForTimesAndSalesTable) that helper_SucceededEvent scrolls back to
        /// after merging. Each key is cleared once it has been used.
        /// </summary>
        private string keyOfLastValueInFirstVisibleRowTableAll = "";
        private string keyOfLastValueInFirstVisibleRowTableTrade = "";
        private string keyOfLastValueInFirstVisibleRowTableBidAsk = "";

        /// <summary>
        /// The three tables, one per tab page in designer order: index 0 all values, 1 trades, 2
        /// bid/ask. AddRows, GetSelectedTable and FillDataObject rely on this mapping.
        /// </summary>
        private TimesAndSalesTable timesAndSalesTableAll = null;
        private TimesAndSalesTable timesAndSalesTableBidAsk = null;
        private TimesAndSalesTable timesAndSalesTableTrade = null;

        private ThemeManagerHelper themeManagerHelper;
        /// <summary>
        /// One painter shared by all three tables, created on the first appearance callback.
        /// Dispose frees it only once, after the tables.
        /// </summary>
        private ContentPainter painter;
        #endregion

        /// <summary>
        /// Mode to return to after a Gap request; the Gap branch of InitXMLData restores it and
        /// resets this field to None.
        /// </summary>
        private TimeAndSalesUpdateType oldUpdateType = TimeAndSalesUpdateType.None;
        /// <summary>
        /// Time of the newest row when the connection dropped; cleared again after the gap request.
        /// </summary>
        private DateTime? disconnectTime = null;



        /// <summary>
        /// Backing value for CompositeInstrumentEnabled; enabled by default.
        /// </summary>
        private bool compositeKeyEnabled = true;

        #endregion

        #region Constructor
        /// <summary>
        /// Erzeugt eine Instanz eines TimesAndSalesControl.
        /// </summary>
        public TimesAndSalesControl()
            : this(new TimesAndSalesProperties())
        {
        }

        /// <summary>
        /// Erzeugt eine Instanz mit den gespeicherten Eigenschaften: die drei Tabellen (alle Werte,
        /// Trades, Bid/Ask) auf ihren Reitern, die Spalten aus den Headings, die Toolbar und das
        /// gespeicherte Instrument, dessen Felder und Intraday-Daten angefordert werden.
        /// </summary>
        public TimesAndSalesControl(TimesAndSalesProperties serializableProperties)
        {
            // Must be stored before InitializeComponent and the table setup, because InitTables,
            // InitToolbar and the theme helper all read it.
            this.serializableProperties = serializableProperties;
            // The tables take the changes of the whole field cache (OnFieldCacheChanged).
            this.UseFieldChanged = false;

            // Creates the tab pages that CreateTable fills below, and the toolbar tools that
            // InitToolbar configures.
            InitializeComponent();

            this.timer = new Timer();
            this.intradayHelper = new IntradayHelper();
            // Read before any request is made, because InitXMLData and AddRows size their work
            // from this limit.
            this.maxRowLimit = AppUtils.ApplicationSettings.GetInt(TIME_AND_SALES_LIMIT_ROWS, 10000);

            // Order matches the tab order ALL, TRADE, BID-ASK, which the tab-index switches
            // elsewhere depend on.
            this.timesAndSalesTableAll = CreateTable(this.ultraTabPageControl1);
            this.timesAndSalesTableTrade = CreateTable(this.ultraTabPageControl2);
            this.timesAndSalesTableBidAsk = CreateTable(this.ultraTabPageControl3);

            // The data context has to exist before InitTables, because InitColumnProperty looks
            // field names up through FieldServer.
            this.DataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);
            // New rows are painted until the connection drops (OnConnectionStatusChanged).
            this.canPaint = true;

            // The tables measure their columns with the painter the appearance gives them.
            this.themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, this.serializableProperties);
            // false: read the standard headings, not the user's own, when the saved column lists
            // are empty.
            InitTables(false);
            InitToolbar();
            AddEvents();

            // A saved index outside 0..2 is ignored, and the designer's default tab stays
            // selected.
            if (serializableProperties.SelectedTab >= 0 && serializableProperties.SelectedTab < this.ultraTabControl1.Tabs.Count)
            {
                this.ultraTabControl1.SelectedTab = this.ultraTabControl1.Tabs[serializableProperties.SelectedTab];
            }

            // The saved period decides whether live ticks follow the requested history; the current day's period is
            // the intraday view (as its tool sets it), whose history ends at the recap's date and time.
            this.updateType = serializableProperties.Period.IsCurrentDate && serializableProperties.Period.IsCurrent ? TimeAndSalesUpdateType.Intraday : TimeAndSalesUpdateType.Period;
            // Assigned last, once tables, toolbar, properties and update type exist.
            // SetInstrument, which OnInstrumentChanged calls, clears the tables and then
            // subscribes fields or requests history.
            this.Instrument = serializableProperties.Instrument;
        }

        /// <summary>
        /// Each table reports its menu actions back to this control, through HandleToolClick and
        /// HandleBeforeToolDropdown, and fills its tab page.
        /// </summary>
        private TimesAndSalesTable CreateTable(Control page)
        {
            TimesAndSalesTable table = new TimesAndSalesTable();
            table.Dock = DockStyle.Fill;
            table.ParentIToolEventHandler = this;
            table.PopupMenu = popupMenu;
            table.PopupMenuHeader = popupMenuHeader;
            page.Controls.Add(table);
            return table;
        }


        #endregion

        /// <summary>
        /// initialisiert die Tabellenspalten (aus XML)
        /// </summary>
        private void InitTables(bool userOverride)
        {
            // Headings are read only when the all-values list is empty, and then all three lists
            // are replaced together. LOAD_DEFAULT_HEADER, LOAD_USER_HEADER and DELETE_USER_HEADER
            // clear just that list to force this reload.
            if (serializableProperties.HeaderListAll.Count == 0)
            {
                serializableProperties.HeaderListAll = TableManagement.ReadColumnsFromHeading(headingAllData, userOverride);
                serializableProperties.HeaderListTrade = TableManagement.ReadColumnsFromHeading(headingLast, userOverride);
                serializableProperties.HeaderListBidAsk = TableManagement.ReadColumnsFromHeading(headingAskBid, userOverride);
            }

            // The column properties are adjusted (names, the field 61 mapping) before the tables
            // build their columns from them.
            InitColumnProperty(serializableProperties.HeaderListAll);
            InitColumnProperty(serializableProperties.HeaderListBidAsk);
            InitColumnProperty(serializableProperties.HeaderListTrade);

            timesAndSalesTableAll.UpgradeColumns(serializableProperties.HeaderListAll);
            timesAndSalesTableTrade.UpgradeColumns(serializableProperties.HeaderListTrade);
            timesAndSalesTableBidAsk.UpgradeColumns(serializableProperties.HeaderListBidAsk);

            // decimal places einstellen
            timesAndSalesTableAll.DecimalPlaces = serializableProperties.DecimalPlaces;
            timesAndSalesTableTrade.DecimalPlaces = serializableProperties.DecimalPlaces;
            timesAndSalesTableBidAsk.DecimalPlaces = serializableProperties.DecimalPlaces;

            // alternate rows colored einstellen
            timesAndSalesTableAll.AlternateRowsColored = serializableProperties.AlternateRowsColored;
            timesAndSalesTableTrade.AlternateRowsColored = serializableProperties.AlternateRowsColored;
            timesAndSalesTableBidAsk.AlternateRowsColored = serializableProperties.AlternateRowsColored;
        }

        /// <summary>
        /// initialisiert die Spalten mit aktuell verfügbaren Werten
        /// </summary>
        /// <param name="columnProperties"></param>
        private void InitColumnProperty(List<ColumnProperty> columnProperties)
        {
            // Changes the properties in place, so the saved lists keep the filled-in names and the
            // replaced field id.
            foreach (ColumnProperty prop in columnProperties)
            {
                // überschreibe bei blanken Spalten den Header-Text mit dem Fieldname
                if (string.IsNullOrEmpty(prop.ColumnName) && !string.IsNullOrEmpty(prop.FieldID))
                {
                    // Example: a column with field id "80" and no header text gets the name from
                    // the metadata of field "80".
                    prop.ColumnName = this.FieldServer.FieldCache.MetaData[prop.FieldID].Name;
                }
                // überschreibe bei FieldID = 61 durch IntradayHelper.QuotingMethod
                if (prop.FieldID == "61")
                {
                    // Field 61 columns are bound to the id given by IntradayHelper.QuotingMethod,
                    // both for live values and for historic requests.
                    prop.FieldID = IntradayHelper.QuotingMethod;
                }

                // Registers the (possibly changed) field id with the properties, so later lookups
                // by id find this column setting.
                serializableProperties.SetFieldIdProperties(prop.FieldID, prop);
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// events hinzufuegen
        /// </summary>
        void AddEvents()
        {
            // Hooks the history callback and drag and drop; RemoveEvents undoes exactly these
            // subscriptions.
            timer.Tick += new EventHandler(timer_Tick);
            intradayHelper.SucceededEvent += new EventHandler<SucceededEventArgs>(helper_SucceededEvent);

            this.DragDrop += new DragEventHandler(TimesAndSalesControl_DragDrop);
            this.DragEnter += new DragEventHandler(TimesAndSalesControl_DragEnter);
        }

        /// <summary>
        /// Entfernt alle Events. Wird normalerweise nur beim Dispose benutzt.
        /// </summary>
        void RemoveEvents()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= new EventHandler(timer_Tick);
            }
            intradayHelper.SucceededEvent -= new EventHandler<SucceededEventArgs>(helper_SucceededEvent);

            this.DragDrop -= new DragEventHandler(TimesAndSalesControl_DragDrop);
            this.DragEnter -= new DragEventHandler(TimesAndSalesControl_DragEnter);
        }

        void TimesAndSalesControl_DragEnter(object sender, DragEventArgs e)
        {
            // Only field-list drags (for example instruments dragged from another view) are
            // accepted, as a copy.
            if (e.Data.GetDataPresent(typeof(FieldLists)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        void TimesAndSalesControl_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(FieldLists)))
            {
                FieldLists fieldLists = (FieldLists)e.Data.GetData(typeof(FieldLists));
                // Only the first instrument of a multi-instrument drop is shown; an empty list
                // leaves the control unchanged.
                if (fieldLists.Instruments.Length > 0)
                {
                    this.Instrument = fieldLists.Instruments[0];
                }
            }
        }


        private void ultraToolbarsManager1_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The keys are the tool keys created in InitializeComponent; the tick combo is handled
            // in ToolValueChanged instead.
            switch(e.Tool.Key)
            {
                case toolIntraday :
                {
                    // Unsubscribes before the period changes, so that RemoveFields runs against
                    // the same columns and instrument that AddFields used.
                    RemoveFields();
                    DeleteAllRows();
                
                    // Marks the period as today and current, the same state the constructor maps
                    // to Intraday when restoring.
                    serializableProperties.Period.IsCurrentDate = true;
                    serializableProperties.Period.IsCurrent = true;

                    updateType = TimeAndSalesUpdateType.Intraday;
                    // Subscribes again; the day's history is then requested in OnRecapReceived,
                    // which calls InitXMLData with updateType Intraday.
                    AddFields();

                    break;
                }
                case toolPeriod :
                {
                    // Opens the configuration dialog on its second tab (index 1); the
                    // CONFIGURATION menu item opens it on tab 0.
                    this.ShowConfigurationDialog(1);
                    break;
                }
                case toolUpdate:
                {
                    // Loads an older block of TickCount ticks ending at lastHistoricTimestamp. The
                    // button stays disabled until helper_SucceededEvent re-enables it.
                    this.updateType = TimeAndSalesUpdateType.Ticks;
                    InitXMLData();
                    break;
                }
            }
        }

        /// <summary>
        /// Löscht alle Zeilen der Tabelle.
        /// </summary>
        void DeleteAllRows()
        {
            // Each table's GDI graphics are checked right after it is emptied.
            timesAndSalesTableAll.DeleteAllRows();
            timesAndSalesTableAll.TablePainter.CheckGdiGraphics(timesAndSalesTableAll);

            timesAndSalesTableBidAsk.DeleteAllRows();
            timesAndSalesTableBidAsk.TablePainter.CheckGdiGraphics(timesAndSalesTableBidAsk);

            timesAndSalesTableTrade.DeleteAllRows();
            timesAndSalesTableTrade.TablePainter.CheckGdiGraphics(timesAndSalesTableTrade);
        }

        /// <summary>
        /// markierung setzen 
        /// Item wird im Menu markiert. (Ja/Nein)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ultraToolbarsManager1_ToolValueChanged(object sender, ToolEventArgs e)
        {
            // Stores the chosen tick count; the value cast works because InitToolbar adds only int
            // values (50 to 1000). The count is used by the next Ticks request.
            serializableProperties.TickCount = (int)((ComboBoxTool)this.ultraToolbarsManager1.Tools[toolTicks]).Value;
        }

        /// <summary>
        /// initialisiert den Toolbar
        /// </summary>
        private void InitToolbar()
        {
            // Rebuilds the tick choices on every call by clearing the list first.
            ComboBoxTool tool = (ComboBoxTool)this.ultraToolbarsManager1.Tools[toolTicks];
            tool.DropDownStyle = DropDownStyle.Default;
            tool.ValueList.ValueListItems.Clear();
            this.ultraToolbarsManager1.ToolbarSettings.ToolSpacing = 0; 

            ToolbarsValueLists toolBarsValueLists = new ToolbarsValueLists();            
            string appendix = " Ticks";
            // Values are plain ints and the text adds " Ticks", e.g. value 250 is shown as "250
            // Ticks".
            tool.ValueList.ValueListItems.Add(new ValueListItem(50, "50" + appendix));
            tool.ValueList.ValueListItems.Add(new ValueListItem(100, "100" + appendix));
            tool.ValueList.ValueListItems.Add(new ValueListItem(250, "250" + appendix));
            tool.ValueList.ValueListItems.Add(new ValueListItem(500, "500" + appendix));
            tool.ValueList.ValueListItems.Add(new ValueListItem(1000, "1000" + appendix));
            // Shows the saved count. A saved count that is not one of the five values has no
            // matching item in the list.
            tool.Value = serializableProperties.TickCount;
        }

        #region Fields
        /// <summary>
        /// fügt die fieldIds hinzu
        /// </summary>
        private void AddFields()
        {
            // Suspend and Resume batch the subscriptions, so all fields are added in one step
            // instead of one by one.
            this.Fields.SuspendAddRemove();
            foreach (string fieldId in DateTimeFieldIds)
            {
                this.Fields.Add(this.Instrument, fieldId);
            }

            // Only the all-values table's columns are subscribed; the trade and bid/ask tables are
            // filled from the same changes and share its fields.
            foreach (ColumnHeader column in timesAndSalesTableAll.TableManagement.Columns)
            {
                // A column's field id can stand for several field ids; each one that
                // GetFieldIdFromColumnFieldId returns is subscribed separately.
                foreach (string fieldId in TableManagement.GetFieldIdFromColumnFieldId(column.ColumnProperty.FieldID))
                {
                    this.Fields.Add(this.Instrument, fieldId);
                }
            }
            this.Fields.ResumeAddRemove();
        }

        /// <summary>
        /// entfernt die fieldIds
        /// </summary>
        private void RemoveFields()
        {
            this.Fields.SuspendAddRemove();
            foreach (string fieldId in DateTimeFieldIds)
            {
                this.Fields.Remove(this.Instrument, fieldId);
            }

            foreach (ColumnHeader column in timesAndSalesTableAll.TableManagement.Columns)
            {
                // Removes the column's field id exactly as stored in its property.
                this.Fields.Remove(this.Instrument, column.ColumnProperty.FieldID);
            }
            this.Fields.ResumeAddRemove();
        }
        #endregion
        

        /// <summary>
        /// alle Zellen die in der Spaltenkonfiguration gewählt sind werden befüllt
        /// </summary>
        /// <param name="row"></param>
        /// <param name="list"></param>
        /// <param name="dictColumns"></param>
        /// <param name="tableManagement"></param>
        /// <returns>int zeigt an ob alle Spalten leer sind, außer TimeStamp und Index</returns>
        private int SetCellValues(Row row, FieldList list, Dictionary<string, List<ColumnHeader>> dictColumns,TableManagement tableManagement)
        {
            // Counts the cells filled for this row: the index cell, plus one per column written
            // from a valid field. Time fields 26 and 82 add nothing. AddRows keeps a row only when
            // the count exceeds 1, i.e. some column other than the time is filled.
            int allColumnSize = 0;
            // Column 0 is the time column; it holds the DateTime that GetDateTimeFromRow and
            // DeleteRowsWithTimestamp later read back.
            ValueCell indexCell = row.GetCellForColumn(tableManagement.Columns[0]);
            indexCell.SetCellDateTimeValue(lastTimestamp);
            allColumnSize++;

            // Only fields that some column of this table shows are written; each field can feed
            // several columns (dictColumns maps one field id to a list of columns).
            foreach (Field field in list)
            {
                List<ColumnHeader> columnList; 
                
                // nach der FieldId in dictColumns suchen und die Columns holen
                if (dictColumns.TryGetValue(field.MetaData.Id, out columnList))
                {
                    // get the FieldCacheItem with index current row
                    foreach (ColumnHeader column  in columnList)
                    {
                        // A cell is created on first use, so a field shown in two columns gets two
                        // cells.
                        ValueCell cell;
                        // wenn die Zelle noch nicht beschrieben ist, neu anlegen
                        if (!row.TryGetValue(column, out cell))
                        {
                            cell = new ValueCell(row, column);
                            row.Add(column, cell);
                        }

                        // keine weitere Berechnung wenn value null, cell wird leer angezeigt
                        if (!field.HasValidValue)
                        {
                            // An invalid field leaves the loop over its columns: the cell just
                            // created stays empty and is not counted, and the field's remaining
                            // columns get no cell.
                            break;
                        }

                        // einzelne Fieldswerden auf besondere  Werte angepasst
                        // Browser code for some fields
                        switch (field.MetaData.Id)
                        {
                            // For the time fields the count is decreased here and increased again
                            // after the switch: net zero. Example: index 1, then "82" valid stays
                            // 1, then "80" valid gives 2, so the row is kept.
                            case "26":
                            case "82":
                            {
                                allColumnSize--;
                                break;
                            }
                            // Field 53 and 63 cells show the stored texts instead of their own
                            // value.
                            case "53":
                            {
                                cell.Text = field53Text;
                                break;
                            }
                            case "63":
                            {
                                cell.Text = field63Text;
                                break;
                            }
                            default:
                            {
                                if (!string.IsNullOrEmpty(cell.Column.ColumnProperty.Format))
                                {
                                    // With a format, Int and Double columns store typed values, so
                                    // the table can apply the format and decimal places; any other
                                    // type falls back to text plus the raw value.
                                    switch (column.ColumnProperty.ValueType)
                                    {
                                        case ValueFieldType.Int:
                                        {
                                            cell.SetCellIntegerValue(field.IntegerValue);
                                            break;
                                        }
                                        case ValueFieldType.Double:
                                        {
                                            cell.SetCellDoubleValue(field.DoubleValue);
                                            break;
                                        }
                                        default:
                                        {
                                            cell.Text = field.ToString();
                                            cell.CellValue = field.Value;
                                            break;
                                        }
                                    }
                                }
                                else
                                {                                    
                                    cell.Text = field.ToString();
                                    cell.CellValue = field.Value;
                                }
                                break;
                            }
                        }
                        
                        // Copies the field's change marker onto the cell, for every valid field
                        // including the time fields.
                        row[column].Change = field.Change;
                        allColumnSize++;
                    }
                }
            }

            // Example: index cell plus valid fields 80 and 81 in their columns gives 3. Only the
            // index cell filled gives 1, and AddRows drops such a row.
            return allColumnSize;
        }


        /// <summary>
        /// Löscht alle Zeilen im übergebenen Zeitstempel
        /// </summary>
        /// <param name="timestampFrom">Datum</param>
        /// <param name="timestampTo">Datum</param>
        private void DeleteLimitRows(DateTime timestampFrom    , DateTime timestampTo)
        {
            // Marks the series as cut, so the period caption starts with "*" from now on.
            this.isCut = true;
            // The same time range is removed from all three tables, so trades and bid/ask do not
            // reach back further than the all-values table.
            timesAndSalesTableAll.DeleteRowsWithTimestamp(timestampFrom, timestampTo);
            timesAndSalesTableBidAsk.DeleteRowsWithTimestamp(timestampFrom, timestampTo);
            timesAndSalesTableTrade.DeleteRowsWithTimestamp(timestampFrom, timestampTo);

            // von der ersten Zeile den Zeitstempel holen um Start zu definieren
            if (timesAndSalesTableAll.TableManagement.Rows.Count > 0)
            {
                // After trimming, the new first row's time becomes the start shown in the toolbar
                // caption.
                this.firstTimestamp = (DateTime)timesAndSalesTableAll.TableManagement.GetValueCell(0, 0).CellValue;
            }
            
            // ausgabe anpassen
            InitPeriodText(); 
        }


        /// <summary>
        /// Diese Methode konfiguriert den Text im Toolbar im Bezug zum Datum
        /// </summary>
        void InitPeriodText()
        {
            // Can run during Dispose, after ultraToolbarsManager1 has been set to null.
            if (ultraToolbarsManager1 != null)
            {
                // A caption is shown only when both ends are real times. SetInstrument sets
                // firstTimestamp to MaxValue, so the caption stays blank until data arrives.
                if (!firstTimestamp.Equals(DateTime.MinValue) && !lastTimestamp.Equals(DateTime.MinValue) &&
                    !firstTimestamp.Equals(DateTime.MaxValue) && !lastTimestamp.Equals(DateTime.MaxValue))
                {
                    // Example: a cut series from 09:00 to 17:30 shows "*" + start + " - " + end,
                    // each formatted as time and date.
                    string firstDate = (isCut ? "*" : "") + DateTimeField.GetString(firstTimestamp, DateTimeField.DateTimeDisplayType.TimeAndDate);
                    string lastDate = DateTimeField.GetString(lastTimestamp, DateTimeField.DateTimeDisplayType.TimeAndDate);
                    this.ultraToolbarsManager1.Tools[toolPeriodText].SharedProps.Caption = firstDate + " - " + lastDate;
                }
                else
                {
                    this.ultraToolbarsManager1.Tools[toolPeriodText].SharedProps.Caption = "";
                }
            }
        }


        /// <summary>
        /// ermittelt in TimestampValue je nach Fields die korrekte FieldId
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool SetTimestampValue(FieldList list)
        {
            // Builds lastTimestamp for a live tick: the date comes from field 25 and the time of
            // day from field 82, otherwise field 26. GetFieldFromList returns only valid fields,
            // so invalid ones count as missing.
            DateTime date = DateTime.MinValue;
            Field fieldDate = GetFieldFromList(list, "25");
            Field fieldQuoteTime = GetFieldFromList(list, "82");
            Field fieldTradeTime = GetFieldFromList(list, "26");
            
            //datum von 25 holen, wenn nicht vorhanden -> aktuelles datum
            if (fieldDate != null && fieldDate.DateTimeValue.Year > 1)
            {
                // A date with year 1 is the DateTime default and is treated as no date.
                date = fieldDate.DateTimeValue.Date;
            }
            else
            {
                // Without a usable date field, today's local date is used. Example: field 82 at
                // 14:32:05 with no field 25 gives today at 14:32:05.
                date = DateTime.Now.Date;
            }

            // wenn 82 da dann nimm die, wenn die nicht da ist prüfe auf 26
            if (fieldQuoteTime != null)
            {
                // Only the time of day of field 82 is used; any date part it carries is replaced
                // by the date chosen above.
                lastTimestamp = date.Add(fieldQuoteTime.DateTimeValue.TimeOfDay);
            }
            else if (fieldTradeTime != null)
            {
                lastTimestamp = date.Add(fieldTradeTime.DateTimeValue.TimeOfDay);
            }
            else
            {
                // Neither time field is valid: lastTimestamp keeps its previous value, and the
                // caller drops the tick.
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// ermittelt TimestampValue anhand des Gesamt Recaps
        /// </summary>
        /// <returns></returns>
        private bool SetTimestampValueFromRecap()
        {
            // Same rules as SetTimestampValue, but read from the instrument's complete field set
            // after a recap; each field is also checked for HasValidValue here.
            DateTime date = DateTime.MinValue;
            Field fieldDate = base.Fields.GetField(base.Instrument, "25");
            Field fieldQuoteTime = base.Fields.GetField(base.Instrument, "82");
            Field fieldTradeTime = base.Fields.GetField(base.Instrument, "26");

            //datum von 25 holen, wenn nicht vorhanden -> aktuelles datum
            if (fieldDate != null && fieldDate.HasValidValue && fieldDate.DateTimeValue.Year > 1)
            {
                date = fieldDate.DateTimeValue.Date;
            }
            else
            {
                date = DateTime.Now.Date;
            }

            // wenn 82 da dann nimm die, wenn die nicht da ist prüfe auf 26
            if (fieldQuoteTime != null && fieldQuoteTime.HasValidValue)
            {
                lastTimestamp = date.Add(fieldQuoteTime.DateTimeValue.TimeOfDay);
            }
            else if (fieldTradeTime != null && fieldTradeTime.HasValidValue)
            {
                lastTimestamp = date.Add(fieldTradeTime.DateTimeValue.TimeOfDay);
            }
            else
            {
                // No valid time after the recap: lastTimestamp is left unchanged, and
                // OnRecapReceived still copies it into lastHistoricTimestamp.
                return false;
            }

            return true;
        }

        /// <summary>
        /// gibt den Zeitstempel zurück
        /// </summary>
        /// <param name="list"></param>
        /// <param name="date"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        private DateTime GetDateTime(FieldList list, DateTime date , string fieldId)
        {
            if (list.Contains("80") && list.Contains("281"))
            {
            }
            return DateTime.Now;
        }


        /// <summary>
        /// Gibt das gesuchte Field aus der FieldList zurück
        /// </summary>
        /// <param name="list"></param>
        /// <param name="fieldId"></param>
        /// <returns></returns>
        private Field GetFieldFromList(FieldList list, string fieldId)
        {
            // Returns null when the field is missing or has no valid value, so callers only need
            // one null check.
            if (list.Contains(fieldId))
            {
                Field f = list.Find(fieldId);
                if (f.HasValidValue)
                {
                    return f;
                }
            }

            return null;
        }

        /// <summary>
        /// gibt einen TickKey zurück, der aus den gewünschten fields gebildet wird
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetKeyForTimesAndSalesTable(Row row)
        {
            // Key of a tick: the texts of its time, price and size-type fields in row order. Two
            // rows with equal texts in these columns give the same key.
            List<string> fields = new List<string>()
            {
                "82", "80", "81", "28", "29", "30", "31"
            };
            return GetKeyForRow(row,fields);
            
        }


        private string GetKeyForRow(Row row, List<string> fields)
        {
            string rowString = "";
            // Cells are joined in the order the row enumerates them, each followed by ";".
            // Example: cells "10:01:02" and "12.5" give "10:01:02;12.5;".
            foreach (KeyValuePair<ColumnHeader, ValueCell> cell in row)
            {
                // spalte bildung des keys von geforderten columns
                if (fields.Contains(cell.Key.ColumnProperty.FieldID))
                {
                    rowString += cell.Value.Text + ";";
                }
            }

            return rowString;
        }


        /// <summary>
        /// Sucht den LAST_TICK in dem allgemeinen Tick-Table und wählt diese Zeile im TickTable aus. 
        /// </summary>
        /// <param name="key"></param>
        /// <param name="table"></param>
        private void SetScrollbarByTickKey(string key, TimesAndSalesTable table)
        {
            // die Zeile suchen die in der aktuellen Tabelle markiert ist
            for (int i = 0; i < table.TableManagement.Rows.Count; i++)
            {
                // Rows are searched from index 0 upward; the first row whose key matches decides
                // the position.
                if(GetKeyForTimesAndSalesTable(table.TableManagement.Rows[i]) == key)
                    {
                    // wert neu setzen, - 1 muss weil IndicatorRow vorhanden ist
                    int index = table.TableManagement.Rows.Count - i - 1;
                    // Example: 100 rows and a match at i = 90 give offset 9. A match at the last
                    // row gives 0, which is rejected, and the search goes on.
                    if (index > 0 && index < table.TableManagement.Rows.Count)
                    {
                        table.ScrollableHelper.RowOffset = index;
                        return;
                    }
                }
            }
            // No usable match: the view goes back to offset 0.
            table.ScrollableHelper.RowOffset = 0;
        }

        /// <summary>
        /// Called by ThemeManagerHelper whenever the appearance applies. The first call creates the
        /// shared painter and assigns it to the tables; later calls only update its appearance.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            if (painter != null)
            {
                painter.Appearance = serializableProperties.Appearances.Content;
            }
            else
            {
                painter = new ContentPainter(serializableProperties.Appearances.Content);

                this.timesAndSalesTableAll.Painter = painter;
                this.timesAndSalesTableTrade.Painter = painter;
                this.timesAndSalesTableBidAsk.Painter = painter;
            }
            this.timesAndSalesTableAll.ContentAppearance = serializableProperties.Appearances.Content;
            this.timesAndSalesTableTrade.ContentAppearance = serializableProperties.Appearances.Content;
            this.timesAndSalesTableBidAsk.ContentAppearance = serializableProperties.Appearances.Content;

            // Tabs and toolbar follow the same content appearance as the tables.
            AppearanceUtil.ApplyAppearance(this.ultraTabControl1, serializableProperties.Appearances.Content, false);

            helper.AppearanceManager.ApplyAppearance(this.ultraToolbarsManager1);
        }

        /// <summary>
        /// Zeigt den Konfigrationsdialog an.
        /// </summary>
        private void ShowConfigurationDialog(int selectedTabIndex)
        {
            // The dialog works on copies. Settings change only on OK, and only values that differ
            // from the stored ones touch the tables.
            ConfigurationDialog dlg = new ConfigurationDialog();

            // Konfiguration des Dynamic-Dialogs
            dlg.AddConfigurationsProperties(
                new DynamicBoolElement("AlternateRowsColored", AppUtils.Translations["AlternateRowsColored"], serializableProperties.AlternateRowsColored),
                new DynamicIntegerElement("DecimalPlaces", serializableProperties.DecimalPlaces, 0, 10)
                );

            // The dialog edits this period and hands back its result through PeriodDialog.Period;
            // it is compared with the stored period below.
            dlg.PeriodDialog.Period = serializableProperties.Period;
            dlg.SelectedTabIndex = selectedTabIndex;

            // Collects whether a row colour or decimal setting changed, so the tables are
            // repainted once, after the dialog is disposed.
            bool forceDisplayUpdate = false;

            // Dialog anzeigen
            if (ThemeDialog.ShowConfigControl<ConfigurationDialog>(dlg, String.Empty) == DialogResult.OK)
            {
                // Einstellungen am DynamicDialog sind nun permanent vorhanden.
                foreach (DynamicElement element in dlg.DynamicDialogControl.GetElements(true))
                {
                    // The ids match the element ids given to AddConfigurationsProperties above.
                    switch (element.Id)
                    {
                        case "AlternateRowsColored":
                        {
                            bool altRowsColored = ((DynamicBoolElement)element).Value;
                            if (serializableProperties.AlternateRowsColored != altRowsColored)
                            {
                                serializableProperties.AlternateRowsColored = altRowsColored;

                                this.timesAndSalesTableAll.AlternateRowsColored = this.serializableProperties.AlternateRowsColored;
                                this.timesAndSalesTableBidAsk.AlternateRowsColored = this.serializableProperties.AlternateRowsColored;
                                this.timesAndSalesTableTrade.AlternateRowsColored = this.serializableProperties.AlternateRowsColored;
                                
                                forceDisplayUpdate = true;
                            }
                            break;
                        }
                        case "DecimalPlaces":
                        {
                            // The dialog element limits the value to 0..10.
                            int decimals = ((DynamicIntegerElement)element).Value;
                            if (serializableProperties.DecimalPlaces != decimals)
                            {
                                serializableProperties.DecimalPlaces =  decimals;
                                this.timesAndSalesTableAll.DecimalPlaces = decimals;
                                this.timesAndSalesTableBidAsk.DecimalPlaces = decimals;
                                this.timesAndSalesTableTrade.DecimalPlaces = decimals;

                                forceDisplayUpdate = true;
                            }
                            break;
                        }
                    }
                }
                #region Period
                // Einstellung der Parameter am Period-Control
                TimesAndSalesPeriod period = dlg.PeriodDialog.Period;
                // A new period discards all rows and subscriptions before the new period is
                // stored.
                if (serializableProperties.Period != period)
                {
                    this.RemoveFields();
                    this.DeleteAllRows();
                    this.serializableProperties.Period = period;

                    // Period mode: InitXMLData requests from the period's start to
                    // lastHistoricTimestamp.
                    this.updateType = TimeAndSalesUpdateType.Period;
                    if (period.IsCurrent)
                    {
                        // A current period gets live ticks; its history is requested when the next
                        // recap arrives.
                        this.AddFields();
                    }
                    else
                    {
                        // A past period has no live part: history is requested right away, ending
                        // at the period's end time.
                        lastHistoricTimestamp = this.serializableProperties.Period.GetTimestampTo();
                        InitXMLData();
                    }
                }
                #endregion
            }
            // Disposed whether or not the dialog was confirmed.
            dlg.Dispose();
            dlg = null;

            if (forceDisplayUpdate)
            {
                timesAndSalesTableAll.TableRepaint();
                timesAndSalesTableBidAsk.TableRepaint();
                timesAndSalesTableTrade.TableRepaint();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // OnSizeChanged can run while InitializeComponent sets the control's size, before the
            // tables exist.
            if (timesAndSalesTableAll != null)
            {
                timesAndSalesTableAll.Refresh();
                timesAndSalesTableBidAsk.Refresh();
                timesAndSalesTableTrade.Refresh();
            }
        }

        /// <summary>
        /// Ändert das dargestellte Instrument.
        /// </summary>
        /// <param name="instrument">neues Instrument.</param>
        private void SetInstrument(string instrument)
        {
            // Once Dispose has started, nothing is reset or requested.
            if (inDisposing) return;

            // Stops a pending gap timer from the previous instrument.
            timer.Stop();

            // Column widths are reset too, so the new instrument's values size the columns afresh.
            timesAndSalesTableAll.TableManagement.DeleteAllRows();            
            timesAndSalesTableAll.TableManagement.SetColumnsWidthToEmpty();

            timesAndSalesTableBidAsk.TableManagement.DeleteAllRows();
            timesAndSalesTableBidAsk.TableManagement.SetColumnsWidthToEmpty();

            timesAndSalesTableTrade.TableManagement.DeleteAllRows();            
            timesAndSalesTableTrade.TableManagement.SetColumnsWidthToEmpty();

            // MaxValue as the start and MinValue as the end keep InitPeriodText's caption blank
            // until rows arrive.
            firstTimestamp = DateTime.MaxValue;
            lastHistoricTimestamp = DateTime.MinValue;
            lastTimestamp = DateTime.MinValue;
            isCut = false;

            if(ultraToolbarsManager1 != null)
            {
                // Re-enables Update in case a Ticks request for the previous instrument had
                // disabled it.
                this.ultraToolbarsManager1.Tools[toolUpdate].SharedProps.Enabled = true;
                InitPeriodText();
            }
            
            // An empty instrument just leaves the tables cleared, with no subscription and no
            // request.
            if (!string.IsNullOrEmpty(instrument))
            {
                if (serializableProperties.Period.IsCurrent)
                {
                    AddFields();
                }
                else
                {
                    // A past period is requested directly, ending at the period's end time.
                    lastHistoricTimestamp = serializableProperties.Period.GetTimestampTo();
                    InitXMLData();
                }
            }
        }

        protected override void OnInstrumentChanged()
        {
            base.OnInstrumentChanged();
            this.SetInstrument(this.Instrument);
        }

        protected override void OnConnectionStatusChanged(ConnectionStatus newStatus)
        {
            switch (newStatus)
            {
                case ConnectionStatus.Connected:
                    {
                        // Painting resumes as soon as the connection is back; rows added while
                        // disconnected are stored but were not drawn.
                        this.canPaint = true;
                        // die Zeitstempel auf den Wert vor der Unterbrechung setzen
                        if ( timesAndSalesTableAll.TableManagement.Rows.Count > 0 )                        {

                            // The newest row's time, the last tick before the break, becomes the
                            // start of the gap request.
                            this.firstHistoricTimestamp = GetDateTimeFromRow(timesAndSalesTableAll.TableManagement, timesAndSalesTableAll.TableManagement.Rows.Count - 1);

                            // The current mode is saved, because the Gap branch of InitXMLData
                            // restores it after the gap is requested.
                            oldUpdateType = updateType;
                            updateType = TimeAndSalesUpdateType.Gap;

                            // den Timer starten um einen Gap nachträglich zu ergänzen
                            this.timer.Start();
                        }
                        break;
                    }
                case ConnectionStatus.Disconnected:
                    {
                        this.canPaint = false;
                        // wenn disconnected die letzte aktuelle Zeit holen
                        if (timesAndSalesTableAll.TableManagement.Rows.Count > 0)
                        {
                            // Kept as the newest row's time when the connection dropped; cleared
                            // again by the Gap request.
                            this.disconnectTime = this.GetDateTimeFromRow(timesAndSalesTableAll.TableManagement, timesAndSalesTableAll.TableManagement.Rows.Count - 1);
                        }
                        break;
                    }
            }

            // The base is notified after canPaint and the gap state are set.
            base.OnConnectionStatusChanged(newStatus);
        }


        protected override void OnRecapReceived()
        {            
            // The recap gives the current time: the history request ends there, and existing rows
            // (more than one) turn it into a gap fill.
            base.OnRecapReceived();
            //wenn noch daten vorhanden sind, setze den updateType auf gap
            if (timesAndSalesTableAll.TableManagement.Rows.Count > 1)
            {
                updateType = TimeAndSalesUpdateType.Gap;
            }

            // Sets lastTimestamp from the recap's date and time fields; when no time field is
            // valid, the previous value stays.
            SetTimestampValueFromRecap();

            // The end of the next history request is the recap's time. Example: the recap shows
            // 14:30:00, so the intraday request runs from midnight to 14:30:00.
            lastHistoricTimestamp = lastTimestamp;
            
            // The gap timer is no longer needed, since the gap is requested right here.
            timer.Stop();
            InitXMLData();            
        }

        /// <summary>
        /// behandelt das Changing vom FiledCache 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnFieldCacheChanged(object sender, FieldCacheChangedEventArgs e)
        {
            // Every cache change reaches this method; only the list for this control's instrument
            // is used.
            base.OnFieldCacheChanged(sender, e);

            // The list is also read in the catch block, so it has to exist before the try.
            FieldList list = new FieldList();
            
            try
            {
                // überprüfen ob es sich um Felder handelt die in der FieldCache 
                if (e.Fields.TryGetValue(this.Instrument, out list))
                {
                    // A single changed field is skipped unless the table has only one column, so
                    // an isolated field update does not become a tick row.
                    if (list.Count == 1 && (timesAndSalesTableAll.TableManagement.Columns.Count > 1))
                    {
                        return;
                    }

                    // Changes of type None are only logged, with the exchange time from field 82
                    // when present.
                    if (e.ChangeType == FieldCacheChangeType.None)
                    {
                        string strLog = " aktuelle Zeit: " + DateTime.Now.ToString();
                        if (list.Contains("82"))
                        {
                            strLog = " Börsenzeit: " + list.Find("82").ToString();
                        }
                        AppUtils.Logger.Info("TimesAndSalesVertical. e.ChangeType = " + e.ChangeType.ToString() + strLog);


                        return;
                    }

                    // overtakes timestampValue
                    bool timestampValueTaken = SetTimestampValue(list);
                    // wenn der Timestamp nicht ermittelt werden kann (weil kein timestampe vorhanden ist) wird der Datensatz nicht bearbeitet.
                    // Ein Log wird geschrieben.
                    if (!timestampValueTaken)
                    {
                        AppUtils.Logger.Info("TimesAndSalesVertical. Ein Tick wird verworfen, da kein Zeitstempel ermittelt werden konnte.  " +
                            "e.ChangeType = " + e.ChangeType.ToString() + " aktuelle lokale Zeit: " + DateTime.Now);
                        return;
                    }                   

                    // wenn FieldCacheChangeType nicht Requested ist
                    if (e.ChangeType != FieldCacheChangeType.Requested)
                    {
                        // Changes other than Requested are logged with the tick's computed time
                        // before the row is added.
                        AppUtils.Logger.Info("TimesAndSalesVertical. e.ChangeType = " + e.ChangeType.ToString() + " Timestamp: " + lastTimestamp);
                    }

                    this.AddRows(list);
                }
            }
            catch (Exception ex)
            {
                // On out-of-memory, the older half of the rows is dropped (at least deleteLimit)
                // and the tick is added again. Example: 8000 rows drops up to the time of row
                // 4000. Any other exception ends the handling with no row added.
                if (ex.GetType() == typeof(OutOfMemoryException))
                {
                    int deleteCount = Math.Max((int)(timesAndSalesTableAll.TableManagement.RowCount * 0.5), deleteLimit);
                    DateTime limitDateTime = GetDateTimeFromRow(timesAndSalesTableAll.TableManagement, deleteCount);
                    DeleteLimitRows(DateTime.MinValue, limitDateTime);

                    this.AddRows(list);
                }
            }
        }

        /// <summary>
        /// holt den datumswert aus dem übergebene Tablemanagement
        /// </summary>
        /// <param name="tableManagement"></param>
        /// <param name="rowNr"></param>
        /// <returns></returns>
        private DateTime GetDateTimeFromRow(TableManagement tableManagement, int rowNr)
        {
            // Column 0 always holds a DateTime (SetCellValues sets it), so the cast is valid for
            // any row index inside the table.
            return (DateTime)tableManagement.GetValueCell(rowNr, 0).CellValue;    
        }

        /// <summary>
        /// fügt neue Zeilen in die entsprechenden Tables hinzu
        /// </summary>
        /// <param name="list"></param>
        private void AddRows(FieldList list)
        {
            #region allTable
            // All three rows are built from the same field list; each table keeps only the columns
            // its DictColumns maps.
            Row row = timesAndSalesTableAll.GetNewRow();
            Row rowBA = timesAndSalesTableBidAsk.GetNewRow();
            Row rowTrade = timesAndSalesTableTrade.GetNewRow();

            // Only the table on the visible tab is painted right away: index 0 all values, 1
            // trades, 2 bid/ask. No selected tab counts as 0.
            int allSelected = this.ultraTabControl1.SelectedTab != null ? this.ultraTabControl1.SelectedTab.Index : 0;

            // holen ob min. 1 Spalte befüllt wurde für ALL
            int row1Filled = SetCellValues(row, list, timesAndSalesTableAll.TableManagement.DictColumns, timesAndSalesTableAll.TableManagement);
            // Without a value beside the time in the all-values row, the whole tick is dropped,
            // and the trade and bid/ask rows are never filled.
            if (row1Filled > 1)
            {
                // Updates the caption with the new lastTimestamp before the row is added.
                InitPeriodText();
                
                // neue Zeile an die Besitzende Tabelle und in die Liste die TableManagement zwischenspeichert hinzufügen
                timesAndSalesTableAll.TableManagement.AddNewRow(timesAndSalesTableAll.TableManagement.RowCount, row);
                if (canPaint && allSelected == 0)
                {
                    timesAndSalesTableAll.TablePainter.PaintWithNewRow(row, timesAndSalesTableAll.TableManagement, timesAndSalesTableAll.ScrollableHelper);
                }
            }
            else
            {
                return;
            }
            #endregion

            #region trade
            // TRADE
            int row2Filled = SetCellValues(rowTrade, list, timesAndSalesTableTrade.TableManagement.DictColumns, timesAndSalesTableTrade.TableManagement);
            // The trade and bid/ask rows are added independently: a tick may reach only one of
            // them, depending on which of their columns have values.
            if (row2Filled > 1)
            {
                // neue Zeile an die Besitzende Tabelle und in die Liste die TableManagement zwischenspeichert hinzufügen
                timesAndSalesTableTrade.TableManagement.AddNewRow(timesAndSalesTableTrade.TableManagement.RowCount, rowTrade);
                if (canPaint && allSelected == 1)
                {
                    timesAndSalesTableTrade.TablePainter.PaintWithNewRow(rowTrade, timesAndSalesTableTrade.TableManagement, timesAndSalesTableTrade.ScrollableHelper);
                }
            }
            #endregion

            #region bid-ask
            // BID-ASK
            int row3Filled = SetCellValues(rowBA, list, timesAndSalesTableBidAsk.TableManagement.DictColumns, timesAndSalesTableBidAsk.TableManagement);
            if (row3Filled > 1)
            {
                // neue Zeile an die Besitzende Tabelle und in die Liste die TableManagement zwischenspeichert hinzufügen
                timesAndSalesTableBidAsk.TableManagement.AddNewRow(timesAndSalesTableBidAsk.TableManagement.RowCount, rowBA);
                if (canPaint && allSelected == 2)
                {
                    timesAndSalesTableBidAsk.TablePainter.PaintWithNewRow(rowBA, timesAndSalesTableBidAsk.TableManagement, timesAndSalesTableBidAsk.ScrollableHelper);
                }
            }
            #endregion

            // vorhande Ticks in der Liste an den begrenzungslimit anpassen 
            // Annahme wir befinden uns im Intraday Mode (TimeAndSalesUpdateType.Intraday), und TimeAndSalesUpdateType kann daher nicht Ticks sein.
            if (timesAndSalesTableAll.TableManagement.RowCount > maxRowLimit)
            {
                // normalerweise nur eine Zeile löschen
                int deleteCount = Math.Max(timesAndSalesTableAll.TableManagement.RowCount - maxRowLimit, deleteLimit);
                // Example: 10001 rows with a limit of 10000 gives deleteCount max(1, 1) = 1. The
                // time of row 1 becomes the upper bound, and all three tables are trimmed up to
                // it.
                DateTime limitDateTime = (DateTime)timesAndSalesTableAll.TableManagement.GetValueCell(deleteCount, 0).CellValue;
                DeleteLimitRows(DateTime.MinValue, limitDateTime);
            }
        }

        /// <summary>
        /// holt die XML Daten
        /// </summary>
        private void InitXMLData()
        {
            // überprüfung ob timestamp gültig ist
            if (string.IsNullOrEmpty(Instrument) ||
                lastHistoricTimestamp.Year == DateTime.MinValue.Year ||
                lastHistoricTimestamp.Year == 1)
                return;

            // The helper builds rows for the three tables from these column sets, so its result
            // rows match the tables' columns.
            intradayHelper.InitColumns(timesAndSalesTableAll.TableManagement.Columns, timesAndSalesTableTrade.TableManagement.Columns, timesAndSalesTableBidAsk.TableManagement.Columns);

            // auszurechnen wie viele Zeilen mehr geholt werden sollen
            int rows = this.maxRowLimit - timesAndSalesTableAll.TableManagement.RowCount  - deleteLimit;            

            // The id carries the instrument and is checked again in helper_SucceededEvent.
            string requestId = requestIdentifier.GetRequestId(Instrument);
            // A request is made only when there is room below the limit. Example: limit 10000,
            // 9999 rows and deleteLimit 1 gives 0, so no request. A Gap request is made even when
            // the table is full.
            if (rows > 0 || updateType == TimeAndSalesUpdateType.Gap)
            {
                switch (updateType)
                {
                    // Pages backwards: thirteen days ending at lastHistoricTimestamp, at most
                    // TickCount ticks. After each result, lastHistoricTimestamp moves to one
                    // second before the block's first timestamp.
                    case TimeAndSalesUpdateType.Ticks:
                    {
                        // Example: lastHistoricTimestamp at 10:00 gives a start at 10:00 thirteen
                        // days earlier.
                        firstHistoricTimestamp = lastHistoricTimestamp.AddDays(-13);
                        intradayHelper.GetIntradayData(Instrument, firstHistoricTimestamp, lastHistoricTimestamp,serializableProperties.TickCount, true, true,true, rows, requestId);
                        // Disabled until helper_SucceededEvent re-enables it, so a second block is
                        // not requested while one is running.
                        this.ultraToolbarsManager1.Tools[toolUpdate].SharedProps.Enabled = false;
                        break;
                    }
                    case TimeAndSalesUpdateType.Intraday :
                    {
                        // Intraday and Period start a fresh series, so the cut mark is cleared.
                        isCut = false;
                        // Recomputed without deleteLimit. Example: limit 10000 and 0 rows gives
                        // 10000 instead of 9999.
                        rows = this.maxRowLimit - timesAndSalesTableAll.TableManagement.RowCount; 
                        // From midnight of the recap's day up to the recap's time.
                        firstHistoricTimestamp = lastHistoricTimestamp.Date;
                        intradayHelper.GetIntradayData(Instrument, firstHistoricTimestamp, lastHistoricTimestamp, maxRowLimit, true, true, true, rows, requestId);
                        break;
                    }
                    case TimeAndSalesUpdateType.Period :
                    {
                        isCut = false;
                        // From the saved period's start to lastHistoricTimestamp (the period end,
                        // or the recap time for a current period).
                        firstHistoricTimestamp = serializableProperties.Period.GetTimestampFrom();
                        intradayHelper.GetIntradayData(Instrument, firstHistoricTimestamp, lastHistoricTimestamp, maxRowLimit, true, true, true, rows, requestId);
                        break;
                    }
                    case TimeAndSalesUpdateType.Gap :
                    {                           
                        // From the last row before the disconnect (set on reconnect) to the
                        // recap's time; the extra true marks this as a gap request.
                        intradayHelper.GetIntradayData(Instrument, firstHistoricTimestamp, lastHistoricTimestamp, maxRowLimit, true, true, true, rows, requestId, true);
                        // Goes back to the mode saved in OnConnectionStatusChanged; the next
                        // requests use that mode again.
                        updateType = oldUpdateType;
                        oldUpdateType = TimeAndSalesUpdateType.None;
                        disconnectTime = null;
                        break;
                    }                 
                }
            }
            else
            {
                // No room for more rows: the series is marked as cut, and the caption shows "*".
                isCut = true;
                InitPeriodText();
            }
        }

        /// <summary>
        /// Runs when the IntradayHelper finishes a request; merges its three row lists into the
        /// tables and updates the edges of the shown series.
        /// </summary>
        private void helper_SucceededEvent(object sender, SucceededEventArgs e)
        {            
            //enableing ticks dropdown
            this.ultraToolbarsManager1.Tools[toolUpdate].SharedProps.Enabled = true;
            // Update is enabled again before any check, so it also comes back after an empty or
            // foreign result.
            if (e.AllRows == null)
            {
                return;
            }

            // Request für anderes TimesAndSales-Control mit gleichem Instrument?
            if (this.requestIdentifier.Equals(e.UserData.ToString()))
            {
                if (e.AllRows.Count > 0)
                {
                    // Example: 500 rows shown and 9800 delivered gives 10300 if everything were
                    // kept.
                    int tableCount = timesAndSalesTableAll.TableManagement.RowCount + e.AllRows.Count;
                    // durch die Überprüfung auf eine Überschreitung der CountLimit Grenze soll data.Count <= rows sein                        
                    if (e.MaxCountExceeded)
                    {
                        isCut = true;
                    }

                    //wenn die geholten daten plus die vorhandenen daten die Rowsanzahl überschreiten
                    if (tableCount > maxRowLimit)
                    {
                        // Example: 10300 - (10000 - 1) = 301 and min(301, 9800) = 301, so the
                        // first 301 delivered rows are dropped and 9999 remain in total.
                        int deleteCount = Math.Min(tableCount - (maxRowLimit - deleteLimit), e.AllRows.Count);
                        e.AllRows.DeleteRowsAt(0, deleteCount);
                        
                        #region BidAsk and Trade check
                        if (e.AllRows.Count > 0)
                        {
                            // The first remaining all-values time, with its milliseconds removed,
                            // marks where the trade and bid/ask rows are cut so that they cover
                            // the same span.
                            DateTime allFirstRowDate = (DateTime)e.AllRows[0][timesAndSalesTableAll.TableManagement.Columns[0]].CellValue;
                            allFirstRowDate = allFirstRowDate.AddMilliseconds(allFirstRowDate.Millisecond * -1);

                            int bidAskDelete = 0;
                            foreach (Row row in e.BidAskRows)
                            {
                                // Counts the earlier rows and then removes that many from the
                                // front of the list.
                                if ((DateTime)row[timesAndSalesTableBidAsk.TableManagement.Columns[0]].CellValue < allFirstRowDate)
                                {
                                    bidAskDelete++;
                                }
                            }
                            e.BidAskRows.DeleteRowsAt(0, bidAskDelete);

                            int tradeDelete = 0;
                            foreach (Row row in e.TradeRows)
                            {
                                if ((DateTime)row[timesAndSalesTableTrade.TableManagement.Columns[0]].CellValue < allFirstRowDate)
                                {
                                    tradeDelete++;
                                }
                            }
                            e.TradeRows.DeleteRowsAt(0, tradeDelete);
                        }
                        #endregion
                        isCut = true;
                    }
                   
                    // zeilen aus der Liste löschen die im aktuellen Zeitstempel Bereich liegen
                    int allDeleteRows = timesAndSalesTableAll.DeleteRowsWithTimestamp(firstHistoricTimestamp, lastHistoricTimestamp);

                    // Existing rows inside the requested span are removed first, so the fetched
                    // rows replace them instead of duplicating them. The counts are passed on to
                    // AddRowRange.
                    int bidAskDeleteRows = timesAndSalesTableBidAsk.DeleteRowsWithTimestamp(firstHistoricTimestamp, lastHistoricTimestamp);

                    int tradeDeleteRows = timesAndSalesTableTrade.DeleteRowsWithTimestamp(firstHistoricTimestamp, lastHistoricTimestamp);

                    // neue Zeilen hinzufügen
                    if (e.AllRows.Count > 0)
                    {
                        // Merges the fetched block into the table, given the number of rows
                        // removed above.
                        timesAndSalesTableAll.TableManagement.AddRowRange(e.AllRows, allDeleteRows);

                        // die ersten und letzten Zeitstempelwerte holen
                        this.firstTimestamp = GetDateTimeFromRow(timesAndSalesTableAll.TableManagement, 0);
                        
                        // für den nächsten Datenholvorgang verwendet
                        this.lastHistoricTimestamp = e.FirstTimestamp.AddSeconds(-1);
                        // The newest row's time becomes the end shown in the caption.
                        this.lastTimestamp = (DateTime)timesAndSalesTableAll.TableManagement.GetValueCell(timesAndSalesTableAll.TableManagement.RowCount - 1, 0).CellValue;


                        InitPeriodText();
                        // Resized after the merge, since a whole block of rows can change the
                        // table's size.
                        timesAndSalesTableAll.ResizeTable();
                    }

                    if (e.BidAskRows.Count > 0)
                    {
                        timesAndSalesTableBidAsk.TableManagement.AddRowRange(e.BidAskRows, bidAskDeleteRows);
                    }

                    if (e.TradeRows.Count > 0)
                    {
                        timesAndSalesTableTrade.TableManagement.AddRowRange(e.TradeRows, tradeDeleteRows);
                    }
                }
            }
            
            // positioniert die Tabelle aus den Tick Bereich
            // h?ngt von den neuen Rows ab => muss nach dem AddRowRange gemacht werden 
            if (!string.IsNullOrEmpty(keyOfLastValueInFirstVisibleRowTableAll))
            {
                // Scrolling has to wait for AddRowRange, because the offset is computed from the
                // merged row list.
                SetScrollbarByTickKey(keyOfLastValueInFirstVisibleRowTableAll, timesAndSalesTableAll);
                keyOfLastValueInFirstVisibleRowTableAll = "";
            }
            if (!string.IsNullOrEmpty(keyOfLastValueInFirstVisibleRowTableBidAsk))
            {
                SetScrollbarByTickKey(keyOfLastValueInFirstVisibleRowTableBidAsk, timesAndSalesTableBidAsk);
                keyOfLastValueInFirstVisibleRowTableBidAsk = "";
            }
            if (!string.IsNullOrEmpty(keyOfLastValueInFirstVisibleRowTableTrade))
            {
                // Scrolls timesAndSalesTableAll to the trade key.
                SetScrollbarByTickKey(keyOfLastValueInFirstVisibleRowTableTrade, timesAndSalesTableAll);
                keyOfLastValueInFirstVisibleRowTableTrade = "";
            }
        }
        #region ISerializableControl Members

        /// <summary>
        /// Liefert den Typ des Controls.
        /// </summary>
        public ControlType ControlType
        {
            get { return ControlType.TimesAndSalesVertical; }
        }
        /// <summary>
        /// Liefert die serialisierbaren Eigenschaften des Steuerkommandos.
        /// </summary>
        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get { return this.SerializableProperties; }
        }

        /// <summary>
        /// Holt die serialisierbaren Eigenschaften des Steuerkommandos.
        /// </summary>
        public TimesAndSalesProperties SerializableProperties
        {
            get
            {
                // The stored object is refreshed from the live control on every read, so saving
                // captures the current instrument, tab, container and columns.
                serializableProperties.Instrument = this.Instrument;
                // Reads SelectedTab.Index directly, without a null check.
                serializableProperties.SelectedTab = this.ultraTabControl1.SelectedTab.Index;
                serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);

                // The column lists are rebuilt from the tables' current columns, including changes
                // made in the column dialog.
                serializableProperties.HeaderListAll = timesAndSalesTableAll.TableManagement.Columns.GetColumnProperties();
                serializableProperties.HeaderListTrade = timesAndSalesTableTrade.TableManagement.Columns.GetColumnProperties();
                serializableProperties.HeaderListBidAsk = timesAndSalesTableBidAsk.TableManagement.Columns.GetColumnProperties();

                return serializableProperties;
            }
        }

        #endregion

        #region IOpenSizeControl Members

        public Rectangle OpenBounds
        {
            get
            {
                // The control always opens at 1000 x 600; the setter ignores the given value.
                return new Rectangle(new Point(0, 0), new Size(1000, 600));
            }
            set
            {
            }
        }
        #endregion

        #region IReportControl Members
        /// <summary>
        /// Liefert die Reportobjekte für das Control.
        /// </summary>
        /// <returns>Reportobjekte.</returns>
        public IReportObject[] GetReportObjects()
        {
            List<IReportObject> list = new List<IReportObject>();

            // Title: the translated control name with "&&" changed to "&", plus the word for "for"
            // and the control's title when an instrument is set.
            ReportTable title = ReportTable.CreateHeader(Translator.Translation(ControlType.TimesAndSalesVertical.ToString(), "ControlType.").Replace("&&", "&") +
                (string.IsNullOrEmpty(Instrument) ? "" : " " + AppUtils.Translations["UNIVERSAL.für"] + " " + base.Title), 600, ReportControlInsertType.SingleControl, false);
            title.TargetReportSection = ReportSection.Center;
            list.Add(title);

            // An empty bound grid marked as a header goes before the data.
            ReportTable table = new ReportTableBound(new ReportGrid(), ReportControlInsertType.SingleControl, false);
            table.ItIsAHeader = true;
            list.Add(table);

            // Only the first report object of the table on the visible tab is printed.
            list.Add(this.GetSelectedTable().GetReportObjects()[0]);
            
            return list.ToArray();
        }

        private TimesAndSalesTable GetSelectedTable()
        {
            // Maps the tab index to its table; any other index falls back to the all-values table.
            switch (this.ultraTabControl1.SelectedTab.Index)
            {
                case 0:
                    return timesAndSalesTableAll;

                case 1:
                    return timesAndSalesTableTrade;

                case 2:
                    return timesAndSalesTableBidAsk;

                default:
                    return timesAndSalesTableAll;

            }
        }
        #endregion

        #region IToolEventHandler Members

        bool IToolEventHandler.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        bool IDataContextOwner.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        public void HandleAfterToolCloseup(Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
        {
        }

        public void HandleBeforeToolDropdown(Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
        {
            // ?berpr?fung ob header vom user existiert
            if (e.Tool.Key == "PM_TIMES_AND_SALES_VERTICAL_TEMPLATE")
            {
                UserHeadingMapping mapping;
                // The three headings are handled as one set, so a user mapping for the all-values
                // heading stands for all of them.
                bool contains = HeadingsManager.HeadingsManager.Instance.TryGetUnderlyingMapping(headingAllData, out mapping);
                

                // The load and delete items are shown only when a user heading exists, and only if
                // the menu holds them.
                if ((e.Tool as PopupMenuTool).Tools.Exists("DELETE_USER_HEADER"))
                {
                    (e.Tool as PopupMenuTool).Tools["DELETE_USER_HEADER"].InstanceProps.Visible = ThirdPartyCaster.GetInfragisticsBoolean(contains);
                }

                if ((e.Tool as PopupMenuTool).Tools.Exists("LOAD_USER_HEADER"))
                {
                    (e.Tool as PopupMenuTool).Tools["LOAD_USER_HEADER"].InstanceProps.Visible = ThirdPartyCaster.GetInfragisticsBoolean(contains);
                }
            }

        }

        public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
        {
            TimesAndSalesTable table;
            switch (e.Tool.Key)
            {
                // print menu
                case "PRINT": 
                {
                    MainUi.Instance.PrintControl(this);
                    e.Handled = true;
                    break;
                }
                case "COLUMNS_CONFIG":
                {
                    this.ShowColumnsConfiguraitonDialog();
                    break;
                }
                case "COLUMN_HIDE":
                {
                    table = this.GetSelectedTable();
                    // Hides the selected column of the table on the visible tab.
                    table.TableManagement.Columns.ChangeColumnVisible(table.TableManagement.Columns.SelectedColumn, false);
                    break;
                }
                case "HEADER_DEFINE_AS_DEFAULT":
                {
                    // Heading mit den Spalten und die Auswahl der Column speichern
                    HeadingsManager.HeadingsManager.Instance.SaveUserHeading(headingAllData, timesAndSalesTableAll.TableManagement.Columns.GetQuotelistColumnProperties(), false);
                    HeadingsManager.HeadingsManager.Instance.SaveUserHeading(headingLast, timesAndSalesTableTrade.TableManagement.Columns.GetQuotelistColumnProperties(), false);
                    HeadingsManager.HeadingsManager.Instance.SaveUserHeading(headingAskBid, timesAndSalesTableBidAsk.TableManagement.Columns.GetQuotelistColumnProperties(), false);

                    // ?berpr?fung ob die HeadingMappings schon vorhanden sind.
                    UserHeadingMapping mapping;
                    // The three mappings are added together, and only when the all-values mapping
                    // is missing.
                    if (!HeadingsManager.HeadingsManager.Instance.TryGetUnderlyingMapping(headingAllData, out mapping))
                    {
                        HeadingsManager.HeadingsManager.Instance.AddUserHeadingMapping(new UserHeadingMapping(headingAllData, headingAllData));
                        HeadingsManager.HeadingsManager.Instance.AddUserHeadingMapping(new UserHeadingMapping(headingLast, headingLast));
                        HeadingsManager.HeadingsManager.Instance.AddUserHeadingMapping(new UserHeadingMapping(headingAskBid, headingAskBid));
                    }
                    break;
                }
                case "LOAD_DEFAULT_HEADER" :
                {
                     // Clearing the all-values list makes InitTables read all three headings
                     // again; false reads the standard headings.
                     serializableProperties.HeaderListAll.Clear();
                    InitTables(false);
                    break;
                }
                case "LOAD_USER_HEADER":
                {
                    serializableProperties.HeaderListAll.Clear();
                    // true lets InitTables read the user's own headings where they exist.
                    InitTables(true);
                    break;
                }
                case "DELETE_USER_HEADER":
                {
                    UserHeadingMapping mapping;
                    // When a user heading exists, all three mappings are removed and the standard
                    // columns reload.
                    if (HeadingsManager.HeadingsManager.Instance.TryGetUnderlyingMapping(headingAllData, out mapping))
                    {
                        HeadingsManager.HeadingsManager.Instance.DeleteUserHeadingMapping( new UserHeadingMapping(headingAllData, headingAllData));
                        HeadingsManager.HeadingsManager.Instance.DeleteUserHeadingMapping(new UserHeadingMapping(headingLast, headingLast));
                        HeadingsManager.HeadingsManager.Instance.DeleteUserHeadingMapping(new UserHeadingMapping(headingAskBid, headingAskBid));
                    
                        serializableProperties.HeaderListAll.Clear();
                        InitTables(false);
                    }
                    break;
                }
                case "CONFIGURATION" :
                {
                    ShowConfigurationDialog(0);
                    break;
                }
            }
        }

        public void HandleToolValueChanged(Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
        {
        }

        #endregion

        #region IFillDataObjectControl Members

        /// <summary>
        /// Füllt das DataObject
        /// </summary>
        /// <param name="dataObject">to fill</param>
        void IFillDataObjectControl.FillDataObject(DataObject dataObject)
        {
            base.FillDataObject(dataObject);

            // Without an instrument, only the base data is set.
            if (!string.IsNullOrEmpty(Instrument))
            {
                // Erzeuge FieldLists
                FieldLists flists = new FieldLists();

                // Only the table on the visible tab fills the field lists passed to the data
                // object.
                switch(this.ultraTabControl1.SelectedTab.Index)
                {
                    case 0 :
                        {
                            timesAndSalesTableAll.TableManagement.FillFieldList(FieldServer, Instrument, flists);
                            break;
                        }
                    case 1:
                        {
                            timesAndSalesTableTrade.TableManagement.FillFieldList(FieldServer, Instrument, flists);
                            break;
                        }
                    case 2:
                        {
                            timesAndSalesTableBidAsk.TableManagement.FillFieldList(FieldServer, Instrument, flists);
                            break;
                        }
                }
                // Übergebe FieldLists an das DataObject.
                dataObject.SetFieldLists(flists);
            }
        }

        #endregion

        #region OverrideMethods

        #region IRequireGapClosing
        /// <summary>
        /// Gibt an ob das Control einen Gap geschlossen haben will.
        /// </summary>
        public bool CompositeInstrumentEnabled
        {
            get
            {
                return compositeKeyEnabled;
            }
            set
            {
                compositeKeyEnabled = value;
            }
        }

        /// <summary>
        /// Gibt den zu schliessenden zusammengesetzten Key zurück
        /// </summary>
        public string CompositeInstrument
        {
            get
            {
                // The composite key is simply the shown instrument; setting it changes the
                // instrument and reloads the tables.
                return this.Instrument;
            }
            set
            {               
                this.Instrument = value;
            }
        }

        #endregion

        #region ISetDataObjectControl Members
        /// <summary>
        /// Methode um ein DataObject an das Control zu geben, wenn das Control das ISetDataObjectControl implementiert.
        /// </summary>
        /// <param name="dataObject">Nutzdaten</param>
        public void SetDataObject(DataObject dataObject)
        {
            FieldLists flists = dataObject.GetFieldLists();
            // Only the first instrument of the data object is taken; a missing or empty list
            // changes nothing.
            if (flists != null && flists.Instruments != null && flists.Instruments.Length > 0)
            {
                this.Instrument = flists.Instruments[0];
            }
        }

        #endregion
        #endregion

        #region IReportControl Members
        public bool FitX
        {
            get { return false; }
        }

        /// <summary>
        /// Landscape or Portrait?
        /// </summary>
        public bool Landscape
        {
            get { return false; }
        }

        /// <summary>
        /// paper format
        /// </summary>
        public PaperKind ReportPaperKind
        {
            get { return PaperKind.A4; }
        }

        #endregion

        #region IDisplayedNotificationControl Members

        public void ControlDisplayed()
        {
            if (MainUi.Instance != null)
            {
                // Restores the container settings saved with the control once it is displayed.
                MainUi.Instance.SetContainerProperties(this, serializableProperties.ControlProperties.ContainerProperties);
            }
        }

        #endregion

        #region ColumnConfiguration

        internal void ShowColumnsConfiguraitonDialog()
        {
            // The dialog gets one table per tab, keyed by the tab texts ALL, TRADE and BID-ASK;
            // the same texts fetch the result back.
            ColumnConfigurationControl columnConfigurationControl = new ColumnConfigurationControl(3);
            columnConfigurationControl.AddTable(this.ultraTabControl1.Tabs[0].Text, timesAndSalesTableAll.TableManagement.Columns.GetColumnProperties().ToArray());
            columnConfigurationControl.AddTable(this.ultraTabControl1.Tabs[1].Text, timesAndSalesTableTrade.TableManagement.Columns.GetColumnProperties().ToArray());
            columnConfigurationControl.AddTable(this.ultraTabControl1.Tabs[2].Text, timesAndSalesTableBidAsk.TableManagement.Columns.GetColumnProperties().ToArray());
            // Opens the dialog on the table of the visible tab.
            columnConfigurationControl.SetActiveTab(this.ultraTabControl1.SelectedTab.Index);

            if (ThemeDialog.ShowConfigControl<ColumnConfigurationControl>(columnConfigurationControl, AppUtils.Translations["UNIVERSAL.Spaltenkonfiguration"]) == DialogResult.OK)
            {
                // On OK, the visibility settings of all three tables are applied, whichever tab
                // was edited.
                timesAndSalesTableAll.SetColumnVisibleProperties(columnConfigurationControl.GetColumnsForTable(this.ultraTabControl1.Tabs[0].Text));
                timesAndSalesTableTrade.SetColumnVisibleProperties(columnConfigurationControl.GetColumnsForTable(this.ultraTabControl1.Tabs[1].Text));
                timesAndSalesTableBidAsk.SetColumnVisibleProperties(columnConfigurationControl.GetColumnsForTable(this.ultraTabControl1.Tabs[2].Text));
            }

            
            columnConfigurationControl.Dispose();
            columnConfigurationControl = null;
        }
        /// <summary>
        /// wandelt die Spaltenproperties um
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<IColumnVisibleProperty> ConvertProperties(List<ColumnProperty> list)
        {
            // Copies the column properties one by one into a list of IColumnVisibleProperty.
            List<IColumnVisibleProperty> result = new List<IColumnVisibleProperty>();
            
            foreach (ColumnProperty prop in list)
            {
                result.Add(prop);
            }
            
            return result;
        }

        #endregion

        #region IDisposeable Members

        protected override void Dispose(bool disposing)
        {
            // Set first, so that SetInstrument, if reached during disposal, no longer clears the
            // tables or starts requests.
            inDisposing = true;

            // Stops the timer and unhooks the helper and drag handlers before any of these objects
            // is disposed.
            RemoveEvents();
            this.OnBeforeDispose();
            
            if (intradayHelper != null)
            {
                intradayHelper.Dispose  ();
                intradayHelper = null;
            }

            if (this.ultraToolbarsManager1 != null)
            {
                // The tool handlers are unhooked before the manager is disposed; the field is then
                // set to null, which InitPeriodText and SetInstrument check.
                this.ultraToolbarsManager1.ToolClick -= new ToolClickEventHandler(ultraToolbarsManager1_ToolClick);
                this.ultraToolbarsManager1.ToolValueChanged -= new ToolEventHandler(ultraToolbarsManager1_ToolValueChanged);
                this.ultraToolbarsManager1.Dispose();
                this.ultraToolbarsManager1 = null;
            }

            if (timesAndSalesTableAll != null)
            {
                timesAndSalesTableAll.Dispose();
                timesAndSalesTableAll = null;
            }

            if (timesAndSalesTableBidAsk != null)
            {
                timesAndSalesTableBidAsk.Dispose();
                timesAndSalesTableBidAsk = null;
            }
            
            if (timesAndSalesTableTrade != null)
            {
                timesAndSalesTableTrade.Dispose();
                timesAndSalesTableTrade = null;
            }

            // The painter is shared by all three tables and is disposed only after them.
            if (painter != null)
            {
                painter.Dispose();
                painter = null;
            }

            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= new EventHandler(timer_Tick);
                timer.Dispose();
                timer = null;
            }

            // The designer components and the theme helper are disposed only on an explicit
            // dispose; everything above is released on both paths.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                DisposeHelper.Dispose<ThemeManagerHelper>(ref themeManagerHelper);
            }
            base.Dispose(disposing);

            // OnAfterDispose runs after the base has disposed the control.
            this.OnAfterDispose();
        }

        #endregion
    }
}
