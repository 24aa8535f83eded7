/*
 * Runs the tabbed detail search: one input tab per search type, a parameter sub control built on
 * demand for the selected tab, and one shared result panel that shows hits 50 per page. Setup
 * waits for the search metadata; Initialize then builds the SearchParameters and the
 * SearchResultCache, removes tabs the user lacks permissions for, wires the result panel and
 * restores the owner's saved searches. Switching tabs saves and disposes the old sub control and
 * builds the new one. The common search then searches at once; other tabs first refresh their
 * filter values through UpdateFilter and search when that reply arrives. Requests go to the data
 * core's SearchServer, whose reply handlers dispose the previous replies, update the filters, fill
 * the cache and pass the page to the grid through DisplaySearchResult and SetData, while
 * sub-control input stays locked until a reply is handled.
 */
using Raldator.Util;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Data.Metadata;
using MarketManager.Data.Search;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Data.Web;
using MarketManager.Data.Web.Search;
using MarketManager.Ui;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Search.Analysis;
using MarketManager.Ui.Search.Bonds;
using MarketManager.Ui.Search.Certificates;
using MarketManager.Ui.Search.Common;
using MarketManager.Ui.Search.Controls.ParameterControls;
using MarketManager.Ui.Search.ControlsSearchFilter;
using MarketManager.Ui.Search.Equities;
using MarketManager.Ui.Search.Funds;
using MarketManager.Ui.Search.Futures;
using MarketManager.Ui.Search.IssuerRatings;
using MarketManager.Ui.Search.LeverageProducts;
using MarketManager.Ui.Search.Look;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Search.Result;
using MarketManager.Ui.Search.SearchResult;
using MarketManager.Ui.Search.Structures;
using MarketManager.Ui.Search.Warrants;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.SearchResultGrid;
using MarketManager.Ui.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xceed.Grid;

using Infragistics.Win.UltraWinTabControl;
using PermissionableFunction = MarketManager.Data.DataCore.Permissions.PermissionableFunction;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Search window body used by MainSearchControl. SetDataObject takes a SearchDataObject and
    /// applies its saved properties to the matching tab, TranslationPrefix keys the tab tooltips,
    /// and Connect and Disconnect pass straight to the result grid when it exists.
    /// </summary>
    internal class RtsMainSearchControlEx : UserControl, ISetDataObjectControl, ITranslation, IConnectableControl
    {
        /// <summary>
        /// Version von DetailSuche für Zwecke des Abwärtskompatibilität beibehalten.
        /// Bitte die jeweilige Versionsnummer hochzählen bei die 
        /// Änderungen der Strukturen "Term" oder "LinkedTerms" oder "SearchSerializableProperties"    
        /// </summary>
        private static double searchVersion = 2.0;

        /// <summary>
        /// Set from MainUi.Instance.DataCore in the constructor when that is not null. Its
        /// SearchServer runs both normal searches and filter updates and supplies the two analysis
        /// permissions, so Initialize needs it set before InitializeVersionDependentControls runs.
        /// </summary>
        private MarketManager.Data.DataCore datacore = null;

        /// <summary>
        /// Dispose releases it through RemoveFromCache before clearing the field.
        /// </summary>
        private FieldManager fieldManager = null;

        /// <summary>
        /// Handled in Dispose the same way as fieldManager: RemoveFromCache, then null.
        /// </summary>
        private AggregatedAnalysisSearchFieldManager fieldManagerAggregatedRSCFinder = null;

        /// <summary>
        /// Backing field of SearchResultPanel, which creates it on first read once searchParameters
        /// exists. DisplaySearchResult and ApplyAppearance use the field directly, so they rely on
        /// the property having been read first; Initialize does that in
        /// InitializeTabControlAndResultPanel.
        /// </summary>
        private SearchResultPanel _searchResultPanel = null;   
        
        /// <summary>
        /// Holds, per search type, the last hits, totals, selected page and sort columns. Created
        /// in Initialize, so members that read it, such as CurrentPageIndex or
        /// CurrentSearchSortInfo, need Initialize to have run.
        /// </summary>
        private SearchResultCache searchResultCache = null;

        /// <summary>
        /// The header text box last placed by SetTextBox. SetTextBox disposes the previous one
        /// before storing a new one, and ApplyAppearance styles it when it is set.
        /// </summary>
        private RtsTextBox rtsTextBox;

        /// <summary>
        /// Parent search window. Dispose clears it, and CurrentSearchSubControl reparents this
        /// control onto it whenever a new sub control is built.
        /// </summary>
        private MainSearchControl owner;

        /// <summary>
        /// Expand image taken from the theme by UpdateImages. While it is null,
        /// AddExpandIconsToRtsBaseSearchSubControlPanel asks UpdateImages to load it.
        /// </summary>
        private System.Drawing.Image expandIcon;

        /// <summary>
        /// Width the sub control had when its collapse icon was clicked. expandBox_Click restores
        /// the parent to it, raised to the splitter's MinSize if smaller; it is 0 until the first
        /// collapse.
        /// </summary>
        private int parameterControlWidth;

        /// <summary>
        /// The single live parameter sub control, belonging to the selected input tab.
        /// tabInput_SelectedTabChanging disposes it and sets it to null, and the next read of
        /// CurrentSearchSubControl builds the one for the new tab.
        /// </summary>
        private RtsBaseSearchSubControl subControl = null;

        /// <summary>
        /// Falls Lock wird gebraucht wenn im UltraGrid die Columns sortiert werden.
        /// In diesem Fall muss das Layout vom UltraGrid geändert werden.
        /// Wenn aber der Layout ändert wird auch der EventHandler ausgelöst: 
        /// Nachdem der Columnlayout gerade geändert worden ist.
        /// </summary>
        private bool isSettingData = false;

        /// <summary>
        /// True only while DisplaySearchResult moves the result tabs to the first tab itself. For
        /// that change SearchResultPanel_TabSelectedChangedHandler leaves the first-run flags
        /// untouched.
        /// </summary>
        private bool isSimulatingUserAction = false;

        /// <summary>
        /// Set by DisplaySearchResult to the shown result tab's text, or to the common-search
        /// category label, and cleared at the start of each display.
        /// </summary>
        private string printHeaderInfo = null;

        /// <summary>
        /// Key of the result panel's inner tab last handed to the grid by SetData;
        /// tabInput_SelectedTabChanged resets it to null. It keys the sort info both in
        /// searchResultCache.SortInfo and in the sub control's GetSortInfo and UpdateSortInfo.
        /// </summary>
        private string currentSearchResultControlType = null;

        /// <summary>
        /// The group box around the results, taken from tabContent when a sub control is built. The
        /// reply handlers set its caption, so it has to be assigned before the first reply arrives.
        /// </summary>
        private ThemeGroupBox ultraExpandableGroupBoxResult = null;

        /// <summary>
        /// Side panel used by SetExtendedPanelVisible, which moves a control aside by this panel's
        /// width.
        /// </summary>
        private Panel extendedPanel = null;

        /// <summary>
        /// Alle Abgespeicherten Suchen.
        /// </summary>
        private Dictionary<ControlType, SearchSerializableProperties> subControlProperties = new Dictionary<ControlType, SearchSerializableProperties>();
        
        /// <summary>
        /// One content instance (header, parameters panel, splitter, result panel, result label)
        /// shared by all input tabs. tabInput_SelectedTabChanged moves it into the newly selected
        /// tab page.
        /// </summary>
        private RtsMainSearchControlTabContent tabContent = null;

        /// <summary>
        /// Reads through CurrentSearchSubControl, which may build the sub control for the selected
        /// tab; with no sub control available the read throws.
        /// </summary>
        public SearchSerializableProperties SerializableProperties
        {
            get
            {
                return CurrentSearchSubControl.SerializableProperties;
            }
        }

        /// <summary>
        /// Prefix for translation keys. TranslateToolTips looks up the prefix plus the designer
        /// tooltip, for example "MAINSEARCHCONTROL_Aktiensuche" for the equity tab, and Initialize
        /// passes it to Translator.TranslateTextControls.
        /// </summary>
        public string TranslationPrefix
        {
            get
            {
                return "MAINSEARCHCONTROL_";
            }
        }

        /// <summary>
        /// Written into bookmark properties by ShowBookmarkControl. Deserialize treats certificate
        /// searches saved with a version below 2 in a special way.
        /// </summary>
        public static double SearchVersion
        {
            get
            {
                return searchVersion;
            }
        }

        /// <summary>
        /// Private setter: the owner is set in the constructor and cleared in Dispose.
        /// </summary>
        public MainSearchControl Owner
        {
            get
            {
                return owner;
            }
            private set
            {
                owner = value;
            }
        }

        /// <summary>
        /// Column and direction last chosen for the result tab named by
        /// CurrentSearchResultControlType, or null when no sort has been recorded for it; SetData
        /// then calls the grid overload without a sort column.
        /// </summary>
        public SortInfo CurrentSearchSortInfo
        {
            get
            {
                if (searchResultCache.SortInfo.ContainsKey(CurrentSearchResultControlType))
                    return searchResultCache.SortInfo[CurrentSearchResultControlType];

                return null;
            }
        }

        public SearchResultCache SearchResultCache
        {
            get
            {
                return searchResultCache;
            }
        }

        /// <summary>
        /// Saved properties per input tab type. tabInput_SelectedTabChanging stores the outgoing
        /// sub control's properties here before UpdateOwnerProperties copies them to the owner; the
        /// setter replaces the whole dictionary.
        /// </summary>
        public Dictionary<ControlType, SearchSerializableProperties> SubControlProperties
        {
            get
            {
                return subControlProperties;
            }
            set
            {
                subControlProperties = value;
            }
        }

        /// <summary>
        /// Created by Initialize and shared by every sub control and by the result panel.
        /// SearchResultPanel builds nothing while it is null, and Dispose disposes it.
        /// </summary>
        private SearchParameters searchParameters = null;

        /// <summary>
        /// Matches baseSearchSubControl_DoSearch so that handler can re-post itself to the UI
        /// thread through BeginInvoke.
        /// </summary>
        private delegate void DoSearchInvoker(object sender, DoSearchEventArgs e);

        /// <summary>
        /// Selected result page of the cached search for the selected input tab. Returns -1 when no
        /// tab is selected or the tab's type has no case;
        /// SearchResultcontrol_QuoteListColumnSortChanged then sorts the grid locally instead of
        /// querying again.
        /// </summary>
        internal int CurrentPageIndex
        {
            get
            {
                UltraTab selectedTab = tabInput.SelectedTab;

                if (selectedTab == null)
                    return -1;

                // Tab keys are parsed as ControlType names after trimming; Enum.Parse throws for a
                // key that is not such a name, and the exception leaves this getter.
                ControlType actualTabControlType = (ControlType)Enum.Parse(typeof(ControlType), selectedTab.Key.Trim());

                switch (actualTabControlType)
                {
                    case ControlType.CommonSearch:
                        return this.searchResultCache.CommonSearch.SelectedPageIndex;
                    case ControlType.EquitySearch:
                        return this.searchResultCache.EquitiesSearch.SelectedPageIndex;
                    case ControlType.GisFinderSearch:
                        return this.searchResultCache.GisFinderSearch.SelectedPageIndex;
                    case ControlType.DzResearchSearch:
                        return this.searchResultCache.DzResearchSearch.SelectedPageIndex;
                    case ControlType.FundSearch:
                        return this.searchResultCache.FundSearch.SelectedPageIndex;
                    case ControlType.FuturesSearch:
                        return this.searchResultCache.FuturesSearch.SelectedPageIndex;
                    case ControlType.LeverageProductsSearch:
                        // LeverageProductsSearch reads the FuturesSearch cache entry, as
                        // DisplaySearchResult does for this type.
                        return this.searchResultCache.FuturesSearch.SelectedPageIndex;
                    case ControlType.WarrantSearch:
                        return this.searchResultCache.WarrantsSearch.SelectedPageIndex;
                    case ControlType.CertificateSearch:
                    // Both certificate tab types share the CertificatesSearch cache entry.
                    case ControlType.WarrantCertificateSearch:
                        return this.searchResultCache.CertificatesSearch.SelectedPageIndex;
                    case ControlType.BondSearch:
                        return this.searchResultCache.BondSearch.SelectedPageIndex;
                    case ControlType.AnalysisSearch:
                        return this.searchResultCache.AnalysisSearch.SelectedPageIndex;
                    case ControlType.IssuerRatingsSearch:
                        return this.searchResultCache.IssuerRatingsSearch.SelectedPageIndex;
                    case ControlType.CdsSearch:
                        return this.searchResultCache.CdsSearch.SelectedPageIndex;
                    case ControlType.GarveliaResearchSearch:
                        return this.SearchResultCache.GarveliaResearchSearch.SelectedPageIndex;
                }

                return -1;
            }
        }

        /// <summary>
        /// Set near the end of Initialize. Until then ApplyAppearance only styles the waiting label
        /// and keeps the appearances for later.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Set by ApplyAppearance. CurrentSearchSubControl builds no sub control until this is
        /// true, because the sub controls receive configAppearance and contentAppearance in their
        /// constructors.
        /// </summary>
        private bool isAppliedAppearance = false;

        /// <summary>
        /// Last appearances passed to ApplyAppearance, default until the first call; Initialize
        /// applies them again when ApplyAppearance came first.
        /// </summary>
        private SearchConfigAppearance configAppearance = default(SearchConfigAppearance);
        private SearchContentAppearance contentAppearance = default(SearchContentAppearance);

        /// <summary>
        /// Key of the latest filter-update batch; SearchServer_SearchReceiveUpdateFilter clears it
        /// once the batch reply is processed.
        /// </summary>
        private string key = "";

        /// <summary>
        /// Keys of the filter-update requests still waiting for a reply. UpdateFilter appends one
        /// per request, and the reply handler looks each one up in the results before starting a
        /// new empty list.
        /// </summary>
        private List<string> requestKeys = new List<string>();
        /// <summary>
        /// Placed between terms by AppendTermToQuery when CreateQuery builds a filter-update query.
        /// </summary>
        private string joinOperator = "&&";

        /// <summary>
        /// Handed to SearchResultPanel when it is created.
        /// </summary>
        private DataContext dataContext = null;

        /// <summary>
        /// Set by tabInput_SelectedTabChanged for non-common tabs after UpdateFilters.
        /// SearchServer_SearchReceiveUpdateFilter clears it and runs PerformSearchByValidTerms for
        /// page 0, so the first search on such a tab runs with the refreshed filter values.
        /// </summary>
        private bool doPerformSearchByUpdateFiltersSucceeded = false;

        /// <summary>
        /// Builds the designer controls and the shared tab content only when an owner is given;
        /// with a null owner the designer fields stay null and nothing else is set up. The
        /// remaining setup is done by Initialize, which runs from the
        /// SearchParameterMetadata_Initialized callback.
        /// </summary>
        public RtsMainSearchControlEx(MainSearchControl owner, ThemeSubFormManager themeSubFormManager, DataContext dataContext)
        {
            this.Owner = owner;
            this.dataContext = dataContext;

            if (this.Owner != null)
            {
                // DataCore keeps its previous value, null, when MainUi has no data core.
                if (MainUi.Instance.DataCore != null)
                    this.DataCore = MainUi.Instance.DataCore;

                InitializeComponent();

                // tabContent must exist before Initialize, which adds the result panel and the
                // expand box into it.
                this.tabContent = new RtsMainSearchControlTabContent();
                this.tabContent.ResultLabel.Text = "";

                SearchParameterMetadata.Initialize(new EventHandler(SearchParameterMetadata_Initialized));

                // Both reply callbacks are kept as fields so the same delegate instances go to
                // each SearchServer.DoSearch call; Dispose clears the filter one.
                this.searchReceiveDelegate = new SearchRequestIdentifier.SearchReceiveDelegate(SearchServer_SearchReceive);
                this.searchReceiveDelegateUpdateFilter = new SearchRequestIdentifier.SearchReceiveDelegate(SearchServer_SearchReceiveUpdateFilter);

                // The waiting label covers the control until Initialize hides it; its visibility
                // is what IsInitialized reports.
                this.ulbWaiting.Text = Translator.Translation("RTS.WAIT_FOR_METADATA");

                // Opens analysis detail windows on double click in the analysis results; Dispose
                // disposes it.
                this.analysisDetailControlManager = new AnalysisControlManager(MainUi.Instance.DataCore, themeSubFormManager);
            }
        }

        /// <summary>
        /// Showing the label also makes IsInitialized false again, as that property reads the
        /// label's visibility.
        /// </summary>
        public void SetInfoLabel(string info)
        {
            this.ulbWaiting.Visible = true;
            this.ulbWaiting.Text = info;
        }

        /// <summary>
        /// Passes the value by reference so the owner's changes reach the caller; without an owner
        /// the caller's value stays as it was.
        /// </summary>
        public void SetRestoreInfo(ref RestoreSettingsInfo restoreInfo)
        {
            if (this.Owner != null)
                this.Owner.SetRestoreInfo(ref restoreInfo);
        }

        /// <summary>
        /// TryParse leaves number at 0 on failure, so "12" gives 12 while "12a", "" and null give
        /// 0.
        /// </summary>
        private int ConvertStringToNumber(string value)
        {
            int number;
            int.TryParse(value, out number);
            return number;
        }

        /// <summary>
        /// Selects the input tab with the given key; an empty key or one with no tab does nothing.
        /// Once the handlers are wired, selection raises tabInput_SelectedTabChanging and
        /// tabInput_SelectedTabChanged, which swap the sub control.
        /// </summary>
        private void SelectTabInput(string key)
        {
            if (string.IsNullOrEmpty(key))
                return;

            if (this.tabInput.Tabs.Exists(key))
            {
                try
                {
                    // Any exception from the selection, including one from the tab-change
                    // handlers, is dropped here.
                    this.tabInput.SelectedTab = this.tabInput.Tabs[key];
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Resets the grid before hiding the panel, so hits from an earlier search do not reappear
        /// when DisplaySearchResult makes the panel visible again. Needs _searchResultPanel to
        /// exist.
        /// </summary>
        private void SearchResultPanelVisibleFalse()
        {
            _searchResultPanel.SearchResultcontrol.Reset();
            _searchResultPanel.Visible = false;
        }

        /// <summary>
        /// Creates the hidden expand box docked to the right of the parameters panel;
        /// baseSearchSubControl_CollapseIconClicked shows it and expandBox_Click hides it again.
        /// </summary>
        private void AddExpandIconsToRtsBaseSearchSubControlPanel()
        {
            pictureBoxExpand = new UltraPictureBox();

            try
            {
                // The box is created first so UpdateImages can set its image while loading the
                // icon. A failure is logged and thrown on, so Initialize stops at this step.
                if (this.expandIcon == null)
                    UpdateImages();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("RtsMainSearchControlEx: Fehler beim Lesen von Images." + Environment.NewLine + ex.ToString());
                throw;
            }
            

            this.ttm.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;

            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo expandToolTipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
            expandToolTipInfo.ToolTipText = Translator.Translation("RTS.EXPAND");

            if (expandIcon != null)
            {
                this.pictureBoxExpand.Image = expandIcon;
                this.pictureBoxExpand.Size = expandIcon.Size;
            }
            this.pictureBoxExpand.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            // Four pixels wider than the icon, the same widening UpdateImages applies.
            this.pictureBoxExpand.Width += 4;
            this.pictureBoxExpand.Dock = DockStyle.Right;
            this.pictureBoxExpand.Click += new EventHandler(expandBox_Click);
            this.pictureBoxExpand.Visible = false;

            tabContent.ParametersPanel.Controls.Add(pictureBoxExpand);
            ttm.SetUltraToolTip(this.pictureBoxExpand, expandToolTipInfo);
        }

        /// <summary>
        /// Reverses baseSearchSubControl_CollapseIconClicked: shows the sub control and the
        /// splitter and restores the saved width, with the parent's layout suspended meanwhile.
        /// </summary>
        private void expandBox_Click(object sender, EventArgs e)
        {
            Control subCtrl = CurrentSearchSubControl;

            if (subCtrl != null && subCtrl.Parent != null)
            {
                try
                {
                    subCtrl.Parent.SuspendLayout();
                    subCtrl.Visible = true;
                    // Restores the width saved at collapse; before any collapse
                    // parameterControlWidth is 0 and the minimum below applies.
                    subCtrl.Parent.Width = parameterControlWidth;

                    Infragistics.Win.Misc.UltraSplitter sp = this.tabContent.Splitter;

                    if ((sp != null))
                        sp.Visible = true;

                    // Example: a saved width of 120 with a splitter MinSize of 200 gives a width
                    // of 200.
                    if (subCtrl.Parent.Width < sp.MinSize)
                        subCtrl.Parent.Width = sp.MinSize;

                    this.pictureBoxExpand.Visible = false;
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("RtsMainSearchControlEx: Fehler in expandBox_Click:" + Environment.NewLine + ex.ToString());
                }
                finally
                {
                    // Runs after a logged exception as well, so the exception does not leave the
                    // parent's layout suspended.
                    subCtrl.Parent.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Maps the finder named in a reply back to the metadata consumer whose filters the reply
        /// updates. Both analysis finders give Analysis; the CommonSearch finder has no case and
        /// gives Unknown, which the reply handlers log before stopping.
        /// </summary>
        internal static MetadataConsumer GetSearchSecTypeBySearchRequestFinder(SearchRequestFinder finder)
        {
            switch (finder)
            {
                case SearchRequestFinder.BondsSearch: return MetadataConsumer.Bond;
                case SearchRequestFinder.CertificatSearch: return MetadataConsumer.Certificate;
                case SearchRequestFinder.FundSearch: return MetadataConsumer.Fund;
                case SearchRequestFinder.LeverageProductsSearch: return MetadataConsumer.LeverageProduct;
                case SearchRequestFinder.FutureSearch: return MetadataConsumer.Future;
                case SearchRequestFinder.AggregatedAnalysisSearch: return MetadataConsumer.Analysis;
                case SearchRequestFinder.AnalysisSearch: return MetadataConsumer.Analysis;
                case SearchRequestFinder.EquitiesSearch: return MetadataConsumer.Equity;
                case SearchRequestFinder.WarrantSearch: return MetadataConsumer.Warrant;
                case SearchRequestFinder.IssuerRatingsSearch: return MetadataConsumer.IssuerRating;
                case SearchRequestFinder.GisFinderSearch: return MetadataConsumer.GisFinder;
                case SearchRequestFinder.RSCFinderSearch: return MetadataConsumer.CDS;
                case SearchRequestFinder.GisResearchSearch: return MetadataConsumer.GisResearch;
                case SearchRequestFinder.GarveliaResearchSearch: return MetadataConsumer.GarveliaResearch;
                default: return MetadataConsumer.Unknown;
            }
        }

        /// <summary>
        /// Maps an input tab type to the finder sent with its search. Certificate and
        /// WarrantCertificate both use CertificatSearch, so the reply handlers tell them apart by
        /// the query text; types with no case fall back to CommonSearch.
        /// </summary>
        internal static SearchRequestFinder GetSearchRequestFinderByControlType(ControlType controlType)
        {
            switch (controlType)
            {
                case ControlType.CommonSearch: return SearchRequestFinder.CommonSearch;
                case ControlType.EquitySearch: return SearchRequestFinder.EquitiesSearch;
                case ControlType.AnalysisSearch: return SearchRequestFinder.AnalysisSearch;
                case ControlType.BondSearch: return SearchRequestFinder.BondsSearch;
                case ControlType.FundSearch: return SearchRequestFinder.FundSearch;
                case ControlType.WarrantSearch: return SearchRequestFinder.WarrantSearch;
                case ControlType.CertificateSearch: return SearchRequestFinder.CertificatSearch;
                case ControlType.WarrantCertificateSearch: return SearchRequestFinder.CertificatSearch;
                case ControlType.FuturesSearch: return SearchRequestFinder.FutureSearch;
                case ControlType.LeverageProductsSearch: return SearchRequestFinder.LeverageProductsSearch;
                case ControlType.IssuerRatingsSearch: return SearchRequestFinder.IssuerRatingsSearch;
                case ControlType.GisFinderSearch: return SearchRequestFinder.GisFinderSearch;
                case ControlType.CdsSearch: return SearchRequestFinder.RSCFinderSearch;
                case ControlType.DzResearchSearch: return SearchRequestFinder.GisResearchSearch;
                case ControlType.GarveliaResearchSearch: return SearchRequestFinder.GarveliaResearchSearch;
            }
            return SearchRequestFinder.CommonSearch;
        }

        /// <summary>
        /// Maps an input tab type to its key in SearchParameters. Unlike the finder mapping,
        /// WarrantCertificateSearch has its own consumer here; types with no case give Unknown.
        /// </summary>
        internal static MetadataConsumer GetSearchSecTypeKeyByControlType(ControlType controlType)
        {
            switch (controlType)
            {
                case ControlType.CommonSearch: return MetadataConsumer.CommonSearch;
                case ControlType.EquitySearch: return MetadataConsumer.Equity;
                case ControlType.AnalysisSearch: return MetadataConsumer.Analysis;
                case ControlType.BondSearch: return MetadataConsumer.Bond;
                case ControlType.FundSearch: return MetadataConsumer.Fund;
                case ControlType.WarrantSearch: return MetadataConsumer.Warrant;
                case ControlType.CertificateSearch: return MetadataConsumer.Certificate;
                case ControlType.WarrantCertificateSearch: return MetadataConsumer.WarrantCertificate;
                case ControlType.FuturesSearch: return MetadataConsumer.Future;
                case ControlType.LeverageProductsSearch: return MetadataConsumer.LeverageProduct;
                case ControlType.IssuerRatingsSearch: return MetadataConsumer.IssuerRating;
                case ControlType.GisFinderSearch: return MetadataConsumer.GisFinder;
                case ControlType.CdsSearch: return MetadataConsumer.CDS;
                case ControlType.DzResearchSearch: return MetadataConsumer.GisResearch;
                case ControlType.GarveliaResearchSearch: return MetadataConsumer.GarveliaResearch;
            }
            return MetadataConsumer.Unknown;
        }
        /// <summary>
        /// General user interface input:
        /// The search is finished, user inputs are possible again.
        /// </summary>
        private void EnableUserInputControl()
        {
            // Called from the reply handlers once a search or filter update is handled; it needs a
            // current sub control.
            this.CurrentSearchSubControl.EnableGUIToResumeUserInput();
        }

        /// <summary>
        /// General user interface input:
        /// A search is performed so no user inputs needed for this time.
        /// </summary>
        private void DisableUserInputControl()
        {
            // Called before each search and filter update is sent; EnableUserInputControl undoes
            // it when the reply is handled.
            this.CurrentSearchSubControl.LockGUIToStopUserInput();
        }

        /// <summary>
        /// Refresh info label with informations about the current search state.
        /// Does not update the user interface state in controls.
        /// Must be called after search.
        /// </summary>
        /// <param name="count_">count</param>
        /// <param name="offset_">offset</param>
        /// <param name="allHits_">total</param>
        private void CreateInfoTextLabel(int? count_, int? offset_, int? allHits_, bool fail)
        {
            try
            {
                UltraLabel label = this.tabContent.ResultLabel;

                // Refreshes the sort icon before the fail check, so it also happens when the
                // search failed.
                SetSortColumnIcon();
                if (fail)
                {
                    label.Text = Translator.Translation("RTS.Keine Antwort von der Schnittstelle");
                    return;
                }

                // The nullable counts are turned into strings and parsed: a null value gives an
                // empty string, int.Parse throws, and the catch below logs the values. Callers
                // pass nulls only together with fail set.
                int count = int.Parse(count_.ToString());
                int offset = int.Parse(offset_.ToString());
                int allHits = int.Parse(allHits_.ToString());

                if (this.CurrentSearchSubControl == null)
                {
                    AppUtils.Logger.Info("RTSmainSerarchControlEx: CurrentSearchSubControl war kein RtsBaseSearchSubControl! Label nicht aktualisiert!");
                    return;
                }

                // Search string manipulation
                string search = string.Empty;


                // No hits: the no-results text replaces the page summary, but the show texts are
                // still appended.
                if (allHits == 0)
                {
                    search = Translator.Translation("RTS.Keine Suchergebnisse gefunden") + " ";
                }
                else
                {
                    // Page numbers are 1-based with 50 hits per page. Example: offset 100 and 120
                    // hits give page (100 + 50) / 50 = 3 of (120 + 49) / 50 = 3.
                    int pageIndex = (offset + 50) / 50;
                    int maxPages = (allHits + 49) / 50;

                    // The translated template holds {0} for the page, {1} for the page count and
                    // {2} for the hit count, each formatted through IntegerField.GetString.
                    search = Translator.Translation("RTS.Seite_Treffer für");
                    search = search.Replace("{0}", IntegerField.GetString(long.Parse(pageIndex.ToString())));
                    search = search.Replace("{1}", IntegerField.GetString(long.Parse(maxPages.ToString())));
                    search = search.Replace("{2}", IntegerField.GetString(long.Parse(allHits.ToString())));
                }


                RtsBaseSearchSubControl subCtrl = this.CurrentSearchSubControl;
                // Texts the sub control reports for its active criteria.
                List<string> showTexts = subCtrl.GetShowTexts();

                // With no criteria texts the label ends in " *" instead.
                if (showTexts.Count == 0)
                {
                    search += " *";
                    label.Text = search;
                    return;
                }

                // Example: show texts "A" and "B" append " - A - B".
                foreach (string show in showTexts)
                {
                    search = search + " - " + show;
                }

                label.Text = search;
            }
            catch (Exception ex)
            {
                // A failure leaves the label as it was and logs the three input values.
                AppUtils.Logger.Info("MM.Ui.Search (RtsMainSearchControlEx): Infolabel konnte nicht erstellt werden...");
                AppUtils.Logger.Info("count = " + count_.ToString() + " allhits = " + allHits_.ToString() + " offset = " + offset_.ToString());
                AppUtils.Logger.Info(ex.ToString());
            }
        }

        /// <summary>
        /// Marks the sort column in the grid from the sub control's sort info for the shown result
        /// tab.
        /// </summary>
        private void SetSortColumnIcon() {
            RtsBaseSearchSubControl.Sort sortInfo = CurrentSearchSubControl.GetSortInfo(CurrentSearchResultControlType);
            bool SortAscending = sortInfo.SortAscending;
            // A sort FieldId matching one of these short-name labels is shown on grid column "49";
            // any other FieldId is passed through unchanged.
            if (sortInfo.FieldId.Equals("WP Name kurz") || sortInfo.FieldId.Equals("Name") || sortInfo.FieldId.Equals("Denominazione breve") || sortInfo.FieldId.Equals("Nom abrégé de la valeur") || sortInfo.FieldId.Equals("Short security name") ) {
                SearchResultPanel.SearchResultcontrol.SetSortColumn("49", SortAscending);
            } else {
                SearchResultPanel.SearchResultcontrol.SetSortColumn(sortInfo.FieldId, SortAscending);
            }
        }

        /// <summary>
        /// General user interface input:
        /// Refresh info label with informations about the current search state.
        /// </summary>
        /// <param name="count_">count</param>
        /// <param name="offset_">offset</param>
        /// <param name="allHits_">total</param>
        private void CreateInfoTextLabel(int? count_, int? offset_, int? allHits_)
        {
            // Unlocks the sub control first, so callers of this overload also end the input lock
            // that DisableUserInputControl set.
            EnableUserInputControl();
            CreateInfoTextLabel(count_, offset_, allHits_, false);
        }

        /// <summary>
        /// Shows or hides extendedPanel and shifts currentControl by its width so the two do not
        /// overlap. Example: a control at X 0 with width 800 and a 200 wide panel moves to X 200
        /// with width 600 when shown, and back when hidden.
        /// </summary>
        private void SetExtendedPanelVisible(bool isVisible, Control currentControl)
        {
            extendedPanel.Controls.Clear();

            if (this.extendedPanel == null)
                return;

            // Nothing happens when the panel is already in the requested state, so the width is
            // not taken off twice.
            if (this.extendedPanel.Visible == isVisible)
                return;

            if (isVisible)
            {
                int extendedWidth = this.extendedPanel.Width;
                this.extendedPanel.Visible = true;
                currentControl.Width = currentControl.Width - extendedWidth;
                currentControl.Location = new Point(currentControl.Location.X + extendedWidth, currentControl.Location.Y);
            }
            else
            {
                int extendedWidth = this.extendedPanel.Width;
                this.extendedPanel.Visible = false;
                currentControl.Width = currentControl.Width + extendedWidth;
                currentControl.Location = new Point(currentControl.Location.X - extendedWidth, currentControl.Location.Y);
            }
        }

        /// <summary>
        /// Builds the extra XML parameters for a search request from settings and permissions.
        /// Returns null when none apply, and callers then pass null in the request.
        /// </summary>
        public static AdditionalXmlParameter[] GetAdditionalXMLParameterForSearch(ControlType controlType)
        {
            // Set AdditionalSoapParameter
            List<AdditionalXmlParameter> additionalSoapParameters = new List<AdditionalXmlParameter>();
            // Certificate and warrant searches: "SMF" wins when its setting and permission are
            // both on, otherwise "SEDEX" is used if its setting and permission are on; with
            // neither, no parameter is added.
            if ((controlType == ControlType.CertificateSearch) || (controlType == ControlType.WarrantSearch)) {
                bool isSMF_ProviderPreferenceSettingActive = AppUtils.Settings.GetBool("SMF_PROVIDER_PREFERENCE", false);
                bool isSMF_Permissioned = MainUi.Instance.DataCore.
                    AdditionalPermissions.IsPermissioned(PermissionableFunction.FEATURE_SINQ_NLQ_SELECTABLE);

                bool isSEDEX_ProviderPreferenceSettingActive = AppUtils.Settings.GetBool("SEDEX_PROVIDER_PREFERENCE", false);
                bool isSEDEX_Permissioned = MainUi.Instance.DataCore.
                    AdditionalPermissions.IsPermissioned(PermissionableFunction.FEATURE_SEDEX_NLQ_FOR_CERTIFICATES);

                if (isSMF_ProviderPreferenceSettingActive && isSMF_Permissioned) {
                    additionalSoapParameters.Add(new AdditionalXmlParameter("providerPreference", "SMF"));

                    // The strategy comes from the application settings with "PREFER_SWISS_QUOTE"
                    // as default; an empty value adds no dataRecordStrategy parameter.
                    string dataRecordStrategy = AppUtils.ApplicationSettings.GetString("SMF_DataRecordStrategy", "PREFER_SWISS_QUOTE");

                    if (!string.IsNullOrEmpty(dataRecordStrategy))
                        additionalSoapParameters.Add(new AdditionalXmlParameter("dataRecordStrategy", dataRecordStrategy));
                }
                else if (isSEDEX_ProviderPreferenceSettingActive && isSEDEX_Permissioned) {
                    additionalSoapParameters.Add(new AdditionalXmlParameter("providerPreference", "SEDEX"));
                }
            }
            else if (controlType == ControlType.BondSearch) {
                // Bond searches get a dataRecordStrategy only when the bond setting is on.
                bool bndSetting = AppUtils.Settings.GetBool("BND_PREFER_SWISS_QUOTE", false);

                if (bndSetting)
                    additionalSoapParameters.Add(new AdditionalXmlParameter("dataRecordStrategy", "PREFER_SWISS_QUOTE"));
            }

            // An empty list becomes null rather than an empty array.
            if (additionalSoapParameters.Count > 0)
                return additionalSoapParameters.ToArray();

            return null;
        }

        /// <summary>
        /// Suspends layout on the control and on each ancestor up to the top.
        /// ResumeLayoutExtendedToParent has to be called on the same control afterwards, or the
        /// ancestors stay suspended.
        /// </summary>
        public static void SuspendLayoutExtendedToParent(Control control)
        {
            control.SuspendLayout();

            Control parent = control.Parent;

            while (parent != null)
            {
                parent.SuspendLayout();
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// Mirror of SuspendLayoutExtendedToParent, resuming from the control upward.
        /// </summary>
        public static void ResumeLayoutExtendedToParent(Control control)
        {
            control.ResumeLayout();

            Control parent = control.Parent;

            while (parent != null)
            {
                parent.ResumeLayout();
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// Replaces the header text box: the old one is disposed, the new one gets a fixed place
        /// and size in tabContent's header panel, and the header label shows labelText.
        /// </summary>
        internal void SetTextBox(MetadataConsumer secType, RtsTextBox textBox, string labelText)
        {
            RtsTextBox rts = this.rtsTextBox;
            if (rts != null)
                rts.Dispose();
            // Dock is cleared first so the fixed location and size below take effect.
            textBox.Dock = DockStyle.None;
            
            textBox.Location = new Point(177, 8);
            
            textBox.Size = new Size(255, 27);
            textBox.TabIndex = 3;
            // Suggestions are switched on only for the Option consumer.
            textBox.ShowSuggestions = secType == MetadataConsumer.Option;
            this.rtsTextBox = textBox;
            this.tabContent.HeaderPanel.Controls.Add(this.rtsTextBox);
            this.tabContent.HeaderLabel.Text = labelText;
            this.tabContent.HeaderLabel.Visible = true;
        }

        /// <summary>
        /// Copies this tab type's saved properties into the owner's list, replacing the entry with
        /// the same ControlType or appending one. The type must be a key of subControlProperties,
        /// or the dictionary lookup throws.
        /// </summary>
        private void UpdateOwnerProperties(ControlType type)
        {
            for (int i = 0; i < this.owner.serializableProperties.SearchProperties.Count; i++) {
                if (owner.serializableProperties.SearchProperties[i].ControlType == type) {
                    owner.serializableProperties.SearchProperties[i] = this.subControlProperties[type];
                    return;
                }
            }
            this.owner.serializableProperties.SearchProperties.Add(this.subControlProperties[type]);
        }

        #region Init Functions
        public bool IsInitialized
        {
            get
            {
                // True once Initialize has hidden the waiting label; SetInfoLabel shows the label
                // again and so makes this false.
                return !this.ulbWaiting.Visible;
            }
        }

        public static bool IsDzVersion
        {
            get
            {
                // Taken from the data core's user permissions. It decides whether the
                // leverage-products tab stays and whether old certificate searches also fill the
                // WarrantCertificate terms.
                return MarketManager.Data.DataCore.Permissions.IsDZUser;
            }
        }

        private void DisposeSubControl()
        {
            // Disposes the sub control and detaches this control's three handlers from it; it
            // expects subControl to be set.
            subControl.Dispose();
            subControl.SearchEnabledChanged -= new EventHandler<SearchEnabledChangedEventArgs>(SearchEnabledChangedHandler);
            subControl.DoSearch -= new EventHandler<DoSearchEventArgs>(baseSearchSubControl_DoSearch);
            subControl.CollapseIconClicked -= new EventHandler(baseSearchSubControl_CollapseIconClicked);
            subControl = null;
        }

        public void TranslateToolTips()
        {
            foreach (UltraTab ultraTab in this.tabInput.Tabs)
            {
                // Replaces each tab tooltip with the translation of prefix plus its current text,
                // so a second call would look up already translated text; Initialize calls it
                // once.
                ultraTab.ToolTipText = AppUtils.Translations[this.TranslationPrefix + ultraTab.ToolTipText];
            }
        }

        private void RemoveEvents()
        {
            // Detaches the handlers wired in InitializeTabControlAndResultPanel and the sub
            // control's SearchEnabledChanged; Dispose calls this first.
            if (subControl != null)
            {
                subControl.SearchEnabledChanged -= new EventHandler<SearchEnabledChangedEventArgs>(SearchEnabledChangedHandler);
            }
            this.tabInput.SelectedTabChanged -= new SelectedTabChangedEventHandler(tabInput_SelectedTabChanged);
            this.tabInput.SelectedTabChanging -= new SelectedTabChangingEventHandler(tabInput_SelectedTabChanging);

            // If Initialize never ran, searchParameters is null and SearchResultPanel returns null
            // here, so only the tab handlers are detached.
            if (SearchResultPanel != null && SearchResultPanel.SearchResultcontrol != null)
            {
                SearchResultPanel.SearchResultcontrol.PageChanged -= new SearchResultGridContainer.PageChangedHandler(searchResultcontrol_PageChanged);
                SearchResultPanel.SearchResultcontrol.QuoteListCellDoubledClicked -= new EventHandler<CellClickedEventArgs>(SearchResultcontrol_QuoteListCellDoubledClicked);
                SearchResultPanel.SearchResultcontrol.GetReportHeader -= new SearchResultGridContainer.GetReportHeaderDelegate(SearchResultcontrol_GetReportHeader);
                SearchResultPanel.SearchResultcontrol.QuoteListColumnSortChanged -= new EventHandler<QuoteListColumnSortChangedEventArgs>(SearchResultcontrol_QuoteListColumnSortChanged);
            }

           
        }

        private void InitializeVersionDependentControls()
        {
            // Removes input tabs the user may not use. The analysis tab needs either analysis
            // permission from the search server; the other tabs each need their own permission.
            bool analysisWebSimAllowed = datacore.SearchServer.IsUserForAnalysisWebSimPermis;
            bool analysisAktaenChecckAllowed = datacore.SearchServer.IsUserForAnalysisAktiencheckPermis;

            bool isIssuerRatingsPermissioned = MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned(PermissionableFunction.FEATURE_ISSUERRATING_SEARCH);
            bool isGisFinderPermissioned = MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned(PermissionableFunction.FEATURE_GISFINDER);
            bool isCdsPermissioned = MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned(PermissionableFunction.FEATURE_RSC_FINDER);
            bool isDzPermissioned = MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned(PermissionableFunction.FEATURE_DZRESEARCH);
            bool islbbwPermissioned = MarketManager.Data.DataCore.Permissions.Instance.IsPermissioned(PermissionableFunction.FEATURE_GARVELIA_RESEARCH);

            if (!isGisFinderPermissioned)
                this.tabInput.Tabs.Remove(this.utpGisFinderSearch.Tab);

            if (!analysisWebSimAllowed && !analysisAktaenChecckAllowed)
                this.tabInput.Tabs.Remove(this.utpAnalysis.Tab);

            if (!isIssuerRatingsPermissioned)
                this.tabInput.Tabs.Remove(this.utpIssuerRatings.Tab);

            if (!isCdsPermissioned)
                this.tabInput.Tabs.Remove(this.utpCDSFinder.Tab);
            if (!isDzPermissioned)
                this.tabInput.Tabs.Remove(this.utpDZResearchFinder.Tab);
            if (!islbbwPermissioned)
                this.tabInput.Tabs.Remove(this.utpGarveliaResearchFinder.Tab);

            // The leverage-products tab is kept only in the IsDzVersion case.
            if (!IsDzVersion)
            {
                if (this.tabInput.Tabs.Contains(this.utpLeverageProducts.Tab))
                    this.tabInput.Tabs.Remove(this.utpLeverageProducts.Tab);
            }
        }

        private void InitializeTabControlAndResultPanel()
        {
            // The first read of SearchResultPanel creates the panel, which works here because
            // Initialize has already set searchParameters.
            SearchResultPanel searchResultPanel = SearchResultPanel;
            searchResultPanel.Dock = DockStyle.Fill;
            this.tabContent.ResultPanel.Controls.Add(searchResultPanel);

            // The tab-change handlers are wired only now, so the tabs added by InitializeComponent
            // raise nothing into them.
            this.tabInput.SelectedTabChanged += new SelectedTabChangedEventHandler(tabInput_SelectedTabChanged);
            this.tabInput.SelectedTabChanging += new SelectedTabChangingEventHandler(tabInput_SelectedTabChanging);

            searchResultPanel.SearchResultcontrol.PageChanged += new SearchResultGridContainer.PageChangedHandler(searchResultcontrol_PageChanged);
            searchResultPanel.SearchResultcontrol.QuoteListCellDoubledClicked += new EventHandler<CellClickedEventArgs>(SearchResultcontrol_QuoteListCellDoubledClicked);
            searchResultPanel.SearchResultcontrol.GetReportHeader += new SearchResultGridContainer.GetReportHeaderDelegate(SearchResultcontrol_GetReportHeader);
            searchResultPanel.SearchResultcontrol.QuoteListColumnSortChanged += new EventHandler<QuoteListColumnSortChangedEventArgs>(SearchResultcontrol_QuoteListColumnSortChanged);
            // A single delegate is assigned rather than an event subscription, so it replaces any
            // earlier handler.
            searchResultPanel.TabSelectedChangedHandler = SearchResultPanel_TabSelectedChangedHandler;
        }

        /// <summary>
        /// Loads the saved terms of each stored search into searchParameters and returns the
        /// owner's selected tab type through the ref parameter. Errors are logged and keep the
        /// terms applied up to that point.
        /// </summary>
        private void Deserialize(ref ControlType controlTypeToSelect)
        {
            try
            {
                if (this.Owner != null)
                {
                    if (Owner.serializableProperties != null)
                    {
                        // Reset alle Terms.
                        foreach (SearchSerializableProperties subControlProperties in Owner.serializableProperties.SearchProperties)
                        {
                            // Each stored search first clears its container, so the saved terms
                            // replace whatever the container held.
                            if (subControlProperties.ControlType != ControlType.Unknown)
                            {
                                MetadataConsumer secType = RtsMainSearchControlEx.GetSearchSecTypeKeyByControlType(subControlProperties.ControlType);
                                searchParameters.ResetContainer(secType);
                            }

                            // Order matters: a stored WarrantCertificateSearch entry later in the
                            // list resets that container again and drops the terms copied here.
                            if (subControlProperties.ControlType == ControlType.CertificateSearch)
                            {
                                // Certificate searches saved below version 2 are also applied to
                                // the WarrantCertificate container, in the MILELIX version only.
                                if (subControlProperties.Version < 2)
                                {
                                    if (IsDzVersion)
                                    {
                                        searchParameters.ApplySerializedTerms(subControlProperties.LinkedTerms, MetadataConsumer.WarrantCertificate);
                                    }
                                }
                            }

                            // A stored entry with ControlType Unknown is logged and its terms are
                            // skipped.
                            if (subControlProperties.ControlType == ControlType.Unknown)
                            {
                                AppUtils.Logger.Info("MM.Ui.Search.RtsMainSearchControlEx.Deserialize(): Keine Deserialisierung möglich da ControlType.Unknown übergeben.");
                            }
                            else
                            {
                                searchParameters.ApplySerializedTerms(subControlProperties.LinkedTerms, RtsMainSearchControlEx.GetSearchSecTypeKeyByControlType(subControlProperties.ControlType));
                            }
                            // Certificate-specific terms are applied whenever present, whatever
                            // the entry's control type.
                            if (subControlProperties.CERProperties != null) {
                                searchParameters.ApplySerializedCertificateTerms(subControlProperties.CERProperties.SpecificSearchProperties);
                            }
                        }
                        // Set only when the owner has serializable properties; otherwise the
                        // caller's value is kept.
                        controlTypeToSelect = Owner.serializableProperties.SelectedSearchControlType;
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("RtsMainSearchControlEx: Fehler in Deserialize: " + Environment.NewLine + ex.ToString());
            }
        }

        private void EnsureActiveSubControlCreated()
        {
            // Reading the property is the point: its getter builds the sub control for the
            // selected tab once an appearance has been applied.
            RtsBaseSearchSubControl subCtrl = this.CurrentSearchSubControl;
        }

        private void Initialize()
        {
            // Runs once the search metadata is ready; the window may already be disposed by then.
            // Order matters: SearchParameters before the tabs are checked, the result cache before
            // the result panel is wired, the tab handlers before the saved tab is selected, and
            // the waiting label hidden last.
            if (this.IsDisposed)
                return;

            searchParameters = new SearchParameters();
            this.searchParameters.Create();

            foreach (UltraTab tab in this.tabInput.Tabs)
            {
                // The dummy tab has no key and is skipped.
                if(string.IsNullOrEmpty(tab.Key))
                    continue;
                try
                {
                    // A key that is not a ControlType name is logged, and that tab keeps its
                    // visibility.
                    ControlType t = (ControlType)Enum.Parse(typeof(ControlType), tab.Key);
                    // Tabs whose metadata consumer has no structure in SearchParameters are
                    // hidden.
                    if (!searchParameters.DataStructure.ContainsKey(RtsMainSearchControlEx.GetSearchSecTypeKeyByControlType(t)))
                    {
                        tab.Visible = false;
                    }
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("MM.Ui.Search -> RtsMainSearchControlEx.Initialize().");
                    AppUtils.Logger.Info("Tab.Key kann nicht in ControlType geparsed werden '" + tab.Key + "'.");
                    AppUtils.Logger.Info(ex.ToString());
                }
                
            }

            this.searchResultCache = new SearchResultCache();
            // SortInfo is given the new cache before any sort info is read.
            SortInfo.Initialize(this.searchResultCache);

            Translator.TranslateTextControls(this.Controls, this.TranslationPrefix);
            TranslateToolTips();

            InitializeVersionDependentControls();
            InitializeTabControlAndResultPanel();

            // Needs tabContent from the constructor; an image error thrown here ends Initialize
            // before the tab is selected.
            AddExpandIconsToRtsBaseSearchSubControlPanel();

            EnsureActiveSubControlCreated();

            this.isInitialized = true;

            // ApplyAppearance came before initialization and only stored the appearances; they are
            // applied to the built controls now.
            if (this.isAppliedAppearance)
            {
                ApplyAppearance(this.configAppearance, this.contentAppearance);
            }

            if (this.Owner != null)
            {
                ControlType typeToSelect = this.Owner.serializableProperties.SelectedSearchControlType;
                // The result control for the saved type is loaded before the terms are restored
                // and the tab selected.
                SearchResultPanel.LoadSearchResultControl(typeToSelect);
                // typeToSelect already holds the owner's selection; Deserialize sets the same
                // value again after restoring the terms.
                this.Deserialize(ref typeToSelect);
                // A new window's properties name no type as Undefined (MainSearchControl).
                if (typeToSelect == ControlType.Unknown || typeToSelect == ControlType.Undefined)
                {
                    // A new window has no saved type and opens on the common search.
                    typeToSelect = ControlType.CommonSearch;
                }
                // Selecting the tab fires the tab-change handlers, which build the sub control and
                // start the first search or filter update.
                SelectTabInput(typeToSelect.ToString());
            }
            // Tab 0 is the dummy added first in InitializeComponent; it is hidden once a real tab
            // has been selected.
            this.tabInput.Tabs[0].Visible = false;

            // From here IsInitialized reports true.
            ulbWaiting.Visible = false;
        }

        #endregion

        #region Eventhandlers

        private void SearchParameterMetadata_Initialized(object sender, EventArgs e)
        {
            // Callback handed to SearchParameterMetadata.Initialize in the constructor.
            Initialize();
        }


        private void baseSearchSubControl_DoSearch(object sender, DoSearchEventArgs e)
        {
            // Raised when a sub control asks for a search. Off the UI thread the call re-posts
            // itself with BeginInvoke and returns at once; on it, the common search cache is
            // reset, whatever the tab, and page 0 is searched.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new DoSearchInvoker(baseSearchSubControl_DoSearch), sender, e);
            }
            else
            {
                searchResultCache.CommonSearch.Reset();
                DoSearch();
            }
        }

        private delegate void CollapseIconClickedInvoker(object sender, EventArgs e);

        private void baseSearchSubControl_CollapseIconClicked(object sender, EventArgs e)
        {
            // Hides the sub control and the splitter and shrinks the parameters panel to the
            // expand box, saving the width for expandBox_Click.
            Control subCtrl = CurrentSearchSubControl;

            if (subCtrl != null && subCtrl.Parent != null)
            {
                try
                {
                    subCtrl.Parent.SuspendLayout();
                    // Saved before hiding, as expandBox_Click restores exactly this width.
                    parameterControlWidth = subCtrl.Width;
                    subCtrl.Visible = false;
                    if (this.tabContent.Splitter != null)
                        this.tabContent.Splitter.Visible = false;
                    this.pictureBoxExpand.Visible = true;
                    // The expand box's parent is the parameters panel it was added to, so the
                    // panel narrows to the box width.
                    this.pictureBoxExpand.Parent.Width = this.pictureBoxExpand.Width;
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("RtsMainSearchControlEx: Fehler in baseSearchSubControl_CollapseIconClicked:" + Environment.NewLine + ex.ToString());
                }
                finally
                {
                    subCtrl.Parent.ResumeLayout();
                }
            }
        }
        #endregion

        /// <summary>
        /// Updated Filters. Can show after clicking "Suche" Button.
        /// </summary>
        private void UpdateFilters()
        {
            // The common search refreshes its values locally; every other tab asks the server for
            // fresh filter values, which arrive in SearchServer_SearchReceiveUpdateFilter.
            if (this.actualTabControlType == ControlType.CommonSearch)
            {
                this.subControl.ActivateValueHandling();
            }
            else
                UpdateFilter(
                    GetSearchRequestFinderByControlType(this.actualTabControlType),
                    GetSearchSecTypeKeyByControlType(this.actualTabControlType)
                );
            
        }

        /// <summary>
        /// Sends one batch of filter requests: one with only the type's base query, then one per
        /// parameter with a term, each combining the terms of the first i parameters. Each key
        /// after the first carries the ids of those parameters, which the reply handler passes to
        /// UpdateFilters as a blacklist.
        /// </summary>
        private void UpdateFilter(SearchRequestFinder finder, MetadataConsumer secType)
        {
            // Input stays locked until SearchServer_SearchReceiveUpdateFilter handles the reply.
            DisableUserInputControl();
            
            List<SearchParameterBase> collection = this.searchParameters.GetAllParametersWithTerm(secType);
            List<SearchRequestDataInfoObject> requestCollection = new List<SearchRequestDataInfoObject>();

            // The field gets one fresh key while the first request uses another, local one; only
            // requestKeys is used to match replies.
            this.key = SearchKeyGenerator.GetKey();
            AdditionalXmlParameter[] additionalSoapParameters = GetAdditionalXMLParameterForSearch(actualTabControlType);
            string key = SearchKeyGenerator.GetKey();

            requestKeys.Add(key);

            string query = string.Empty;

            // The query starts empty, so this first request carries only what ExtendQuery adds for
            // the type.
            SearchQueryFactory.ExtendQuery(secType, ref query);

            SearchRequestDataInfoObject request;
            if (additionalSoapParameters == null)
                request = new SearchRequestDataInfoObject(key, query, 10, 0, null, true, null, false);
            else
                request = new SearchRequestDataInfoObject(key, query, 10, 0, null, true, additionalSoapParameters, false);
            requestCollection.Add(request);

            int count = 0;
            
            if (collection != null)
                count = collection.Count;

            string blacklistParameter = "";

            // Example with parameters A and B: the second request has key "k1;A;" and the terms of
            // A, the third has key "k2;A;B;" and the terms of A and B, where k1 and k2 are fresh
            // keys.
            for (int i = 1; i < (count + 1); i++)
            {
                    blacklistParameter += collection[i - 1].Id + ";";
                    string key2 = SearchKeyGenerator.GetKey() + ";" + blacklistParameter;
                    // CreateQuery joins the checked terms of the first i parameters with
                    // joinOperator.
                    query = CreateQuery(collection, i);
                    SearchQueryFactory.ExtendQuery(secType, ref query);
                    requestKeys.Add(key2);
                    if (additionalSoapParameters == null)
                        request = new SearchRequestDataInfoObject(key2, query, 10, 0, null, true, null, false);
                    else
                        request = new SearchRequestDataInfoObject(key2, query, 10, 0, null, true, additionalSoapParameters, false);
                    requestCollection.Add(request);
            }

            AppUtils.Logger.Info("Suche für Filterupdate " + actualTabControlType + ".");

            // The reply comes through searchReceiveDelegateUpdateFilter together with the finder
            // passed here.
            datacore.SearchServer.DoSearch("FilterUpdate", this.searchReceiveDelegateUpdateFilter, finder, requestCollection.ToArray());
        }

        /// <summary>
        /// Results of the last filter-update batch, kept until the next batch arrives and then
        /// disposed; Dispose disposes them as well.
        /// </summary>
        private SearchRequestResult[] lastUpdateFilters = new SearchRequestResult[0];
        /// <summary>
        /// The same for normal search replies, shared by the detail and the common search handlers.
        /// </summary>
        private SearchRequestResult[] lastResults = new SearchRequestResult[0];

        private SearchRequestIdentifier.SearchReceiveDelegate searchReceiveDelegate = null;
        private SearchRequestIdentifier.SearchReceiveDelegate searchReceiveDelegateUpdateFilter = null;

        /// <summary>
        /// Passes the reply's metadata to SearchParameters.UpdateFilters with the parameter ids
        /// from the request key as blacklist; a null reply is skipped.
        /// </summary>
        private void InternalFilterUpdateBySucceededCallback(SearchRequestResult result, MetadataConsumer secType, string[] blackListParameter)
        {
            List<string> blackList = new List<string>();
            // Element 0 is the request's own key, so the ids start at 1; a key with no ids gives
            // an empty blacklist.
            for (int i = 1; i < blackListParameter.Length; i++)
            {
                blackList.Add(blackListParameter[i]);
            }

            if(result != null)
                searchParameters.UpdateFilters(secType, ((SearchRequestResultBase)result).Metadata, true, blackList);
        }

        /// <summary>
        /// Handles the filter-update batch: disposes the previous batch, matches each outstanding
        /// key to its result, updates the filters, clears the keys, unlocks input and, when a tab
        /// change asked for it, runs the first search.
        /// </summary>
        private void SearchServer_SearchReceiveUpdateFilter(SearchRequestResult[] result, SearchRequestFinder finder)
        {
            if (IsDisposed)
                return;

            foreach (var item in this.lastUpdateFilters)
            {
                item.Dispose();   
            }
            this.lastUpdateFilters = result;

            AppUtils.Logger.Info("Schnittstellenantwort für Detailsuche (UpdateFilter).");
            // A finder with no consumer mapping is logged and ends the handling here.
            MetadataConsumer secType = GetSearchSecTypeBySearchRequestFinder(finder);
            if (secType == MetadataConsumer.Unknown)
            {
                AppUtils.Logger.Info("Error: Unbekannter SecType bei SearchServer_SearchReceiveUpdateFilter.");
                return;
            }

            try
            {
                // The sub control may be gone after a tab change; the reply is then dropped after
                // the previous batch has been disposed.
                if (this.subControl == null)
                    return;

                foreach (string keyI in requestKeys)
                {
                    // Empty parts are dropped, so the trailing ";" adds no empty id.
                    string[] bParameters = keyI.Split(new string[]{";"}, StringSplitOptions.RemoveEmptyEntries);
                    SearchRequestResult searchResult = GetSearchRequestResultById(keyI, result);
                    MetadataConsumer secType2 = GetSearchSecTypeBySearchRequestFinder(finder);
                    // Certificate replies whose query selects leverage products update the
                    // WarrantCertificate filters instead, as both tab types share the certificate
                    // finder.
                    if (secType2 == MetadataConsumer.Certificate)
                    {
                        if (searchResult != null && searchResult.Query.Contains("dzIsLeverageProduct=='True'"))
                            secType2 = MetadataConsumer.WarrantCertificate;
                    }

                    // Layout is suspended around each filter update, so each result's changes are
                    // laid out once.
                    this.SuspendLayout();
                    this.InternalFilterUpdateBySucceededCallback(searchResult, secType2, bParameters);
                    this.ResumeLayout();
                }

                key = "";
                // Replaced by a new empty list, ready for the next batch.
                requestKeys = new List<string>();

                EnableUserInputControl();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("MM.Ui.Search RtsMainSearchControlEx succeededCallBack - > Fehler beim UpdateFilters()");
                AppUtils.Logger.Info(ex.ToString());
                EnableUserInputControl();
            }

            // Runs after both the success and the error path, once the filters have been handled.
            subControl.ActivateValueHandling();

            // The flag is cleared before searching, so a later filter update does not search
            // again.
            if (this.doPerformSearchByUpdateFiltersSucceeded)
            {
                this.doPerformSearchByUpdateFiltersSucceeded = false;
                PerformSearchByValidTerms(0, false, false);
            }
        }

        /// <summary>
        /// Linear search by Id; null when the server returned no result with that key.
        /// </summary>
        private SearchRequestResult GetSearchRequestResultById(string id, SearchRequestResult[] results)
        {
            foreach (var item in results)
            {
                if (item.Id == id)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Joins the checked terms of the first count parameters into one query string. Only the
        /// first LinkedTerms of each parameter is used; unchecked or empty ones add nothing, and
        /// the result is empty when none contributes.
        /// </summary>
        private string CreateQuery(List<SearchParameterBase> collection, int count)
        {
            if (count > collection.Count + 1)
                return null;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < count; i++)
            {
                MarketManager.Ui.Search.Wrapper.LinkedTerms terms = null;
                ReadOnlyCollection<MarketManager.Ui.Search.Wrapper.LinkedTerms> termsCollection = collection[i].GetTerm();
                if (termsCollection.Count > 0)
                    terms = termsCollection[0];

                if (terms != null)
                {
                    if (terms.Checked)
                    {
                        // Walks the linked terms from the first to the last, appending each.
                        if (terms.MoveFirst())
                        {
                            AppendTermToQuery(sb, terms.Current);
                            while (terms.HasNext())
                            {
                                terms.MoveNext();
                                AppendTermToQuery(sb, terms.Current);
                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }

        private void AppendTermToQuery(StringBuilder sb, Term term)
        {
            // The first term is written alone and later ones follow joinOperator: terms a and b
            // give "a&&b", each written as Term.ToString gives it.
            if (sb.Length == 0)
            {
                sb.Append(term.ToString());
            }
            else
            {
                sb.Append(this.joinOperator + term.ToString());
            }
        }

        internal void LockCurrentTabControl()
        {
            // Disables every result tab except the selected one while a search runs;
            // UnLockCurrentTabControl enables them again.
            if (this.CurrentSelectedSearchResultPanelTab != null)
            {
                foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in this.CurrentSelectedSearchResultPanelTabControl.Tabs)
                {
                    if (tab == this.CurrentSelectedSearchResultPanelTab)
                        continue;
                    tab.Enabled = false;
                }
            }
        }

        internal void UnLockCurrentTabControl()
        {
            // For the common search the tabs are left as they are, since
            // SetTabResultsCountAndEnableForCommonSearch enables them by hit count.
            if (this.CurrentSelectedSearchResultPanelTabControl != null &&
                    (this.CurrentSearchSubControl.ControlType != ControlType.CommonSearch))
            {
                foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in this.CurrentSelectedSearchResultPanelTabControl.Tabs)
                {
                    tab.Enabled = true;
                }
            }
        }

        private void ClearAllSearchResultPanel()
        {
            // Removes every control from the shared result area; an ArgumentOutOfRangeException
            // from the removal is ignored.
            try
            {
                this.tabContent.ResultPanel.Controls.Clear();
            }
            catch (ArgumentOutOfRangeException) { }
        }

        internal RtsBaseSearchSubControl CurrentSearchSubControl
        {
            get
            {
                // Returns the sub control for the selected input tab, building it the first time
                // it is needed after an appearance has been applied. Building wires its events,
                // puts it into the parameters panel and puts the result panel back into the result
                // area; on any error the getter logs, sets actualTabControlType to Unknown and
                // returns null.
                RtsBaseSearchSubControl s = null;
                try
                {
                    UltraTab activeTab = tabInput.SelectedTab;

                    // The dummy tab gets no new sub control; the existing one, if any, is
                    // returned.
                    if (activeTab != null && activeTab.TabPage != utpInitializeDummy)
                    {
                        // Not before the window has its look: its header takes its icons from the look's theme.
                        if (subControl == null && this.isAppliedAppearance)
                        {
                            // actualTabControlType is assigned only here, when a sub control is
                            // built, and in the catch below.
                            actualTabControlType = (ControlType)Enum.Parse(typeof(ControlType), activeTab.Key.Trim());
                            switch (actualTabControlType)
                            {
                                case ControlType.CommonSearch:
                                    subControl = new RtsCommonSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.EquitySearch:
                                    subControl = new RtsEquitiesSearch(this, searchParameters, configAppearance, contentAppearance);
                                    break;
                                case ControlType.FundSearch:
                                    subControl = new RtsFundSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                // The type-to-class pairs stand as written: LeverageProductsSearch
                                // builds RtsFuturesSearch, FuturesSearch builds RtsOptionSearch,
                                // and WarrantCertificateSearch builds RtsLeverageProductsSearch.
                                case ControlType.LeverageProductsSearch:
                                    subControl = new RtsFuturesSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.FuturesSearch:
                                    subControl = new RtsOptionSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.WarrantSearch:
                                    subControl = new RtsWarrantsSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.CertificateSearch:
                                    subControl = new RtsCertificateSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.BondSearch:
                                    subControl = new RtsBondSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.AnalysisSearch:
                                    subControl = new RtsAnalysisSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.WarrantCertificateSearch:
                                    subControl = new RtsLeverageProductsSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.IssuerRatingsSearch:
                                    subControl = new RtsIssuerRatingsSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.GisFinderSearch:
                                    subControl = new RtsGisFinderSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.DzResearchSearch:
                                    subControl = new RtsDZResearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.CdsSearch:
                                    subControl = new RtsCdsSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                                case ControlType.GarveliaResearchSearch:
                                    subControl = new RtsGarveliaResearchSearch(this, this.searchParameters, this.configAppearance, this.contentAppearance);
                                    break;
                            }

                            // A parsed type with no case leaves subControl null; this subscription
                            // then throws into the catch below, and the getter returns null.
                            subControl.SearchEnabledChanged += new EventHandler<SearchEnabledChangedEventArgs>(SearchEnabledChangedHandler);

                            subControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            subControl.Location = Point.Empty;
                            subControl.Dock = DockStyle.Fill;

                            subControl.DoSearch += new EventHandler<DoSearchEventArgs>(baseSearchSubControl_DoSearch);
                            
                            tabContent.ParametersPanel.Controls.Add(subControl);
                            
                            this.ultraExpandableGroupBoxResult = tabContent.ResultGroupBox;
                            ultraExpandableGroupBoxResult.Text = AppUtils.Translations["UNIVERSAL.Suchergebnisse"];
                            
                            subControl.CollapseIconClicked += new EventHandler(baseSearchSubControl_CollapseIconClicked);

                            // The result area is emptied and the shared result panel added back,
                            // so no control from an earlier tab stays there.
                            ClearAllSearchResultPanel();
                            tabContent.ResultPanel.Controls.Add(this._searchResultPanel);


                            if (this.Owner != null)
                            {
                                // This control is reparented onto the owner, and the owner
                                // subscribes its child-control events, each time a sub control is
                                // built.
                                this.Parent = this.Owner;
                                (this.Parent as MainSearchControl).SubscribeEventsForChildControls(this);
                            }
                        }
                    }

                    s = subControl;
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info("RtsMainSearchControlEx: Fehler in CurrentSearchSubControl." + Environment.NewLine + ex.ToString());
                    actualTabControlType = ControlType.Unknown;
                    s = null;
                }
                return s;
            }
        }

        /// <summary>
        /// Input tab type of the live sub control, set when the sub control is built and reset to
        /// Unknown on error; searches, filter updates and double clicks branch on it.
        /// </summary>
        private ControlType actualTabControlType = ControlType.Unknown;

        internal FieldLists CurrentSearchTypeFieldList
        {
            get
            {
                // Cached hits of the selected tab's search; null with no selected tab, and for
                // LeverageProductsSearch and WarrantCertificateSearch, which have no case here.
                UltraTab activeTab = tabInput.SelectedTab;

                if (activeTab == null)
                    return null;

                switch ((ControlType)Enum.Parse(typeof(ControlType), activeTab.Key.Trim()))
                {
                    case ControlType.CommonSearch:
                        return this.searchResultCache.CommonSearch.FieldList;                 
                    case ControlType.EquitySearch:
                        return this.searchResultCache.EquitiesSearch.FieldList;
                    case ControlType.FundSearch:
                        return this.searchResultCache.FundSearch.FieldList;                   
                    case ControlType.FuturesSearch:
                        return this.searchResultCache.FuturesSearch.FieldList;
                    case ControlType.WarrantSearch:
                        return this.searchResultCache.WarrantsSearch.FieldList;
                    case ControlType.CertificateSearch:
                        return this.searchResultCache.CertificatesSearch.FieldList;
                    case ControlType.BondSearch:
                        return this.searchResultCache.BondSearch.FieldList;
                    case ControlType.AnalysisSearch:
                        return this.searchResultCache.AnalysisSearch.FieldList;
                    case ControlType.IssuerRatingsSearch:
                        return this.searchResultCache.IssuerRatingsSearch.FieldList;
                    case ControlType.GisFinderSearch:
                        return this.searchResultCache.GisFinderSearch.FieldList;
                    case ControlType.CdsSearch:
                        return this.searchResultCache.CdsSearch.FieldList;
                    case ControlType.DzResearchSearch:
                        return this.searchResultCache.DzResearchSearch.FieldList;
                    case ControlType.GarveliaResearchSearch:
                        return this.searchResultCache.GarveliaResearchSearch.FieldList;
                }
                return null;
            }
        }

        internal SearchResultPanel SearchResultPanel
        {
            get
            {
                // Creates the panel on first read, once searchParameters exists, and returns null
                // before that. A new panel gets its handle at once and is reset and hidden until
                // results are shown.
                if (_searchResultPanel == null)
                {
                    if (this.searchParameters != null)
                    {
                        _searchResultPanel = new SearchResultPanel(ControlType.Unknown, this.searchParameters, dataContext);
                        
                        if (!_searchResultPanel.IsHandleCreated)
                        {
                            _searchResultPanel.CreateControl();
                            SearchResultPanelVisibleFalse();
                        }
                    }
                }

                return _searchResultPanel;
            }
        }

        void searchResultcontrol_PageChanged(SearchResultGridContainer sender, int newPage)
        {
            // Page change in the grid: runs the query again for the new page, with paging set.
            // Ignored while SetData is filling the grid.
            if (sender == null)
                return;

            if (!this.isSettingData)
            {
                SortInfo sortInfo = null;

                if (searchResultCache.SortInfo.ContainsKey(CurrentSearchResultControlType))
                {
                    sortInfo = searchResultCache.SortInfo[CurrentSearchResultControlType];
                }

                PerformSearchByValidTerms(newPage, true);
            }
            
        }

        private void SearchResultPanel_TabSelectedChangedHandler(Object sender, SelectedTabChangedEventArgs e)
        {
            try
            {
                // Result-tab change in the result panel. For the common search a new search runs
                // for the chosen instrument type; for other types the cached hits are shown again
                // with their sort mark.
                if (sender == null) return;

                if (this.actualTabControlType == ControlType.CommonSearch)
                {
                    // A change caused by DisplaySearchResult itself keeps the first-run flags.
                    if (this.isSimulatingUserAction == false)
                    {
                        if (this.actualTabControlType == ControlType.CommonSearch)
                        {
                            // The first user change only clears the local flag; from the second
                            // on, the cache's first-run flag is cleared, so PerformSearch asks for
                            // the chosen type alone instead of all counts.
                            if (this.isFirstTimeCommonSearchRunning)
                            {
                                this.isFirstTimeCommonSearchRunning = false;
                            }
                            else
                            {
                                this.searchResultCache.CommonSearch.IsSearchRunningForFirstTime = false;
                            }
                        }
                        else
                        {
                            this.searchResultCache.CommonSearch.IsSearchRunningForFirstTime = false;
                        }

                    }
                    // Runs even when the flags were kept, so the first-tab selection made by
                    // DisplaySearchResult also fetches that tab's hits.
                    DoSearch();
                }
                else
                {
                    DisplaySearchResult();
                    SetSortColumnIcon();
                }
            }
            catch (Exception ex)
            {
                Core.AppUtils.Logger.Info("RtsMainSearchControlEx: Fehler in SearchResultPanel_TabSelectedChangedHandler." + Environment.NewLine + ex.ToString());
            }

        }

        public void ToggleRunningForFistTimeFlag(bool newValue)
        {
            // Lets callers make the common search request all type counts again (true) or only the
            // selected type (false).
            this.searchResultCache.CommonSearch.IsSearchRunningForFirstTime = newValue;
        }

        private void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, string controlType)
        {
            // Same as the full overload with no selected instrument field.
            SetData(countAllRows, pageSize, selectedPage, instrumentList, controlType, string.Empty);
        }

        private void SetData(int countAllRows, int pageSize, int selectedPage, FieldLists instrumentList, string controlType, string selectedInstrumentAdditionalFieldId)
        {
            // Recorded first, so the sort lookups below use the new result tab.
            this.CurrentSearchResultControlType = controlType;
            isSettingData = true;
            
            
            UltraTab currentSelectedTab = this.CurrentSelectedSearchResultPanelTab;
            
            // Tab control updates are batched while the grid is filled.
            if (currentSelectedTab != null)
                currentSelectedTab.TabControl.BeginUpdate();
            

            // Page numbers start at 1; 0 and negative values become 1.
            selectedPage = selectedPage <= 0 ? 1 : selectedPage;

            // With a stored sort the grid gets its column; otherwise the overload without a sort
            // column is used.
            if (this.CurrentSearchSortInfo != null) {
                SearchResultPanel.SearchResultcontrol.SetData(countAllRows, pageSize, selectedPage, instrumentList, controlType, this.CurrentSearchSubControl.ControlType, this.CurrentSearchSortInfo.Column, selectedInstrumentAdditionalFieldId);
            }
            else {
                SearchResultPanel.SearchResultcontrol.SetData(countAllRows, pageSize, selectedPage, instrumentList, controlType, this.CurrentSearchSubControl.ControlType, selectedInstrumentAdditionalFieldId);
            }

            if (currentSelectedTab != null)
                currentSelectedTab.TabControl.EndUpdate();

            // Cleared once the grid holds its data, so later page changes start searches again.
            isSettingData = false;
        }

        protected UltraTab CurrentSelectedSearchResultPanelTab
        {
            get
            {
                // Selected tab of the result panel's inner tab control, or its first tab when none
                // is selected; null when the panel's first child is not a tab control or it has no
                // tabs.
                UltraTab tab = null;
                if (SearchResultPanel.Controls.Count > 0)
                {
                    if (SearchResultPanel.Controls[0] is UltraTabControl)
                    {
                        UltraTabControl resultTabControl = SearchResultPanel.Controls[0] as UltraTabControl;
                        if (resultTabControl != null && resultTabControl.Tabs.Count > 0)
                        {
                            tab = resultTabControl.SelectedTab;
                            if (tab == null)
                            {
                                tab = resultTabControl.Tabs[0];
                            }
                        }
                    }
                }
                return tab;
            }
        }

        protected Infragistics.Win.UltraWinTabControl.UltraTabControl CurrentSelectedSearchResultPanelTabControl
        {
            get
            {
                // The result panel's first child when it is a tab control, otherwise null.
                Infragistics.Win.UltraWinTabControl.UltraTabControl tab = null;
                if (SearchResultPanel.Controls.Count > 0)
                {
                    if (SearchResultPanel.Controls[0] is Infragistics.Win.UltraWinTabControl.UltraTabControl)
                    {
                        tab = SearchResultPanel.Controls[0] as Infragistics.Win.UltraWinTabControl.UltraTabControl;
                    }
                }
                return tab;
            }
        }


        protected internal string CurrentSearchResultControlType
        {
            get
            {
                return this.currentSearchResultControlType;
            }
            set
            {
                this.currentSearchResultControlType = value;
            }
        }

        private string CommonSearchFilterTypeFullName
        {
            get
            {
                // Translated label of the shown common-search category, chosen by the position of
                // the selected result tab, from 0 for STK to 14 for MSC. Empty for other input
                // types, null with no sub control.
                string currentCommonSearchFilterType = string.Empty;
                string d = string.Empty;

                if (this.CurrentSearchSubControl == null)
                    return null;

                if ((this.CurrentSearchSubControl.ControlType == ControlType.CommonSearch || this.CurrentSearchSubControl.ControlType == ControlType.GlobalSearch) &&
                    (CurrentSelectedSearchResultPanelTab != null))
                {
                    switch (CurrentSelectedSearchResultPanelTab.Index)
                    {
                        case 14: d = InstrumentTypeEnum.MSC.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Sonstige Treffer"]; break;
                        case 13: d = InstrumentTypeEnum.MER.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Ware und Rohstoffe"]; break;
                        case 12: d = InstrumentTypeEnum.GNS.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Genussscheine"]; break;
                        case 11: d = InstrumentTypeEnum.CUR.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Devisen"]; break;
                        case 10: d = InstrumentTypeEnum.MK.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Konjunkturdaten"]; break;
                        case 9: d = InstrumentTypeEnum.CER.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Zertifikate"]; break;
                        case 8: d = InstrumentTypeEnum.WNT.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Optionsscheine"]; break;
                        case 7: d = InstrumentTypeEnum.OPT.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Optionen"]; break;
                        case 6: d = "LME"; currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_LME"]; break;
                        case 5: d = InstrumentTypeEnum.IND.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Index"]; break;
                        case 4: d = InstrumentTypeEnum.FUT.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Futures"]; break;
                        case 3: d = InstrumentTypeEnum.FND.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Fonds"]; break;
                        case 2: d = "ETF"; currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_ETF"]; break;
                        case 1: d = InstrumentTypeEnum.BND.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Anleihen"]; break;
                        case 0: d = InstrumentTypeEnum.STK.ToString(); currentCommonSearchFilterType = AppUtils.Translations["RTS.SEARCHRESULT_Aktien"]; break;
                    }
                }

                return currentCommonSearchFilterType;
            }
        }

        protected string CurrentCommonSearchFilterType
        {
            get
            {
                // Instrument type code of the selected common-search result tab, chosen by tab
                // key: "CommonEquity" gives STK and "CommonETF" gives "ETF". Empty for other input
                // types or unknown keys; PerformSearch parses it and the common reply handler
                // matches it against result ids.
                string currentCommonSearchFilterType = string.Empty;

                if (this.CurrentSearchSubControl == null)
                    return currentCommonSearchFilterType;

                if ((this.CurrentSearchSubControl.ControlType == ControlType.CommonSearch) &&
                    (CurrentSelectedSearchResultPanelTab != null))
                {
                    switch (this.CurrentSelectedSearchResultPanelTab.Key)
                    {
                        case "CommonMSC": currentCommonSearchFilterType = InstrumentTypeEnum.MSC.ToString(); break;
                        case "CommonMER": currentCommonSearchFilterType = InstrumentTypeEnum.MER.ToString(); break;
                        case "CommonGNS": currentCommonSearchFilterType = InstrumentTypeEnum.GNS.ToString(); break;
                        case "CommonCUR": currentCommonSearchFilterType = InstrumentTypeEnum.CUR.ToString(); break;
                        case "CommonMK": currentCommonSearchFilterType = InstrumentTypeEnum.MK.ToString(); break;
                        case "CommonCertificate": currentCommonSearchFilterType = InstrumentTypeEnum.CER.ToString(); break;
                        case "CommonWarrant": currentCommonSearchFilterType = InstrumentTypeEnum.WNT.ToString(); break;
                        case "CommonOption": currentCommonSearchFilterType = InstrumentTypeEnum.OPT.ToString(); break;
                        case "CommonLME": currentCommonSearchFilterType = "LME"; break;
                        case "CommonIndex": currentCommonSearchFilterType = InstrumentTypeEnum.IND.ToString(); break;
                        case "CommonFuture": currentCommonSearchFilterType = InstrumentTypeEnum.FUT.ToString(); break;
                        case "CommonFund": currentCommonSearchFilterType = InstrumentTypeEnum.FND.ToString(); break;
                        case "CommonETF": currentCommonSearchFilterType = "ETF"; break;
                        case "CommonBond": currentCommonSearchFilterType = InstrumentTypeEnum.BND.ToString(); break;
                        case "CommonEquity": currentCommonSearchFilterType = InstrumentTypeEnum.STK.ToString(); break;
                    }
                }

                return currentCommonSearchFilterType;
            }
        }
        #region searchResult - Events

        private void tabInput_SelectedTabChanged(object sender, SelectedTabChangedEventArgs args)
        {
            // Runs after tabInput_SelectedTabChanging has saved and disposed the old sub control:
            // clears header and label, builds the new sub control, moves the shared tab content
            // into the new page and loads its result control. The common search searches at once;
            // other tabs first refresh their filters and search when that reply arrives.
            tabContent.ResultLabel.Text = "";
            tabContent.HeaderLabel.Visible = false;
            // Disposing the control also removes it from the header panel; the first control
            // stays.
            if (tabContent.HeaderPanel.Controls.Count > 1)
                tabContent.HeaderPanel.Controls[1].Dispose();

            // No result tab is shown yet for the new input tab.
            currentSearchResultControlType = null;

            RtsBaseSearchSubControl subControl = CurrentSearchSubControl;

            if (subControl != null)
            {
                tabContent.Dock = DockStyle.Fill;
                tabInput.SelectedTab.TabPage.Controls.Add(tabContent);
                SearchResultPanel.LoadSearchResultControl(subControl.ControlType);

                SearchResultPanelVisibleFalse();

                // The false third argument keeps an empty query from triggering a filter update
                // here.
                if (actualTabControlType == ControlType.CommonSearch)
                {
                    this.subControl.ActivateValueHandling();
                    PerformSearchByValidTerms(0, false, false);
                }
                else
                {
                    UpdateFilters();
                    // Read by SearchServer_SearchReceiveUpdateFilter, which then runs the first
                    // search.
                    this.doPerformSearchByUpdateFiltersSucceeded = true;
                }
            }

            (this.Parent as MainSearchControl).SubscribeEventsForChildControls(this);
        }

        private void ultraTabPageControl_Resize(object sender, EventArgs e)
        {
            // Sets MinExtra of the first Splitter on the page to the page width minus the splitter
            // width minus 350, not below 0. Example: a 945 wide page with a 3 wide splitter gives
            // 592.
            Control ctrl = (Control)sender;
            foreach (Control control in ctrl.Controls)
            {
                if (control is Splitter)
                {
                    Splitter splitter = (Splitter)control;
                    splitter.MinExtra = Math.Max(ctrl.Width - splitter.Width - 350, 0);
                    break;
                }
            }
        }

        private void tabInput_SelectedTabChanging(object sender, SelectedTabChangingEventArgs e)
        {
            // Before the selection leaves a tab, the live sub control's properties are stored
            // under the outgoing type, copied into the owner's list, and the sub control is
            // disposed. Nothing happens while actualTabControlType is Unknown.
            ControlType type = this.actualTabControlType;

            if (type != ControlType.Unknown)
            {
                if (subControl != null)
                {
                    // Without a live sub control, the entry already stored for this type is what
                    // gets copied to the owner.
                    subControlProperties[type] = subControl.SerializableProperties;
                }

                UpdateOwnerProperties(type);
                DisposeSubControl();
            }
        }

        private void SearchEnabledChangedHandler(object sender, SearchEnabledChangedEventArgs e)
        {
            // Checks the sender's type and makes no other change.
            RtsBaseSearchSubControl subCtrl = sender as RtsBaseSearchSubControl;

            if (subCtrl == null)
                return;
        }

        #endregion

        protected void DoSearch()
        {
            // Search from the start (page 0, not paging), with a filter update when the sub
            // control has no query.
            PerformSearchByValidTerms(0, false);
        }

        /// <summary>
        /// Lets the first user result-tab change of a common search keep the cache's first-run
        /// flag; see SearchResultPanel_TabSelectedChangedHandler.
        /// </summary>
        private bool isFirstTimeCommonSearchRunning = true;

        private void PerformSearchByValidTerms(int pageIndex, bool isPaging)
        {
            // Overload that also refreshes the filters when the query is empty.
            PerformSearchByValidTerms(pageIndex, isPaging, true);
        }
        /// <summary>
        /// Startet die Suche - falls entsprechende felder ausgefüllt wurden.
        /// </summary>
        private void PerformSearchByValidTerms(int pageIndex, bool isPaging, bool hasToUpdateFilters)
        {
            // A non-empty query from the sub control starts the search; an empty one hides the
            // results, clears the label and, if asked, refreshes the filters instead.
            RtsBaseSearchSubControl subControl = CurrentSearchSubControl;
            string query = subControl.GetRequestQuery();


            if (!string.IsNullOrEmpty(query))
            {
                PerformSearch(pageIndex, isPaging);
            }
            else
            {
                SearchResultPanelVisibleFalse();
                tabContent.ResultLabel.Text = "";
                if (hasToUpdateFilters)
                {
                    UpdateFilters();
                }
            }
        }

        /// <summary>
        /// Together with initialSortSearchCount it can limit PerformSearch to one call; while it is
        /// false, as it starts, each call goes through.
        /// </summary>
        bool initialSort = false;

        /// <summary>
        /// Counts the searches PerformSearch has started.
        /// </summary>
        int initialSortSearchCount = 0;

        private void PerformSearch(int pageIndex, bool isPaging)
        {
            try
            { 
                // Sends the search for the selected tab. Detail tabs send one paged request with
                // sort field and direction, plus an optional hidden metadata request; the common
                // search sends either an all-types count request or one for the selected type.
                // Other result tabs and the sub control stay locked until the reply is handled;
                // errors are logged.
                if (!this.initialSort || (this.initialSort && this.initialSortSearchCount == 0))
                {
                    RtsBaseSearchSubControl.Sort sortInfo = CurrentSearchSubControl.GetSortInfo(CurrentSearchResultControlType);
                    string sortField = sortInfo.SortField;
                    bool sortAscending = sortInfo.SortAscending;

                    RtsBaseSearchSubControl subControl = CurrentSearchSubControl;
                    // Pages are 1-based and 50 hits long: page 3 gives start index 2 and offset
                    // 100, and page 0 or 1 gives offset 0.
                    int startIndex = pageIndex - 1 < 0 ? 0 : pageIndex - 1;
                    string query = string.Empty;

                    LockCurrentTabControl();
                    DisableUserInputControl();

                    string hiddenMetadataQuery = null;
                    string hiddenMetadataKey = null;

                    // The sub control may supply a second query that serves only to refresh filter
                    // metadata.
                    if (subControl != null)
                        subControl.GetHiddenMetadataQueryAndKey(out hiddenMetadataQuery, out hiddenMetadataKey);
                    
                    tabContent.ResultLabel.Text = Translator.Translation("RTS.PLS_WAIT");

                    query = subControl.GetRequestQuery();

                    // The type-specific base condition is added to the user's query.
                    SearchQueryFactory.ExtendQuery(this.actualTabControlType, ref query);

                    SearchRequestFinder finder = GetSearchRequestFinderByControlType(this.actualTabControlType);

                    // A short-name sort is sent as "Name".
                    if (sortField.Equals("WP Name kurz"))
                        sortField = "Name";

                    switch (subControl.ControlType)
                    {
                        case ControlType.CertificateSearch:
                            if (sortField.Equals("VR PIB"))
                                sortField = "pibAvailable";
                            break;
                        case ControlType.AnalysisSearch:
                            // Analysis queries with an index condition sort by "dummy" ascending;
                            // without one, a leftover "dummy" sort becomes "date" ascending. The
                            // change is stored in the sub control too.
                            if (query.Contains("index=="))
                            {
                                if (!sortInfo.SortField.Equals("dummy"))
                                {
                                    sortInfo = new RtsBaseSearchSubControl.Sort("dummy", true);
                                    sortInfo.FieldId = "AnalysisSearch_dummy";
                                    CurrentSearchSubControl.UpdateSortInfo(CurrentSearchResultControlType, "dummy", true, "AnalysisSearch_dummy");
                                }
                            }
                            else
                            {
                                if (sortField == "dummy")
                                {
                                    sortInfo = new RtsBaseSearchSubControl.Sort("date", true);
                                    sortInfo.FieldId = "AnalysisSearch_date";
                                    CurrentSearchSubControl.UpdateSortInfo(CurrentSearchResultControlType, "date", true, "AnalysisSearch_date");
                                }
                            }
                            // Sort field and direction are read again from the possibly replaced
                            // sort info.
                            sortField = sortInfo.SortField;
                            sortAscending = sortInfo.SortAscending;

                            // Sort fields starting with "recommendation" are sent as
                            // "recommendation".
                            if (sortField.StartsWith("recommendation"))
                                sortField = "recommendation";

                            // A query containing "index" uses the aggregated analysis finder; the
                            // reply handler then marks the analysis cache as aggregated.
                            if (query.Contains("index"))
                                finder = SearchRequestFinder.AggregatedAnalysisSearch;
                            break;
                        case ControlType.WarrantSearch:
                            if (sortField.Equals("maturity"))
                                sortField = "expirationDate";
                            break;
                        case ControlType.DzResearchSearch:
                            if (sortField.StartsWith("recommendation"))
                                sortField = "recommendation";
                            // A name sort becomes a date sort; the sub control records it
                            // descending, while this request keeps the direction read earlier.
                            if (sortField == "Name")
                            {
                                sortInfo = new RtsBaseSearchSubControl.Sort("date", true);
                                sortInfo.FieldId = "GisResearchSearch_date";
                                CurrentSearchSubControl.UpdateSortInfo(CurrentSearchResultControlType, "date", false, "GisResearchSearch_date");
                                sortField = sortInfo.SortField;
                            }
                            break;
                        case ControlType.GarveliaResearchSearch:
                            // The same for the Garvelia research tab, with "publicationDate".
                            if (sortField == "Name")
                            {
                                sortInfo = new RtsBaseSearchSubControl.Sort("publicationDate", true);
                                sortInfo.FieldId = "GarveliaResearchSearch_publicationDate";
                                CurrentSearchSubControl.UpdateSortInfo(CurrentSearchResultControlType, "publicationDate", false, "GarveliaResearchSearch_publicationDate");
                                sortField = sortInfo.SortField;
                            }
                            break;
                    }

                    switch (subControl.ControlType)
                    {
                        case ControlType.EquitySearch:
                        case ControlType.WarrantSearch:
                        case ControlType.BondSearch:
                        case ControlType.FundSearch:
                        case ControlType.LeverageProductsSearch:
                        case ControlType.FuturesSearch:
                        case ControlType.CertificateSearch:
                        case ControlType.WarrantCertificateSearch:
                        case ControlType.AnalysisSearch:
                        case ControlType.CdsSearch:
                        case ControlType.IssuerRatingsSearch:
                        case ControlType.GisFinderSearch:
                        case ControlType.DzResearchSearch:
                        case ControlType.GarveliaResearchSearch:
                            SearchRequestDataInfoObject[] request;
                            SearchRequestDataInfoObject hiddenRequest = null;
                            SearchRequestDataInfoObject allRequest = null;
                            
                            // Optional provider parameters are attached to the main and the hidden
                            // request.
                            AdditionalXmlParameter[] additionalSoapParameters = GetAdditionalXMLParameterForSearch(actualTabControlType);
                            if (additionalSoapParameters == null) {
                                allRequest = new SearchRequestDataInfoObject("search", query, startIndex * 50, 50, sortField, sortAscending, null, false);
                            }
                            else {
                                allRequest = new SearchRequestDataInfoObject("search", query, startIndex * 50, 50, sortField, sortAscending, additionalSoapParameters, false);
                            }
                            // With a hidden query the request array has two entries, the main one
                            // first; the reply handler finds the hidden one by its id
                            // "hiddenSearch", not by position.
                            if (hiddenMetadataQuery != null)
                            {
                                if (additionalSoapParameters == null) {
                                    hiddenRequest = new SearchRequestDataInfoObject("hiddenSearch", hiddenMetadataQuery, 1, 0, null, true, null, false);
                                }
                                else {
                                    hiddenRequest = new SearchRequestDataInfoObject("hiddenSearch", hiddenMetadataQuery, 1, 0, null, true, additionalSoapParameters, false);
                                }
                                request = new SearchRequestDataInfoObject[2];
                                request[0] = allRequest;
                                request[1] = hiddenRequest;
                            }
                            else
                            {
                                request = new SearchRequestDataInfoObject[1];
                                request[0] = allRequest;
                            }

                            MarketManager.Ui.Search.Wrapper.SearchEngine.TraceQuery(query, actualTabControlType);
                       
                            
                            // The cache records the run as running for this page before the
                            // request is sent.
                            searchResultCache.SetStatusRunning(GetSearchSecTypeKeyByControlType(actualTabControlType), pageIndex, isPaging);

                            // The reply goes to SearchServer_SearchReceive.
                            this.datacore.SearchServer.DoSearch("DefaultSearch", searchReceiveDelegate, finder, request, this);
                            

                            AppUtils.Logger.Info("Suche für " + actualTabControlType.ToString() + " gestartet.");
                            break;
                        case ControlType.CommonSearch:
                            // The common search uses its own query from the common sub control,
                            // not the one built above.
                            query = ((RtsCommonSearch)subControl).GetRequestQueryCommon();
                            
                            MarketManager.Ui.Search.Wrapper.SearchEngine.TraceQuery(query, ControlType.CommonSearch);

                            InstrumentTypeEnum commonSearchFilter = InstrumentTypeEnum.Unspecified;
                            // The selected result tab's type code is parsed ignoring case; with
                            // none, the filter stays Unspecified.
                            if (!string.IsNullOrEmpty(this.CurrentCommonSearchFilterType))
                                commonSearchFilter = (InstrumentTypeEnum)Enum.Parse(typeof(InstrumentTypeEnum), CurrentCommonSearchFilterType, true);

                            // First run without counts yet: one request covering all common-search
                            // instrument types, so the reply can fill the count of each result
                            // tab.
                            if (this.searchResultCache.CommonSearch.IsSearchRunningForFirstTime && (!this.searchResultCache.CommonSearch.IsCountSetted))
                            {
                                SearchRequestDataInfoObjectCommonSearch commonRequest = new SearchRequestDataInfoObjectCommonSearch("RTS_CommonSearch", query, startIndex * 50, 50, sortField, sortAscending, SearchEngine.SearchFieldsForCommonSearch, SearchEngine.InstrumentTypesForCommonSearch, commonSearchFilter);

                                commonRequest.Currencies = ((RtsCommonSearch)subControl).GetCurrencies();
                                commonRequest.Countries = ((RtsCommonSearch)subControl).GetMarkets();

                                datacore.SearchServer.DoCommonSearch("RTS_CommonSearch", SearchServer_CommonSearchSearchReceive, commonRequest, this);
                            }
                            else
                            {
                                // Later runs ask only for the selected result tab's type; with no
                                // selected type no request is sent, and the status below is set to
                                // running all the same.
                                if (!string.IsNullOrEmpty(CurrentCommonSearchFilterType))
                                {
                                    SearchRequestDataInfoObjectCommonSearch commonRequest = null;

                                    // The MSC tab sends all instrument types with DoOnlyMscSearch
                                    // set instead of a single type.
                                    if (CurrentCommonSearchFilterType != InstrumentTypeEnum.MSC.ToString())
                                        commonRequest = new SearchRequestDataInfoObjectCommonSearch("RTS_CommonSearch", query, startIndex * 50, 50, sortField, sortAscending, SearchEngine.SearchFieldsForCommonSearch, new InstrumentTypeEnum[] { commonSearchFilter }, commonSearchFilter);
                                    else
                                    {
                                        commonRequest = new SearchRequestDataInfoObjectCommonSearch("RTS_CommonSearch", query, startIndex * 50, 50, sortField, sortAscending, SearchEngine.SearchFieldsForCommonSearch, SearchEngine.InstrumentTypesForCommonSearch, commonSearchFilter);
                                        commonRequest.DoOnlyMscSearch = true;
                                    }

                                    commonRequest.Currencies = ((RtsCommonSearch)subControl).GetCurrencies();
                                    commonRequest.Countries = ((RtsCommonSearch) subControl).GetMarkets();

                                    datacore.SearchServer.DoCommonSearch("RTS_CommonSearch", SearchServer_CommonSearchSearchReceive, commonRequest, this);
                                }
                            }
                            this.searchResultCache.CommonSearch.Set(LastRunStatus.Running, pageIndex, isPaging);
                            AppUtils.Logger.Info("Suche für Allgemeine Suche gestartet.");
                            break;
                    }

                    this.initialSortSearchCount++;
                }

            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("RtsMainSearchControlEx: Fehler in PerformSearch." + Environment.NewLine + ex.ToString());
            }

        }

        private void SearchServer_SearchReceive(SearchRequestResult[] result, SearchRequestFinder finder)
        {
            // Reply for detail searches: disposes the previous results, picks the main and the
            // hidden result, updates the filters, stores the hits in the cache and shows them with
            // a new info label.
            if (IsDisposed)
                return;

            // No results at all: zero counts are shown, the grid is hidden and input unlocked;
            // lastResults keeps the previous results.
            if (result.Length < 1)
            {
                CreateInfoTextLabel(0, 0, 0);
                SearchResultPanelVisibleFalse();
                EnableUserInputControl();
                return;
            }

            foreach (var item in this.lastResults)
            {
                item.Dispose();
            }
            this.lastResults = result;

            AppUtils.Logger.Info("Schnittstellenantwort für Detailsuche.");
            
            // A finder with no consumer mapping is logged and ends the handling here.
            MetadataConsumer secType = GetSearchSecTypeBySearchRequestFinder(finder);
            if (secType == MetadataConsumer.Unknown)
            {
                AppUtils.Logger.Info("Error: Unbekannter SecType bei SearchServer_SearchReceive.");
                return;
            }
            // Certificate replies with a leverage-product query update the WarrantCertificate
            // filters, matching the split made in the filter update.
            if (secType == MetadataConsumer.Certificate)
            {
                if (result[0].Query.Contains("dzIsLeverageProduct=='True'"))
                    secType = MetadataConsumer.WarrantCertificate;
            }

            try
            {
                SearchRequestResult searchResult = null;
                // Two results: the hidden one, found by id in either position, only refreshes
                // filters; the other is the main result.
                if (result.Length > 1)
                {
                    SearchRequestResult hiddenResult = null;

                    if (result[0].Id.Equals("hiddenSearch"))
                    {
                        searchResult = result[1];
                        hiddenResult = result[0];
                    }
                    else if (result[1].Id.Equals("hiddenSearch"))
                    {
                        searchResult = result[0];
                        hiddenResult = result[1];
                    }
                    
                    searchParameters.UpdateFilters(secType, ((SearchRequestResultBase) hiddenResult).Metadata, true);
                }
                else
                {
                    searchResult = result[0];
                }

                // No instruments: zero counts are shown, but the filters still take the main
                // result's metadata.
                if(searchResult.Instruments.Count < 1)
                {
                    CreateInfoTextLabel(0, 0, 0);
                    SearchResultPanelVisibleFalse();
                    searchParameters.UpdateFilters(secType, ((SearchRequestResultBase)searchResult).Metadata);
                    return;
                }
                searchParameters.UpdateFilters(secType, ((SearchRequestResultBase)searchResult).Metadata);
                ultraExpandableGroupBoxResult.Text = AppUtils.Translations["UNIVERSAL.Suchergebnisse"];
                // Stores this page's instruments and the total for the type.
                searchResultCache.AddNewSearchResult(secType, searchResult.Instruments, searchResult.Total);

                // Records which analysis finder answered, so DisplaySearchResult can pick the
                // extra field id.
                if (finder == SearchRequestFinder.AggregatedAnalysisSearch)
                    searchResultCache.AnalysisSearch.IsAggregated = true;
                else if (finder == SearchRequestFinder.AnalysisSearch)
                    searchResultCache.AnalysisSearch.IsAggregated = false;

                // Shows the page first, then unlocks input and writes the label with the reply's
                // count, offset and total.
                DisplaySearchResult();
                EnableUserInputControl();

                CreateInfoTextLabel(searchResult.Count, searchResult.Offset, searchResult.Total);
            }
            catch (Exception ex)
            {
                // On any error the grid is hidden and the label shows the no-response text.
                EnableUserInputControl();
                SearchResultPanelVisibleFalse();
                CreateInfoTextLabel(null, null, null, true);
                AppUtils.Logger.Info(ex.ToString());
            }
        }

        private void searchClient_FailCallback(object sender, EventArgs e)
        {
            // Failure from the fund search client: the label shows the no-response text, input is
            // unlocked and the grid hidden. Dispose detaches this handler from that client.
            if (IsDisposed)
                return;

            AppUtils.Logger.Info("Suche - Fehler von Schnittstelle zurück bekommen.");

            tabContent.ResultLabel.Text = "";

            CreateInfoTextLabel(null, null, null, true);
            EnableUserInputControl();

            SearchResultPanelVisibleFalse();
        }
        
        private void SearchServer_CommonSearchSearchReceive(SearchRequestResult[] result, SearchRequestFinder finder)
        {
            // Reply for the common search. On a first run it stores each instrument type's total
            // from the result ids; it then lists the instruments of the result whose id is the
            // selected tab's type code and shows them.
            if (IsDisposed)
                return;

            if (result.Length < 1)
            {
                CreateInfoTextLabel(0, 0, 0);
                SearchResultPanelVisibleFalse();
                EnableUserInputControl();
                return;
            }

            // A reply in which no result has instruments counts as no hits; the cache and
            // lastResults keep their previous contents.
            bool fakeResult = true;
            foreach (var item in result)
            {
                if (item.Instruments.Count > 0)
                {
                    fakeResult = false;
                    break;
                }
            }

            if (fakeResult)
            {

                CreateInfoTextLabel(0, 0, 0);
                SearchResultPanelVisibleFalse();
                return;
            }

            foreach (var item in lastResults)
            {
                item.Dispose();
            }
            lastResults = result;

            AppUtils.Logger.Info("Schnittstellenantwort für Detailsuche.");

            try
            {
                ultraExpandableGroupBoxResult.Text = AppUtils.Translations["UNIVERSAL.Suchergebnisse"];

                // The cache is reset before filling, so a failure below leaves it at
                // RunWithNoMatch with a total of 0.
                searchResultCache.CommonSearch.AllRowsCount = 0;
                searchResultCache.CommonSearch.LastRunResult = LastRunStatus.RunWithNoMatch;
                searchResultCache.CommonSearch.FieldList = new FieldLists();

                // Result ids are instrument type codes; a result with id "BND" and total 7 sets
                // CountBND to 7, and ids without a case are ignored.
                if (searchResultCache.CommonSearch.IsSearchRunningForFirstTime)
                {
                    foreach (SearchRequestResult r in result)
                    {
                        switch (r.Id)
                        {
                            case "MER": searchResultCache.CommonSearch.CountMER = r.Total; break;
                            case "GNS": searchResultCache.CommonSearch.CountGNS = r.Total; break;
                            case "CUR": searchResultCache.CommonSearch.CountCUR = r.Total; break;
                            case "MK": searchResultCache.CommonSearch.CountMK = r.Total; break;
                            case "BND": searchResultCache.CommonSearch.CountBND = r.Total; break;
                            case "FND": searchResultCache.CommonSearch.CountFND = r.Total; break;
                            case "FUT": searchResultCache.CommonSearch.CountFUT = r.Total; break;
                            case "IND": searchResultCache.CommonSearch.CountIND = r.Total; break;
                            case "ETF": searchResultCache.CommonSearch.CountETF = r.Total; break;
                            case "LME": searchResultCache.CommonSearch.CountLME = r.Total; break;
                            case "OPT": searchResultCache.CommonSearch.CountOPT = r.Total; break;
                            case "WNT": searchResultCache.CommonSearch.CountWNT = r.Total; break;
                            case "CER": searchResultCache.CommonSearch.CountCER = r.Total; break;
                            case "STK": searchResultCache.CommonSearch.CountSTK = r.Total; break;
                            case "MSC": searchResultCache.CommonSearch.CountMSC = r.Total; break;
                        }
                    }

                    // While IsCountSetted stays true, PerformSearch sends no all-types request.
                    searchResultCache.CommonSearch.IsCountSetted = true;
                }
                
                // Instrumente in FieldList eintragen
                SearchRequestResult searchResult = null;
                // The shown result is the one whose id equals CurrentCommonSearchFilterType; with
                // no match searchResult stays null, the loop below throws and the catch shows the
                // no-response text.
                foreach (SearchRequestResult queryId in result)
                {
                    if (queryId.Id == CurrentCommonSearchFilterType)
                    {
                        searchResult = queryId;
                        break;
                    }
                }

                foreach (string instrument in searchResult.Instruments)
                {
                    searchResultCache.CommonSearch.FieldList.Add(instrument);
                }

                // Total, count and offset of that result feed the info label.
                searchResultCache.CommonSearch.AllRowsCount = searchResult.Total;
                
                int allRowsCount = searchResultCache.CommonSearch.AllRowsCount;
                int count = searchResult.Count;
                int offset = searchResult.Offset;

                searchResultCache.CommonSearch.LastRunResult = LastRunStatus.RunWithMatch;

                EnableUserInputControl();
                CreateInfoTextLabel(count, offset, allRowsCount);

                DisplaySearchResult();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("MM.Ui.Search.SearchServer_CommonSearchSearchReceive: Fehler bei der Auswertung vom Suchergebnis.");
                AppUtils.Logger.Info(ex.ToString());
                EnableUserInputControl();
                SearchResultPanelVisibleFalse();
                CreateInfoTextLabel(null, null, null, true);
            }
        }

        public MarketManager.Data.DataCore DataCore
        {
            get
            {
                // Search requests and permission checks read the backing field directly.
                return this.datacore;
            }
            set
            {
                this.datacore = value;
            }
        }

        #region ISetDataObjectControl Members

        private void ApplySerializedProperties(SearchSerializableProperties properties)
        {
            // Selects the tab named by the properties' ControlType and lets its sub control load
            // them; null properties are ignored.
            if (properties == null) return;
            this.SelectTabInput(properties.ControlType.ToString());
            // Runs after the selection, so it reaches the sub control built for that tab.
            this.CurrentSearchSubControl.TryLoadExternalProperties(properties);
        }

        #endregion

        #region Printing

        internal void Print(ToolbarsHelper.ToolClickEventArgs e)
        {
            SearchResultPanel.SearchResultcontrol.Print(e);
        }

        #endregion

        #region IReportObject Members

        public IReportObject[] GetReportObjects()
        {
            // Report objects come from the result grid; null without one.
            if (this.SearchResultPanel.SearchResultcontrol != null)
            {
                return this.SearchResultPanel.SearchResultcontrol.GetReportObjects();
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region ISetDataObjectControl Members

        public void SetDataObject(DataObject dataObject)
        {
            // Only SearchDataObject instances are applied; other data objects are ignored.
            if (dataObject is SearchDataObject)
            {
                SearchDataObject search = dataObject as SearchDataObject;
                if (search != null)
                {
                    this.ApplySerializedProperties(search.Properties);
                }
            }
        }

        #endregion

        internal void SetSearchProperties(string instrument, SecType sectype)
        {
            // Builds search properties for an instrument and applies them like a dropped data
            // object, with the instrument string used for each of the base value's four values.
            // Example: an Option gives the FuturesSearch tab with underlyingVwdcode equal to the
            // instrument; a Stock gives the analysis tab with a searchstring term; warrants and
            // certificates get only the tab.
            MarketManager.Ui.Search.Wrapper.LinkedTerms terms = new MarketManager.Ui.Search.Wrapper.LinkedTerms();
            SearchDataObject dataObject = new SearchDataObject();
            SearchSerializableProperties properties = new SearchSerializableProperties();

            properties.BaseValue = new BaseValue(instrument, instrument, instrument, instrument);
            properties.UnderlyingBaseValueInUse = true;
            properties.BaseValue.Name = instrument;
            properties.SelectedBaseValueSearchString = instrument;

            // Sec types without a case keep the ControlType a new SearchSerializableProperties
            // starts with.
            switch (sectype)
            {
                case SecType.Option:
                    properties.FutureAndOptionProperties.RequestedServiceType = Service.Option;
                    terms.Add(new Term("underlyingVwdcode", Operator.Equal, instrument));
                    properties.LinkedTerms.Add(terms);
                    properties.ControlType = ControlType.FuturesSearch;
                    break;
                case SecType.Future:
                    properties.ControlType = ControlType.LeverageProductsSearch;
                    terms.Add(new Term("underlyingVwdcode", Operator.Equal, instrument));
                    properties.LinkedTerms.Add(terms);
                    properties.FutureAndOptionProperties.RequestedServiceType = Service.Future;
                    break;
                case SecType.Warrant:
                    properties.ControlType = ControlType.WarrantSearch;
                    break;
                case SecType.Stock:
                    properties.ControlType = ControlType.AnalysisSearch;
                    terms.Add(new Term("searchstring", Operator.Equal, instrument));
                    properties.LinkedTerms.Add(terms);
                    break;
                case SecType.Certificate:
                    properties.ControlType = ControlType.CertificateSearch;
                    break;
            }

            dataObject.Properties = properties;
            SetDataObject(dataObject);
        }

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // Detaches event handlers, then releases field managers, the sub control, the result
            // panel, the parameters and the kept results before the base class disposes.
            MarketManager.Core.AppUtils.Logger.Info("MainSearchControlEx: Beginn Dispose");

            // Handlers are detached even when disposing is false.
            RemoveEvents();
            if (disposing)
            {
                if (fieldManager != null)
                {
                    fieldManager.RemoveFromCache();
                    fieldManager = null;
                }
                if (fieldManagerAggregatedRSCFinder != null)
                {
                    fieldManagerAggregatedRSCFinder.RemoveFromCache();
                    fieldManagerAggregatedRSCFinder = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }

                if (subControl != null)
                {
                    // A fund sub control's search client also carries this control's fail handler,
                    // which is removed first.
                    if (subControl is RtsFundSearch)
                    {
                        FundSearchWrapper search = ((RtsFundSearch)subControl).SearchClient;
                        search.FailCallback -= new EventHandler(searchClient_FailCallback);
                    }
                    DisposeSubControl();
                }

                if (Owner != null)
                {
                    this.Owner = null;
                }

                if (_searchResultPanel != null)
                {
                    _searchResultPanel.Dispose();
                    _searchResultPanel = null;
                }

                if (this.pictureBoxExpand != null)
                {
                    this.pictureBoxExpand.Click -= new EventHandler(expandBox_Click);
                    this.pictureBoxExpand = null;
                }

                if (this.searchParameters != null)
                {
                    this.searchParameters.Dispose();
                    this.searchParameters = null;
                }

                // Both result arrays are disposed here, as the reply handlers keep them until the
                // next reply.
                if (this.lastResults != null)
                {
                    foreach (var item in lastResults)
                    {
                        item.Dispose();
                    }
                    this.lastResults = null;
                }

                if (this.lastUpdateFilters != null)
                {
                    foreach (var item in lastUpdateFilters)
                    {
                        item.Dispose();
                    }
                    this.lastUpdateFilters = null;
                }
                if (this.analysisDetailControlManager != null)
                {
                    this.analysisDetailControlManager.Dispose();
                    this.analysisDetailControlManager = null;
                }
                this.searchReceiveDelegateUpdateFilter = null;
            }

            base.Dispose(disposing);
            MarketManager.Core.AppUtils.Logger.Info("MainSearchControlEx: Ende Dispose");
        }

        #endregion

        #region IConnectableControl Members

        public void Connect()
        {
            // Forwards to the result grid when both panel and grid exist; otherwise does nothing.
            bool ok = this.SearchResultPanel != null && this.SearchResultPanel.SearchResultcontrol != null;
            if (ok)
            {
                this.SearchResultPanel.SearchResultcontrol.Connect();
            }
        }

        public void Disconnect()
        {
            // Same guard as Connect.
            bool ok = this.SearchResultPanel != null && this.SearchResultPanel.SearchResultcontrol != null;

            if (ok)
            {
                this.SearchResultPanel.SearchResultcontrol.Disconnect();
            }
        }

        #endregion

        public void ApplyAppearance(SearchConfigAppearance configAppearance, SearchContentAppearance contentAppearance)
        {
            // Stores the appearances and, once initialized, applies them to the input tabs, the
            // waiting label, this control, the result grid, the sub control and the header text
            // box. With no sub control yet, one is built now and the tab change replayed, since
            // CurrentSearchSubControl builds none before an appearance is stored.
            this.configAppearance = configAppearance;
            this.contentAppearance = contentAppearance;
            this.isAppliedAppearance = true;
            // Before Initialize only the waiting label is styled; Initialize calls this method
            // again with the stored values.
            if (this.isInitialized)
            {
                tabContent.SearchConfigAppearance = this.configAppearance;

                // Uses the field, which Initialize has filled through SearchResultPanel by the
                // time isInitialized is true.
                this._searchResultPanel.ContentAppearance = this.contentAppearance;
                AppearanceUtil.ApplyAppearance(this.tabInput, this.configAppearance);
                AppearanceUtil.ApplyAppearance(this.ulbWaiting, this.configAppearance);
                AppearanceUtil.ApplyAppearance(this, this.configAppearance);
                
                if (this.SearchResultPanel != null)
                {
                    if (this.SearchResultPanel.SearchResultcontrol != null)
                    {
                        if (this.SearchResultPanel.SearchResultcontrol.ResultGrid != null)
                        {
                            this.SearchResultPanel.SearchResultcontrol.ResultGrid.ApplyAppearance(this.contentAppearance);
                        }
                    }
                }

                // When no sub control exists, the replayed tab change builds it and its page and
                // starts the first search or filter update.
                if (this.subControl != null)
                {
                    this.CurrentSearchSubControl.SetAppearance(this.configAppearance, this.contentAppearance);
                }
                else if (this.CurrentSearchSubControl != null)
                {
                    // The tab selected while the window had no look yet (Initialize ran in the constructor,
                    // the metadata being there) made no sub control: it is made now, and its page.
                    tabInput_SelectedTabChanged(this.tabInput, new SelectedTabChangedEventArgs(null, this.tabInput.SelectedTab));
                }

                if (this.rtsTextBox != null)
                {
                    AppearanceUtil.ApplyAppearance(this.rtsTextBox, this.configAppearance, true);
                }

                if (this.analysisDetailControlManager != null)
                {
                    // The analysis manager gets the owner's current serializable properties.
                    this.analysisDetailControlManager.MyMainSearchControlProperties = this.owner.SerializableProperties;
                }

                // The expand icon follows the new theme.
                UpdateImages();
            }
            else
            {
                AppearanceUtil.ApplyAppearance(this.ulbWaiting, this.configAppearance);
            }
        }

        /// <summary>
        /// Created in the constructor when an owner is given; the double-click handler opens
        /// analysis windows through it.
        /// </summary>
        private AnalysisControlManager analysisDetailControlManager = null;


        public void UpdateImages()
        {
            // Takes the expand icon from the configured theme; with no theme the box shows no
            // image and keeps its size. Nothing happens before the expand box exists.
            if (this.pictureBoxExpand != null)
            {
                MarketManager.Ui.Look.Theme theme;
                if (IAppearanceEx.TryGetTheme(this.configAppearance, out theme))
                {
                    this.expandIcon = theme.GetImage(MarketManager.Ui.Look.ImageId.Expand);
                    this.pictureBoxExpand.Image = this.expandIcon;
                    this.pictureBoxExpand.Size = this.expandIcon.Size;
                    // Same four-pixel widening as when the box is created.
                    this.pictureBoxExpand.Width += 4;
                }
                else
                {
                    this.pictureBoxExpand.Image = null;
                }
            }
        }

        #region Eventhandler

        private void SearchResultcontrol_QuoteListColumnSortChanged(object sender, QuoteListColumnSortChangedEventArgs e)
        {
            // User sort on a grid column: records field and direction in the sub control and in
            // the cache's SortInfo for the shown result tab, then sorts locally or queries again.
            // Any direction other than Descending counts as ascending.
            CurrentSearchSubControl.UpdateSortInfo(CurrentSearchResultControlType, e.Column.FieldName, !(e.Column.SortDirection == SortDirection.Descending));

            SortInfo info = null;
            
            if (searchResultCache.SortInfo.ContainsKey(CurrentSearchResultControlType))
            {
                info = searchResultCache.SortInfo[CurrentSearchResultControlType];
            }

            if (info != null)
            {
                // Same column: only the direction changes; another column: a new SortInfo replaces
                // the old one.
                if (info.Column.FieldName.Equals(e.Column.FieldName))
                {
                    info.Column.SortDirection = e.Column.SortDirection;
                }
                else
                {
                    info = new SortInfo(CurrentSearchResultControlType, e.Column);
                }
            }
            else
            {
                info = new SortInfo(CurrentSearchResultControlType, e.Column);
            }

            if (!searchResultCache.SortInfo.ContainsKey(this.CurrentSearchResultControlType))
            {
                searchResultCache.SortInfo.Add(CurrentSearchResultControlType, info);
            }
            else
            {
                searchResultCache.SortInfo[CurrentSearchResultControlType] = info;
            }
            bool sortIsAscending = (info.Column.SortDirection == SortDirection.Ascending ? true : false);
            // Handled stops the grid's own handling, and the column gets the stored direction.
            e.Handled = true;
            e.Column.SortDirection = info.Column.SortDirection;
            // Example: CurrentPageIndex 2 queries page 2 again with the new sort; -1 sorts the
            // rows already loaded.
            if (this.CurrentPageIndex < 0)
            {
                SearchResultPanel.SearchResultcontrol.SortResultGrid();
            }
            else
            {
                PerformSearchByValidTerms(this.CurrentPageIndex, true);
            }
            return;
        }

        private void SearchResultcontrol_QuoteListCellDoubledClicked(object sender, CellClickedEventArgs e)
        {
            // Double click on a result row. Analysis rows open the analysis detail window;
            // research rows open the research view with tab name, address and title, plus the
            // publication date for the Garvelia tab. Other types leave the event unhandled.
            switch (this.actualTabControlType)
            {
                case ControlType.AnalysisSearch:
                    this.analysisDetailControlManager.OpenAnalysisDetailWindow(e.Instrument, this.contentAppearance);
                    e.Handled = true;
                    break;
                case ControlType.DzResearchSearch:
                case ControlType.GarveliaResearchSearch:
                    string title = String.Empty;
                    string uriString = String.Empty;
                    string moreparamsfield = String.Empty;
                    string tabName = String.Empty;
                    if (this.actualTabControlType == ControlType.DzResearchSearch)
                    {
                        title = "GisResearchSearch_title";
                        uriString = "GisResearchSearch_url";
                        tabName = "DZResearch";
                    }
                    else if (this.actualTabControlType == ControlType.GarveliaResearchSearch)
                    {
                        title = "GarveliaResearchSearch_title";
                        uriString = "GarveliaResearchSearch_url";
                        moreparamsfield = "GarveliaResearchSearch_publicationDate";
                        tabName = "GarveliaResearch";
                    }
                    DataObject obj = new DataObject();

                    string uri = String.Empty;
                    string docName = String.Empty;
                    DateTime publicationDate = DateTime.MinValue;
                    // Title and address are read from the field cache for the clicked instrument;
                    // missing fields leave empty strings.
                    Field fld = MainUi.Instance.DataCore.FieldServer.FieldCache[e.Instrument, title];
                    if (fld != null && fld.Value != null)
                    {
                        docName = fld.Value.ToString();
                    }
                    Field fld2 = MainUi.Instance.DataCore.FieldServer.FieldCache[e.Instrument, uriString];
                    if (fld2 != null && fld2.Value != null)
                    {
                        uri = fld2.Value.ToString();
                    }
                    if (this.actualTabControlType == ControlType.DzResearchSearch)
                    {
                        // Research view data here is tab name, address and title.
                        string[] param2 = { tabName, uri, docName };
                        obj.SetData(param2);
                        MainUi.Instance.ShowControl(ControlType.ResearchView, obj);
                    }
                    else
                    {
                        // The publication date is used only when the field holds a date; otherwise
                        // DateTime.MinValue is sent, formatted by ToString.
                        Field fldD = MainUi.Instance.DataCore.FieldServer.FieldCache[e.Instrument, moreparamsfield];
                        if (fldD != null && fldD.Value != null)
                        {
                            if (fldD.IsDateTimeValue)
                            {
                                publicationDate = fldD.DateTimeValue;
                            }
                        }
                        string[] param = { tabName, uri, docName, publicationDate.ToString() };
                        obj.SetData(param);
                        MainUi.Instance.ShowControl(ControlType.ResearchView, obj);
                    }
                    e.Handled = true;
                    break;
                default:
                    break;
            }
            
        }

        internal void ShowBookmarkControl()
        {
            // Opens the bookmark window with the live sub control's terms, type, shown result tab,
            // sort field id and direction, and the current SearchVersion. Needs a live sub
            // control.
            SearchSerializableProperties properties = new SearchSerializableProperties();
            RtsBaseSearchSubControl subControl = this.subControl;

            properties.LinkedTerms.AddRange(subControl.GetTerms(false));
            properties.ControlType = this.actualTabControlType;
            // The sub control's OwnerControl supplies the shown result tab key, which also selects
            // its sort info.
            properties.SelectedResultTabStr = subControl.OwnerControl.CurrentSearchResultControlType;
            properties.SortedByField = subControl.GetSortInfo(properties.SelectedResultTabStr).FieldId;
            properties.SortAscending = subControl.GetSortInfo(properties.SelectedResultTabStr).SortAscending;
            properties.Version = SearchVersion;

            SearchDataObject dataObject = new SearchDataObject(properties);
            MainUi.Instance.ShowControl(ControlType.Bookmarks, dataObject);
        }

        internal void SaveAsNewBookMark()
        {
            // Saves the current search as a new bookmark through a temporary bookmark control,
            // which gets a handle and the search title first and is disposed after saving.
            if (MainUi.Instance != null)
            {
                SearchDataObject dataObject = new SearchDataObject(this.CurrentSearchSubControl.SerializableProperties);
                Control ctrl = MainUi.Instance.CreateControl(ControlType.Bookmarks, dataObject);
                if (!ctrl.IsHandleCreated)
                {
                    ctrl.CreateControl();
                }
                ctrl.Text = this.GetCurrentSearchTitle();
                MainUi.Instance.SaveAsNewBookmark(ctrl as ISerializableControl);

                if (ctrl != null) ctrl.Dispose();
            }
        }

        private void SearchResultcontrol_GetReportHeader(object sender, ref ReportTable reportHeader, ref bool handled)
        {
            // The report header is built by SearchEngine for the sub control's type.
            SearchEngine.CreateReportHeader(ref reportHeader, ref handled, this.CurrentSearchSubControl.ControlType);
        }

        private string GetCurrentSearchTitle()
        {
            // Translated results caption followed by the translation keyed by the control type
            // name.
            string result = AppUtils.Translations["UNIVERSAL.Suchergebnisse"] + " " + AppUtils.Translations[this.CurrentSearchSubControl.ControlType.ToString()];
            return result;
        }
        #endregion

        private void DisplaySearchResult()
        {
            // Shows the cached page of the current input type: makes the panel visible, unlocks
            // the result tabs, puts the grid into an empty selected result tab, calls SetData with
            // page size 50 and marks the sort column. The common search also sets tab counts and,
            // on its first run, selects the first result tab.
            bool fireTabSelectedChangedEvent = _searchResultPanel.FireTabSelectedChangedEvent;
            // FireTabSelectedChangedEvent is off only while the panel becomes visible and is then
            // restored, so that step does not reach SearchResultPanel_TabSelectedChangedHandler.
            _searchResultPanel.FireTabSelectedChangedEvent = false;
            _searchResultPanel.Visible = true;
            _searchResultPanel.FireTabSelectedChangedEvent = fireTabSelectedChangedEvent;

            this.printHeaderInfo = null;

            UnLockCurrentTabControl();
            UltraTab tab = this.CurrentSelectedSearchResultPanelTab;

            // The panel's ActualTab names the result tab the data belongs to and becomes
            // CurrentSearchResultControlType in SetData.
            string currentShownSearchPanelTab = _searchResultPanel.ActualTab;

            if (SearchResultPanel.Controls.Count > 0)
            {
                // Add Tab

                if (tab != null)
                {
                    // The grid control is moved into the selected result tab's page only when that
                    // page is empty.
                    if (tab.TabPage.Controls.Count == 0)
                        tab.TabPage.Controls.Add(SearchResultPanel.SearchResultcontrol);
                }

                switch (this.CurrentSearchSubControl.ControlType)
                {
                    case ControlType.EquitySearch:
                        SetData(searchResultCache.EquitiesSearch.AllRowsCount, 50, searchResultCache.EquitiesSearch.SelectedPageIndex, searchResultCache.EquitiesSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.AnalysisSearch:
                        // Non-aggregated analysis results pass
                        // "AnalysisSearch_UnderlyingGalsatoCode" as selected instrument field;
                        // aggregated ones pass none.
                        if (this.searchResultCache.AnalysisSearch.IsAggregated)
                        {
                            SetData(searchResultCache.AnalysisSearch.AllRowsCount, 50, searchResultCache.AnalysisSearch.SelectedPageIndex, searchResultCache.AnalysisSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        }
                        else
                        {
                            SetData(searchResultCache.AnalysisSearch.AllRowsCount, 50, searchResultCache.AnalysisSearch.SelectedPageIndex, searchResultCache.AnalysisSearch.FieldList, currentShownSearchPanelTab, "AnalysisSearch_UnderlyingGalsatoCode");
                        }
                        break;
                    case ControlType.IssuerRatingsSearch:
                        SetData(searchResultCache.IssuerRatingsSearch.AllRowsCount, 50, searchResultCache.IssuerRatingsSearch.SelectedPageIndex, searchResultCache.IssuerRatingsSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.BondSearch:
                        SetData(searchResultCache.BondSearch.AllRowsCount, 50, searchResultCache.BondSearch.SelectedPageIndex, searchResultCache.BondSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.FundSearch:
                        SetData(searchResultCache.FundSearch.AllRowsCount, 50, searchResultCache.FundSearch.SelectedPageIndex, searchResultCache.FundSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.FuturesSearch:
                        SetData(searchResultCache.FuturesSearch.AllRowsCount, 50, searchResultCache.FuturesSearch.SelectedPageIndex, searchResultCache.FuturesSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    // LeverageProductsSearch shows the FuturesSearch cache entry, and
                    // WarrantCertificateSearch the CertificatesSearch entry.
                    case ControlType.LeverageProductsSearch:
                        SetData(searchResultCache.FuturesSearch.AllRowsCount, 50, searchResultCache.FuturesSearch.SelectedPageIndex, searchResultCache.FuturesSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.WarrantSearch:
                        SetData(searchResultCache.WarrantsSearch.AllRowsCount, 50, searchResultCache.WarrantsSearch.SelectedPageIndex, searchResultCache.WarrantsSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.WarrantCertificateSearch:
                        SetData(searchResultCache.CertificatesSearch.AllRowsCount, 50, searchResultCache.CertificatesSearch.SelectedPageIndex, searchResultCache.CertificatesSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.CertificateSearch:
                        SetData(searchResultCache.CertificatesSearch.AllRowsCount, 50, searchResultCache.CertificatesSearch.SelectedPageIndex, searchResultCache.CertificatesSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.GisFinderSearch:
                        SetData(searchResultCache.GisFinderSearch.AllRowsCount, 50, searchResultCache.GisFinderSearch.SelectedPageIndex, searchResultCache.GisFinderSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.CdsSearch:
                        SetData(searchResultCache.CdsSearch.AllRowsCount, 50, searchResultCache.CdsSearch.SelectedPageIndex, searchResultCache.CdsSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.DzResearchSearch:
                        SetData(searchResultCache.DzResearchSearch.AllRowsCount, 50, searchResultCache.DzResearchSearch.SelectedPageIndex, searchResultCache.DzResearchSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.GarveliaResearchSearch:
                        SetData(searchResultCache.GarveliaResearchSearch.AllRowsCount, 50, searchResultCache.GarveliaResearchSearch.SelectedPageIndex, searchResultCache.GarveliaResearchSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        break;
                    case ControlType.GlobalSearch:
                    case ControlType.CommonSearch:
                        SetData(searchResultCache.CommonSearch.AllRowsCount, 50, searchResultCache.CommonSearch.SelectedPageIndex, searchResultCache.CommonSearch.FieldList, currentShownSearchPanelTab, string.Empty);
                        // For the common search the print header is the category label; it is
                        // replaced below by the tab text when a result tab exists.
                        this.printHeaderInfo = this.CommonSearchFilterTypeFullName;
                        SetTabResultsCountAndEnableForCommonSearch();

                        if (searchResultCache.CommonSearch.IsSearchRunningForFirstTime)
                        {
                            // Moving to the first tab with hits here is not a user action. The flag
                            // stops SearchResultPanel_TabSelectedChangedHandler from clearing the
                            // first-run flags.
                            isSimulatingUserAction = true;
                            // The tab control's selection change goes to
                            // SearchResultPanel_TabSelectedChangedHandler, which searches for that
                            // tab; the first-run flag is cleared only afterwards.
                            Infragistics.Win.UltraWinTabControl.UltraTabControl searchResultTabControl = (Infragistics.Win.UltraWinTabControl.UltraTabControl)_searchResultPanel.Controls[0];
                            searchResultTabControl.PerformAction(UltraTabControlAction.SelectFirstTab);
                            isSimulatingUserAction = false;
                            searchResultCache.CommonSearch.IsSearchRunningForFirstTime = false;
                        }
                        
                        break;
                    default:
                        AppUtils.Logger.Info("Fehler MM.Ui.Search -> RTSMainSearchControlExSplitted: Unknown ControlType '" + CurrentSearchSubControl.ControlType.ToString() + "'");
                        break;
                }
                if (tab != null)
                    this.printHeaderInfo = tab.Text;

                SearchResultPanel.SearchResultcontrol.BringToFront();

                // The sort mark uses the sort info of the result tab SetData has just recorded.
                RtsBaseSearchSubControl.Sort sortInfo = CurrentSearchSubControl.GetSortInfo(CurrentSearchResultControlType);
                SearchResultPanel.SearchResultcontrol.SetSortColumn(sortInfo.FieldId, sortInfo.SortAscending);
            }
        }

        private void SetTabResultsCountAndEnableForCommonSearch()
        {
            // Writes each common result tab's hit count into its text and Tag and enables only
            // tabs with hits. Tabs with keys outside the known set are removed, and the selected
            // tab's type code is stored in the sub control's Tag.
            if (SearchResultPanel.Controls[0] is Infragistics.Win.UltraWinTabControl.UltraTabControl)
            {
                Infragistics.Win.UltraWinTabControl.UltraTabControl resultTabControl = SearchResultPanel.Controls[0] as Infragistics.Win.UltraWinTabControl.UltraTabControl;
                if (resultTabControl != null && resultTabControl.Tabs.Count > 0)
                {
                    for (int i = 0; i < resultTabControl.Tabs.Count; i++)
                    {
                        UltraTab tab = resultTabControl.Tabs[i];
                        switch (tab.Key)
                        {
                            case "CommonMSC":
                                // The translated name has a {0} placeholder; a count of 12 puts a
                                // line break and "(12)" there.
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountMSC + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountMSC;

                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.MSC.ToString();
                                break;
                            case "CommonMER":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountMER + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountMER;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.MER.ToString();
                                break;
                            case "CommonGNS":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountGNS + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountGNS;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.GNS.ToString();
                                break;
                            case "CommonCUR":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountCUR + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountCUR;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.CUR.ToString();
                                break;
                            case "CommonMK":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountMK + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountMK;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.MK.ToString();
                                break;
                            case "CommonCertificate":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountCER + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountCER;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.CER.ToString();
                                break;
                            case "CommonWarrant":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountWNT + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountWNT;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.WNT.ToString();
                                break;
                            case "CommonOption":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountOPT + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountOPT;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.OPT.ToString();
                                break;
                            case "CommonLME":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountLME + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountLME;
                                if (tab.Selected) this.subControl.Tag = "LME";
                                break;
                            case "CommonIndex":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountIND + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountIND;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.IND.ToString();
                                break;
                            case "CommonFuture":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountFUT + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountFUT;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.FUT.ToString();
                                break;
                            case "CommonFund":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountFND + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountFND;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.FND.ToString();
                                break;
                            case "CommonETF":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountETF + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountETF;
                                if (tab.Selected) this.subControl.Tag = "ETF";
                                break;
                            case "CommonBond":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountBND + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountBND;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.BND.ToString();
                                break;
                            case "CommonEquity":
                                tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(ControlType.CommonSearch, tab.Key).Replace("{0}", "\n(" + searchResultCache.CommonSearch.CountSTK + ")");
                                tab.Tag = searchResultCache.CommonSearch.CountSTK;
                                if (tab.Selected) this.subControl.Tag = InstrumentTypeEnum.STK.ToString();
                                break;
                            default:
                                AppUtils.Logger.Info("DetailSuche: Tab " + tab.Key + " wurde aus der serialisierten Common-Suche rausgenommen, da er nicht mehr hingehört.");
                                // Removing shifts the later tabs down, so i is stepped back to
                                // visit the tab that took this position.
                                resultTabControl.Tabs.Remove(tab);
                                tab = null;
                                i--;
                                break;
                        }
                         
                        if (tab != null)
                        {
                            // Tag holds the count as an int; 0 disables the tab.
                            if ((int)tab.Tag > 0)
                            {
                                tab.Enabled = true;
                            }
                            else
                            {
                                tab.Enabled = false;
                            }
                        }
                    }
                }
            }
        }

        private void ClearDisplaySearchResult()
        {
            try
            {
                // Resets a SearchResultControl found either in the selected result tab's page or
                // directly as the panel's first child; errors are logged.
                if (SearchResultPanel.Controls.Count > 0)
                {
                    if (SearchResultPanel.Controls[0] is Infragistics.Win.UltraWinTabControl.UltraTabControl)
                    {
                        if (((Infragistics.Win.UltraWinTabControl.UltraTabControl)SearchResultPanel.Controls[0]).SelectedTab.TabPage.Controls.Count > 0)
                        {
                            if (((Infragistics.Win.UltraWinTabControl.UltraTabControl)SearchResultPanel.Controls[0]).SelectedTab.TabPage.Controls[0] is MarketManager.Ui.Search.SearchResult.SearchResultControl)
                            {
                                MarketManager.Ui.Search.SearchResult.SearchResultControl resultControl = (MarketManager.Ui.Search.SearchResult.SearchResultControl)((Infragistics.Win.UltraWinTabControl.UltraTabControl)SearchResultPanel.Controls[0]).SelectedTab.TabPage.Controls[0];
                                resultControl.Reset();
                            }
                        }
                    }
                }

                if (SearchResultPanel.Controls.Count > 0)
                {
                    if (SearchResultPanel.Controls[0] is MarketManager.Ui.Search.SearchResult.SearchResultControl)
                    {
                        MarketManager.Ui.Search.SearchResult.SearchResultControl resultControl = (MarketManager.Ui.Search.SearchResult.SearchResultControl)SearchResultPanel.Controls[0];
                        resultControl.Reset();
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("MM.Ui.Search.RTSMainSearchControlExSplitted: Can not clear ResultGrid...");
                AppUtils.Logger.Info(ex.ToString());
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Holds designer components such as the tooltip manager; Dispose disposes it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Misc.UltraLabel ulbWaiting;
        /// <summary>
        /// Input tab control; its tab keys are parsed as ControlType names in this class.
        /// </summary>
        private MarketManager.Ui.Look.Controls.ThemeTabControl tabInput;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage utpShared;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpEquities;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpIssuerRatings;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpFunds;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpWarrants;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpCertificates;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpAnalysis;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpBonds;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpOptions;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpFutures;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpLeverageProducts;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpGisFinderSearch;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpCDSFinder;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpDZResearchFinder;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpGarveliaResearchFinder;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox pictureBoxExpand;
        /// <summary>
        /// Page of the keyless dummy tab added first; CurrentSearchSubControl builds no sub control
        /// for it and Initialize hides its tab.
        /// </summary>
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpInitializeDummy;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ttm;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl utpCommon;

        /// <summary>
        /// Designer setup: creates the tab pages, most placed off screen at -10000 and wired to
        /// ultraTabPageControl_Resize, adds the tabs with their keys in display order from the
        /// dummy tab through the common search to issuer ratings last, and docks the waiting label
        /// over the whole control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab10 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab11 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab12 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab13 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab14 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab15 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab16 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.utpInitializeDummy = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpEquities = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpIssuerRatings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpAnalysis = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpBonds = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpFunds = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpOptions = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpFutures = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpWarrants = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpLeverageProducts = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpCertificates = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpGisFinderSearch = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpCDSFinder = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpDZResearchFinder = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.utpGarveliaResearchFinder = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.tabInput = new MarketManager.Ui.Look.Controls.ThemeTabControl();
            this.utpShared = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ttm = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.ulbWaiting = new Infragistics.Win.Misc.UltraLabel();
            this.utpCommon = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ((System.ComponentModel.ISupportInitialize)(this.tabInput)).BeginInit();
            this.tabInput.SuspendLayout();
            this.SuspendLayout();
            // 
            // utpInitializeDummy
            // 
            this.utpInitializeDummy.Location = new System.Drawing.Point(-10000, -10000);
            this.utpInitializeDummy.Name = "utpInitializeDummy";
            this.utpInitializeDummy.Size = new System.Drawing.Size(945, 679);
            // 
            // utpEquities
            // 
            this.utpEquities.Location = new System.Drawing.Point(1, 23);
            this.utpEquities.Name = "utpEquities";
            this.utpEquities.Size = new System.Drawing.Size(945, 679);
            this.utpEquities.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpIssuerRatings
            // 
            this.utpIssuerRatings.Location = new System.Drawing.Point(1, 23);
            this.utpIssuerRatings.Name = "utpIssuerRatings";
            this.utpIssuerRatings.Size = new System.Drawing.Size(945, 679);
            this.utpIssuerRatings.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpAnalysis
            // 
            this.utpAnalysis.Location = new System.Drawing.Point(-10000, -10000);
            this.utpAnalysis.Name = "utpAnalysis";
            this.utpAnalysis.Size = new System.Drawing.Size(945, 679);
            this.utpAnalysis.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpBonds
            // 
            this.utpBonds.Location = new System.Drawing.Point(-10000, -10000);
            this.utpBonds.Name = "utpBonds";
            this.utpBonds.Size = new System.Drawing.Size(945, 679);
            this.utpBonds.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpFunds
            // 
            this.utpFunds.Location = new System.Drawing.Point(-10000, -10000);
            this.utpFunds.Name = "utpFunds";
            this.utpFunds.Size = new System.Drawing.Size(945, 679);
            this.utpFunds.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpOptions
            // 
            this.utpOptions.Location = new System.Drawing.Point(-10000, -10000);
            this.utpOptions.Name = "utpOptions";
            this.utpOptions.Size = new System.Drawing.Size(945, 679);
            this.utpOptions.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpFutures
            // 
            this.utpFutures.Location = new System.Drawing.Point(-10000, -10000);
            this.utpFutures.Name = "utpOptions";
            this.utpFutures.Size = new System.Drawing.Size(945, 679);
            this.utpFutures.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpWarrants
            // 
            this.utpWarrants.Location = new System.Drawing.Point(-10000, -10000);
            this.utpWarrants.Name = "utpWarrants";
            this.utpWarrants.Size = new System.Drawing.Size(945, 679);
            this.utpWarrants.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpLeverageProducts
            // 
            this.utpLeverageProducts.Location = new System.Drawing.Point(-10000, -10000);
            this.utpLeverageProducts.Name = "utpLeverageProducts";
            this.utpLeverageProducts.Size = new System.Drawing.Size(945, 679);
            this.utpLeverageProducts.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpCertificates
            // 
            this.utpCertificates.Location = new System.Drawing.Point(-10000, -10000);
            this.utpCertificates.Name = "utpCertificates";
            this.utpCertificates.Size = new System.Drawing.Size(945, 679);
            this.utpCertificates.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpGisFinderSearch
            // 
            this.utpGisFinderSearch.Location = new System.Drawing.Point(-10000, -10000);
            this.utpGisFinderSearch.Name = "utpCertificates";
            this.utpGisFinderSearch.Size = new System.Drawing.Size(945, 679);
            this.utpGisFinderSearch.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpCDSFinder
            // 
            this.utpCDSFinder.Location = new System.Drawing.Point(-10000, -10000);
            this.utpCDSFinder.Name = "utpCertificates";
            this.utpCDSFinder.Size = new System.Drawing.Size(945, 679);
            this.utpCDSFinder.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpDZResearchFinder
            // 
            this.utpDZResearchFinder.Location = new System.Drawing.Point(-10000, -10000);
            this.utpDZResearchFinder.Name = "utpDZResearch";
            this.utpDZResearchFinder.Size = new System.Drawing.Size(945, 679);
            this.utpDZResearchFinder.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // utpGarveliaResearchFinder
            // 
            this.utpGarveliaResearchFinder.Location = new System.Drawing.Point(-10000, -10000);
            this.utpGarveliaResearchFinder.Name = "utpDZResearch";
            this.utpGarveliaResearchFinder.Size = new System.Drawing.Size(945, 679);
            this.utpGarveliaResearchFinder.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // tabInput
            // 
            this.tabInput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.tabInput.Appearance = appearance1;
            this.tabInput.Controls.Add(this.utpShared);
            this.tabInput.Controls.Add(this.utpCommon);
            this.tabInput.Controls.Add(this.utpEquities);
            this.tabInput.Controls.Add(this.utpIssuerRatings);
            this.tabInput.Controls.Add(this.utpFunds);
            this.tabInput.Controls.Add(this.utpWarrants);
            this.tabInput.Controls.Add(this.utpCertificates);
            this.tabInput.Controls.Add(this.utpAnalysis);
            this.tabInput.Controls.Add(this.utpBonds);
            this.tabInput.Controls.Add(this.utpOptions);
            this.tabInput.Controls.Add(this.utpFutures);
            this.tabInput.Controls.Add(this.utpLeverageProducts);
            this.tabInput.Controls.Add(this.utpGisFinderSearch);
            this.tabInput.Controls.Add(this.utpCDSFinder);
            this.tabInput.Controls.Add(this.utpDZResearchFinder);
            this.tabInput.Controls.Add(this.utpGarveliaResearchFinder);
            this.tabInput.Controls.Add(this.utpInitializeDummy);
            this.tabInput.Location = new System.Drawing.Point(0, 0);
            this.tabInput.Name = "tabInput";
            this.tabInput.SharedControlsPage = this.utpShared;
            this.tabInput.Size = new System.Drawing.Size(949, 705);
            this.tabInput.TabIndex = 0;
            ultraTab1.TabPage = this.utpInitializeDummy;
            ultraTab1.Text = "Dummy für Initialize";
            ultraTab2.Key = "CommonSearch";
            ultraTab2.TabPage = this.utpCommon;
            ultraTab2.Text = "A&llgemeine Suche";
            ultraTab2.ToolTipText = "Allgemeine Suche";
            ultraTab3.Key = "EquitySearch";
            ultraTab3.TabPage = this.utpEquities;
            ultraTab3.Text = "&Aktien";
            ultraTab3.ToolTipText = "Aktiensuche";
            ultraTab4.Key = "IssuerRatingsSearch";
            ultraTab4.TabPage = this.utpIssuerRatings;
            ultraTab4.Text = "&Issuer Ratings";
            ultraTab4.ToolTipText = "Issuer Ratings Suche";
            ultraTab5.Key = "AnalysisSearch";
            ultraTab5.TabPage = this.utpAnalysis;
            ultraTab5.Text = "Anal&ysen";
            ultraTab5.ToolTipText = "Analysensuche";
            ultraTab6.Key = "BondSearch";
            ultraTab6.TabPage = this.utpBonds;
            ultraTab6.Text = "&Anleihen";
            ultraTab6.ToolTipText = "Anleihensuche";
            ultraTab7.Key = "FondSearch";
            ultraTab7.TabPage = this.utpFunds;
            ultraTab7.Text = "&Fonds";
            ultraTab7.ToolTipText = "Fondssuche";
            ultraTab8.Key = "OptionSearch";
            ultraTab8.TabPage = this.utpOptions;
            ultraTab8.Text = "RTS_TAB_Optionen";
            ultraTab8.ToolTipText = "Optionensuche";
            ultraTab9.Key = "FutureSearch";
            ultraTab9.TabPage = this.utpFutures;
            ultraTab9.Text = "F&utures";
            ultraTab9.ToolTipText = "Futuresuche";
            ultraTab10.Key = "WarrantSearch";
            ultraTab10.TabPage = this.utpWarrants;
            ultraTab10.Text = "&Optionsscheine";
            ultraTab10.ToolTipText = "Optionsscheinensuche";
            ultraTab11.Key = "LeverageProductsSearch";
            ultraTab11.TabPage = this.utpLeverageProducts;
            ultraTab11.Text = "RTS.Hebelprodukte";
            ultraTab11.ToolTipText = "Hebelprodukte";
            ultraTab12.Key = "CertificateSearch";
            ultraTab12.TabPage = this.utpCertificates;
            ultraTab12.Text = "&Zertifikate";
            ultraTab12.ToolTipText = "Zertifikatensuche";
            ultraTab13.Key = "GisFinderSearch";
            ultraTab13.TabPage = this.utpGisFinderSearch;
            ultraTab13.Text = "RTS.Offerten";
            ultraTab13.ToolTipText = "Offerten";
            ultraTab14.Key = "CdsSearch";
            ultraTab14.TabPage = this.utpCDSFinder;
            ultraTab14.Text = "&CDS";
            ultraTab14.ToolTipText = "CDS Suche";
            ultraTab15.Key = "DZResearchSearch";
            ultraTab15.TabPage = this.utpDZResearchFinder;
            ultraTab15.Text = "RTS.DZ_Research";
            ultraTab15.ToolTipText = "MILELIX Research";
            ultraTab16.Key = "GarveliaResearchSearch";
            ultraTab16.TabPage = this.utpGarveliaResearchFinder;
            ultraTab16.Text = "RTS.Garvelia_Research";
            ultraTab16.ToolTipText = "Garvelia Research";
            this.tabInput.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab6,
            ultraTab7,
            ultraTab8,
            ultraTab9,
            ultraTab10,
            ultraTab11,
            ultraTab12,
            ultraTab13,
            ultraTab14,
            ultraTab15,
            ultraTab16,
            ultraTab5,
            ultraTab4});
            // 
            // utpShared
            // 
            this.utpShared.Location = new System.Drawing.Point(-10000, -10000);
            this.utpShared.Name = "utpShared";
            this.utpShared.Size = new System.Drawing.Size(945, 679);
            // 
            // ulbWaiting
            // 
            appearance2.TextHAlignAsString = "Center";
            appearance2.TextVAlignAsString = "Middle";
            this.ulbWaiting.Appearance = appearance2;
            this.ulbWaiting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulbWaiting.Location = new System.Drawing.Point(0, 0);
            this.ulbWaiting.Name = "ulbWaiting";
            this.ulbWaiting.Size = new System.Drawing.Size(949, 705);
            this.ulbWaiting.TabIndex = 0;
            this.ulbWaiting.Text = "Suche wird initialisiert...";
            // 
            // ttm
            // 
            this.ttm.ContainingControl = this;
            // 
            // utpCommon
            // 
            this.utpCommon.Location = new System.Drawing.Point(-10000, -10000);
            this.utpCommon.Name = "utpCommon";
            this.utpCommon.Size = new System.Drawing.Size(945, 679);
            this.utpCommon.Resize += new System.EventHandler(this.ultraTabPageControl_Resize);
            // 
            // RtsMainSearchControlEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ulbWaiting);
            this.Controls.Add(this.tabInput);
            this.Name = "RtsMainSearchControlEx";
            this.Size = new System.Drawing.Size(949, 705);
            ((System.ComponentModel.ISupportInitialize)(this.tabInput)).EndInit();
            this.tabInput.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
