/*
 * Connects the main window to alerts, quick search, docking, the navigator tree and the set of
 * control types that can be placed in a workspace. News alerts live in two places: the alert
 * server's news alert list and the search parameters of news controls inside worksheets. The alert
 * methods change the server list, and the in-control helpers walk every worksheet to find news
 * controls carrying the same alert id, then refresh or clear them and raise a workspace-changed
 * event. Alert work runs only once the lazily built alert window exists, and building it needs the
 * data core. GetType maps a ControlType to a Type through a switch over small static helpers, lets
 * the control creator adjust the answer, and CreateControl builds an instance of such a type by
 * reflection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using MarketManager.Core;
using static MarketManager.Core.AppUtils;


using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

using BRANODOR.Workspace;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDock;

using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.News;
using MarketManager.Data.Alert;


using MarketManager.Ui.Frame.Controls;

using MarketManager.Ui.Controls;
using MarketManager.Ui.Tools;

using MarketManager.Ui.News;

using BRANODOR;

using Raldator.Gdi;
using MarketManager.Ui.Frame.TabControl;
using MarketManager.Ui.Reporting;

namespace MarketManager.Ui.Frame
{
    public partial class MainForm : Form, IMainUi, IToolEventHandler, IDataContextOwner
    {
        /// <summary>
        /// Plain pass-through to the alertConverter field; nothing in this file reads it, and
        /// setting null is accepted without a check.
        /// </summary>
        public IAlertConverter AlertConverter
        {
            get { return this.alertConverter; }
            set { this.alertConverter = value; }
        }

        /// <summary>
        /// Built lazily on first read, and only when the data core is already set. Until then it
        /// returns null and tries again on each read. The alert methods below test this property
        /// for null, so they do nothing before the data core exists.
        /// </summary>
        public MarketManager.Ui.Alerts.AlertWindow AlertWindow
        {
            get
            {
                if (this.alertWindow == null && this.dataCore != null)
                {
                    // The window is bound to the data core's alert server at creation. Replacing
                    // the data core later does not rebuild an already created window.
                    this.alertWindow = new MarketManager.Ui.Alerts.AlertWindow(this.dataCore.AlertServer);
                }

                return this.alertWindow;
            }
        }

        /// <summary>
        /// Plain pass-through to the searchMetaDataLoadHelper field with no validation.
        /// </summary>
        public ISearchMetaDataLoadHelper SearchMetaDataLoadHelper
        {
            get { return this.searchMetaDataLoadHelper; }
            set { this.searchMetaDataLoadHelper = value; }
        }

        #region private methods

        /// <summary>
        /// Restores a saved size only for a control whose dock pane is currently docked and whose
        /// saved properties report IsValid. Floating or missing panes are left alone.
        /// </summary>
        private void ApplyContainerProperties(Control control, ContainerProperties properties)
        {
            DockableControlPane pane = this.GetDockPaneForControl(control);
            if (pane != null && properties.IsValid && pane.DockedState == DockedState.Docked)
            {
                // A zero or negative width or height is skipped, so a saved size of 0 x 300 leaves
                // the pane as it is instead of collapsing it.
                if (properties.Bounds.Size.Width > 0 && properties.Bounds.Size.Height > 0)
                {
                    // The size goes to the dock area that holds the pane, not to the pane itself,
                    // so other panes sharing that area are resized too.
                    pane.DockAreaPane.Size = properties.Bounds.Size;
                    // Processes pending window messages before returning, so the new size is
                    // handled before the caller does its next step.
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Two independent steps. First the main form's own dock pane for the control, if it has
        /// one, gets its settings reset. Then the same request goes to the group form of the
        /// selected worksheet, if there is a worksheet and it has a group form.
        /// </summary>
        public void RefreshDockWindow(Control control)
        {
            DockableControlPane pane = this.GetDockPaneForControl(control);
            if (pane != null)
            {
                pane.ResetSettings();
            }

            Worksheet worksheet = this.GetSelectedWorksheet();
            if (worksheet != null && worksheet.GroupForm != null)
            {
                worksheet.GroupForm.RefreshDockWindow(control);
            }
        }

        /// <summary>
        /// Create Autocomlete and subscribe events
        /// </summary>        
        private void AddAutoComplete()
        {
            // Uses the shared main-form instance of the autocomplete list, not a new control, and
            // brings it to the front so the drop-down list is drawn over other controls.
            this.autocomplete = MarketManager.Ui.Search.AutoCompleteControl.MainFormInstance;
            this.autocomplete.BringToFront();

            // The quick search box is registered only when the toolbar defines the TB_QUICK_SEARCH
            // tool. The two event handlers below are attached either way.
            if (this.toolbarsManager.Tools.Exists("TB_QUICK_SEARCH"))
            {
                TextBoxTool textBoxTool = this.toolbarsManager.Tools["TB_QUICK_SEARCH"] as TextBoxTool;
                this.autocomplete.Register(textBoxTool);
            }

            // The two handlers differ only in what happens after a choice. A key choice stores the
            // item, and a mouse choice also runs the quick search.
            this.autocomplete.ItemKeyPressed += new MarketManager.Ui.Search.AutoCompleteControl.ItemClickedHandler(autocomplete_ItemKeyPressed);
            this.autocomplete.ItemMouseClicked += new MarketManager.Ui.Search.AutoCompleteControl.ItemClickedHandler(autocomplete_ItemClicked);
        }

        // Autocomplete

        /// <summary>
        /// Item is selected by keyup (ENTER, TAB, ...) --> Show results of selected item
        /// </summary>
        private void autocomplete_ItemKeyPressed(object sender, Search.SearchInstrumentObject eventArgs)
        {
            // Only selections raised from the toolbar text box, its dock area or the embedded text
            // box are handled; from any other sender the choice is ignored.
            if (sender != null && (sender is TextBoxTool || sender is UltraToolbarsDockArea || sender is EmbeddableTextBoxWithUIPermissions))
            {
                if (this.toolbarsManager.Tools.Exists("TB_QUICK_SEARCH"))
                {
                    TextBoxTool quickSearchTool = this.toolbarsManager.Tools["TB_QUICK_SEARCH"] as TextBoxTool;
                    // The typed text is cleared and the chosen instrument is kept in the tool's
                    // Tag. A later quick search reads the selection from there instead of from the
                    // text.
                    quickSearchTool.Text = string.Empty;
                    quickSearchTool.Tag = eventArgs;
                }
            }
        }

        /// <summary>
        /// Item is selected by mouse click --> Hide autocomplete list
        /// </summary>
        private void autocomplete_ItemClicked(object sender, Search.SearchInstrumentObject eventArgs)
        {
            // Same sender filter as the key handler, so both ways of choosing treat the same
            // sources the same.
            if (sender != null && (sender is TextBoxTool || sender is UltraToolbarsDockArea || sender is EmbeddableTextBoxWithUIPermissions))
            {
                if (this.toolbarsManager.Tools.Exists("TB_QUICK_SEARCH"))
                {
                    TextBoxTool quickSearchTool = this.toolbarsManager.Tools["TB_QUICK_SEARCH"] as TextBoxTool;
                    quickSearchTool.Text = string.Empty;
                    quickSearchTool.Tag = eventArgs;
                    // The sender can also be a dock area or an embedded text box, so the tool
                    // looked up above is passed instead of the sender.
                    this.ShowQuickSearch(quickSearchTool);
                }
            }
        }

        /// <summary>
        /// Reloads the navigator tree when it exists. Before the tree is created the call is
        /// silently skipped, so it is safe to call during start-up.
        /// </summary>
        internal void LoadNavigatorData(bool updatePermissions)
        {
            if (this.bankOrdnerTree != null)
            {
                this.bankOrdnerTree.LoadData(updatePermissions);
            }
            else
            {
                // no error message when beginning (if no navigator available)
            }

        }

        /// <summary>
        /// Copies whatever valueToCopy holds at click time as text; autoConvert true lets other
        /// text formats be offered from it. Clipboard.SetDataObject with one argument does not keep
        /// the data after the application exits.
        /// </summary>
        public void MainForm_ToolClickFieldCopy(object sender, EventArgs e)
        {
            DataObject data = new DataObject();
            data.SetData(DataFormats.Text, true, this.valueToCopy);
            Clipboard.SetDataObject(data);
        }


        /// <summary>
        /// Only inserts the alert into the alert server's news alert list under the given caption.
        /// No news control is created or changed here.
        /// </summary>
        public void ApplyNewsAsNewsAlert(string caption, NewsSearchParameters newsSearchParameters)
        {
            MarketManager.Ui.Alerts.AlertWindow alertWindow = this.AlertWindow;
            if (alertWindow != null)
            {
                // Insert news alert
                this.DataCore.AlertServer.NewsAlerts.InsertAlert(newsSearchParameters, caption);
            }
        }

        /// <summary>
        /// Collects every news control in every worksheet whose alert id matches, then selects the
        /// tab of the first entry the dictionary yields and returns true. It returns false when no
        /// control matches, leaving the selected tab unchanged.
        /// </summary>
        public bool TrySwitchToNews_ByNewsAlertId(Guid newsAlertId)
        {
            Dictionary<NewsControl, Worksheet> newsControlsWithRelatedWorksheet = new Dictionary<NewsControl, Worksheet>();

            // Alle Worksheets wegen NewsControl + NewsAlertId durchsuchen
            foreach (Worksheet worksheet in this.worksheets)
            {
                // worksheet enthält > 1 NewsControl mit jeweils ihrem AlertId
                this.GetNewsControlsByAlertId(worksheet, newsAlertId, ref newsControlsWithRelatedWorksheet);
            }

            if (newsControlsWithRelatedWorksheet.Count == 0)
            {
                return false;
            }
            else
            {
                // Erster Listeneintrag ist gewinnend
                foreach (var newsControlsWithRelatedWorksheetItem in newsControlsWithRelatedWorksheet)
                {
                    // Switch to Tab where NewsControl is placed on
                    this.MAIN_TAB.SelectedTab = newsControlsWithRelatedWorksheetItem.Value.Tab;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Fills the dictionary passed in with each news control in this worksheet whose search
        /// parameters carry the given alert id, mapped to the worksheet.
        /// </summary>
        private void GetNewsControlsByAlertId(Worksheet worksheet, Guid newsAlertId, ref Dictionary<MarketManager.Ui.News.NewsControl, Worksheet> retNewsControlDict)
        {
            // all controls in the worksheet: (newscontrol is always inside of quickaccesspanel)
            ArrayList newsControls = worksheet.GroupForm.GetControls();
            // Only QuickAccessPanels with at least one child are considered, and only their first
            // child is inspected. A news control placed elsewhere, or second in a panel, is never
            // found.
            foreach (Control control in newsControls)
            {
                // entry is only valid control if...
                if (control is QuickAccessPanel
                    && ((QuickAccessPanel)control).Controls.Count > 0)
                {
                    // get 1st control from the quickaccess panel and analyse
                    Control quickAccessPanelControl = ((QuickAccessPanel)control).Controls[0];
                    if (quickAccessPanelControl is MarketManager.Ui.IControlType)
                    {
                        // The control must both report ControlType.News and actually be a
                        // NewsControl. A control that reports News but is another class is
                        // skipped.
                        if (((MarketManager.Ui.IControlType)quickAccessPanelControl).ControlType == ControlType.News
                            && quickAccessPanelControl is MarketManager.Ui.News.NewsControl)
                        {
                            MarketManager.Ui.News.NewsControl quickAccessPanelControlAsNewsControl = (MarketManager.Ui.News.NewsControl)quickAccessPanelControl;
                            // Controls whose alert was cleared hold Guid.Empty, so they match only
                            // if Guid.Empty itself is searched for.
                            if (quickAccessPanelControlAsNewsControl.SerializableProperties.SearchParameters.NewsAlertId.Equals(newsAlertId))
                            {
                                // Dictionary.Add throws if the same control is added twice. Each
                                // control is reached once per worksheet, so a single pass over
                                // distinct worksheets adds it at most once.
                                retNewsControlDict.Add(quickAccessPanelControlAsNewsControl, worksheet);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The server entry is removed first, then the id is cleared in every news control that
        /// referenced it. After this, no control points at an alert that no longer exists.
        /// </summary>
        public void DeleteNewsAlert(Guid newsAlertId)
        {
            MarketManager.Ui.Alerts.AlertWindow alertWindow = this.AlertWindow;
            if (alertWindow != null)
            {
                // Update news alert
                this.dataCore.AlertServer.NewsAlerts.DeleteAlert(newsAlertId);

                // Clear NewsAlertIds in all NewsControls
                this.DeleteNewsAlertInNewsControl(newsAlertId);
            }
        }

        /// <summary>
        /// Changes only the server entry. To make open news controls use the new parameters,
        /// UpdateNewsAlertInNewsControl has to be called as well.
        /// </summary>
        public void UpdateNewsAlert(Guid newsAlertId, string caption, NewsSearchParameters newsSearchParameters)
        {
            MarketManager.Ui.Alerts.AlertWindow alertWindow = this.AlertWindow;
            if (alertWindow != null)
            {
                // Update news alert
                this.dataCore.AlertServer.NewsAlerts.UpdateAlert(newsAlertId, newsSearchParameters, caption);
            }
        }

        /// <summary>
        /// Matches controls by the alert id carried inside the new parameters, so those parameters
        /// must still hold the existing id. Each match re-runs its request with the new parameters.
        /// </summary>
        public void UpdateNewsAlertInNewsControl(NewsSearchParameters newsSearchParameters)
        {
            Dictionary<NewsControl, Worksheet> newsControlsWithRelatedWorksheet = new Dictionary<NewsControl, Worksheet>();

            // Alle Worksheets wegen NewsControl + NewsAlertId durchsuchen
            foreach (Worksheet worksheet in this.worksheets)
            {
                this.GetNewsControlsByAlertId(worksheet, newsSearchParameters.NewsAlertId, ref newsControlsWithRelatedWorksheet);
            }

            foreach (var newsControlsWithRelatedWorksheetItem in newsControlsWithRelatedWorksheet)
            {
                newsControlsWithRelatedWorksheetItem.Key.Request(newsSearchParameters);
            }

            // The workspace-changed event is raised even when no control matched. Passing true to
            // the event arguments is the same in the delete path below.
            WorkspaceItemHasChangedEventArgs args = new WorkspaceItemHasChangedEventArgs(true);
            this.OnWorkspaceItemChanged(this, args);
        }
        
        /// <summary>
        /// Resets the alert id of each matching control to Guid.Empty but keeps the rest of its
        /// search parameters. Because the id is now empty, later searches for the deleted id no
        /// longer find these controls.
        /// </summary>
        private void DeleteNewsAlertInNewsControl(Guid newsAlertId)
        {
            Dictionary<NewsControl, Worksheet> newsControlsWithRelatedWorksheet = new Dictionary<NewsControl, Worksheet>();

            foreach (Worksheet worksheet in this.worksheets)
            {
                this.GetNewsControlsByAlertId(worksheet, newsAlertId, ref newsControlsWithRelatedWorksheet);
            }

            foreach (var newsControlsWithRelatedWorksheetItem in newsControlsWithRelatedWorksheet)
            {
                newsControlsWithRelatedWorksheetItem.Key.SerializableProperties.SearchParameters.NewsAlertId = Guid.Empty;
            }

            WorkspaceItemHasChangedEventArgs args = new WorkspaceItemHasChangedEventArgs(true);
            this.OnWorkspaceItemChanged(this, args);
        }
        
        
        /// <summary>
        /// Returns true and the first item with the given id from the alert server's news alerts.
        /// When the alert window cannot be built, or no item matches, the out value is null and it
        /// returns false.
        /// </summary>
        public bool TryFindNewsAlert(Guid newsAlertId, out NewsAlertItem newsAlertItem)
        {
            MarketManager.Ui.Alerts.AlertWindow alertWindow = this.AlertWindow;
            if (alertWindow != null)
            {
                // Find with a predicate returns the first match in list order, or null when
                // nothing matches. That null is what the return value below tests.
                newsAlertItem = this.DataCore.AlertServer.NewsAlerts.Items.Find(p => p.NewsAlertId == newsAlertId);
            }
            else
            {
                newsAlertItem = null;
            }

            return newsAlertItem != null;
        }

        /// <summary>
        /// Opens a new news control in the workspace for the given search parameters, wrapped in
        /// fresh serializable properties. The standard News style is applied before it is added
        /// with an empty caption.
        /// </summary>
        public void ShowNewsControl(NewsSearchParameters newsSearchParameters)
        {
            MarketManager.Ui.News.Serialization.NewsSerializableProperties serializableProperties = new MarketManager.Ui.News.Serialization.NewsSerializableProperties();
            serializableProperties.SearchParameters = newsSearchParameters;

            MarketManager.Ui.News.NewsControl newsControl = new MarketManager.Ui.News.NewsControl(serializableProperties);

            // Set Stylable
            this.ApplyStandardStyle(newsControl as MarketManager.Ui.Style.IStylable, ControlType.News);

            // Add newsControl to workspace
            this.AddItemToWorkspace("", newsControl, true, true, ControlType.News);
        }
                
        #endregion

        #region IMainUi Members

        /// <summary>
        /// Delegates to the navigator tree with no null check, so unlike LoadNavigatorData it
        /// expects the tree to exist already.
        /// </summary>
        public UltraTreeNode GetBankTreeNodeFromId(string id)
        {
            return this.bankOrdnerTree.GetNodeFromID(id);
        }

        /// <summary>
        /// Asks the tree to activate the node; whether activation succeeds is decided by the tree
        /// and is not reported back to the caller.
        /// </summary>
        public void ActivateBankTreeNode(UltraTreeNode node)
        {
            this.bankOrdnerTree.TryActivateNode(node);
        }
        public int GetSelectedWatchlistIndex()
        {
            return this.bankOrdnerTree.GetSelectedWatchlistIndex();
        }

        /// <summary>
        /// True while at least one StopMessageFilterWmKeyup call has not yet been matched by a
        /// restart.
        /// </summary>
        public bool IsMessageFilterWmKeyupSuspended
        {
            get { return this.suspendMessageFilter > 0; }
        }

        /// <summary>
        /// Stops nest like a counter. For example, two stops followed by one restart leave the
        /// count at 1, so the filter stays suspended.
        /// </summary>
        public void StopMessageFilterWmKeyup()
        {
            this.suspendMessageFilter++;
            this.noMessageFilterWmKeyup = true;
        }

        /// <summary>
        /// The filter resumes only when the count falls to zero. An extra restart at count 0 would
        /// go to -1 and is pulled back to 0, so unmatched restarts cannot make later stops
        /// ineffective.
        /// </summary>
        public void RestartMessageFilterWmKeyup()
        {
            this.suspendMessageFilter--;
            if (this.suspendMessageFilter <= 0)
            {
                this.suspendMessageFilter = 0;
                this.noMessageFilterWmKeyup = false;
            }
        }

        /// <summary>
        /// Looks the type up by full name in the executing assembly only and builds it with its
        /// public parameterless constructor.
        /// </summary>
        public Control CreateControl(Type type)
        {
            Control control = null;

            try
            {
                // Returns null when the type is not found in this assembly. A failing constructor
                // or a missing parameterless constructor throws, which is caught below.
                object instance = Assembly.GetExecutingAssembly().CreateInstance(type.FullName);
                // An instance that is not a Control also ends as null, so callers receive either a
                // usable control or null.
                control = instance as Control;
            }
            catch (Exception exception)
            {
                // Failures are logged at info level and swallowed, so the caller only sees a null
                // result.
                AppUtils.Logger.Info(exception);
            }

            return control;
        }

        /// <summary>
        /// Maps a control type to the class that implements it. Values with no case, and the cases
        /// that only break, leave the type null before the control creator is consulted.
        /// </summary>
        public Type GetType(ControlType controlType)
        {
            Type type = null;

            switch (controlType)
            {
                case ControlType.Search:
                    type = SearchType();
                    break;
                case ControlType.Portfolio:
                    type = PortfolioType();
                    break;
                // PortfolioImport maps to no class here; the PortfolioManager case further down is
                // the one that uses PortfolioImportType.
                case ControlType.PortfolioImport:
                    break;
                case ControlType.AllFields:
                    type = AllFieldsWindowType();
                    break;

                case ControlType.ArbitrageWindow:
                    type = ArbitrageWindowType();
                    break;

                case ControlType.BondCalculator:
                    type = BondCalculatorControlType();
                    break;
                case ControlType.SwapCalculator:
                    type = SwapCalculatorControlType();
                    break;
                case ControlType.BenchmarkBondSpreadsCalculator:
                    type = BenchmarkBondSpreadsControlType();
                    break; ;
                case ControlType.BondSpreadAnalysisCalculator:
                    type = BondSpreadAnalysisControlType();
                    break;
                case ControlType.CommodityForwardSpreadsCalculator:
                    type = CommodityForwardSpreadsControlType();
                    break;

                // CertificateMatrix and Convensys come from public instance properties, not static
                // helpers, so other code can read those two types directly.
                case ControlType.CertificateMatrix:
                    type = this.CertificateMatrixType;
                    break;

                case ControlType.CertificateMatrixNewIssues:
                    type = CertificateMatrixNewIssuesType();
                    break;

                case ControlType.CertificateMatrixNewIssuesDZ:
                    type = CertificateMatrixNewIssuesDzType();
                    break;

                case ControlType.CertificateMatrixNewIssuesBELRELOR:
                    type = CertificateMatrixNewIssuesBelrelorType();
                    break;

                case ControlType.CertificateSearch:
                    type = BELRELORCertificateSearchControlType();
                    break;

                case ControlType.Convensys:
                    type = this.ConvensysWindowType;
                    break;

                case ControlType.CrossrateCalculator:
                    type = CrossrateControlType();
                    break;

                case ControlType.CustomPages:
                    type = PDLWindowType();
                    break;

                case ControlType.CalendarControl:
                    type = ExchangeCalendarControlType();
                    break;
                case ControlType.Faq:
                    type = FaqBrowserType();
                    break;
                case ControlType.FundPortrait:
                    type = RC4FundPortraitWindowType();
                    break;
                case ControlType.FirstSteps:
                    type = FirstStepsBrowserType();
                    break;
                case ControlType.FondsAdvisor:
                    type = FondsAdvisorControlType();
                    break;
                case ControlType.FullQuote:
                    type = FullQuoteControlType();
                    break;
                case ControlType.TopFondsWindow:
                    type = TopFondsWindowType();
                    break;
                // All three chart variants go to the chart service together with the exact control
                // type, so the service picks the class for each variant.
                case ControlType.Chart:
                case ControlType.TimeSalesChart:
                case ControlType.FormulaChart:
                    type = ChartControlType(controlType);
                    break;
                case ControlType.HistoryDataView:
                    type = HistoryDataViewWindowType();
                    break;
                case ControlType.HorizontalMarquee:
                    type = HorizontalMarqueeWindowType();
                    break;
                case ControlType.InterestRateCalculator:
                    type = ZinsCalculatorControlType();
                    break;
                case ControlType.InterestRateWindow:
                    type = InterestRateWindowType();
                    break;
                case ControlType.IEBrowser:
                    type = IEBrowserType();
                    break;
                case ControlType.JCF:
                    type = JCFWindowType();
                    break;
                // This spelling of the calendar maps to nothing here; the MacroEconomicCalendar
                // case below returns the calendar control.
                case ControlType.MacroeconomicCalendar:
                    break;
                case ControlType.News:
                    type = NewsControlType();
                    break;
                case ControlType.OptionMatrix:
                    type = OptionMatrixWindowType();
                    break;

                // Both strike/maturity warrant matrix variants open the same window class.
                case ControlType.WarrantMatrixStrikeMaturity:
                case ControlType.WarrantMatrixNewIssuesStrikeMaturity:
                    type = WarrantMatrixStrikeMaturityWindowType();
                    break;

                case ControlType.OptionsCalculator:
                    type = OptionsCalcControlType();
                    break;
                case ControlType.Platow:
                    type = PlatowLetterControlType();
                    break;
                case ControlType.PortfolioManager:
                    type = PortfolioImportType();
                    break;
                case ControlType.QuickSearch:
                    type = QuickSearchControlType();
                    break;
                // Quote and QuotePanel both resolve to the same QuoteWindow class.
                case ControlType.Quote:
                    type = QuoteWindowType();
                    break;
                case ControlType.QuotePanel:
                    type = QuotePanelType();
                    break;
                case ControlType.QuoteIndex:
                    type = QuoteIndexControl();
                    break;
                case ControlType.WatchList:
                    type = WatchListControl();
                    break;
                case ControlType.Bookmark:
                    type = BookmarkControlType();
                    break;
                case ControlType.News_Common:
                    break; // do nothing (no control, just a search type for search manager)

                case ControlType.ServiceTeam_GIS:
                    type = ServiceTeamGisBrowserType();
                    break;

                case ControlType.ServiceTeam_GALSATO:
                    type = ServiceTeamGalsatoBrowserType();
                    break;

                case ControlType.THEScreener:
                    type = THEScreenerControlType();
                    break;

                case ControlType.TimesAndSales:
                    type = TheScreenerPdfControlType();
                    break;
                case ControlType.TimeSalesPast:
                    type = TimesAndSalesPastType();
                    break;

                case ControlType.TopFlop:
                    type = TopFlopWindowType();
                    break;

                case ControlType.ValorDataInstrument:
                    type = ValorDataControlType();
                    break;

                case ControlType.VerticalQuote:
                    type = VerticalQuoteControlType();
                    break;
                case ControlType.VerticalMarquee:
                    type = VerticalMarqueeWindowType();
                    break;
                case ControlType.VisualQuote:
                    type = RC4ABQuoteType();
                    break;
                // CustomPages and GalsatoNews both open a PDLWindow.
                case ControlType.GalsatoCms:
                    type = CmsPdfControlType();
                    break;
                case ControlType.GalsatoNews:
                    type = PDLWindowType();
                    break;
                case ControlType.WarrantCalculator:
                    type = WarrantCalculatorType();
                    break;
                case ControlType.WarrantMatrix:
                    type = WarrantMatrixType();
                    break;

                case ControlType.LeverageProductMatrix:
                    type = LeverageProductMatrixType();
                    break;

                case ControlType.WarrantMatrixNewIssues:
                    type = WarrantMatrixNewIssuesType();
                    break;
                case ControlType.Help:
                    type = HelpBrowserType();
                    break;
                case ControlType.Admin:
                    type = AdminBrowserType();
                    break;
                case ControlType.ValorDataInstrumentBrowser:
                    type = ValorDataInstrumentControlType();
                    break;
                case ControlType.Reuters:
                    type = ReutersControlType();
                    break;
                case ControlType.HintsAndTricks:
                    type = HintsAndTricksBrowserType();
                    break;

                case ControlType.BrokenDateCalculator:
                    type = BrokenDateControlType();
                    break;

                case ControlType.CertificateMatrixDZ:
                    type = DZCertificateMatrixWindowType();
                    break;
                case ControlType.VwapControl:
                    type = VwapControlType();
                    break;
                case ControlType.CrossRateMatrix:
                    type = CrossrateMatrixType();
                    break;
                case ControlType.CorrelationMatrix:
                    type = CorrelationMatrixType();
                    break;
                case ControlType.TimesAndSalesVertical:
                    type = TimeAndSalesVerticalType();
                    break;
                case ControlType.GalsatoPdfDisplay:
                    type = GalsatoPdfDisplayControlType();
                    break;
                case ControlType.FactSheetPdf:
                    type = FactSheetPdfType();
                    break;
                case ControlType.TopInstruments:
                    type = TopInstrumensControl();
                    break;
                case ControlType.AlternativeInstruments:
                    type = AlternativeInstrumentControl();
                    break;
                case ControlType.AnalogInstruments:
                    type = AnalogInstrumentControl();
                    break;
                case ControlType.CorporateActionMatrix:
                    type = CorporateActionMatrixControlType();
                    break;
                case ControlType.MacroEconomicCalendar:
                    type = MacroEconomicCalendarControlType();
                    break;
                case ControlType.OctopusSettlement:
                    type = OctopusSettlementControlType();
                    break;
                case ControlType.OctopusBlockTrades:
                    type = OctopusBlockTradesControlType();
                    break;
                case ControlType.OctopusVolumeInformation:
                    type = OctopusVolumeInformationControlType();
                    break;
                case ControlType.HtmlPage:
                    type = HtmlPageControlType();
                    break;
                case ControlType.CapitalMarketFavorites:
                    type = CapitalMarketFavoritesControl();
                    break;
                case ControlType.PerformanceCalculator:
                    type = PerformanceCalculatorControl();
                    break;
                case ControlType.ReutersRatingBrowser:
                    type = ReutersRatingBrowserControl();
                    break;
                case ControlType.DevControlThemeSample:
                    type = DevControlThemeType();
                    break;
            }

            // The control creator receives the switch result by reference and can fill it in or
            // replace it. The value returned is whatever it holds afterwards, which may still be
            // null.
            this.controlCreator.GetType(controlType, ref type);

            return type;
        }

        /// <summary>
        /// The helpers below each return one fixed type for the switch above and hold no state.
        /// Adding a control type means adding a case above and, usually, a helper here.
        /// </summary>
        private static Type QuoteIndexControl()
        {
            return typeof(Quotelist.QuoteIndexControl);
        }

        private static Type WatchListControl()
        {
            return typeof(Quotelist.WatchLists.WatchListControl);
        }

        private static Type CapitalMarketFavoritesControl()
        {
            return typeof(Quotelist.CapitalMarketFavorites.CapitalMarketFavoritesControl);
        }

        private static Type PerformanceCalculatorControl()
        {
            return typeof(Calculators.PerformanceCalculator.PerformanceCalculatorControl);
        }

        private static Type ReutersRatingBrowserControl()
        {
            return typeof(Browser.DerivedControls.ReutersRatingBrowser);
        }

        private static Type AnalogInstrumentControl()
        {
            return typeof(Quotelist.AnalogInstruments.AnalogInstrumentsControl);
        }

        private static Type AlternativeInstrumentControl()
        {
            return typeof(Quotelist.AlternativeInstruments.AlternativeInstrumentControl);
        }

        private static Type TopInstrumensControl()
        {
            return typeof(Matrix.TopInstruments.TopInstrumentsControl);
        }

        private static Type FactSheetPdfType()
        {
            return typeof(PdfControl.FactSheetPdfControl);
        }

        private static Type GalsatoPdfDisplayControlType()
        {
            return typeof(PdfControl.GalsatoPdfDisplayControl);
        }

        private static Type TimeAndSalesVerticalType()
        {
            return typeof(Matrix.TimeAndSales.TimesAndSalesControl);
        }

        private static Type CorrelationMatrixType()
        {
            return typeof(Matrix.CorrelationMatrix.CorrelationMatrixControl);
        }

        private static Type CrossrateMatrixType()
        {
            return typeof(Matrix.CrossRateMatrix.CrossRateMatrixControl);
        }

        private static Type CmsPdfControlType()
        {
            return typeof(galsatoCms.PdfDisplayControl);
        }

        private static Type BrokenDateControlType()
        {
            return typeof(Calculators.BrokenDateCalculator.BrokenDateControl);
        }

        private static Type DZCertificateMatrixWindowType()
        {
            return typeof(IssuerMatrix.DZCertificates.DZCertificateControl);
        }

        private static Type VwapControlType()
        {
            return typeof(Vwap.VwapControl);
        }

        private static Type HintsAndTricksBrowserType()
        {
            return typeof(MarketManager.Ui.Browser.DerivedControls.HintsAndTricksBrowser);
        }

        private static Type ReutersControlType()
        {
            return typeof(MarketManager.Ui.Reuters.Controls.ReutersControl);
        }

        private static Type ValorDataInstrumentControlType()
        {
            return typeof(MarketManager.Ui.ValorDatabrowser.ValorDataInstrumentControl);
        }

        private static Type AdminBrowserType()
        {
            return typeof(MarketManager.Ui.Browser.DerivedControls.AdminBrowser);
        }

        private static Type HelpBrowserType()
        {
            return typeof(MarketManager.Ui.Browser.DerivedControls.HelpBrowser);
        }

        private static Type WarrantMatrixNewIssuesType()
        {
            return typeof(MarketManager.Ui.IssuerMatrix.WarrantMatrixNewIssues);
        }

        private static Type WarrantMatrixType()
        {
            return typeof(MarketManager.Ui.IssuerMatrix.WarrantMatrix);
        }

        private static Type LeverageProductMatrixType()
        {
            return typeof(MarketManager.Ui.IssuerMatrix.LeverageProductMatrix);
        }

        private static Type WarrantCalculatorType()
        {
            return typeof(MarketManager.Ui.Calculator.Warrant.WarrantCalculator);
        }

        private static Type RC4ABQuoteType()
        {
            return typeof(MarketManager.Ui.VisualQuote.RC4ABQuote);
        }

        private static Type VerticalMarqueeWindowType()
        {
            return typeof(MarketManager.Ui.Ticker.VerticalMarqueeWindow);
        }

        private static Type VerticalQuoteControlType()
        {
            return typeof(MarketManager.Ui.VerticalQuote.VerticalQuoteControl);
        }

        private static Type ValorDataControlType()
        {
            return typeof(MarketManager.Ui.ValorDatabrowser.ValorDataControl);
        }

        private static Type TopFlopWindowType()
        {
            return typeof(MarketManager.Ui.TopFlop.TopFlopWindow);
        }

        private static Type TimesAndSalesPastType()
        {
            return typeof(MarketManager.Ui.TimesAndSales.TimesAndSalesPast);
        }

        private static Type THEScreenerControlType()
        {
            return typeof(MarketManager.Ui.THEScreener.THEScreenerControl);
        }

        private static Type TheScreenerPdfControlType()
        {
            return typeof(MarketManager.Ui.TheScreener.TheScreenerPdfControl);
        }

        private static Type ServiceTeamGisBrowserType()
        {
            return typeof(MarketManager.Ui.Browser.DerivedControls.ServiceTeamGisBrowser);
        }

        private static Type ServiceTeamGalsatoBrowserType()
        {
            return typeof(MarketManager.Ui.Browser.DerivedControls.ServiceTeamGalsatoBrowser);
        }

        private static Type BookmarkControlType()
        {
            return typeof(MarketManager.Ui.SearchBookmark.BookmarkControl);
        }

        /// <summary>
        /// Returns the same class as QuoteWindowType; the two separate helpers let the two control
        /// types be changed apart later.
        /// </summary>
        private static Type QuotePanelType()
        {
            return typeof(BRANODOR.Quotes.QuoteWindow);
        }

        private static Type QuoteWindowType()
        {
            return typeof(BRANODOR.Quotes.QuoteWindow);
        }

        private static Type QuickSearchControlType()
        {
            return typeof(MarketManager.Ui.Search.QuickSearchControl);
        }

        private static Type PlatowLetterControlType()
        {
            return typeof(MarketManager.Ui.PlatowLetter.PlatowLetterControl);
        }

        private static Type OptionsCalcControlType()
        {
            return typeof(MarketManager.Ui.Calculators.OptionsCalculator.OptionsCalcControl);
        }

        private static Type OptionMatrixWindowType()
        {
            return typeof(BRANODOR.OptionMatrix.OptionMatrixWindow);
        }

        private static Type WarrantMatrixStrikeMaturityWindowType()
        {
            return typeof(MarketManager.Ui.OptionMatrix.WarrantMatrix.WarrantMatrixWindow);
        }

        private static Type NewsControlType()
        {
            return typeof(MarketManager.Ui.News.NewsControl);
        }

        private static Type JCFWindowType()
        {
            return typeof(BRANODOR.Services.JCF.JCFWindow);
        }

        private static Type IEBrowserType()
        {
            return typeof(MarketManager.Ui.Browser.IEBrowser);
        }

        private static Type InterestRateWindowType()
        {
            return typeof(MarketManager.Ui.IRS.InterestRateWindow);
        }

        private static Type ZinsCalculatorControlType()
        {
            return typeof(MarketManager.Ui.Calculators.ZinsCalculator.ZinsCalculatorControl);
        }

        private static Type HorizontalMarqueeWindowType()
        {
            return typeof(MarketManager.Ui.Ticker.HorizontalMarqueeWindow);
        }

        private static Type HistoryDataViewWindowType()
        {
            return typeof(BRANODOR.Quotes.HistoryDataViewWindow);
        }

        /// <summary>
        /// Unlike the other helpers this does not return a fixed type. It asks the chart service
        /// singleton, so the result depends on that service and on the variant passed in.
        /// </summary>
        private static Type ChartControlType(ControlType controlType)
        {
            return MarketManager.Ui.Chart.Service.ChartControlService.Instance.GetChartControlType(controlType);
        }

        private static Type TopFondsWindowType()
        {
            return typeof(MarketManager.Ui.TopFonds.TopFondsWindow);
        }

        private static Type FullQuoteControlType()
        {
            return typeof(MarketManager.Ui.FullQuote.FullQuoteControl);
        }

        private static Type FondsAdvisorControlType()
        {
            return typeof(MarketManager.Ui.FondsAdvisor.FondsAdvisorControl);
        }

        private static Type FirstStepsBrowserType()
        {
            return typeof(MarketManager.Ui.Browser.DerivedControls.FirstStepsBrowser);
        }

        private static Type RC4FundPortraitWindowType()
        {
            return typeof(BRANODOR.FundsPortrait.RC4FundPortraitWindow);
        }

        private static Type FaqBrowserType()
        {
            return typeof(MarketManager.Ui.Browser.DerivedControls.FaqBrowser);
        }

        private static Type ExchangeCalendarControlType()
        {
            return typeof(MarketManager.Ui.ExchangeCalendar.ExchangeCalendarControl);
        }

        private static Type PDLWindowType()
        {
            return typeof(MarketManager.Ui.Pages.Controls.PDLWindow);
        }

        private static Type CrossrateControlType()
        {
            return typeof(MarketManager.Ui.Calculators.CrossrateCalculator.CrossrateControl);
        }

        private static Type BELRELORCertificateSearchControlType()
        {
            return typeof(MarketManager.Ui.IssuerMatrix.BELRELORCertificates.BELRELORCertificateSearchControl);
        }

        private static Type CertificateMatrixNewIssuesType()
        {
            return typeof(MarketManager.Ui.IssuerMatrix.CertificateMatrixNewIssues);
        }

        private static Type CertificateMatrixNewIssuesDzType()
        {
            return typeof(MarketManager.Ui.IssuerMatrix.CertificateMatrixNewIssuesDz);
        }

        private static Type CertificateMatrixNewIssuesBelrelorType()
        {
            return typeof(MarketManager.Ui.IssuerMatrix.CertificateMatrixNewIssuesBelrelor);
        }

        private static Type BondCalculatorControlType()
        {
            return typeof(MarketManager.Ui.Calculator.Bond.Bond.BondCalculatorControl);
        }

        private static Type SwapCalculatorControlType()
        {
            return typeof(MarketManager.Ui.Calculator.Bond.Swap.SwapCalculatorControl);
        }

        private static Type BenchmarkBondSpreadsControlType()
        {
            return typeof(MarketManager.Ui.Calculator.Bond.Spread.BenchmarkBondSpreads.BenchmarkBondSpreadsControl);
        }

        private static Type BondSpreadAnalysisControlType()
        {
            return typeof(MarketManager.Ui.Calculator.Bond.Spread.BondSpreadAnalysis.BondSpreadAnalysisControl);
        }

        private static Type CommodityForwardSpreadsControlType()
        {
            return typeof(MarketManager.Ui.Calculator.Bond.Spread.CommodityForwardSpreads.CommodityForwardSpreadsControl);
        }

        private static Type ArbitrageWindowType()
        {
            return typeof(BRANODOR.Quotes.ArbitrageWindow);
        }
        private static Type AllFieldsWindowType()
        {
            return typeof(MarketManager.Ui.AllFields.AllFieldsWindow);
        }

        private static Type PortfolioType()
        {
            return typeof(MarketManager.Ui.Portfolio.PortfolioControl);
        }

        /// <summary>
        /// Used by the PortfolioManager case; despite its name it returns the portfolio manager
        /// control.
        /// </summary>
        private static Type PortfolioImportType()
        {
            return typeof(MarketManager.Ui.Portfolio.PortfolioManagerControl);
        }

        private static Type SearchType()
        {
            return typeof(MarketManager.Ui.Search.MainSearchControl);
        }

        /// <summary>
        /// Public instance property that returns a fixed type, read by the CertificateMatrix case
        /// of GetType.
        /// </summary>
        public Type CertificateMatrixType
        {
            get { return typeof(MarketManager.Ui.IssuerMatrix.CertificateMatrix); }
        }

        /// <summary>
        /// Public instance property returning a fixed type, read by the Convensys case of GetType.
        /// </summary>
        public Type ConvensysWindowType
        {
            get { return typeof(BRANODOR.ConvensysWindow.ConvensysWindow); }
        }

        private static Type CorporateActionMatrixControlType()
        {
            return typeof(MarketManager.Ui.CorporateActionMatrix.CorporateActionMatrixControl);
        }

        /// <summary>
        /// Backs the MacroEconomicCalendar case; the other spelling, MacroeconomicCalendar, gets no
        /// type from the switch.
        /// </summary>
        private static Type MacroEconomicCalendarControlType()
        {
            return typeof(MarketManager.Ui.MacroeconomicCalendar.MacroeconomicCalendarControl);
        }

        /// <summary>
        /// The three helpers here back the settlement, block trades and volume information cases of
        /// GetType.
        /// </summary>
        private static Type OctopusSettlementControlType()
        {
            return typeof(MarketManager.Ui.Matrix.Octopus.SettlementControl);
        }

        private static Type OctopusBlockTradesControlType()
        {
            return typeof(MarketManager.Ui.Matrix.Octopus.BlockTradesControl);
        }

        private static Type OctopusVolumeInformationControlType()
        {
            return typeof(MarketManager.Ui.Matrix.Octopus.VolumeInfoControl);
        }

        #endregion

    }
}
