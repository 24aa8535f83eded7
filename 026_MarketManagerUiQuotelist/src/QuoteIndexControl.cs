/*
 * Shows one index instrument and its constituents in a single QuoteIndexPanel inside a scrollable
 * area. When the inherited Instrument changes, OnInstrumentChanged clears the panel and subscribes
 * to the index's quotation-flag field. GetIndexComposition sends a web request only once both
 * setInstrument (set by the instrument change) and recapInstrument (set by OnRecapReceived) are
 * true, and only if the index flag is active. The success callback stores the returned instruments
 * and rebuilds the panel with the index row first and the constituents after a spacer. It also
 * restores the saved scroll positions once the control has been displayed. Settings are read from
 * QuoteIndexProperties in the constructor and written back through the dialog, the exchange setter
 * and the SerializableProperties getter.
 */
using MarketManager.Data;
using static MarketManager.Data.DataCore;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.QuotationFlagCache;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Scrolling;
using MarketManager.Ui.Tools;
using static MarketManager.Ui.Tools.ToolbarsHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Xceed.Grid;
using Xceed.Grid.Collections;

namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// Control hosting exactly one QuoteIndexPanel; the inherited Instrument holds the index
    /// symbol, and every change to it restarts the clear, request and rebuild cycle.
    /// </summary>
    public class QuoteIndexControl : InstrumentControl, IControlType, IToolEventHandler, ISerializableControl, IBookmarkControl, IDisplayedNotificationControl, ICompositeInstrumentControl, IDataContextOwner, IFillDataObjectControl, IReportControl, IReportOwner, IToolFieldDataCopy, IEventControl, INotifyDisplay
    {
        /// <summary>
        /// Key under which the composition parameters are added to the outgoing request and read
        /// back from the response in succeededCallbackFunction, so both sides must use this same
        /// string.
        /// </summary>
        private const string indexCompositionRequestId = "indexCompositionRequest";
        #region private ... Fields

        /// <summary>
        /// Default popup menu, shown on a right-click when neither a column-header menu nor a
        /// cell-specific menu applies.
        /// </summary>
        private const string popup_menu = "PM_QUOTE_INDEX";
        /// <summary>
        /// Created in the constructor with this control as argument and disposed in Dispose.
        /// </summary>
        private ControlEventHelper eventHelper;
        #endregion

        /// <summary>
        /// Parameterless constructor that starts from a fresh, default QuoteIndexProperties.
        /// </summary>
        public QuoteIndexControl()
            : this(new QuoteIndexProperties())
        {
        }

        #region protected ... Fields

        /// <summary>
        /// The only content panel; created in the constructor and set to null in Dispose.
        /// </summary>
        private QuoteIndexPanel quotePanelIndex = null;

        private StandardQuoteListHeader stdQuoteListHeader = null;

        /// <summary>
        /// Settings object handed to the constructor; it is read at start-up and also written back
        /// by the dialog, the exchange setter and the SerializableProperties getter.
        /// </summary>
        private QuoteIndexProperties serializableProperties = null;

        /// <summary>
        /// Saved scroll offsets captured in the constructor and applied later in
        /// InitializeOnDisplayedOnce; only values above 0 are applied.
        /// </summary>
        private int initialScrollX = 0;

        private int initialScrollY = 0;

        /// <summary>
        /// Starts true so that InitializeOnDisplayedOnce does nothing until a composition response
        /// arrives and clears it.
        /// </summary>
        private bool isInitializedOnce = true;

        /// <summary>
        /// Set by ControlDisplayed; deferred initialisation needs both this flag and a loaded
        /// composition, and whichever of the two comes second triggers it.
        /// </summary>
        private bool displayedOnce = false;

        #endregion

        #region private ... Fields
        /// <summary>
        /// Backing field for CompositeInstrument; its setter also writes the value into the
        /// inherited Instrument.
        /// </summary>
        private string compositeInstrument = string.Empty;

        private bool compositeInstrumentEnabled = true;

        /// <summary>
        /// Emptied when a composition request is sent and filled from the response;
        /// InitQuotePanelIndex then adds the index itself if it is missing.
        /// </summary>
        internal List<string> indexCompositionInstruments = new List<string>();

        /// <summary>
        /// True from ProcessIndexInstruments until near the end of InitQuotePanelIndex, so that the
        /// IndexListExchange setter re-applies even an unchanged exchange to freshly built rows.
        /// </summary>
        private bool isProcessingIndexInstruments = false;

        /// <summary>
        /// Exchange suffix applied to the constituent symbols; kept equal to
        /// serializableProperties.IndexListExchange.
        /// </summary>
        private string indexListExchange = string.Empty;

        private ScrollableHelper scrollableHelper = null;



        /// <summary>
        /// Constituents without the index itself; rebuilt on each composition response.
        /// </summary>
        private FieldLists fieldLists = new FieldLists();
        #endregion

        /// <summary>
        /// setInstrument and recapInstrument form a handshake: both must be true for
        /// GetIndexComposition to send a request, and both are reset on an instrument change and
        /// when the request is sent.
        /// </summary>
        private bool setInstrument = false;

        private bool recapInstrument = false;

        /// <summary>
        /// Calls ApplyAppearanceChanges when the theme changes; disposed in Dispose.
        /// </summary>
        private ThemeManagerHelper themeManagerHelper = null;

        /// <summary>
        /// Cleared after the first restore attempt, so the saved vertical position is applied at
        /// most once even though InitializeOnDisplayedOnce can run again after later responses.
        /// </summary>
        private bool canSetVerticalScrollPos = true;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initialisiert die Eigenschaften des IndexPanels mit 
        /// den Daten aus den SerializableProperties.</summary>
        /// <param name="serializableProperties"></param>
        public QuoteIndexControl(ISerializableProperties serializableProperties)
        {
            InitializeComponent();

            eventHelper = new ControlEventHelper(this);

            // The data context is taken before the panel is created because the panel is given the
            // same context a few steps later.
            this.DataContext = MainUi.Instance.DataCore.DataContextManager.GetContext(this);

            this.scrollableHelper = new ScrollableHelper(this);

            // Anything other than QuoteIndexProperties throws ArgumentException; by this point the
            // event helper, data context and scroll helper have already been created.
            if (!(serializableProperties is QuoteIndexProperties))
            {
                throw new ArgumentException("QuoteIndexControl: serializable Properties required.");
            }

            this.serializableProperties = serializableProperties as QuoteIndexProperties;

            // Only captured here; the scrollbars are set once the control is displayed and the
            // composition has arrived.
            this.initialScrollX = this.serializableProperties.ControlProperties.HorizontalScrollPosition;
            this.initialScrollY = this.serializableProperties.ControlProperties.VerticalScrollPosition;

            this.stdQuoteListHeader = new StandardQuoteListHeader();
            this.stdQuoteListHeader.LoadMetaData();

            this.quotePanelIndex = new QuoteIndexPanel();
            this.quotePanelIndex.DataContext = this.DataContext;

            // The panel receives its settings before its columns are built from the heading or the
            // saved list.
            this.quotePanelIndex.SetSettings(this.serializableProperties);



            themeManagerHelper = new ThemeManagerHelper(new ThemeManagerHelper.ApplyAppearanceChangesDelegate(ApplyAppearanceChanges), this.serializableProperties);

            quotePanelIndex.Owner = this;
            quotePanelIndex.Parent = this;

            this.scrollableHelper.AddControl(quotePanelIndex);

            // A null or empty saved column list falls back to the columns of the fixed
            // "QuoteIndex" heading; otherwise the saved columns are restored as they were.
            if (this.serializableProperties.ColumnList == null || this.serializableProperties.ColumnList.Count == 0)
            {
                quotePanelIndex.CreateColumnsFromHeading(this.HeadingName, true, true);
            }
            else
            {
                quotePanelIndex.CreateColumnsFromList(this.serializableProperties.ColumnList);
            }

            // Tool clicks raised inside the panel go through HandleToolClickDelegate, which also
            // handles instrument entry.
            quotePanelIndex.ToolClick = new EventHandler<ToolClickEventArgs>(this.HandleToolClickDelegate);

            // Rows come only from the composition, so users cannot add, delete or move rows or
            // edit symbol cells.
            quotePanelIndex.canManualAddRows = false;

            quotePanelIndex.CanManualDeleteRows = false;
            quotePanelIndex.CanMoveRows = false;

            quotePanelIndex.PreventDBSymbolCellEditing = true;

            quotePanelIndex.UserDragged += new UserRowDraggedHandler(quotePanelIndex_UserDragged);

            this.quotePanelIndex.SizeChanged += new EventHandler(quotePanelIndex_SizeChanged);

            // Assigned to the field directly rather than through the setter, so ChangeExchange
            // does not run before any rows exist.
            indexListExchange = this.serializableProperties.IndexListExchange;

            Instrument = this.serializableProperties.GalsatoCodeIndex;

            this.InitializeOnDisplayedOnce();

            this.quotePanelIndex.GridVisible = this.serializableProperties.GridVisible;
            this.quotePanelIndex.AlternateRowsColored = this.serializableProperties.AlternateRowsColored;
            this.quotePanelIndex.RowHeightOptimized = this.serializableProperties.OptimizeRowHeight;
            this.quotePanelIndex.ColumnHeaderFix = this.serializableProperties.ColumnHeaderFix;
            this.quotePanelIndex.SortTimerInterval = this.serializableProperties.SortTimerInterval;
            this.quotePanelIndex.ExportSettings = this.serializableProperties.ExportSettings;

            AppearanceUtil.ApplyAppearance(this, this.serializableProperties.Appearances.Content, true);
        }

        /// <summary>
        /// Theme callback that re-applies the content appearance to both the control and the panel,
        /// then invalidates the control so it repaints.
        /// </summary>
        private void ApplyAppearanceChanges(ThemeManagerHelper helper)
        {
            AppearanceUtil.ApplyAppearance(this, serializableProperties.Appearances.Content);
            quotePanelIndex.ContentAppearance = serializableProperties.Appearances.Content;
            Invalidate();
        }

        #region protected ... Properties

        /// <summary>
        /// Fixed heading used to create the default columns when no column list was saved.
        /// </summary>
        protected string HeadingName
        {
            get
            {
                return "QuoteIndex";
            }
        }
        #endregion

        /// <summary>
        /// Identifies this control as the quote-index type for callers that switch on ControlType.
        /// </summary>
        public ControlType ControlType { get { return ControlType.QuoteIndex; } }
        /// <summary>
        /// Forwards drags from the panel to this control's UserDragged subscribers; does nothing
        /// when there are none.
        /// </summary>
        private void quotePanelIndex_UserDragged(object sender, UserDraggedEventArgs eventArgs)
        {
            if (this.UserDragged != null && quotePanelIndex != null)
            {
                UserDragged(sender, eventArgs);
            }
        }
        #region OnSizeChanged
        /// <summary></summary>
        private void quotePanelIndex_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the scrollbars and the header in step whenever the panel's height or width
            // changes.
            this.scrollableHelper.RefreshScrollbarsAndHeader();
        }
        #endregion

        /// <summary>
        /// An empty instrument only runs the base handler. A non-empty one resets scrolling, clears
        /// the old rows, marks setInstrument, subscribes to the flag field and tries the request,
        /// which normally waits until OnRecapReceived has set recapInstrument.
        /// </summary>
        protected override void OnInstrumentChanged()
        {
            base.OnInstrumentChanged();

            if (!string.IsNullOrEmpty(base.Instrument))
            {
                this.scrollableHelper.ScrollbarHelper.SetVerticalScrollbarValueWithoutChange(0);
                this.scrollableHelper.ScrollbarHelper.SetHorizontalScrollbarValueWithoutChange(0);

                this.quotePanelIndex.Location = new Point(0, 0);

                this.quotePanelIndex.GalsatoKeyIndex = Instrument;

                this.setInstrument = true;

                // Rows and min/max tracking of the previous index are removed before the panel is
                // resized, so nothing from the old composition remains.
                quotePanelIndex.DeleteAllRows();
                quotePanelIndex.ResetMinMaxList();
                quotePanelIndex.SetControlHeightAndPosition();

                // Lets the scrollbars follow the panel's new, smaller size.
                this.scrollableHelper.ScrollbarHelper.SizeChanged();

                this.setInstrument = true;

                // The index's quotation flags: their recap lets the composition be requested.
                this.Fields.Add(Instrument, QuotationFlagCache.FieldId);
                
                GetIndexComposition();
            }
        }

        #region private ... Methods

        #region ProcessIndexInstruments
        /// <summary>
        /// Stellt die Liste der zugehörigen Instumente in die 
        /// Quote Panel.</summary>
        /// <param name="instruments"></param>
        /// 
        private void ProcessIndexInstruments(string[] instruments)
        {

            // Without an instrument a response cannot be placed, so it is dropped.
            if (String.IsNullOrEmpty(Instrument))
                return;
            
            isProcessingIndexInstruments = true;

            // A fresh list ensures constituents from an earlier response do not linger.
            fieldLists = new FieldLists();

            if (instruments != null && instruments.Length > 0)
            {
                foreach (string instr in instruments)
                {
                    // The index is skipped because InitQuotePanelIndex adds it separately as the
                    // first row; e.g. a response of IDX, A, B for index IDX leaves A and B here. A
                    // null or empty response leaves the list empty, and the panel then shows the
                    // index alone.
                    if (instr.Equals(Instrument))
                    {
                        continue;
                    }

                    fieldLists.Add(instr);
                }
            }

            InitQuotePanelIndex();
        }
        #endregion

        #region InitQuotePanelIndex
        /// <summary>
        /// Rebuilds the panel from Instrument and fieldLists: it resets position and scrolling,
        /// removes all rows, adds the index at position 0 with its header row, then adds the
        /// constituents from position 1.
        /// </summary>
        public void InitQuotePanelIndex()
        {
            this.quotePanelIndex.Location = new Point(0, 0);
            this.scrollableHelper.ScrollbarHelper.SetHorizontalScrollbarValueWithoutChange(0);
            this.scrollableHelper.ScrollbarHelper.SetVerticalScrollbarValueWithoutChange(0);

            this.quotePanelIndex.DeleteInitialRowList();
            this.quotePanelIndex.DeleteAllRows();

            // The index is added at position 0 from a single-instrument list, separately from the
            // constituents.
            this.quotePanelIndex.AddFromFieldList(new FieldLists(Instrument), 0);

            this.quotePanelIndex.AddNewRowToHeader(0, this.quotePanelIndex.GridControl.HeaderRows[0].Height, this.Instrument);

            this.quotePanelIndex.Parent = this;

            // Constituents and the spacer row at position 1 are only added when the composition
            // had members besides the index.
            if (fieldLists.Instruments.Length > 0)
            {
                quotePanelIndex.AddFromFieldList(fieldLists, 1);
                this.quotePanelIndex.InsertSpacerRow(1);
            }

            // Makes sure the index itself is listed, without adding it twice.
            if (!indexCompositionInstruments.Contains(Instrument))
            {
                indexCompositionInstruments.Add(this.Instrument);
            }

            this.ArrangeGrids();

            // Goes through the setter while isProcessingIndexInstruments is still true, so
            // ChangeExchange rewrites the new constituent rows even when the saved exchange equals
            // the current one; an empty saved exchange matches the field and changes nothing.
            if (this.serializableProperties != null)
            {
                this.IndexListExchange = serializableProperties.IndexListExchange;
            }

            // Cleared only after the exchange has been re-applied, because the setter relies on it
            // to force ChangeExchange.
            this.isProcessingIndexInstruments = false;

            this.quotePanelIndex.InitHeaderPanel(true);

            this.scrollableHelper.RefreshHeader();
        }
        #endregion

        #region ArrangeGrids
        /// <summary>
        /// Ordnet die Panels untereinander an.</summary>
        /// 
        private void ArrangeGrids()
        {
            // Layout is suspended while panels are repositioned and resumed once all are placed.
            SuspendLayout();
            int nextTop = 0;
            int left = 0;

            // Panels are stacked from y = 0, each placed directly below the previous one; with
            // this single panel it always lands at (0, 0).
            QuotePanel[] quotePanel = new QuotePanel[] { this.quotePanelIndex };

            foreach (QuotePanel panel in quotePanel)
            {
                if (panel != null)
                {
                    
                    panel.Parent = this;
                    
                    panel.Location = new Point(left, nextTop);

                    nextTop += panel.Height;
                }
            }

            ResumeLayout(true);
        }
        #endregion

        #region IsIndexFlagSet
        /// <summary>
        /// Überprüft, ob der Indexflag innerhalb des flagArray gelistet ist.
        /// </summary>
        /// <param name="instrument">Instrument, für welches der QuotationFlag abgefragt werden soll.</param>
        /// <returns>true, wenn der Flag in den QuotationFlags enthalten ist, 
        ///          false, wenn er nicht enthalten ist.</returns>
        private bool IsIndexFlagSet(string instrument)
        {
            // hasData and hasActiveData are both written by each cache lookup; only a name for
            // which both are true counts as having the index flag.
            bool hasData = false;
            bool hasActiveData = false;
            QuotationFlag[] flagArray = new QuotationFlag[] { QuotationFlag.Index };

            try
            {
                // Checks the instrument's aliases plus its resolved name, appended at the end;
                // e.g. aliases X and X.A with name X give X, X.A, X, and the first match returns
                // true.
                string[] iAliasNames = base.FieldServer.InstrumentAliases.GetNameAndAliases(instrument);
                string instrumentName = base.FieldServer.InstrumentAliases.GetName(instrument);

                if (instrumentName != null)
                {
                    Array.Resize<string>(ref iAliasNames, iAliasNames.Length + 1);
                    iAliasNames[iAliasNames.Length - 1] = instrumentName;
                }

                foreach (string iAliasName in iAliasNames)
                {
                    this.DataContext.GetQuotationFlagCacheInfo(iAliasName, out hasData, out hasActiveData, flagArray);
                    if (hasData && hasActiveData)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any lookup failure is logged and treated as "no index flag", so no composition
                // request is sent.
                MarketManager.Core.AppUtils.Logger.Info("Ui.Quotelist.QuoteIndexControl.IsIndexFlagSet " + e.Message);
                return false;
            }
            // Reached only when no name matched, so both flags are never both true here and the
            // result is false.
            return (hasData && hasActiveData);
        }
        #endregion

        #region GetIndexComposition()
        /// <summary>
        /// Sends the composition request for the current index once both the instrument change and
        /// its recap have happened.
        /// </summary>
        private void GetIndexComposition()
        {
            // Without the main UI there is no web request server to send through.
            if (MainUi.Instance == null)
                return;

            if (!this.setInstrument || !this.recapInstrument)
            {
                return;
            }
            // Both flags are cleared before sending, so each instrument and recap pair produces at
            // most one request.
            this.setInstrument = false;
            this.recapInstrument =  false;

	        // Instruments without an active index flag get no request, and the panel stays as
	        // cleared by OnInstrumentChanged.
	        if (!String.IsNullOrEmpty( Instrument ) && IsIndexFlagSet( Instrument ))
	        {
		        XmlInterfaceRequest<object>.XmlInterfaceSucceededCallbackDelegate succeededCallback = null;
		        XmlInterfaceRequest<object>.XmlInterfaceFailedCallbackDelegate failedCallback = null;

		        succeededCallback = new XmlInterfaceRequest<object>.XmlInterfaceSucceededCallbackDelegate( succeededCallbackFunction );
		        failedCallback = new XmlInterfaceRequest<object>.XmlInterfaceFailedCallbackDelegate( failedCallbackFunction );

		        // The request carries one parameter block under indexCompositionRequestId; on
		        // completion one of the two callbacks below is invoked.
		        XmlInterfaceRequest<object> request = new XmlInterfaceRequest<object>( succeededCallback, failedCallback, null );
		        IndexCompositionParameters paras = new IndexCompositionParameters( indexCompositionRequestId,
			        Instrument );

		        request.Add( paras );
                // Emptied before sending, so no entries of the previous index remain while the
                // response is pending.
                this.indexCompositionInstruments = new List<string>();
		        long id = MainUi.Instance.DataCore.WebRequestServer.BeginRequest(request);
	        }
        } // GetIndexComposition()
        #endregion

        #region succeededCallbackFunction()
        /// <summary>
        /// Handles the composition response: it stores the instruments, rebuilds the panel and
        /// triggers deferred initialisation.
        /// </summary>
        protected void succeededCallbackFunction(XmlInterfaceRequestBase<object> obj)
        {
            try
            {
                IndexCompositionParameters result = null;
                if (obj.Contains(indexCompositionRequestId))
                {
                    result = (IndexCompositionParameters)obj[indexCompositionRequestId];
                    // A response whose instrument no longer matches the current one, for instance
                    // after the user has switched index, is ignored.
                    if (result.Instrument == base.Instrument)
                    {
                        // A null Instruments array keeps the list emptied at request time;
                        // ProcessIndexInstruments then shows the index alone.
                        if (result.Instruments != null)
                        {
                            this.indexCompositionInstruments = new List<string>(result.Instruments);
                        }
                        ProcessIndexInstruments(result.Instruments);

                        // Re-arming the flag lets InitializeOnDisplayedOnce restore container
                        // properties and scroll positions now if the control is displayed, or
                        // later from ControlDisplayed.
                        this.isInitializedOnce = false;
                        InitializeOnDisplayedOnce();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors during the rebuild are only logged; the panel keeps whatever state it
                // reached.
                MarketManager.Core.AppUtils.Logger.Info(string.Format("{0}: Fehler:: {1}", base.GetType().FullName, e.Message.ToString()));
            }
        }
        #endregion

        #region failedCallbackFunction()
        /// <summary>
        /// A failed request is only logged, and the panel stays empty apart from what
        /// OnInstrumentChanged left.
        /// </summary>
        protected void failedCallbackFunction(XmlInterfaceRequestBase<object> obj, Exception exception)
        {
            MarketManager.Core.AppUtils.Logger.Info(string.Format("{0}: Fehler bei der Anfrage der Daten der IndexComposition:: {1}", base.GetType().FullName, exception.Message.ToString()));
        }
        #endregion

        #endregion

        #region IToolEventHandler Members

        /// <summary>
        /// When a popup menu closes, the text of its TB_EXCHANGE box becomes the new exchange
        /// through the setter, where empty text leads to a reload instead. The event is then
        /// forwarded to the panel.
        /// </summary>
        public void HandleAfterToolCloseup(Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
        {
            if (e.Tool is Infragistics.Win.UltraWinToolbars.PopupMenuTool)
            {
                const string tbExchange = "TB_EXCHANGE";
                Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool = (Infragistics.Win.UltraWinToolbars.PopupMenuTool)e.Tool;
                if (popupMenuTool.Tools.Exists(tbExchange))
                {
                    Infragistics.Win.UltraWinToolbars.TextBoxTool textTool = popupMenuTool.Tools[tbExchange] as Infragistics.Win.UltraWinToolbars.TextBoxTool;

                    if (textTool != null)
                    {
                        IndexListExchange = textTool.Text;
                    }
                }
            }

            if (this.quotePanelIndex != null)
            {
                this.quotePanelIndex.AfterToolCloseup(e);
            }
        }

        #region IndexListExchangeSelectionPermisioned
        /// <summary>
        /// Decides whether the exchange box is offered in popup menus; without the main UI it is
        /// false.
        /// </summary>
        protected bool IndexListExchangeSelectionPermisioned
        {
            get
            {
                bool result = false;
                if (MainUi.Instance != null)
                {
                    result = MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(Permissions.PermissionableFunction.IndexListExchangeSelection);
                }
                return result;
            }
        }
        #endregion

        #region IndexListExchange
        /// <summary>
        /// Changing the exchange rewrites the constituent symbols; setting it to empty restarts
        /// loading of the index.
        /// </summary>
        internal string IndexListExchange
        {
            get
            {
                return indexListExchange;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    string newExchange = value;

                    // A non-empty value is applied when it differs or while the panel is being
                    // rebuilt; it is then persisted and passed to ChangeExchange.
                    if (newExchange != indexListExchange || isProcessingIndexInstruments)
                    {
                        indexListExchange = newExchange;
                        serializableProperties.IndexListExchange = indexListExchange;
                        ChangeExchange(indexListExchange);
                    }
                }
                else
                {
                    // Changing to an empty value persists it and calls OnInstrumentChanged, which
                    // clears the panel and starts the composition cycle again.
                    string newExchange = value;
                    if (newExchange != indexListExchange)
                    {
                        indexListExchange = newExchange;
                        serializableProperties.IndexListExchange = indexListExchange;
                        OnInstrumentChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the exchange part of each constituent symbol in the header rows with
        /// newExchange, leaving the index row alone.
        /// </summary>
        private void ChangeExchange(string newExchange)
        {
            if (!string.IsNullOrEmpty(newExchange))
            {
                if (quotePanelIndex != null && quotePanelIndex.GridControl != null)
                {
                    Xceed.Grid.Collections.RowList indexRows = quotePanelIndex.GridControl.HeaderRows;
                    foreach (Row row in indexRows)
                    {
                        Rows.QuotelistValueRow valueRow = row as Rows.QuotelistValueRow;
                        if (valueRow != null)
                        {
                            if (!valueRow.Instrument.Equals(base.Instrument))
                            {
                                string symbol = valueRow.Instrument;
                                // Keeps the text before the first dot and appends the new
                                // exchange; e.g. ABC.XET with exchange FRA becomes ABC.FRA, and
                                // ABC without a dot also becomes ABC.FRA.
                                string[] items = symbol.Split(".".ToCharArray());
                                if (items.Length > 0)
                                {
                                    string itemValue = items[0];
                                    string wantedValue = string.Format("{0}.{1}", itemValue, newExchange);
                                    quotePanelIndex.ChangeKeyForRow(valueRow, wantedValue);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region ShowSettingsDialog
        /// <summary>
        /// Offers grid lines, alternate row colouring, row-height optimisation, fixed column header
        /// and sort timer interval in a dynamic dialog.
        /// </summary>
        private void ShowSettingsDialog()
        {
            // The sort interval element also receives the values 5 and 60 after the current
            // interval.
            DynamicElement[] elements = new DynamicElement[] {
            new DynamicBoolElement("GridVisible", Core.AppUtils.Translations["GRID_VISIBLE"], this.serializableProperties.GridVisible),
            new DynamicBoolElement("AlternateRowsColored", this.serializableProperties.AlternateRowsColored),
            new DynamicBoolElement("OptimizeRowHeight", this.serializableProperties.OptimizeRowHeight),
            new DynamicBoolElement("ColumnHeaderFix", this.serializableProperties.ColumnHeaderFix),
            new DynamicIntegerElement("SortTimerInterval", Core.AppUtils.Translations["SORT_TIMER_INTERVALL"], this.serializableProperties.SortTimerInterval, 5, 60)
            };

            // Settings change only when the dialog returns OK; each edited value is then written
            // to the saved properties and applied to the panel at once.
            if (QuotePanel.ShowConfigurationDialog(elements, this.serializableProperties.Appearances.Config) == DialogResult.OK)
            {
                foreach (DynamicElement element in elements)
                {
                    switch (element.Id)
                    {
                        case "GridVisible":
                            this.serializableProperties.GridVisible = ((DynamicBoolElement)element).Value;
                            this.quotePanelIndex.GridVisible = this.serializableProperties.GridVisible;
                            break;
                        case "OptimizeRowHeight":
                            this.serializableProperties.OptimizeRowHeight = ((DynamicBoolElement)element).Value;
                            this.quotePanelIndex.RowHeightOptimized = this.serializableProperties.OptimizeRowHeight;
                            break;
                        case "AlternateRowsColored":
                            this.serializableProperties.AlternateRowsColored = ((DynamicBoolElement)element).Value;
                            this.quotePanelIndex.AlternateRowsColored = this.serializableProperties.AlternateRowsColored;
                            break;
                        case "ColumnHeaderFix":
                            this.serializableProperties.ColumnHeaderFix = ((DynamicBoolElement)element).Value;
                            quotePanelIndex.ColumnHeaderFix = this.serializableProperties.ColumnHeaderFix;
                            break;
                        case "HeaderBoxFix":
                            this.serializableProperties.HeaderBoxFix = ((DynamicBoolElement)element).Value;
                            this.quotePanelIndex.HeaderBoxFix = this.serializableProperties.HeaderBoxFix;
                            break;
                        case "SortTimerInterval":
                            this.serializableProperties.SortTimerInterval = ((DynamicIntegerElement)element).Value;
                            this.quotePanelIndex.SortTimerInterval = this.serializableProperties.SortTimerInterval;
                            break;
                    }
                }
            }
        }
        #endregion

        #region HandleBeforeToolDropdown
        /// <summary>
        /// Fills the exchange and instrument boxes with the current values before a popup opens.
        /// Without the exchange-selection permission the exchange box is removed from the menu. The
        /// event is then passed on to the panel.
        /// </summary>
        public void HandleBeforeToolDropdown(Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
        {
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenu = e.Tool as Infragistics.Win.UltraWinToolbars.PopupMenuTool;
            if (popupMenu != null)
            {
                if (popupMenu.Tools.Exists("TB_EXCHANGE"))
                {
                    Infragistics.Win.UltraWinToolbars.TextBoxTool textTool = popupMenu.Tools["TB_EXCHANGE"] as Infragistics.Win.UltraWinToolbars.TextBoxTool;
                    if (textTool != null)
                    {
                        textTool.Text = IndexListExchange;
                    }

                    if (!IndexListExchangeSelectionPermisioned)
                    {
                        popupMenu.Tools.Remove(textTool);
                    }
                }

                if (popupMenu.Tools.Exists("TB_INSTRUMENT"))
                {
                    Infragistics.Win.UltraWinToolbars.TextBoxTool textTool = popupMenu.Tools["TB_INSTRUMENT"] as Infragistics.Win.UltraWinToolbars.TextBoxTool;
                    if (textTool != null)
                    {
                        textTool.Text = Instrument;
                    }
                }
            }

            this.quotePanelIndex.BeforeToolDropdown(e);
        }
        #endregion

        /// <summary>
        /// CONFIGURATION opens the settings dialog; every other key is handled by the panel.
        /// </summary>
        public void HandleToolClick(ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "CONFIGURATION":
                    this.ShowSettingsDialog();
                    break;

                default:
                    this.quotePanelIndex.ToolClickHandler(e);
                    break;
            }
        }

        /// <summary>
        /// Panel tool clicks go first to the main UI's handler; a TB_INSTRUMENT click with
        /// non-empty text then switches the index, while empty text is ignored.
        /// </summary>
        public void HandleToolClickDelegate(object sender, ToolClickEventArgs e)
        {
            ((IToolEventHandler)MainUi.Instance).HandleToolClick(e);

            if (e.Tool.Key.Equals("TB_INSTRUMENT"))
            {
                Infragistics.Win.UltraWinToolbars.TextBoxTool textBoxTool = e.Tool as Infragistics.Win.UltraWinToolbars.TextBoxTool;

                if (textBoxTool != null)
                {
                    if (!String.IsNullOrEmpty(textBoxTool.Text))
                    {
                        this.Instrument = textBoxTool.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Value changes of toolbar tools are handled entirely by the panel.
        /// </summary>
        public void HandleToolValueChanged(Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
        {
            quotePanelIndex.ToolValueChanged(e);
        }
        #endregion

        #region ISerializableControl
        /// <summary>
        /// Refreshes the saved object from the live state before returning it: instrument, bounds,
        /// scroll positions, columns, export settings and container properties. An error is logged
        /// and the object is returned with whatever was updated before it.
        /// </summary>
        public QuoteIndexProperties SerializableProperties
        {
            get
            {
                try
                {
                    serializableProperties.GalsatoCodeIndex = Instrument;
                    serializableProperties.ControlProperties.Bounds = this.Bounds;
                    serializableProperties.ControlProperties.HorizontalScrollPosition = scrollableHelper.ScrollbarHelper.HorizontalScrollBar.Value;
                    serializableProperties.ControlProperties.VerticalScrollPosition = scrollableHelper.ScrollbarHelper.VerticalScrollBar.Value;
                    serializableProperties.ColumnList = quotePanelIndex.GetSerializedColumns();
                    serializableProperties.ExportSettings = quotePanelIndex.ExportSettings;

                    if (MainUi.Instance != null)
                    {
                        serializableProperties.ControlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
                    }
                }
                catch (Exception e)
                {
                    MarketManager.Core.AppUtils.Logger.Info(string.Format("{0}:: Fehler beim Anfordern der SerializableProperties::" + e.ToString(), base.GetType().FullName));
                }
                return serializableProperties;
            }
        }

        /// <summary>
        /// The interface path delegates to the typed property, so both refresh the snapshot the
        /// same way.
        /// </summary>
        ISerializableProperties ISerializableControl.SerializableProperties
        {
            get
            {
                return this.SerializableProperties;
            }
        }
        #endregion

        /// <summary>
        /// Called when the control becomes visible; it marks it displayed, runs deferred
        /// initialisation if the composition is already there and sets the window title when Title
        /// is non-empty.
        /// </summary>
        public void ControlDisplayed()
        {
            // dieses gilt für IBookmarkController
            this.displayedOnce = true;
            this.InitializeOnDisplayedOnce();

            if (!string.IsNullOrEmpty(base.Title))
            {
                MainUi.Instance.SetWindowTitle(this, Title);
            }
        }

        /// <summary>
        /// Runs only when a composition has arrived (isInitializedOnce false) and the control has
        /// been displayed.
        /// </summary>
        private void InitializeOnDisplayedOnce()
        {
            if (!this.isInitializedOnce && this.displayedOnce)
            {
                // Set first, so a further call does nothing until the next composition response
                // clears it.
                this.isInitializedOnce = true;

                if (MainUi.Instance != null)
                {
                    MainUi.Instance.SetContainerProperties(this, this.serializableProperties.ControlProperties.ContainerProperties);
                }

                this.SuspendLayout();

                try
                {
                    // Offsets of 0 are skipped; the horizontal offset is re-applied on every run,
                    // the vertical one only on the first.
                    if (this.initialScrollX > 0)
                    {
                        this.scrollableHelper.ScrollbarHelper.HorizontalScrollBar.Value = initialScrollX;
                    }

                    if (this.initialScrollY > 0 && this.canSetVerticalScrollPos)
                    {
                        this.scrollableHelper.ScrollbarHelper.VerticalScrollBar.Value = this.initialScrollY;
                    }
                    this.canSetVerticalScrollPos = false;

                }
                catch (Exception exception)
                {
                    MarketManager.Core.AppUtils.Logger.Info("QuoteIndexControl: Fehler beim Setzen der ScrollbarPositionen: " + exception.ToString());
                }

                // Layout is resumed even when setting a scrollbar failed, since the exception is
                // caught above.
                this.ResumeLayout();
            }
        }

        #region ICompositeInstrumentControl
        /// <summary>
        /// Setting the composite instrument also sets the inherited Instrument, which drives the
        /// same reload as any other instrument change.
        /// </summary>
        public string CompositeInstrument
        {
            get
            {
                return compositeInstrument;
            }
            set
            {
                this.compositeInstrument = value;
                base.Instrument = this.compositeInstrument;
            }
        }

        /// <summary>
        /// Plain flag stored and returned; this control does not otherwise read it.
        /// </summary>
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
        #endregion

        #region IToolFieldDataCopy Members

        /// <summary>
        /// Gibt die Instrumente für die Übergabe an die ...FieldListInfoCopy zurück
        /// </summary>
        /// <returns>Array von IReportObject</returns>
        public IReportObject[] GetReportObjects()
        {
            return this.quotePanelIndex.GetReportObjects();
        }

        #endregion

        /// <summary>
        /// Fixed report layout: no fitting to page width, landscape orientation, A4 paper.
        /// </summary>
        public bool FitX
        {
            get { return false; }
        }

        public bool Landscape
        {
            get { return true; }
        }

        public System.Drawing.Printing.PaperKind ReportPaperKind
        {
            get { return PaperKind.A4; }
        }

        /// <summary>
        /// Raised when the user drags rows out of the panel; fed by quotePanelIndex_UserDragged.
        /// </summary>
        public event UserRowDraggedHandler UserDragged;

        /// <summary>
        /// Removes the old index's flag-field subscription and resets the handshake, so a recap
        /// still pending for the old index cannot start a request for the new one.
        /// </summary>
        protected override void OnBeforeInstrumentChange()
        {
            if (!string.IsNullOrEmpty(Instrument))
                this.Fields.Remove(Instrument, QuotationFlagCache.FieldId);
            this.setInstrument = false;
            this.recapInstrument = false;
        }

        /// <summary>
        /// Marks the recap and tries the request, which is sent only if the instrument change has
        /// also been registered.
        /// </summary>
        protected override void OnRecapReceived()
        {
            base.OnRecapReceived();

            this.recapInstrument = true;
            GetIndexComposition();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Order: before-dispose hook, unhooking of panel events, helpers, panel, designer
            // components, base disposal, then the after-dispose hook.
            base.OnBeforeDispose();

            // Removing with a new delegate instance works because delegates compare equal by
            // target and method.
            this.quotePanelIndex.UserDragged -= new UserRowDraggedHandler(quotePanelIndex_UserDragged);
            this.quotePanelIndex.SizeChanged -= new EventHandler(quotePanelIndex_SizeChanged);

            if (themeManagerHelper != null)
            {
                themeManagerHelper.Dispose();
                themeManagerHelper = null;
            }

            if (eventHelper != null)
            {
                eventHelper.Dispose();
                eventHelper = null;
            }
            
            // Disposed without a null check, unlike the other helpers.
            this.scrollableHelper.Dispose();

            if (this.quotePanelIndex != null)
            {
                this.quotePanelIndex.Dispose();
                this.quotePanelIndex = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);

            base.OnAfterDispose();
        }

        #region IFillDataObjectControl Members
        /// <summary>
        /// With selected rows the base selection is used; otherwise, if the panel has header rows,
        /// only the index instrument is returned with a 1x1 empty object array, and with neither an
        /// empty FieldLists.
        /// </summary>
        protected override void GetSelectedData(out object[,] objects, out FieldLists fieldLists)
        {
            objects = new object[1, 1];
            fieldLists = new FieldLists();

            if (this.quotePanelIndex.SelectedRows.Count > 0)
            {
                base.GetSelectedData(out objects, out fieldLists);
            }
            else if (this.quotePanelIndex.GridControl.HeaderRows.Count > 0)
            {
                List<Row> rowList = new List<Row>();

                rowList.Add(this.quotePanelIndex.GridControl.HeaderRows[0]);

                fieldLists.Add(Instrument);
            }
        }
        #endregion

        #region IControlEventHandler Members


        /// <summary>
        /// Mouse down, mouse move, double-click, open-context-menu and key-up events have empty
        /// handlers here.
        /// </summary>
        public void HandleMouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// A right-click on a column header cell shows the column menu; on a value cell it shows
        /// the cell's menu if it has one; otherwise, or for a sender that is not a QuotePanel, it
        /// shows the default menu.
        /// </summary>
        public void HandleMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (sender is QuotePanel)
                {
                    var gridControl = (sender as QuotePanel).GridControl;
                    var element = gridControl.GetVisualGridElementAtPoint(e.Location);

                    if (element is ColumnManagerCell)
                    {
                        MainUi.Instance.ShowPopupMenu("PM_COLUMN_QUOTE_INDEX", this);
                        return;
                    }
                    else if (element is ValueCell)
                    {
                       var menu = QuotePanel.GetPopupMenuByCell(element as ValueCell);

                       if (!string.IsNullOrEmpty(menu))
                       {
                          MainUi.Instance.ShowPopupMenu(menu, this);
                          return;
                       }
                    }
                }
                    MainUi.Instance.ShowPopupMenu(popup_menu, this);
            }
        }

        public void HandleMouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Offers Copy only for a DataObject carrying at least one instrument; everything else gets
        /// None.
        /// </summary>
        public void HandleDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data != null && e.Data is DataObject)
            {
                if ((e.Data as DataObject).ContainsFieldLists() && (e.Data as DataObject).GetFieldLists().Instruments.Length > 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Drops onto a column manager cell and drops carrying field metadata are refused; the drop
        /// point arrives in screen coordinates and is converted to the grid's client coordinates
        /// first.
        /// </summary>
        public void HandleDragDrop(object sender, DragEventArgs e)
        {
            Point clientPoint = quotePanelIndex.GridControl.PointToClient(new Point(e.X, e.Y));
            bool dropAllowed = !(quotePanelIndex.GridControl.GetVisualGridElementAtPoint(clientPoint) is Cells.QuotelistColumnManagerCell);

            if (e.Data != null && e.Data is DataObject && !e.Data.GetDataPresent(typeof(MarketManager.Data.Fields.FieldMetaData))
                    && dropAllowed)
            {
                DataObject dataObject = e.Data as DataObject;

                this.SetDataObject(dataObject);
            }
        }

        /// <summary>
        /// A dropped or handed-on data object shows the index of its first instrument.
        /// </summary>
        public void SetDataObject(DataObject dataObject)
        {
            // Null or empty field lists leave the current instrument unchanged, and any further
            // instruments are ignored.
            FieldLists fieldLists = dataObject.GetFieldLists();
            if (fieldLists != null && fieldLists.Instruments.Length > 0)
            {
                Instrument = fieldLists.Instruments[0];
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
        #endregion

        #region IWorstData Members

        /// <summary>
        /// Field data comes entirely from the panel.
        /// </summary>
        public MarketManager.Data.Fields.Field GetFieldData()
        {
            return quotePanelIndex.GetFieldData();
        }

        /// <summary>
        /// Uses the panel's selected rows when there are any; otherwise the base control fills the
        /// data object.
        /// </summary>
        void IFillDataObjectControl.FillDataObject(DataObject dataObject)
        {
            if (quotePanelIndex != null && quotePanelIndex.GridControl.SelectedRows.Count > 0)
            {
                quotePanelIndex.FillDataObject(dataObject);
            }
            else
            {
                base.FillDataObject(dataObject);
            }
        }

        #endregion

        #region INotifyDisplay Members

        /// <summary>
        /// Do the operation required by the new display state.
        /// </summary>
        /// <param name="isDisplayed">true if this contol is displayed to the user</param>
        public void DisplayChanged(bool isDisplayed)
        {
            // Display state is passed straight to the panel.
            quotePanelIndex.IsDisplayed = isDisplayed;
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QuoteIndexControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.Color.White;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "QuoteIndexControl";
            this.ResumeLayout(false);

        }
        #endregion

        #region IDataContext
        /// <summary>
        /// Both explicit IsDisposed implementations report the base control's disposed state.
        /// </summary>
        bool IDataContextOwner.IsDisposed
        {
            get { return base.IsDisposed; }
        }
        #endregion

        #region IToolEventHandler
        bool IToolEventHandler.IsDisposed
        {
            get { return base.IsDisposed; }
        }
        #endregion
    }

}
