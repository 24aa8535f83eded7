/*
 * Shows the alternative instruments for one instrument as a read-only quote table, or shows a
 * centred label when there are none. Setting Instrument calls XmlInit. For the three CFD security
 * types, XmlInit sends an asynchronous XML-interface request keyed by prefix plus instrument;
 * every other case goes straight to InitTable(null). The callbacks clear the requesting flag,
 * raise RequestFinished and, on success, hand the returned list to InitTable. InitTable swaps
 * between the table and the label. Tool, report and data-object calls go to the table only while
 * it exists, and Dispose raises BeforeDispose and AfterDispose around tearing down the children.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Ui.Scrolling;
using static MarketManager.Ui.Tools.ToolbarsHelper;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Quotelist.AnalogInstruments.Serialize;
using MarketManager.Data;
using MarketManager.Ui.Look;
using MarketManager.Ui.Tools;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Core;
using MarketManager.Data.Common;

namespace MarketManager.Ui.Quotelist.AnalogInstruments
{
    using Data = MarketManager.Data; // the sibling namespace Quotelist.Data hides it
    /// <summary>
    /// After InitTable has run, the control holds either the QuotePanel or the label, never both.
    /// The table field is null whenever the label is shown, which is why every member that forwards
    /// to the table checks it first.
    /// </summary>
    public class AnalogInstrumentsControl : ScrollableTableControl, IInstrumentControl, ISerializableControl, ISetDataObjectControl,
                                            IFillDataObjectControl, IReportControl, IToolEventHandler, IEventControl, IDataContextOwner
    {
        #region private Felder 

        /// <summary>
        /// Used whenever headingName is empty, including right after construction.
        /// </summary>
        private const string defaultHeadingName = "AnalogInstrumentsForFullQuote";
        /// <summary>
        /// Chosen by SetDataObject only when the data object carries
        /// AnalogInstrumentType.AnalogInstrumentsForNavigator.
        /// </summary>
        private const string headingNameForNavigator = "AnalogInstrumentsForNavigator";
        /// <summary>
        /// Joined with the instrument to form the request key, e.g. instrument "ABC" gives
        /// "AnalogInstrumentsControl.ABC". SucceededCallback rebuilds the same key to find its
        /// parameters.
        /// </summary>
        private const string prefix = "AnalogInstrumentsControl.";

        /// <summary>
        /// Null while the "no alternatives" label is shown; InitTable recreates it when instruments
        /// arrive.
        /// </summary>
        private QuotePanel table = null;
        private MarketManager.Ui.Look.ThemeManagerHelper themeManagerHelper;
        private AnalogInstrumentsSerializableProperties serializableProperties;

        private string headingName = string.Empty;
        private string instrument = string.Empty;
        /// <summary>
        /// Exists only while no alternatives are shown; it is created and removed by InitTable.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel ultraLabel1 = null;

        private ControlEventHelper controlEventHelper;
        /// <summary>
        /// Comes from the DataContextManager for this control and is handed to the table, so both
        /// resolve security types and data in the same context.
        /// </summary>
        private DataContext dataContext;

        #endregion private Felder

        #region public members

        public AnalogInstrumentsControl() : this(new AnalogInstrumentsSerializableProperties())
        { }

        /// <summary>
        /// The order matters: serializableProperties and dataContext must be set before
        /// InitializeTable, because that method passes both on to the table and the theme helper.
        /// </summary>
        public AnalogInstrumentsControl(AnalogInstrumentsSerializableProperties serializableProperties)
            : base(true, 0)
        {
            this.serializableProperties = serializableProperties;
            dataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

            InitializeTable();
            controlEventHelper = new ControlEventHelper(this);
        }

        public event EventHandler RequestFinished;
        /// <summary>
        /// Set to true right after the request is sent and back to false in either callback.
        /// </summary>
        private bool requesting = false;

        public bool HasAnalogInstruments
        {
            get
            {
                // Returns false while the label is shown (the table is null) as well as when the
                // table has no rows.
                return table != null && table.RowCount > 0;
            }
        }

        public bool IsRequestingData
        {
            get { return requesting; }
        }

        #endregion public members

        #region private members

        /// <summary>
        /// Builds a fresh QuotePanel whose rows the user cannot add, delete, move, drag or edit,
        /// and wires it to the theme helper. It runs from the constructor and again from InitTable
        /// when the table was disposed for the label.
        /// </summary>
        private void InitializeTable()
        {
            table = new QuotePanel();
            table.DataContext = dataContext;

            // Row selection on both the body grid and the header grid sends no selection events.
            table.GridControl.CanSelectedRowsEventSend = false;

            table.HeaderGrid.CanSelectedRowsEventSend = false;

            table.canManualAddRows = false;
            table.CanManualDeleteRows = false;
            table.CanMoveRows = false;
            table.CanDragDrop = false;
            table.PreventDBSymbolCellEditing = true;

            // The helper receives ApplyAppearanceChanges as its callback, together with the same
            // properties object this control exposes.
            themeManagerHelper = new ThemeManagerHelper(ApplyAppearanceChanges, serializableProperties);

            AddControl(table, 0);

            table.PopupMenuKey = "PM_ANALOG_INSTRUMENTS";
            table.HeaderPopupMenuKey = string.Empty;
            // HeadingName resolves to defaultHeadingName at this point unless SetDataObject has
            // already set a heading.
            table.CreateColumnsFromHeading(HeadingName, true, true);
        }

        /// <summary>
        /// Copies the content appearance from the serialized properties to the table and repaints.
        /// While the label is shown there is no table, so nothing happens.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            if (table != null)
            {
                table.ContentAppearance = serializableProperties.Appearances.Content;
                Invalidate();
            }
        }

        protected void OnRequestFinished()
        {
            if (RequestFinished != null)
                RequestFinished(this, EventArgs.Empty);
        }

        #endregion private members

        #region IInstrumentControl Members

        /// <summary>
        /// XmlInit runs only when the value actually changes, so assigning the same instrument
        /// again sends no new request.
        /// </summary>
        public string Instrument
        {
            get
            {
                return this.instrument;
            }
            set
            {
                if (this.instrument != value)
                {
                    this.instrument = value;
                    XmlInit();
                }
            }
        }

        /// <summary>
        /// The setter rebuilds the table columns only on a real change and only while the table
        /// exists. The getter never returns an empty name.
        /// </summary>
        private string HeadingName
        {
            get
            {
                if (string.IsNullOrEmpty(headingName))
                {
                    return defaultHeadingName;
                }
                else
                {
                    return headingName;
                }
            }
            set
            {
                if (this.headingName != value)
                {
                    this.headingName = value;
                    if(table != null)
                    {
                        table.CreateColumnsFromHeading(headingName, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Null when MainUi.Instance is not yet set; XmlInit then treats the instrument as having
        /// no alternatives.
        /// </summary>
        private Data.DataCore DataCore
        {
            get
            {
                if (MainUi.Instance != null)
                    return MainUi.Instance.DataCore;
                else return null;
            }
        }

        /// <summary>
        /// Only DifferentialCFD, AbsoluteCFD and CFD instruments trigger a request, and the early
        /// return skips the fallback. An empty instrument, a missing DataCore or any other security
        /// type falls through to InitTable(null), which shows the label.
        /// </summary>
        private void XmlInit()
        {
            var core = DataCore;
            if (core != null && !string.IsNullOrEmpty(instrument))
            {
                var secType = dataContext.GetSecType(instrument);

                if (secType == SecType.DifferentialCFD ||
                    secType == SecType.AbsoluteCFD ||
                    secType == SecType.CFD)
                {
                    XmlInterfaceRequest<Object> request = new XmlInterfaceRequest<Object>(this.SucceededCallback, this.FailedCallback, new object());
                    // The parameters carry the key and the instrument, so the callback can match
                    // the answer to the instrument that was current when it was sent.
                    request.Add(new AnalogInstrumentsParameters(prefix + instrument, instrument));
                    MainUi.Instance.DataCore.WebRequestServer.BeginRequest(request);
                    requesting = true;
                    return;
                }
            }
            InitTable(null);
        }

        /// <summary>
        /// Runs when the web request completes. If the instrument has changed since the request was
        /// sent, the key built from the current instrument is not found, or the Equals check fails,
        /// and the table is left as it was. The flag is still cleared and RequestFinished is still
        /// raised in every case.
        /// </summary>
        void SucceededCallback(XmlInterfaceRequestBase<Object> xmlInterfaceRequest)
        {
            RequestParametersBase parameters;
            if (xmlInterfaceRequest.TryGetValue(prefix + instrument, out parameters))
            {
                AnalogInstrumentsParameters analogParameters = parameters as AnalogInstrumentsParameters;

                if (!IsDisposed && analogParameters.Instrument.Equals(instrument))
                {
                    InitTable(analogParameters.Instruments);
                }
            }

            requesting = false;
            OnRequestFinished();
        }

        /// <summary>
        /// Only logs the exception message; the table or label stays as it was before the request.
        /// </summary>
        void FailedCallback(XmlInterfaceRequestBase<Object> xmlInterfaceRequest, Exception ex)
        {
            AppUtils.Logger.Info("AnalogInstrumentsControl: Anfrage fehlgeschlagen: " + ex.Message + ".");
            requesting = false;
            OnRequestFinished();
        }

        /// <summary>
        /// Precondition: an existing table must already have a ValuePainter, otherwise this throws.
        /// A non-empty array, e.g. ["A","B"], removes the label, recreates the table if needed and
        /// rebuilds it with exactly two rows. Null or an empty array disposes the table and shows
        /// the translated label.
        /// </summary>
        private void InitTable(String[] analogInstruments)
        {
            if (table != null && table.ValuePainter == null)
            {
                throw new Exception("AnalogInstrumentControl.InitTable. Hinweis für den Entwickler: die Tabelle konnte nicht initialisiert werden, da noch kein ContentAppearance an das Control übergeben worden ist.");
            }

            if (analogInstruments != null && analogInstruments.Length > 0)
            {
                if (ultraLabel1 != null)
                {
                    // The label is removed from both the scroll container and Controls before it
                    // is disposed, so neither keeps a reference to it.
                    RemoveControl(this.ultraLabel1);
                    Controls.Remove(this.ultraLabel1);
                    this.ultraLabel1.Dispose();
                    this.ultraLabel1 = null;
                }

                if (table == null)
                {
                    this.InitializeTable();
                }
                // Both the current rows and the initial row list are cleared, so no instrument
                // from an earlier answer survives the rebuild.
                table.BeginInit();
                table.DeleteAllRows();
                table.DeleteInitialRowList();

                foreach (string instrument in analogInstruments)
                {
                    table.AddNewRow(true, null, instrument);
                }

                table.EndInit();
            }
            else
            {
                if (table != null)
                {
                    // Same teardown as for the label; the null assignment is what switches every
                    // forwarding member off.
                    RemoveControl(this.table);
                    Controls.Remove(this.table);
                    this.table.Dispose();
                    this.table = null;
                }

                if (ultraLabel1 == null)
                {
                    this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
                    this.ultraLabel1.Text = AppUtils.Translations["QUOTELIST.AnalogInstrumentsControl_keine Produktalternativen vorhanden"];
                    this.ultraLabel1.Appearance.TextVAlign =  Infragistics.Win.VAlign.Middle;
                    this.ultraLabel1.Appearance.TextHAlign =  Infragistics.Win.HAlign.Center;

                    AddControl(this.ultraLabel1);
                    // Docked to fill only after it has been added, so the message is centred
                    // across the whole control.
                    this.ultraLabel1.Dock = DockStyle.Fill;
                }
            }
        }

        #endregion

        #region ISetDataObjectControl Members

        /// <summary>
        /// The heading is applied before the instrument, so the columns are right before XmlInit
        /// can fill rows. Only the first instrument of the field lists is used; without
        /// instruments, the current instrument is kept.
        /// </summary>
        public void SetDataObject(DataObject dataObject)
        {
            if (dataObject.GetDataPresent(typeof(AnalogInstrumentType)) &&
                ((AnalogInstrumentType)dataObject.GetData(typeof(AnalogInstrumentType))) == AnalogInstrumentType.AnalogInstrumentsForNavigator)
            {
                HeadingName = headingNameForNavigator;
            }
            else
            {
                HeadingName = defaultHeadingName;
            }

            MarketManager.Ui.FieldLists flists = dataObject.GetFieldLists();
            if (flists != null && flists.Instruments != null && flists.Instruments.Length > 0)
            {
                Instrument = flists.Instruments[0];
            }
        }

        #endregion

        #region IFillDataObjectControl Members

        /// <summary>
        /// Adds nothing while the label is shown.
        /// </summary>
        public void FillDataObject(DataObject dataObject)
        {
            if (table != null)
            {
                table.FillDataObject(dataObject);
            }
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// BeforeDispose is raised first and AfterDispose last, after base.Dispose. Each child is
        /// nulled after disposal, so a second call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            OnBeforeDispose();

            if (controlEventHelper != null)
            {
                controlEventHelper.Dispose();
                controlEventHelper = null;
            }

            if (table != null)
            {
                RemoveControl(this.table);
                this.table.Dispose();
                this.table = null;
            }

            if (ultraLabel1 != null)
            {
                RemoveControl(ultraLabel1);
                ultraLabel1.Dispose();
                ultraLabel1 = null;
            }

            if (themeManagerHelper != null)
            {
                themeManagerHelper.Dispose();
                themeManagerHelper = null;
            }
            
            base.Dispose(disposing);

            OnAfterDispose();
        }
        #endregion

        #region IReportControl Members

        /// <summary>
        /// The result always starts with a one-row, 300-wide title grid in bold 9pt Tahoma reading
        /// the translated "Produktalternativen: ". The table's own report objects follow only when
        /// a table exists, so with the label only the title is printed.
        /// </summary>
        public IReportObject[] GetReportObjects()
        {
            List<IReportObject> returnObjects = new List<IReportObject>();

            CellAppearance cellApp = new CellAppearance();
            cellApp.CellForeColor = System.Drawing.Color.Black;
            cellApp.TextHAlign = System.Drawing.StringAlignment.Near;
            cellApp.CellFont = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Bold);

            var reportGrid = new ReportGrid();
            reportGrid.AddColumn(new ReportGridColumn("", cellApp, 300));

            var rgRow = new ReportGridRow();
            rgRow.Cells.Add(new ReportGridCell(AppUtils.Translations["PRINT.Produktalternativen"] + ": ", cellApp));
            reportGrid.Rows.Add(rgRow);

            returnObjects.Add(new ReportTable(reportGrid));

            if (table != null)
            {
                returnObjects.AddRange(table.GetReportObjects());
            }
            return returnObjects.ToArray();
        }

        #endregion          

        #region ISerializableControl Members

        /// <summary>
        /// The same instance given to the constructor and shared with the theme helper; changes to
        /// it affect appearance directly.
        /// </summary>
        public ISerializableProperties SerializableProperties
        {
            get { return serializableProperties; }
        }

        #endregion

        #region IToolEventHandler Members

        /// <summary>
        /// All four tool handlers forward to the table and do nothing while the label is shown.
        /// </summary>
        public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
        {
            if (table != null)
                table.ToolClickHandler(e);
        }

        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
            if (table != null)
                table.BeforeToolDropdown(e);
        }

        public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
        {
            if (table != null)
                table.AfterToolCloseup(e);
        }

        public void HandleToolValueChanged(ToolEventArgs e)
        {
            if (table != null)
                table.ToolValueChanged(e);
        }

        #endregion

        #region ICustomEventControl member

        public void HandleMouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// A right click opens the same popup menu key the table uses, but only while the table
        /// exists.
        /// </summary>
        public void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && table != null)
            {
                MainUi.Instance.ShowPopupMenu("PM_ANALOG_INSTRUMENTS", this);
            }
        }

        public void HandleMouseMove(object sender, MouseEventArgs e)
        {
        }

        public void HandleDragEnter(object sender, DragEventArgs e)
        {
        }

        public void HandleDragDrop(object sender, DragEventArgs e)
        {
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

        #endregion

        #region IDisposableControl Members

        public event EventHandler BeforeDispose;

        private void OnBeforeDispose()
        {
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }
        }
        public event EventHandler AfterDispose;

        private void OnAfterDispose()
        {
            if (AfterDispose != null)
            {
                AfterDispose(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IDataContextOwner Members

        public DataContext DataContext
        {
            get { return this.dataContext; }
        }

        /// <summary>
        /// Both explicit IsDisposed implementations report Control.IsDisposed, so either interface
        /// sees the same state.
        /// </summary>
        bool IToolEventHandler.IsDisposed
        {
            get { return IsDisposed; }
        }

        bool IDataContextOwner.IsDisposed
        {
            get { return IsDisposed; }
        }
        #endregion
    }
}
