#define DEBUG
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;

using MarketManager.Ui.Search.SearchResult;
using MarketManager.Ui.Reporting;
using MarketManager.Data;
using MarketManager.Core;
using MarketManager.Ui.SearchResultGrid;


//Das Object, das hauptverwantwortlich für den Suchablauf ist.
namespace MarketManager.Ui.Search.Wrapper
{
    /// <summary>
    /// Cache für den jeweiligen Reiter auf der MainSearchControl.
    /// Hält alle notwendigen Information für die letzte Suche vorrätig. Anhand dessen kann der Rest des Suchergebnissettings über das DataCore geholt werden.
    /// </summary>
    public partial class SearchEngine : IDisposable
    {
        /// <summary>
        /// Delegate zum Setzen vom Suchquerykommit
        /// </summary>
        public delegate string GetRequestQueryCustomCallBack();

        /// <summary>
        /// Delegate zum Setzen der Währungen für die CommonSearch
        /// </summary>
        public delegate string[] SetCommonSearchCurrencies();

        /// <summary>
        /// Delegate zum Setzen der Länder für die CommonSearch
        /// </summary>
        public delegate string[] SetCommonSearchCountries();

        // Member Variablen
        private Data.Search.SearchServer.SearchRequestIdentifier.SearchReceiveDelegate
            searchReceiveDelegate = null;

        /// <summary>
        /// Wird aufgerufen, wenn die Suche zuende ist
        /// </summary>
        public event EventHandler<UpdateSearchHeaderCaptionEventArgs> UpdateSearchHeaderCaption;
        /// <summary>
        /// Gebe zum Setzen vom Suchquerykommit
        /// </summary>
        public GetRequestQueryCustomCallBack GetRequestQueryFunction;
        /// <summary>
        /// Gebe zum Setzen vom CommonSearchCurrencies
        /// </summary>
        public SetCommonSearchCurrencies SetCommonSearchCurrenciesFunction;

        /// <summary>
        /// Gebe zum Setzen vom CommonSearchCountries
        /// </summary>
        public SetCommonSearchCountries SetCommonSearchCountriesFunction;

        /// <summary>
        /// Fired, wenn der SetData Aufruf in Backgroundworker fertig ist
        /// u.A. um danach die Dialoges zuffächeln zu lassen.
        /// </summary>
        public event EventHandler DataLoadedCompleted;

        private bool isDisposed = false;
        private Data.DataCore dataCore = null;
        private bool isSettingData = false;
        private ControlType currentSearchType = ControlType.Blank;
        private string currentSearchResultControlType = null;
        private SearchResultPanel searchResultPanel = null;
        private SearchEngineInputData searchInputData = null;
        private SearchQueryBuilder queryBuilder = null;
        internal SearchResultCache searchResultCache = null;
        private string headerCaption = String.Empty;
        private string searchFilterTag = "STK";
        private QuickSearchMode searchMode = QuickSearchMode.FullTextSearch;
        private bool doArbitrageSearch= false;
        private string arbitrageQuery = string.Empty;
        private bool showFullQuoteByDoubleClick = true;
        
        /// <summary>
        /// CTor
        /// </summary>
        public SearchEngine()
        {
            dataCore = MainUi.Instance.DataCore;
            
            #region Suchergebnis Cache initialisieren & Reports
            searchResultCache = new SearchResultCache();
            queryBuilder = new SearchQueryBuilder();
            #endregion
            

            #region SearchResultReceiver initialisieren
            searchReceiveDelegate = new Data.Search.SearchServer.SearchRequestIdentifier.SearchReceiveDelegate(SearchServer_SearchReceive);
            #endregion
            #region SortInfo init
            SortInfo.Initialize(searchResultCache);
            #endregion

        }

        /// <summary>
        /// Abrufen von Query Builder des Suchmaschinen.
        /// </summary>
        public SearchQueryBuilder QueryBuilder
        {
            get
            {
                return queryBuilder;
            }
        }

        private bool newSearch = true;
        /// <summary>
        /// 0 => Flag ist auf True gesetzt -> es wird eine neue Suche gemacht
        /// 1 => Flag ist auf False gesetzt-> der neue Suchparameter wird einfach übernommen.
        /// </summary>
        public bool NewSearch
        {
            get { return newSearch;}
            set { newSearch =value;}
        }

        /// <summary>
        /// Flag, das eine Abriatraglsuche aktiviert.
        /// </summary>
        public bool DoArbitrageSearch
        {
            get { return doArbitrageSearch; }
            set { doArbitrageSearch = value; }
        }

        /// <summary>
        /// auszuführende ArbitrageQuery, mit dem die Abriatrage ausgeführt wurd
        /// </summary>
        public string ArbitrageQuery
        {
            get { return arbitrageQuery; }
            set { arbitrageQuery = value; }
        }

        /// <summary>
        /// Set/get: full quote window
        /// </summary>
        public bool ShowFullQuoteByDoubleClick 
        {
            get { return showFullQuoteByDoubleClick; }
            set { showFullQuoteByDoubleClick = value; }
        }

        /// <summary>
        /// Geter/Seter für Sucheingabedaten
        /// </summary>
        public SearchEngineInputData SearchInputData
        {
            get { return searchInputData; }
            set { searchInputData = value; }
        }

        /// <summary>
        /// Geter/Seter für ResultPanel
        /// </summary>
        public SearchResultPanel ResultPanel
        {
            get { return searchResultPanel; }
            set
            {
                searchResultPanel = value;
                searchResultPanel.TabSelectedChangedHandler = new EventHandler<Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs>(SearchResultPanel_TabSelectedChangedHandler);
                searchResultPanel.SearchResultcontrol.PageChanged -= new SearchResultGridContainer.PageChangedHandler(searchResultcontrol_PageChanged);
                searchResultPanel.SearchResultcontrol.PageChanged += new SearchResultGridContainer.PageChangedHandler(searchResultcontrol_PageChanged);
                searchResultPanel.SearchResultcontrol.QuoteListCellDoubledClicked -=
                    new EventHandler<Quotelist.Cells.CellClickedEventArgs>(SearchResultcontrol_QuoteListCellDoubledClicked);
                searchResultPanel.SearchResultcontrol.QuoteListCellDoubledClicked +=
                    new EventHandler<Quotelist.Cells.CellClickedEventArgs>(SearchResultcontrol_QuoteListCellDoubledClicked);

                // für den Report zum Aktuellen Ergebniss
                searchResultPanel.SearchResultcontrol.GetReportHeader -= new SearchResultGridContainer.GetReportHeaderDelegate(SearchResultcontrol_GetReportHeader);
                searchResultPanel.SearchResultcontrol.GetReportHeader += new SearchResultGridContainer.GetReportHeaderDelegate(SearchResultcontrol_GetReportHeader);
            }
        }

        /// <summary>
        /// Gebe oder setzt den Modus zur Suchablauf.
        /// </summary>
        public QuickSearchMode QuickSearchMode
        {
            get { return searchMode; }
            set { searchMode = value; }
        }

        #region EventHandling
        protected void OnUpdateSearchHeaderCaption(UpdateSearchHeaderCaptionEventArgs args)
        {
            if (UpdateSearchHeaderCaption != null)
            {
                UpdateSearchHeaderCaption(this,
                    args);
            }
        }
        #endregion


        void SearchResultcontrol_GetReportHeader(object sender, ref ReportTable reportHeader, ref bool handled)
        {
            CreateReportHeader(ref reportHeader, ref handled, CurrentSearchControlType);
        }

        /// <summary>
        /// Erstellt einen Report Header
        /// </summary>
        internal static void CreateReportHeader(ref ReportTable reportHeader, ref bool handled, ControlType controlType)
        {
            handled = true; // für den fall das der Standardreport wählbar sein soll

            ReportGrid grid = new ReportGrid();


            // Spalte:
            ReportGridColumn column;
            string caption = AppUtils.Translations["RTS_REPORT_HEADER_" + controlType.ToString()];
            caption = caption.Replace("&&", "&");

            {
                column = new ReportGridColumn();
                column.Appearance.CellForeColor = System.Drawing.Color.Black;
                column.Appearance.CellFont = new Font("tahoma", 9, FontStyle.Bold);
                column.ColumnWidth = 600;
                grid.AddColumn(column);

                ReportGridRow header = new ReportGridRow();
                header.Cells.Add(new ReportGridCell(caption, column.Appearance));
                grid.Rows.Add(header);

                // add the grid to the report
                ReportTable table = new ReportTable(grid, ReportControlInsertType.Page, false, 0, 0);
                table.BorderColor = Color.Transparent;
                reportHeader = table;
            }
        }


        void SearchResultcontrol_QuoteListCellDoubledClicked(object sender, Quotelist.Cells.CellClickedEventArgs e)
        {
            if (showFullQuoteByDoubleClick)
            {
#if DEBUG
                Debug.WriteLine(e.Instrument);
#endif

                // wenn Analyse SearchColumn Instrument Selected Event getriggert wird
                if (CurrentSearchControlType == ControlType.AnalysisSearch)
                {
                    //pos des trennungs zu verwendenden Zeichens holen
                    if (!String.IsNullOrEmpty(e.Instrument))
                    {
                        int indexOfCharacters = e.Instrument.IndexOf(".AI.MMF");
                        if (indexOfCharacters != -1)
                        {
                            string instrumentId =
                                e.Instrument.Substring(0, indexOfCharacters);
                            Analysis.AnalysisDetailControl detailControl =
                                new Analysis.AnalysisDetailControl();
                            System.Windows.Forms.Form ruleWindow = new System.Windows.Forms.Form();
                            ruleWindow.Icon = MainUi.Instance.ApplicationForm.Icon;
                            ruleWindow.Controls.Add(detailControl);
                            detailControl.Dock = System.Windows.Forms.DockStyle.Fill;
                            ruleWindow.StartPosition = FormStartPosition.CenterScreen;
                            ruleWindow.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                            ruleWindow.Size = new System.Drawing.Size(600, 430);
                            ruleWindow.Text = AppUtils.Translations["RTS.Detail zur Analyse"];

                            detailControl.SetData(instrumentId);
                            e.Handled = true;
                            ruleWindow.Show(MainUi.Instance as IWin32Window);
                        }

                    }
                }
            }
            else
            {
                e.Handled = true;
            }
        }
        void searchResultcontrol_PageChanged(SearchResultGridContainer sender, int newPage)
        {
            if(sender == null || isSettingData)
            {
                
            }
            else if (!isSettingData)
            {
                if (SearchInputData != null)
                {
                    SearchInputData.RequestedPageIndex = newPage;
                    PerformSearch();
                }
            }
        }

        /// <summary>
        /// Gibt die Suchanfrage mit dem Suchtyp in der Debug-Ausgabe aus.
        /// </summary>
        public static void TraceQuery(string query, ControlType searchType)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("MainSearchControl - Suchanfrage -> ");
            sb.Append("SUCHTYP: " + searchType.ToString().ToUpper() + " && ");
            sb.Append("SUCHQUERY: \"" + query.ToString() + "\"");
            Debug.WriteLine(sb.ToString());
        }

         /// <summary>
        /// Flag für die Anzahle der Treffer in der Überschrift
        /// </summary>
        public string HeaderCaption
        {
            get { return headerCaption; }
            set { headerCaption = value; }
        }

        /// <summary>
        /// Gebe Setzer für tag, des derzeit selektierten Tags in der quicksearch.
        /// </summary>
        public string SearchFilterTag
        {
            get { return searchFilterTag; }
            set {searchFilterTag = value;}
        }

        /// <summary>
        /// Gibt neue Instanz des Datencores.
        /// </summary>
        public DataCore DataCore
        {
            get { return dataCore; }
        }

        /// <summary>
        /// Property: geter liefert den aktuell gewählten Suchtab.
        /// </summary>
        protected Infragistics.Win.UltraWinTabControl.UltraTab CurrentSelectedSearchResultPanelTab
        {
            get
            {
                Infragistics.Win.UltraWinTabControl.UltraTab currentSelectedTab = null;

                if (searchResultPanel.Controls.Count > 0)
                {
                    //Wir benötigen lediglich den select tab  aus dem gruppe TABS
                    if (searchResultPanel.Controls[0] is Infragistics.Win.UltraWinTabControl.UltraTabControl)
                    {
                        Infragistics.Win.UltraWinTabControl.UltraTabControl tabContainerControl =
                            searchResultPanel.Controls[0] as Infragistics.Win.UltraWinTabControl.UltraTabControl;

                        if (tabContainerControl != null && tabContainerControl.Tabs.Count > 0)
                        {
                            currentSelectedTab = tabContainerControl.SelectedTab;
                            if (currentSelectedTab == null)
                            {
                                currentSelectedTab = tabContainerControl.Tabs[tabContainerControl.Tabs.Count - 1];
                            }
                        }
                    }
                }
                return currentSelectedTab;
            }
        }

        /// <summary>
        /// Property: geter liefert  tab control.
        /// </summary>
        protected Infragistics.Win.UltraWinTabControl.UltraTabControl CurrentSelectedSearchResultPanelTabControl
        {
            get
            {
                Infragistics.Win.UltraWinTabControl.UltraTabControl currentTabControl = null;

                if (searchResultPanel.Controls.Count > 0)
                {
                    //Wir benötigen lediglich den select tab  aus dem gruppe TABS
                    if (searchResultPanel.Controls[0] is Infragistics.Win.UltraWinTabControl.UltraTabControl)
                    {
                        currentTabControl =
                            searchResultPanel.Controls[0] as Infragistics.Win.UltraWinTabControl.UltraTabControl;
                    }
                }
                return currentTabControl;
            }
        }

        /// <summary>
        /// Property: liefert den aktuell gewählten QuickSearchFilter
        /// </summary>
        protected string CurrentQuickSearchFilterType
        {
            get
            {
                string instrumentType = string.Empty;
                if ((CurrentSearchControlType == ControlType.QuickSearch || CurrentSearchControlType == ControlType.CommonSearch)
                    && CurrentSelectedSearchResultPanelTab != null)
                {
                    switch (CurrentSelectedSearchResultPanelTab.Index)
                    {
                        case 15:
                            instrumentType = "Chain";
                            break;
                        case 14:
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MSC.ToString();
                            break;
                        case 13:
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MER.ToString();
                            break;
                        case 12:
                            instrumentType = "GNS";
                            break;
                        case 11:
                            instrumentType = "CUR";
                            break;
                        case 10:
                            instrumentType = "MK";
                            break;
                        case 9:
                            instrumentType = "CER";
                            break;
                        case 8:
                            instrumentType = "WNT";
                            break;
                        case 7:
                            instrumentType = "OPT";
                            break;
                        case 6:
                            instrumentType = "LME";
                            break;
                        case 5:
                            instrumentType = "IND";
                            break;
                        case 4:
                            instrumentType = "FUT";
                            break;
                        case 3:
                            instrumentType = "FND";
                            break;
                        case 2:
                            instrumentType = "ETF";
                            break;
                        case 1:
                            instrumentType = "BND";
                            break;
                        case 0:
                            instrumentType = "STK";
                            break;
                    }
                }

                return instrumentType;
            }
        }

        /// <summary>
        /// Property: liefert den aktuell gewählten CommonSearchFilter
        /// </summary>
        protected string CurrentCommonSearchFilterType
        {
            get
            {
                string instrumentType = string.Empty;
                if ((CurrentSearchControlType == ControlType.QuickSearch || CurrentSearchControlType == ControlType.CommonSearch)
                    && CurrentSelectedSearchResultPanelTab != null)
                {
                    switch (CurrentSelectedSearchResultPanelTab.Key)
                    {
                        case "CommonMSC":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MSC.ToString();
                            break;
                        case "CommonMER":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MER.ToString();
                            break;
                        case "CommonGNS":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.GNS.ToString();
                            break;
                        case "CommonCUR":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.CUR.ToString();
                            break;
                        case "CommonMK":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MK.ToString();
                            break;
                        case "CommonCertificate":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.CER.ToString();
                            break;
                        case "CommonWarrant":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.WNT.ToString();
                            break;
                        case "CommonOption":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.OPT.ToString();
                            break;
                        case "CommonLME":
                            instrumentType = "LME";
                            break;
                        case "CommonIndex":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.IND.ToString();
                            break;
                        case "CommonFuture":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.FUT.ToString();
                            break;
                        case "CommonFund":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.FND.ToString();
                            break;
                        case "CommonETF":
                            instrumentType = "ETF";
                            break;
                        case "CommonBond":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.BND.ToString();
                            break;
                        case "CommonEquity":
                            instrumentType = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.STK.ToString();
                            break;
                    }
                }

                return instrumentType;
            }
        }

        /// <summary>
        /// Liefert den Volständigen namen zum gewählten CommonSearchFilter
        /// </summary>
        private string CommonSearchFilterTypeFullName
        {
            get
            {
                string fullname = string.Empty;
                if ((CurrentSearchControlType == ControlType.QuickSearch || CurrentSearchControlType == ControlType.CommonSearch)
                    && CurrentSelectedSearchResultPanelTab != null)
                {
                    switch (CurrentSelectedSearchResultPanelTab.Index)
                    {
                        case 14:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Sonstige Treffer"];
                            break;
                        case 13:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Ware und Rohstoffe"];
                            break;
                        case 12:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Genussscheine"];
                            break;
                        case 11:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Devisen"];
                            break;
                        case 10:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Konjunkturdaten"];
                            break;
                        case 9:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Zertifikate"];
                            break;
                        case 8:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Optionsscheine"];
                            break;
                        case 7:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Optionen"];
                            break;
                        case 6:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_LME"];
                            break;
                        case 5:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Index"];
                            break;
                        case 4:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Futures"];
                            break;
                        case 3:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Fonds"];
                            break;
                        case 2:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_ETF"];
                            break;
                        case 1:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Anleihen"];
                            break;
                        case 0:
                            fullname = AppUtils.Translations["RTS.SEARCHRESULT_Aktien"];
                            break;
                    }
                }
                return fullname;
            }
        }

        /// <summary>
        /// Gebe die stringe des aktuell gewählten tab page.
        /// </summary>
        private string TabIndex2SearchString(int index)
        {
            switch (index)
            {
                case 15:
                    return "";
                case 14:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MSC.ToString();
                case 13:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MER.ToString();
                case 12:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.GNS.ToString();
                case 11:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.CUR.ToString();
                case 10:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MK.ToString();
                case 9:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.CER.ToString();
                case 8:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.WNT.ToString();
                case 7:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.OPT.ToString();
                case 6:
                    return "LME";
                case 5:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.IND.ToString();
                case 4:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.FUT.ToString();
                case 3:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.FND.ToString();
                case 2:
                    return "ETF";
                case 1:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.BND.ToString();
                case 0:
                    return MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.STK.ToString();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Methode zum Ausführen von Generischer Suche.
        /// </summary>
        /// <remarks>
        /// Suchtyp, Suchwerte sollten bereits zugewiesen werden.
        /// </remarks>
        public void PerformSearch()
        {
            if (SearchInputData == null)
                throw new ArgumentNullException("The search Engine Input datas are required");

            Data.Search.SearchServer.CommonPossibleSearchFields[] fieldsToCommonSearch = null;
            if (!doArbitrageSearch)
            {
                fieldsToCommonSearch = SearchFieldsForCommonSearch;
            }
            else
            {
                fieldsToCommonSearch = SearchFieldsForArbitrageCommonSearch;
            }


            LockCurrentTabControl();
            isSearchRunning = true;

            int oldPageIdx = SearchInputData.RequestedPageIndex;
            bool isPaging = SearchInputData.IsPaging;
            // Für OnlineSuche soll die (0 , 50) bis (50, 100) Einträge zurückgeben (SOAP fängt bei 0 an zu zählen)
            // Bei Paging werden aber ALLE Treffer also (0 , 50), (50, 100) ... in der Search GUID mitzugeben
            int offset = SearchInputData.RequestedPageIndex - 1 < 0 ?
                0 : SearchInputData.RequestedPageIndex - 1;
            bool sortDirection = SearchInputData.SortDirection == Xceed.Grid.SortDirection.Ascending ?
                true : false;
            currentSearchType = SearchInputData.SearchType;

            Data.Search.SearchServer.SearchRequestFinder searchRequestFinder =
                RtsMainSearchControlEx.GetSearchRequestFinderByControlType(
                searchInputData.SearchType);

            
            string query = "";
            if (QuickSearchMode == QuickSearchMode.FullTextSearch)
            {
                if (GetRequestQueryFunction != null)
                {
                    query = GetRequestQueryFunction();
                }
                else
                {
                    query = QueryBuilder.Query;
                }
            }
            else
            {
                // hier ArbitrageQuery aus property holen
                query = arbitrageQuery;
            }


            if (String.IsNullOrEmpty(SearchInputData.SortedByField) &&
                CurrentSearchSortInfo != null)
            {
                SearchInputData.SortedByField = CurrentSearchSortInfo.XmlField;
                sortDirection = SearchInputData.SortDirection == Xceed.Grid.SortDirection.Ascending ?
                    true : false;
            }

            if(SearchInputData.SortedByField.Contains(SearchInputData.SearchType.ToString()))
            {
                SearchInputData.SortedByField = SearchInputData.SortedByField.Replace(SearchInputData.SearchType + "_", "");
            }

            SearchQueryFactory.ExtendQuery(SearchInputData.SearchType, ref query);

            switch (SearchInputData.SearchType)
            {
                case(ControlType.AnalysisSearch):
                case(ControlType.BondSearch):
                case(ControlType.CdsSearch):
                case(ControlType.CertificatesSearch):
                case(ControlType.CertificatesSearchSolbera):
                case(ControlType.DzResearchSearch):
                case(ControlType.EquitiesSearch):
                case(ControlType.FundSearch):
                case(ControlType.GisFinderSearch):
                case(ControlType.IssuerRatingsSearch):
                case(ControlType.WarrantsSearch):
                case(ControlType.FuturesSearch):
                case(ControlType.FuturesSearchSolbera):
                case (ControlType.GarveliaResearchSearch):
                    Data.Search.SearchServer.SearchRequestDataInfoObject[] searchResultDataInfos = null;
                    Data.Search.SearchServer.SearchRequestDataInfoObject searchResultDataInfo = null;

                    // SecType-spezifische Aufträge an die Suchmaschine:
                    Data.Search.SearchServer.AdditionalXmlParameter[] aXP =
                        RtsMainSearchControlEx.GetAdditionalXMLParameterForSearch(SearchInputData.SearchType);
                    if (aXP == null)
                    {
                        searchResultDataInfo =
                            new Data.Search.SearchServer.SearchRequestDataInfoObject(
                                "search",
                                query,
                                offset * 50,
                                50,
                                 SearchInputData.SortedByField,
                                sortDirection);
                    }
                    else
                    {
                        searchResultDataInfo =
                            searchResultDataInfo =
                                new Data.Search.SearchServer.SearchRequestDataInfoObject(
                                    "search",
                               
                                query,
                                offset * 50,
                                50,
                                 SearchInputData.SortedByField,
                                sortDirection,
                                aXP);
                    }

                    // restliches DSID-Zeuch:
                    searchResultDataInfos = new Data.Search.SearchServer.SearchRequestDataInfoObject[1];
                    searchResultDataInfos[0] = searchResultDataInfo;


                    TraceQuery(query, SearchInputData.SearchType);

                    searchResultCache.SetStatusRunning(
                        RtsMainSearchControlEx.GetSearchSecTypeKeyByControlType(searchInputData.SearchType),
                        oldPageIdx,
                        isPaging);

                    dataCore.SearchServer.DoSearch("id",
                        searchReceiveDelegate,
                        searchRequestFinder,
                        searchResultDataInfos);

                    // HeaderCaption aktualisieren
                    UpdateSearchResultHeaderCaption();
                    AppUtils.Logger.Info("Suche für " + searchInputData.SearchType + " gestartet.");
                    break;

                case (ControlType.CommonSearch):
                    #region CommonSearch
                    TraceQuery(query, ControlType.CommonSearch);
                    Data.Search.SearchServer.InstrumentTypeEnum commonSearchFilter = Data.Search.SearchServer.InstrumentTypeEnum.Unspecified;
                    if (!String.IsNullOrEmpty(CurrentCommonSearchFilterType))
                    {
                        commonSearchFilter = (Data.Search.SearchServer.InstrumentTypeEnum)Enum.Parse(typeof(Data.Search.SearchServer.InstrumentTypeEnum), CurrentCommonSearchFilterType, true);
                    } 
                    if (searchResultCache.CommonSearch.IsSearchRunningForFirstTime && !searchResultCache.CommonSearch.IsCountSetted)
                    {
                        Data.Search.SearchServer.SearchRequestDataInfoObjectCommonSearch commonSearchInfo = new Data.Search.SearchServer.SearchRequestDataInfoObjectCommonSearch("RTS_CommonSearch",
                            query,
                            offset * 50,
                            50,
                            SearchInputData.SortedByField,
                            sortDirection,
                            fieldsToCommonSearch,
                            InstrumentTypesForCommonSearch,
                            commonSearchFilter);
                        commonSearchInfo.Currencies = SetCommonSearchCurrenciesFunction();
                        commonSearchInfo.Countries = SetCommonSearchCountriesFunction();

                        dataCore.SearchServer.DoCommonSearch("RTS_CommonSearch",
                            new Data.Search.SearchServer.SearchRequestIdentifier.SearchReceiveDelegate(SearchServer_CommonSearchSearchReceive),
                            commonSearchInfo);
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(CurrentCommonSearchFilterType))
                        {
                            Data.Search.SearchServer.SearchRequestDataInfoObjectCommonSearch commonSearchInfo = null;
                            if (CurrentCommonSearchFilterType != MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MSC.ToString())
                            {
                                commonSearchInfo = new Data.Search.SearchServer.SearchRequestDataInfoObjectCommonSearch("RTS_CommonSearch",
                                    query,
                                    offset * 50,
                                    50,
                                    SearchInputData.SortedByField,
                                    sortDirection,
                                    fieldsToCommonSearch,
                                    new Data.Search.SearchServer.InstrumentTypeEnum[] { commonSearchFilter },
                                    commonSearchFilter);
                            }
                            else
                            {
                                commonSearchInfo = new Data.Search.SearchServer.SearchRequestDataInfoObjectCommonSearch("RTS_CommonSearch",
                                    query,
                                    offset * 50,
                                    50,
                                    SearchInputData.SortedByField,
                                    sortDirection,
                                    fieldsToCommonSearch,
                                    InstrumentTypesForCommonSearch,
                                    commonSearchFilter);
                                commonSearchInfo.DoOnlyMscSearch = true;
                            }
                            
                            commonSearchInfo.Currencies = SetCommonSearchCurrenciesFunction();
                            commonSearchInfo.Countries = SetCommonSearchCountriesFunction();
                            dataCore.SearchServer.DoCommonSearch("RTS_CommonSearch",
                                new Data.Search.SearchServer.SearchRequestIdentifier.SearchReceiveDelegate(SearchServer_CommonSearchSearchReceive),
                                commonSearchInfo); 
                        }
                    }

                    searchResultCache.CommonSearch.Set(Result.LastRunStatus.Running, oldPageIdx, isPaging);
                    AppUtils.Logger.Info("Suche für " + searchInputData.SearchType + " gestartet.");
                    #endregion
                    break;
                    
                case (ControlType.QuickSearch):
                    TraceQuery(query, ControlType.QuickSearch);

                    Data.Search.SearchServer.SearchRequestDataInfoObjectQuickSearch QuickSearchInfo = null; 
                     
                    Data.Search.SearchServer.InstrumentTypeEnum quickSearchFilter = Data.Search.SearchServer.InstrumentTypeEnum.Unspecified;
                    string searchString = string.Empty;
                    if (!String.IsNullOrEmpty(searchFilterTag))
                    {
                        quickSearchFilter = (Data.Search.SearchServer.InstrumentTypeEnum)Enum.Parse(typeof(Data.Search.SearchServer.InstrumentTypeEnum), searchFilterTag, true);
                    } 
                    if (IsQuickSearchRunningForFirstTime)
                    {
                        newSearch = false;

#region ursprünglich erwartung
                        // Zeigt einmalig das erste Suchergebnis seite an, damit Suchergebnisse sofort beim
                        // öffnen der Seite angezeigt werden können.
                        QuickSearchInfo = new Data.Search.SearchServer.SearchRequestDataInfoObjectQuickSearch("QuickSearch",
                            query,
                            offset * 50,
                            50,
                            SearchInputData.SortedByField,
                            sortDirection,
                            fieldsToCommonSearch,
                            InstrumentTypesForQuickSearch);

                        if (ResultPanel.ActualTabIndex != 0)
                        {
                            searchString = TabIndex2SearchString(ResultPanel.ActualTabIndex);
                        } 
#endregion
                    }
                    else
                    {
                         if (quickSearchFilter == Data.Search.SearchServer.InstrumentTypeEnum.MSC) // zeigt alle Instrumente (MSC) an
                         {
                             QuickSearchInfo = new Data.Search.SearchServer.SearchRequestDataInfoObjectQuickSearch("QuickSearch",
                            query,
                            offset * 50,
                            50,
                            SearchInputData.SortedByField,
                            sortDirection,
                            fieldsToCommonSearch,
                            InstrumentTypesForCommonSearch);
                         }
                         else
                         {
                             QuickSearchInfo = new Data.Search.SearchServer.SearchRequestDataInfoObjectQuickSearch("QuickSearch",
                            query,
                            offset * 50,
                            50,
                            SearchInputData.SortedByField,
                            sortDirection,
                            fieldsToCommonSearch,
                            new Data.Search.SearchServer.InstrumentTypeEnum[] { quickSearchFilter });

                             if (quickSearchFilter == Data.Search.SearchServer.InstrumentTypeEnum.MSC_Chain)
                             {
                                 QuickSearchInfo.QuickSearchChainStatus = Data.Search.SearchServer.QuickSearchChainStatus.RequestOnlyChain;
                             }
                             else 
                             {
                                 if (!newSearch)
                                 {
                                     QuickSearchInfo.QuickSearchChainStatus = Data.Search.SearchServer.QuickSearchChainStatus.RequestWithChain;
                                 }
                                 else
                                 {
                                     newSearch = false;
                                     QuickSearchInfo.QuickSearchChainStatus = Data.Search.SearchServer.QuickSearchChainStatus.RequestWithoutChain;
                                 }

                             }
                         }
                     }
                     UpdateSearchResultHeaderCaption();
                     dataCore.SearchServer.DoQuickSearch("QuickSearch",
                        new Data.Search.SearchServer.SearchRequestIdentifier.SearchReceiveDelegate(SearchServer_QuickSearchSearchReceive),
                        QuickSearchInfo,
                        searchString); 
                    
                    
                    AppUtils.Logger.Info("Suche für " + searchInputData.SearchType + " gestartet.");
                    break;
            }
            isSearchRunning = false;
        }

        /// <summary>
        /// Flag, das vermerkt dass die Suche gerade läuft.
        /// </summary>
        private bool isSearchRunning =  false;

        /// <summary>
        /// Gibt aktuell sortByHeader des Column Headers zurück.
        /// </summary>
        public SortInfo CurrentSearchSortInfo
        {
            get
            {
                try
                {
                    if (CurrentSearchType == ControlType.Blank) return null;

                    if (searchResultCache.SortInfo.ContainsKey(CurrentSearchResultControlType))
                        return searchResultCache.SortInfo[CurrentSearchResultControlType];
                    else
                        return null;
                }
                catch(Exception ex)
                {
                    AppUtils.Logger.Info("SearchEngine: Fehler in CurrentSearchSortInfo." +
                        Environment.NewLine + ex.ToString());
                    return null;
                }
            }
        }

        /// <summary>
        /// Speichert das Suchergebnis im Cache, setzt die Text boxen und baut ggf.
        /// die ListView um.
        /// </summary>
        private void SearchServer_SearchReceive(Data.Search.SearchServer.SearchRequestResult[] result,
            Data.Search.SearchServer.SearchRequestFinder finder)
        {
            if (isDisposed) return;
            HeaderCaption = AppUtils.Translations["UNIVERSAL.Suchergebnisse"];
            if (result.Length < 1)
                return;
            foreach (Data.Search.SearchServer.SearchRequestResult rList in lastResults)
            {
                rList.Dispose();
            }
            lastResults = result;

            AppUtils.Logger.Info("Schnittstellenantwort für Detailsuche.");
            // das Suchfeld
            Data.Metadata.MetadataConsumer secTypeToUse =
                RtsMainSearchControlEx.GetSearchSecTypeBySearchRequestFinder(
                finder);

            // Error: Konnte die Suche nicht zuordnen :(
            if (secTypeToUse == Data.Metadata.MetadataConsumer.DataRequestTypeUndefined)
            {
                AppUtils.Logger.Info("Error: Unbekannter SecType bei SearchServer_SearchReceive.");
                return;
            }

            try
            {
                // find the search request result
                Data.Search.SearchServer.SearchRequestResult resultToUse = null;
                if (result.Length > 1)
                {
                    // Geben wir bei der Suche eine ID mit, die vom Suchserver wieder zurückgegeben wird,
                    // sollten wir mehrere SearchRequestResults erhalten. Suchen wir also Ergebnisse für
                    // eine Suche, müssen wir genauer hinschauen für welche Suche wir jetzt eigentlich Ergebnisse
                    // bekommen haben.
                    if (result[0].Id.Equals("hiddenSearch"))
                    {
                        resultToUse = result[1];
                    }
                    else
                        if (result[1].Id.Equals("hiddenSearch"))
                        {
                            resultToUse = result[0];
                        }
                }
                else
                {
                    resultToUse = result[0];
                }

                searchResultCache.AddNewSearchResult(
                    secTypeToUse,
                  resultToUse.Instruments,
                    resultToUse.Total);

                // falls die suche eine anlytischen suche ist
                if (finder == Data.Search.SearchServer.SearchRequestFinder.AnalysisAggregatedSearch)
                {
                    searchResultCache.AnalysisSearch.IsAggregated = true;
                }
                else if (finder == Data.Search.SearchServer.SearchRequestFinder.AnalysisSearch)
                {
                    searchResultCache.AnalysisSearch.IsAggregated = false;
                }
                DisplaySearchResult();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("MM.Ui.Search.SearchEngine.SearchServer_SearchServer_SearchReceive: Fehler bei der Auswertung vom Suchergebnis.");
                AppUtils.Logger.Info(ex.ToString());
            }
        }

        /// <summary>
        /// Speichert das Suchergebnis im Cache, setzt die Text boxen und baut ggf.
        /// die ListView um.
        /// </summary>
        private void SearchServer_QuickSearchSearchReceive(Data.Search.SearchServer.SearchRequestResult[] result,
            Data.Search.SearchServer.SearchRequestFinder finder)
        {
            if (isDisposed) return;
            if (result.Length < 1){ DisplaySearchResult(); return; }
            List<MarketManager.Data.Search.SearchServer.SearchRequestResult> searchResultsToConsider =
                new List<Data.Search.SearchServer.SearchRequestResult>();
            foreach (Data.Search.SearchServer.SearchRequestResult rList in lastResults)
            {
                if (rList != null)
                {
                    rList.Dispose();
                }
            }
            foreach (MarketManager.Data.Search.SearchServer.SearchRequestResult item in result)
            {
                if (item != null)
                {
                    if (item.Id != "QuickSearch_Chains")
                    {
                        searchResultsToConsider.Add(item);
                    }
                }
            }

            lastResults = searchResultsToConsider.ToArray();
            AppUtils.Logger.Info("Schnittstellenantwort für QuickSearch.");
            
            try
            {
                // Die Anzahl der Einträge wird im CategorySearchResultItem gecached und muss für den
                // neuen Suchlauf wieder gelöscht werden.
                searchResultCache.QuickSearch.AllRowsCount = 0;
                searchResultCache.QuickSearch.SelectedPageIndex =
                    SearchInputData.RequestedPageIndex < 0 ? 0 : SearchInputData.RequestedPageIndex;
                searchResultCache.QuickSearch.LastRunResult = Result.LastRunStatus.RunWithNoMatch;
                if (IsQuickSearchRunningForFirstTime)
                {
                    foreach (KeyValuePair<string, string> currentCount in result[0].TypeCount)
                    {
                        switch (currentCount.Key)
                        {
                            case "MSC":
                                searchResultCache.QuickSearch.CountMSC = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "MER":
                                searchResultCache.QuickSearch.CountMER = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "GNS":
                                searchResultCache.QuickSearch.CountGNS = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "BND":
                                searchResultCache.QuickSearch.CountBND = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "FND":
                                searchResultCache.QuickSearch.CountFND = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "FUT":
                                searchResultCache.QuickSearch.CountFUT = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "IND":
                                searchResultCache.QuickSearch.CountIND = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "ETF":
                                searchResultCache.QuickSearch.CountETF = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "LME":
                                searchResultCache.QuickSearch.CountLME = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "OPT":
                                searchResultCache.QuickSearch.CountOPT = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "WNT":
                                searchResultCache.QuickSearch.CountWNT = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "CER":
                                searchResultCache.QuickSearch.CountCER = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "STK":
                                searchResultCache.QuickSearch.CountSTK = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "MK":
                                searchResultCache.QuickSearch.CountMK = ConvertStringToNumber(currentCount.Value);
                                break;
                            case "CUR":
                                searchResultCache.QuickSearch.CountCUR = ConvertStringToNumber(currentCount.Value);
                                break;
                        }
                    }
                    if (result.Length > 1)
                    {
                        if (result[1] != null)
                        {
                            if (result[1].Id == "QuickSearch_Chains")
                            {
                                searchResultCache.QuickSearch.CountChains = result[1].Total;
                                searchResultCache.QuickSearch.TotalChains = result[1].Total;
                            }
                            searchResultCache.QuickSearch.FieldListChains = new FieldLists();
                            foreach (string item in result[1].Instruments)
                            {
                                searchResultCache.QuickSearch.FieldListChains.Add(item);
                            }
                            if (chainResult != null)
                            {
                                chainResult.Dispose();
                            }
                            chainResult = result[1];
                        }
                    }
                }
                if (QuickSearchMode != Ui.Search.QuickSearchMode.ArbitrageSearch)
                {
                    searchResultCache.QuickSearch.FieldList = new FieldLists();
                }
                // suchliste für chains - wird nicht abhängig zum pagination zurück.
                if (result[0].Id == "QuickSearch_Chains")
                {
                    searchResultCache.QuickSearch.TotalChains = result[0].Total;
                    searchResultCache.QuickSearch.CountChains = result[0].Total;
                    searchResultCache.QuickSearch.FieldListChains = new FieldLists();
                    foreach (string item in result[0].Instruments)
                    {
                        searchResultCache.QuickSearch.FieldListChains.Add(item);
                    }
                    if (chainResult != null)
                    {
                        chainResult.Dispose();
                    }
                    chainResult = result[0];
                }
                else
                {
                    foreach (string instrument in result[0].Instruments)
                    {                        
                        MarketManager.Data.Fields.Field instumentType =
                        MainUi.Instance.DataCore.FieldServer.FieldCache[instrument,
                        "CommonQuickSearch_QuickSearchInstrumentdataType"];
                        if (instumentType != null &&
                            instumentType.Value != null)
                        {
                            if (CurrentQuickSearchFilterType == "MSC")
                            {
                                #region Anderes Instrument Typ
                                if (!instumentType.Value.Equals("MER") &&
                                    !instumentType.Value.Equals("GNS") &&
                                    !instumentType.Value.Equals("BND") &&
                                    !instumentType.Value.Equals("FND") &&
                                    !instumentType.Value.Equals("FUT") &&
                                    !instumentType.Value.Equals("IND") &&
                                    !instumentType.Value.Equals("ETF") &&
                                    !instumentType.Value.Equals("LME") &&
                                    !instumentType.Value.Equals("OPT") &&
                                    !instumentType.Value.Equals("WNT") &&
                                    !instumentType.Value.Equals("CER") &&
                                    !instumentType.Value.Equals("STK") &&
                                    !instumentType.Value.Equals("MK") &&
                                    !instumentType.Value.Equals("CUR"))
                                #endregion
                                {
                                    searchResultCache.QuickSearch.FieldList.Add(instrument);
                                }
                            }
                            else if (instumentType.Value.Equals(CurrentQuickSearchFilterType))
                            {
                                searchResultCache.QuickSearch.FieldList.Add(instrument);
                            }
                        }
                    }
                }

                searchResultCache.QuickSearch.AllRowsCount = GetQuickSearchTypeCount(CurrentQuickSearchFilterType);
                searchResultCache.QuickSearch.LastRunResult = Result.LastRunStatus.RunWithMatch;
                DisplaySearchResult();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("MM.Ui.Search.SearchEngine.SearchServer_QuickSearchSearchReceive: Fehler bei der Auswertung vom Suchergebnis.");
                AppUtils.Logger.Info(ex.ToString());
            }
        }

        /// <summary>
        /// Speichert das Suchergebnis im Cache, setzt die Text boxen und baut ggf.
        /// die ListView um.
        /// </summary>
        private void SearchServer_CommonSearchSearchReceive(Data.Search.SearchServer.SearchRequestResult[] result,
            Data.Search.SearchServer.SearchRequestFinder finder)
        {
            if (result.Length < 1) return;
            foreach (Data.Search.SearchServer.SearchRequestResult rList in lastResults)
            {
                rList.Dispose();
            }
            lastResults = result;

            AppUtils.Logger.Info("Schnittstellenantwort für Detailsuche.");
            try
            {
                // Die Anzahl der Einträge wird im CategorySearchResultItem gecached und muss für den
                // neuen Suchlauf wieder gelöscht werden.
                searchResultCache.CommonSearch.AllRowsCount = 0;
                searchResultCache.CommonSearch.LastRunResult = Result.LastRunStatus.RunWithNoMatch;
                searchResultCache.CommonSearch.FieldList = new FieldLists();

                if (searchResultCache.CommonSearch.IsSearchRunningForFirstTime)
                {
                    foreach (Data.Search.SearchServer.SearchRequestResult typeRequestResult in result)
                    {
                        switch (typeRequestResult.Id)
                        {
                            case "MER":
                                searchResultCache.CommonSearch.CountMER = typeRequestResult.Total;
                                break;
                            case "GNS":
                                searchResultCache.CommonSearch.CountGNS = typeRequestResult.Total;
                                break;
                            case "CUR":
                                searchResultCache.CommonSearch.CountCUR = typeRequestResult.Total;
                                break;
                            case "MK":
                                searchResultCache.CommonSearch.CountMK = typeRequestResult.Total;
                                break;
                            case "BND":
                                searchResultCache.CommonSearch.CountBND = typeRequestResult.Total;
                                break;
                            case "FND":
                                searchResultCache.CommonSearch.CountFND = typeRequestResult.Total;
                                break;
                            case "FUT":
                                searchResultCache.CommonSearch.CountFUT = typeRequestResult.Total;
                                break;
                            case "IND":
                                searchResultCache.CommonSearch.CountIND = typeRequestResult.Total;
                                break;
                            case "ETF":
                                searchResultCache.CommonSearch.CountETF = typeRequestResult.Total;
                                break;
                            case "LME":
                                searchResultCache.CommonSearch.CountLME = typeRequestResult.Total;
                                break;
                            case "OPT":
                                searchResultCache.CommonSearch.CountOPT = typeRequestResult.Total;
                                break;
                            case "WNT":
                                searchResultCache.CommonSearch.CountWNT = typeRequestResult.Total;
                                break;
                            case "CER":
                                searchResultCache.CommonSearch.CountCER = typeRequestResult.Total;
                                break;
                            case "STK":
                                searchResultCache.CommonSearch.CountSTK = typeRequestResult.Total;
                                break;
                            case "MSC":
                                searchResultCache.CommonSearch.CountMSC = typeRequestResult.Total;
                                break;
                        }
                    }
                    searchResultCache.CommonSearch.IsCountSetted = true;
                }
                //suchergebniss für das Dropdown anzeigen
                Data.Search.SearchServer.SearchRequestResult resultToConsider = null;
                foreach (Data.Search.SearchServer.SearchRequestResult item in result)
                {
                    if (item.Id == CurrentCommonSearchFilterType)
                    {
                        resultToConsider = item;
                        break;
                    }
                }

                foreach (string item in resultToConsider.Instruments)
                {
                    searchResultCache.CommonSearch.FieldList.Add(item);
                }

                searchResultCache.CommonSearch.AllRowsCount = resultToConsider.Total;

                searchResultCache.CommonSearch.LastRunResult = Result.LastRunStatus.RunWithMatch;
                DisplaySearchResult();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("MM.Ui.Search.SearchEngine.SearchServer_CommonSearchSearchReceive: Fehler bei der Auswertung vom Suchergebnis.");
                AppUtils.Logger.Info(ex.ToString());
            }
        }

        /// <summary>
        /// Filtert die Suchelemente nach dem übergebenen Instrumenttyp.
        /// </summary>
        private Data.Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearchElement[] GetQuoteSearchElements(string instrumentType,
            Data.Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearchElement[] result)
        {
            List<Data.Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearchElement> kList =
                new List<Data.Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearchElement>();

            if (result != null && result.Length > 0)
            {
                foreach (Data.Web.XmlInterface.GeneratedByXsd.MSC_BasicQuoteSearchElement kInfo
                    in result)
                {
                    if (instrumentType.ToUpper().
                        Equals(MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MSC.ToString().ToUpper()))
                    {
                        kList.Add(kInfo);
                    }
                    else if (kInfo.instrumentdata.type.Trim().ToUpper().Equals(instrumentType.ToUpper()))
                    {
                        kList.Add(kInfo);
                    }
                }
            }

            return kList.ToArray();
        }

        /// <summary>
        /// Methoden zum Erfragen der Gesamtanzahl des ausgwählte Instrumenstyps.
        /// </summary>
        private int GetQuickSearchTypeCount(string instrumentType)
        {
            int instrumentCount = 0;
            switch (instrumentType)
            {
                case "Chain":
                    instrumentCount = searchResultCache.QuickSearch.TotalChains;
                    break;
                case "MSC":
                    instrumentCount = searchResultCache.QuickSearch.CountMSC;
                    break;
                case "MER":
                    instrumentCount = searchResultCache.QuickSearch.CountMER;
                    break;
                case "GNS":
                    instrumentCount = searchResultCache.QuickSearch.CountGNS;
                    break;
                case "BND":
                    instrumentCount = searchResultCache.QuickSearch.CountBND;
                    break;
                case "FND":
                    instrumentCount = searchResultCache.QuickSearch.CountFND;
                    break;
                case "FUT":
                    instrumentCount = searchResultCache.QuickSearch.CountFUT;
                    break;
                case "IND":
                    instrumentCount = searchResultCache.QuickSearch.CountIND;
                    break;
                case "ETF":
                    instrumentCount = searchResultCache.QuickSearch.CountETF;
                    break;
                case "LME":
                    instrumentCount = searchResultCache.QuickSearch.CountLME;
                    break;
                case "OPT":
                    instrumentCount = searchResultCache.QuickSearch.CountOPT;
                    break;
                case "WNT":
                    instrumentCount = searchResultCache.QuickSearch.CountWNT;
                    break;
                case "CER":
                    instrumentCount = searchResultCache.QuickSearch.CountCER;
                    break;
                case "STK":
                    instrumentCount = searchResultCache.QuickSearch.CountSTK;
                    break;
                case "MK":
                    instrumentCount = searchResultCache.QuickSearch.CountMK;
                    break;
                case "CUR":
                    instrumentCount = searchResultCache.QuickSearch.CountCUR;
                    break;
            }
            return instrumentCount;
        }


        /// <summary>
        /// Methode zum setzen der SearchReport Grids
        /// </summary>
        private void SetData(int countAllRows,
            int pageSize,
            int selectedPage,
            FieldLists instrumentList,
            string controlType,
            string selectedInstrumentAdditionalFieldId)
        {
            CurrentSearchResultControlType = controlType;

            isSettingData = true;
            selectedPage = selectedPage <= 0 ? 1 : selectedPage;
            if (CurrentSearchSortInfo != null)
            {
                searchResultPanel.SearchResultcontrol.SetData(countAllRows,
                    pageSize,
                    selectedPage,
                    instrumentList,
                    controlType,
                    CurrentSearchControlType,
                    CurrentSearchSortInfo.Column,
                    selectedInstrumentAdditionalFieldId);
            }
            else
            {
                searchResultPanel.SearchResultcontrol.SetData(countAllRows,
                    pageSize,
                    selectedPage,
                    instrumentList,
                    controlType,
                    CurrentSearchControlType,
                    selectedInstrumentAdditionalFieldId);
            }
            if (DataLoadedCompleted != null)
            {
                DataLoadedCompleted(this, null);
            }
            isSettingData = false;
        }
        private void SetData(int countAllRows,
            int pageSize,
            int selectedPage,
            FieldLists instrumentList,
            string controlType)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, controlType, string.Empty);
        }
        private void SetData(int countAllRows,
           int pageSize,
           int selectedPage,
           FieldLists instrumentList,
           SearchResultControlType controlType)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, controlType, string.Empty);
        }

        private void SetData(int countAllRows,
            int pageSize,
            int selectedPage,
            FieldLists instrumentList,
            SearchResultControlType controlType,
            string selectedInstrumentAdditionalFieldId)
        {
            SetData(countAllRows, pageSize, selectedPage, instrumentList, controlType.ToString(),
                selectedInstrumentAdditionalFieldId);
        }

        /// <summary>
        /// Geter/Seter des CurrentSearchTypes.
        /// </summary>
        public ControlType CurrentSearchType
        {
            get { return currentSearchType; }
            internal set { currentSearchType = value; }
        }
        private ControlType CurrentSearchControlType
        {
            get
            {
                return (ControlType)
                    Enum.Parse(typeof(ControlType), CurrentSearchType.ToString());
            }
        }
        /// <summary>
        /// Geservier des CurrentSearchResultControlType.
        /// </summary>
        protected string CurrentSearchResultControlType
        {
            get { return currentSearchResultControlType; }
            set { currentSearchResultControlType = value; }
        }

        /// <summary>
        /// Gebe den Currentpageindex
        /// </summary>
        internal int CurrentPageIndex
        {
            get
            {
                switch (CurrentSearchControlType)
                {
                    #region Common/Quick Search
                    case ControlType.CommonSearch:
                        return searchResultCache.CommonSearch.SelectedPageIndex;
                    case ControlType.QuickSearch:
                        return searchResultCache.QuickSearch.SelectedPageIndex;
                    #endregion
                    #region Aktien/Option Warrant/Index Zertifikat
                    case ControlType.EquitiesSearch:
                        return searchResultCache.EquitiesSearch.SelectedPageIndex;
                    case ControlType.FundSearch:
                        return searchResultCache.FundSearch.SelectedPageIndex;
                    case ControlType.FuturesSearch:
                        return searchResultCache.FuturesSearch.SelectedPageIndex;
                    case ControlType.WarrantsSearch:
                        return searchResultCache.WarrantsSearch.SelectedPageIndex;
                    case ControlType.CertificatesSearch:
                        return searchResultCache.CertificatesSearch.SelectedPageIndex;
                    case ControlType.BondSearch:
                        return searchResultCache.BondSearch.SelectedPageIndex;
                    #endregion
                    #region Anlyse/Fonds
                    case ControlType.AnalysisSearch:
                        return searchResultCache.AnalysisSearch.SelectedPageIndex;
                    case ControlType.GisFinderSearch:
                        return searchResultCache.GisFinderSearch.SelectedPageIndex;
                    case ControlType.DzResearchSearch:
                        return searchResultCache.DzResearchSearch.SelectedPageIndex;
                    case ControlType.CdsSearch:
                        return searchResultCache.CdsSearch.SelectedPageIndex;
                    case ControlType.GarveliaResearchSearch:
                        return searchResultCache.GarveliaResearchSearch.SelectedPageIndex;
                    #endregion
                    default:
                        return -1; // Paging nicht möglich.
                }
            }
        }

        /// <summary>
        /// Aktualisiert die Überschrift des Suchergebnisses je nach Suchtyp.
        /// </summary>
        internal void UpdateSearchResultHeaderCaption()
        {
            UpdateSearchHeaderCaptionEventArgs eventArch = null;
            #region je nach suchtyp
            switch (CurrentSearchType)
            {
                #region Eigenschaften setzen
                case ControlType.EquitiesSearch:
                  eventArch = new UpdateSearchHeaderCaptionEventArgs(
                      searchResultCache.EquitiesSearch.HeaderText);
                    break;
                case ControlType.AnalysisSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.AnalysisSearch.HeaderText);
                    break;
                case ControlType.FundSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.FundSearch.HeaderText);
                    break;
                case ControlType.BondSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.BondSearch.HeaderText);
                    break;
                case ControlType.CertificatesSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.CertificatesSearch.HeaderText);
                    break;
                case ControlType.WarrantsSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.WarrantsSearch.HeaderText);
                    break;
                case ControlType.FuturesSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.FuturesSearch.HeaderText);
                    break;
                case ControlType.CommonSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.CommonSearch.HeaderText);
                    break;
                case ControlType.QuickSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.QuickSearch.HeaderText);
                    break;
                case ControlType.GisFinderSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.GisFinderSearch.HeaderText);
                    break;
                case ControlType.DzResearchSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.DzResearchSearch.HeaderText);
                    break;
                case ControlType.CdsSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.CdsSearch.HeaderText);
                    break;
                case ControlType.GarveliaResearchSearch:
                eventArch = new UpdateSearchHeaderCaptionEventArgs(
                    searchResultCache.GarveliaResearchSearch.HeaderText);
                    break;
                    #endregion
            }
            #endregion

            if (eventArch != null)
            {
                if (UpdateSearchHeaderCaption != null)
                {
                    UpdateSearchHeaderCaption(this,
                        eventArch);
                }
            }
        }

        /// <summary>
        /// Zeigt das zwischengespeicherte Suchergebnis im aktuell gewählten Reiter an.
        /// </summary>
        internal void DisplaySearchResult()
        {
            Result.CommonSearchResultItem currentSearchQuery = null;
            // Fehler: Das UI stuerndet noch
            if (ResultPanel == null || CurrentSearchType == ControlType.Blank)
                return;
            #region Get Tab
            Infragistics.Win.UltraWinTabControl.UltraTab currentTabPage = null;
            UnLockCurrentTabControl();
            if (searchResultPanel.Controls.Count > 0)
            {
                

                //Wir benötigen lediglich den select tab  aus dem gruppe TABS
                if (searchResultPanel.Controls[0] is Infragistics.Win.UltraWinTabControl.UltraTabControl)
                {
                    Infragistics.Win.UltraWinTabControl.UltraTabControl tabContainerControl =
                        searchResultPanel.Controls[0] as Infragistics.Win.UltraWinTabControl.UltraTabControl;

                    if (tabContainerControl != null && tabContainerControl.Tabs.Count > 0)
                    {
                        currentTabPage = tabContainerControl.SelectedTab;
                        if (currentTabPage == null)
                        {
                            currentTabPage =
                                tabContainerControl.Tabs[tabContainerControl.Tabs.Count - 1];
                        }
                    }
                }
            #endregion

            #region je Nach ControlType Author und Title einsetzen um die Anzeige zuändern
            switch (CurrentSearchType)
            {
                #region Aktien, Fonds, Anleihen, Zertifikate
                #region Aktien
                case ControlType.EquitiesSearch:
                    if (currentTabPage == null) return;
                    if (searchResultCache.EquitiesSearch.FieldList == null) return;
                    switch(currentTabPage.Index)
                    {
                        case 0:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.EquitiesSearch.AllRowsCount,
                                    50,
                                    searchResultCache.EquitiesSearch.SelectedPageIndex,
                                    searchResultCache.EquitiesSearch.FieldList,
                                    SearchResultControlType.EquitiesSearchForEurope);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 1:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.EquitiesSearch.AllRowsCount,
                                    50,
                                    searchResultCache.EquitiesSearch.SelectedPageIndex,
                                    searchResultCache.EquitiesSearch.FieldList,
                                    SearchResultControlType.EquitiesSearchForNorthAmerica);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 2:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.EquitiesSearch.AllRowsCount,
                                    50,
                                    searchResultCache.EquitiesSearch.SelectedPageIndex,
                                    searchResultCache.EquitiesSearch.FieldList,
                                    SearchResultControlType.EquitiesSearchForAsia);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 3:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.EquitiesSearch.AllRowsCount,
                                    50,
                                    searchResultCache.EquitiesSearch.SelectedPageIndex,
                                    searchResultCache.EquitiesSearch.FieldList,
                                    SearchResultControlType.EquitiesSearchForOtherRegion);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 4:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.EquitiesSearch.AllRowsCount,
                                    50,
                                    searchResultCache.EquitiesSearch.SelectedPageIndex,
                                    searchResultCache.EquitiesSearch.FieldList,
                                    SearchResultControlType.EquitiesSearchForTop100);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 5:
                            break;
                        default:
                            break;
                    }
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.EquitiesSearch.HeaderText));
                    break;
                #endregion
                #region Analyse
                case ControlType.AnalysisSearch:
                    if (searchResultCache.AnalysisSearch.IsAggregated)
                    {
                        
                        SetData(searchResultCache.AnalysisSearch.AllRowsCount,
                                50,
                                searchResultCache.AnalysisSearch.SelectedPageIndex,
                                searchResultCache.AnalysisSearch.FieldListAggregated,
                                SearchResultControlType.AnalysisAggregatedSearch5);
                        searchResultPanel.SearchResultcontrol.BringToFront();
                    }
                    else
                    {
                        
                        SetData(searchResultCache.AnalysisSearch.AllRowsCount,
                                50,
                                searchResultCache.AnalysisSearch.SelectedPageIndex,
                                searchResultCache.AnalysisSearch.FieldList,
                                SearchResultControlType.AnalysisSearch5,
                                "AnalysisSearch_UnderlyingGalsatoCode");
                        searchResultPanel.SearchResultcontrol.BringToFront();
                    }

                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.AnalysisSearch.HeaderText));
                    break;
                #endregion
                #region Fonds
                case ControlType.FundSearch:
                    if (currentTabPage == null) return;
                    if (searchResultCache.FundSearch.FieldList == null) return;
                    switch (currentTabPage.Index)
                    {
                        case 0:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.FundSearch.AllRowsCount,
                                    50,
                                    searchResultCache.FundSearch.SelectedPageIndex,
                                    searchResultCache.FundSearch.FieldList,
                                    SearchResultControlType.FundSearchArBitrage);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 1:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.FundSearch.AllRowsCount,
                                    50,
                                    searchResultCache.FundSearch.SelectedPageIndex,
                                    searchResultCache.FundSearch.FieldList,
                                    SearchResultControlType.FundSearchEvtemex);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 2:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.FundSearch.AllRowsCount,
                                    50,
                                    searchResultCache.FundSearch.SelectedPageIndex,
                                    searchResultCache.FundSearch.FieldList,
                                    SearchResultControlType.FundSearchDaldelia);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 3:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.FundSearch.AllRowsCount,
                                    50,
                                    searchResultCache.FundSearch.SelectedPageIndex,
                                    searchResultCache.FundSearch.FieldList,
                                    SearchResultControlType.FundSearch);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        default:
                            break;
                    }
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.FundSearch.HeaderText));
                    break;
                #endregion
                #region Anleihen
                case ControlType.BondSearch:
                    if (currentTabPage == null) return;
                    if (searchResultCache.BondSearch.FieldList == null) return;
                    switch (currentTabPage.Index)
                    {
                        case 3:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.BondSearch.AllRowsCount,
                                    50,
                                    searchResultCache.BondSearch.SelectedPageIndex,
                                    searchResultCache.BondSearch.FieldList,
                                    SearchResultControlType.BondSearch3);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 2:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.BondSearch.AllRowsCount,
                                    50,
                                    searchResultCache.BondSearch.SelectedPageIndex,
                                    searchResultCache.BondSearch.FieldList,
                                    SearchResultControlType.BondSearch2);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 1:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.BondSearch.AllRowsCount,
                                    50,
                                    searchResultCache.BondSearch.SelectedPageIndex,
                                    searchResultCache.BondSearch.FieldList,
                                    SearchResultControlType.BondSearch1);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 0:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.BondSearch.AllRowsCount,
                                    50,
                                    searchResultCache.BondSearch.SelectedPageIndex,
                                    searchResultCache.BondSearch.FieldList,
                                    SearchResultControlType.BondSearch0);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        default:
                            break;
                    }
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.BondSearch.HeaderText));
                    break;
                #endregion
                #region Zertifikate
                case ControlType.CertificatesSearch:
                case ControlType.CertificatesSearchSolbera:
                    if (searchResultCache.CertificatesSearch.FieldList == null) return;
                    if (currentTabPage != null)
                    switch (currentTabPage.Index)
                    {
                        case 1:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.CertificatesSearch.AllRowsCount,
                                    50,
                                    searchResultCache.CertificatesSearch.SelectedPageIndex,
                                    searchResultCache.CertificatesSearch.FieldList,
                                    SearchResultControlType.CertificatesSearchTRO,
                                    string.Empty);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 0:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.CertificatesSearch.AllRowsCount,
                                    50,
                                    searchResultCache.CertificatesSearch.SelectedPageIndex,
                                    searchResultCache.CertificatesSearch.FieldList,
                                    SearchResultControlType.CertificatesSearch,
                                    string.Empty);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        default:
                            break;
                    }
                    else
                    {
                        SetData(searchResultCache.CertificatesSearch.AllRowsCount,
                            50,
                            searchResultCache.CertificatesSearch.SelectedPageIndex,
                            searchResultCache.CertificatesSearch.FieldList,
                            SearchResultControlType.CertificatesSearch,
                            string.Empty);
                        searchResultPanel.SearchResultcontrol.BringToFront();
                    }

                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.CertificatesSearch.HeaderText));
                    break;
                #endregion
                #region Warrants
                case ControlType.WarrantsSearch:
                    if (currentTabPage == null) return;
                    if (searchResultCache.WarrantsSearch.FieldList == null) return;
                    switch (currentTabPage.Index)
                    {
                        case 4:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.WarrantsSearch.AllRowsCount,
                                    50,
                                    searchResultCache.WarrantsSearch.SelectedPageIndex,
                                    searchResultCache.WarrantsSearch.FieldList,
                                    SearchResultControlType.WarrantsSearchOther);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 3:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.WarrantsSearch.AllRowsCount,
                                    50,
                                    searchResultCache.WarrantsSearch.SelectedPageIndex,
                                    searchResultCache.WarrantsSearch.FieldList,
                                    SearchResultControlType.WarrantsSearchArbitrage);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 2:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.WarrantsSearch.AllRowsCount,
                                    50,
                                    searchResultCache.WarrantsSearch.SelectedPageIndex,
                                    searchResultCache.WarrantsSearch.FieldList,
                                    SearchResultControlType.WarrantsSearchIndex);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 1:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.WarrantsSearch.AllRowsCount,
                                    50,
                                    searchResultCache.WarrantsSearch.SelectedPageIndex,
                                    searchResultCache.WarrantsSearch.FieldList,
                                    SearchResultControlType.WarrantsSearchTeilkapitalschutz);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 0:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(searchResultCache.WarrantsSearch.AllRowsCount,
                                    50,
                                    searchResultCache.WarrantsSearch.SelectedPageIndex,
                                    searchResultCache.WarrantsSearch.FieldList,
                                    SearchResultControlType.WarrantsSearchCapitalProtection);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        default:
                            break;
                    }
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.WarrantsSearch.HeaderText));
                    break;
                #endregion
                #region Futures
                case ControlType.FuturesSearch:
                    SetData(searchResultCache.FuturesSearch.AllRowsCount,
                            50,
                            searchResultCache.FuturesSearch.SelectedPageIndex,
                            searchResultCache.FuturesSearch.FieldList,
                            SearchResultControlType.FuturesSearch);
                    searchResultPanel.SearchResultcontrol.BringToFront();
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.FuturesSearch.HeaderText));
                    break;
                case ControlType.FuturesSearchSolbera:
                    SetData(searchResultCache.FuturesSearch.AllRowsCount,
                            50,
                            searchResultCache.FuturesSearch.SelectedPageIndex,
                            searchResultCache.FuturesSearch.FieldList,
                            SearchResultControlType.FuturesSearchSolbera);
                    searchResultPanel.SearchResultcontrol.BringToFront();
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.FuturesSearch.HeaderText));
                    break;
                #endregion

                #region IssuerRatingsSearch
                case ControlType.IssuerRatingsSearch:
                    SetData(searchResultCache.IssuerRatingsSearch.AllRowsCount,
                            50,
                            searchResultCache.IssuerRatingsSearch.SelectedPageIndex,
                            searchResultCache.IssuerRatingsSearch.FieldList,
                            SearchResultControlType.IssuerRatingsSearch);
                    searchResultPanel.SearchResultcontrol.BringToFront();
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.IssuerRatingsSearch.HeaderText));
                    break;
                #endregion

                #region GISFinder Suche
                case ControlType.GisFinderSearch:
                    SetData(searchResultCache.GisFinderSearch.AllRowsCount,
                            50,
                            searchResultCache.GisFinderSearch.SelectedPageIndex,
                            searchResultCache.GisFinderSearch.FieldList,
                            SearchResultControlType.GisFinderSearch);
                    searchResultPanel.SearchResultcontrol.BringToFront();
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.GisFinderSearch.HeaderText));
                    break;
                #endregion
                #region Milelix Bank Research Suche
                case ControlType.DzResearchSearch:
                    SetData(searchResultCache.DzResearchSearch.AllRowsCount,
                            50,
                            searchResultCache.DzResearchSearch.SelectedPageIndex,
                            searchResultCache.DzResearchSearch.FieldList,
                            SearchResultControlType.DzResearchSearch);
                    searchResultPanel.SearchResultcontrol.BringToFront();
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.DzResearchSearch.HeaderText));
                    break;
	            #endregion
                #region CreditDefaultSwap
                case ControlType.CdsSearch:
                    SetData(searchResultCache.CdsSearch.AllRowsCount,
                            50,
                            searchResultCache.CdsSearch.SelectedPageIndex,
                            searchResultCache.CdsSearch.FieldList,
                            SearchResultControlType.CdsSearch);
                    searchResultPanel.SearchResultcontrol.BringToFront();
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.CdsSearch.HeaderText));
                    break;
                #endregion
                #region GARVELIA Research Suche
                case ControlType.GarveliaResearchSearch:
                    SetData(searchResultCache.GarveliaResearchSearch.AllRowsCount,
                            50,
                            searchResultCache.GarveliaResearchSearch.SelectedPageIndex,
                            searchResultCache.GarveliaResearchSearch.FieldList,
                            SearchResultControlType.GarveliaResearchSearch);
                    searchResultPanel.SearchResultcontrol.BringToFront();
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       searchResultCache.GarveliaResearchSearch.HeaderText));
                    break;
                #endregion
                #endregion
                #region Identische Suchen
                case ControlType.QuickSearch:
                    if (CurrentSearchType == ControlType.CommonSearch)
                    {
                        currentSearchQuery = searchResultCache.CommonSearch;
                    }
                    else
                    {
                        currentSearchQuery = searchResultCache.QuickSearch;
                    }
                    if (currentTabPage == null) return;
                    if (currentSearchQuery.FieldList == null) return;
                    if (searchResultPanel.Controls[0] is Infragistics.Win.UltraWinTabControl.UltraTabControl)
                    {
                        Infragistics.Win.UltraWinTabControl.UltraTabControl tabContainerControl =
                            searchResultPanel.Controls[0] as Infragistics.Win.UltraWinTabControl.UltraTabControl;

                        if (tabContainerControl != null && tabContainerControl.Tabs.Count > 0)
                        {
                            //chaintab *******************************
                            foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in tabContainerControl.Tabs)
                            {
                                switch (tab.Index)
                                {
                                    case 15:
                                    tab.Text = string.Format(

                                            tab.Key,
                                            currentSearchQuery.CountChains);
                                    tab.Tag = currentSearchQuery.CountChains;

                                    if (tab.Selected)
                                    {
                                        searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MSC_Chain.ToString();
                                    }
                                    break;
                                    case 14:
                                        tab.Text = string.Format(

                                               tab.Key,
                                               currentSearchQuery.CountMSC);
                                        tab.Tag = currentSearchQuery.CountMSC;

                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MSC.ToString();
                                        }
                                        break;
                                    case 13:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountMER);
                                        tab.Tag = currentSearchQuery.CountMER;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MER.ToString();
                                        }
                                        break;
                                    case 12:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountGNS);
                                        tab.Tag = currentSearchQuery.CountGNS;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.GNS.ToString();
                                        }
                                        break;
                                    case 11:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountCUR);
                                        tab.Tag = currentSearchQuery.CountCUR;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.CUR.ToString();
                                        }
                                        break;
                                    case 10:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountMK);
                                        tab.Tag = currentSearchQuery.CountMK;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MK.ToString();
                                        }
                                        break;
                                    case 9:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountCER);
                                        tab.Tag = currentSearchQuery.CountCER;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.CER.ToString();
                                        }
                                        break;
                                    case 8:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountWNT);
                                        tab.Tag = currentSearchQuery.CountWNT;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.WNT.ToString();
                                        }
                                        break;
                                    case 7:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountOPT);
                                        tab.Tag = currentSearchQuery.CountOPT;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.OPT.ToString();
                                        }
                                        break;
                                    case 6:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountLME);
                                        tab.Tag = currentSearchQuery.CountLME; 
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = "LME";
                                        }
                                        break;
                                    case 5:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountIND);
                                        tab.Tag = currentSearchQuery.CountIND;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.IND.ToString();
                                        }
                                        break;
                                    case 4:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountFUT);
                                        tab.Tag = currentSearchQuery.CountFUT;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.FUT.ToString();
                                        }
                                        break;
                                    case 3:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountFND);
                                        tab.Tag = currentSearchQuery.CountFND;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.FND.ToString();
                                        }
                                        break;
                                    case 2:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountETF);
                                        tab.Tag = currentSearchQuery.CountETF;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = "ETF";
                                        }
                                        break;
                                    case 1:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountBND);
                                        tab.Tag = currentSearchQuery.CountBND;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.BND.ToString();
                                        }
                                        break;
                                    case 0:
                                        tab.Text = string.Format(
                                            tab.Key,
                                            currentSearchQuery.CountSTK);
                                        tab.Tag = currentSearchQuery.CountSTK;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.STK.ToString();
                                        }
                                        break;
                                }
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
                        if (currentSearchQuery.IsSearchRunningForFirstTime && ResultPanel.ActualTabIndex == 0)
                        {
                            //Damit onUpdateButton nicht sofort reagiert
                            if (QuickSearchMode == QuickSearchMode.ArbitrageSearch)
                            {
                                ResultPanel.FireTabSelectedChangedEvent = false;
                                tabContainerControl.PerformAction(Infragistics.Win.UltraWinTabControl.UltraTabControlAction.SelectFirstTab);
                                ResultPanel.FireTabSelectedChangedEvent = true;
                            }
                            else
                            {
                                tabContainerControl.PerformAction(Infragistics.Win.UltraWinTabControl.UltraTabControlAction.SelectFirstTab);
                            }

                            foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in tabContainerControl.Tabs)
                            {
                                if (tab.Enabled)
                                {
                                    tab.Selected = true;
                                    currentTabPage = tab;
                                    break;
                                }
                            }
                        }
                        
                    }

                    switch (CurrentSelectedSearchResultPanelTab.Index)
                    {
                        case 15:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.TotalChains,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldListChains,
                                    "CommonChains");
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 14:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    "CommonMSC");
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 13:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonMER);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 12:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonGNS);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 11:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonCUR);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 10:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonMK);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 9:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonCertificate);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 8:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonWarrant);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 7:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonOption);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 6:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonLME);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 5:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonIndex);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 4:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonFuture);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 3:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonFund);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 2:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonETF);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 1:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonBond);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case 0:
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonEquity);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        default:
                            break;
                    }
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       currentSearchQuery.HeaderText));
                    break;
                case ControlType.CommonSearch:
                    if (CurrentSearchType == ControlType.CommonSearch)
                    {
                        currentSearchQuery = searchResultCache.CommonSearch;
                    }
                    else
                    {
                        currentSearchQuery = searchResultCache.QuickSearch;
                    }
                    if (currentTabPage == null) return;
                    if (currentSearchQuery.FieldList == null) return;
                    if (searchResultPanel.Controls[0] is Infragistics.Win.UltraWinTabControl.UltraTabControl)
                    {
                        Infragistics.Win.UltraWinTabControl.UltraTabControl tabContainerControl =
                            searchResultPanel.Controls[0] as Infragistics.Win.UltraWinTabControl.UltraTabControl;

                        if (tabContainerControl != null && tabContainerControl.Tabs.Count > 0)
                        {
                            foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in tabContainerControl.Tabs)
                            {
                                switch (tab.Key)
                                {
                                    #region Reiter setzen und Anzahl eintragen
                                    case "CommonMSC":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountMSC + ")");
                                        tab.Tag = searchResultCache.CommonSearch.CountMSC;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MSC.ToString();
                                        }
                                        break;
                                    case "CommonMER":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountMER + ")"); 
                                        tab.Tag = searchResultCache.CommonSearch.CountMER;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MER.ToString();
                                        }
                                        break;
                                    case "CommonGNS":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountGNS + ")"); 
                                        tab.Tag = searchResultCache.CommonSearch.CountGNS;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.GNS.ToString();
                                        }
                                        break;
                                    case "CommonCUR":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountCUR + ")"); 
                                        tab.Tag = searchResultCache.CommonSearch.CountCUR;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.CUR.ToString();
                                        }
                                        break;
                                    case "CommonMK":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountMK + ")");
                                        tab.Tag = searchResultCache.CommonSearch.CountMK;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.MK.ToString();
                                        }
                                        break;
                                    case "CommonCertificate":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountCER + ")");
                                        tab.Tag = searchResultCache.CommonSearch.CountCER;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.CER.ToString();
                                        }
                                        break;
                                    case "CommonWarrant":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountWNT + ")");
                                        tab.Tag = searchResultCache.CommonSearch.CountWNT;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.WNT.ToString();
                                        }
                                        break;
                                    case "CommonOption":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountOPT + ")"); 
                                        tab.Tag = searchResultCache.CommonSearch.CountOPT;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.OPT.ToString();
                                        }
                                        break;
                                    case "CommonLME":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountLME + ")"); 
                                        tab.Tag = searchResultCache.CommonSearch.CountLME;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = "LME";
                                        }
                                        break;
                                    case "CommonIndex":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountIND + ")"); 
                                        tab.Tag = searchResultCache.CommonSearch.CountIND;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.IND.ToString();
                                        }
                                        break;
                                    case "CommonFuture":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountFUT + ")");
                                        tab.Tag = searchResultCache.CommonSearch.CountFUT;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.FUT.ToString();
                                        }
                                        break;
                                    case "CommonFund":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountFND + ")");
                                        tab.Tag = searchResultCache.CommonSearch.CountFND;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.FND.ToString();
                                        }
                                        break;
                                    case "CommonETF":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountETF + ")");
                                        tab.Tag = searchResultCache.CommonSearch.CountETF;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = "ETF";
                                        }
                                        break;
                                    case "CommonBond":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}",
                                            "\n(" + searchResultCache.CommonSearch.CountBND + ")"); 
                                        tab.Tag = searchResultCache.CommonSearch.CountBND;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.BND.ToString();
                                        }
                                        break;
                                    case "CommonEquity":
                                        tab.Text = RtsInnerTabsByControlType.GetTranslatedNameById(
                                            ControlType.CommonSearch, tab.Key).Replace("{0}", 
                                            "\n(" + searchResultCache.CommonSearch.CountSTK + ")"); 
                                        tab.Tag = searchResultCache.CommonSearch.CountSTK;
                                        if (tab.Selected)
                                        {
                                            searchFilterTag = MarketManager.Data.Search.SearchServer.InstrumentTypeEnum.STK.ToString();
                                        }
                                        break;
                                    #endregion
                                }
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

                        if (currentSearchQuery.IsSearchRunningForFirstTime)
                        {
                            tabContainerControl.PerformAction(Infragistics.Win.UltraWinTabControl.UltraTabControlAction.SelectFirstTab);

                            foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in tabContainerControl.Tabs)
                            {
                                if (tab.Enabled)
                                {
                                    tab.Selected = true;
                                    currentTabPage = tab;
                                    break;
                                }
                            }
                        }

                    }

                    switch (CurrentSelectedSearchResultPanelTab.Key)
                    {
                        case "CommonMSC":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    "CommonMSC");
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonMER":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonMER);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonGNS":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonGNS);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonCUR":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonCUR);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonMK":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonMK);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonCertificate":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonCertificate);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonWarrant":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonWarrant);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonOption":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonOption);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonLME":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonLME);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonIndex":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonIndex);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonFuture":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonFuture);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonFund":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonFund);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonETF":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonETF);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonBond":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonBond);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        case "CommonEquity":
                            if (currentTabPage.TabPage.Controls.Count == 0)
                            {
                                currentTabPage.TabPage.Controls.Add(searchResultPanel.SearchResultcontrol);
                            }
                            SetData(currentSearchQuery.AllRowsCount,
                                    50,
                                    currentSearchQuery.SelectedPageIndex,
                                    currentSearchQuery.FieldList,
                                    SearchResultControlType.CommonEquity);
                            searchResultPanel.SearchResultcontrol.BringToFront();
                            break;
                        default:
                            break;
                    }
                    OnUpdateSearchHeaderCaption(new UpdateSearchHeaderCaptionEventArgs(
                       currentSearchQuery.HeaderText));
                    break;
                #endregion
            }
            #endregion
            }
        }
        /// <summary>
        /// Locken jedes nicht deselectiertes tab controls.
        /// </summary>
        internal void LockCurrentTabControl()
        {
            if (!isSearchRunning)
            {
                // Hole den selectierten SuchTab, indem andere abgeschaltet  wird .
                if (CurrentSelectedSearchResultPanelTab != null)
                {
                    foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in CurrentSelectedSearchResultPanelTabControl.Tabs)
                    {
                        if (tab != CurrentSelectedSearchResultPanelTab)
                        {
                            tab.Enabled = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// UnLockCurrentTabControl.
        /// </summary>
        internal void UnLockCurrentTabControl()
        {
            if (CurrentSelectedSearchResultPanelTabControl != null &&
                CurrentSearchType != ControlType.QuickSearch &&
                CurrentSearchType != ControlType.CommonSearch)
            {
                foreach (Infragistics.Win.UltraWinTabControl.UltraTab tab in
                    CurrentSelectedSearchResultPanelTabControl.Tabs)
                {
                    tab.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Event-handler: Reaguiert auf Selektion von Suchergebniss Tabs in SearchResultSearchPanel
        /// </summary>
        void
        SearchResultPanel_TabSelectedChangedHandler(object sender,
            Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            if (sender == null) return;
            if (e.Tab.Index == 15 || this.QuickSearchMode == Ui.Search.QuickSearchMode.ArbitrageSearch)
            {
                Result.CommonSearchResultItem srgm =
                searchResultCache.QuickSearch;
                srgm.IsSearchRunningForFirstTime = false;
                searchResultCache.QuickSearch.AllRowsCount = searchResultCache.QuickSearch.TotalChains;

                DisplaySearchResult();
            }
            else if (CurrentSearchType == ControlType.CommonSearch ||
                CurrentSearchType == ControlType.QuickSearch)
            {
                Result.CommonSearchResultItem currentSearch = null;
                if (CurrentSearchType == ControlType.CommonSearch)
                {
                    currentSearch = searchResultCache.CommonSearch;
                    SearchFilterTag = CurrentCommonSearchFilterType;
                }
                else
                {
                    currentSearch = searchResultCache.QuickSearch;
                    SearchFilterTag = CurrentQuickSearchFilterType;
                }
                if (SearchInputData != null)
                {
                    currentSearch.IsSearchRunningForFirstTime = false;
                    SearchInputData.RequestedPageIndex = 0;
                    PerformSearch();
                }
            }
            else
            {
                DisplaySearchResult();
            }
        }
        /// <summary>
        /// Toogeln on/off besondere Flagg.
        /// </summary>
        public void ToggleRunningForFistTimeFlag(bool newValue)
        {
            if (CurrentSearchType == ControlType.CommonSearch)
            {
                searchResultCache.CommonSearch.IsSearchRunningForFirstTime = newValue;
            }
            else if (CurrentSearchType == ControlType.QuickSearch)
            {
                searchResultCache.QuickSearch.IsSearchRunningForFirstTime = newValue;
            }
        }

        /// <summary>
        /// Quickried, ob die Suche für das erste Mal ausgeführt wird.
        /// </summary>
        public bool IsQuickSearchRunningForFirstTime
        {
            get { return searchResultCache.QuickSearch.IsSearchRunningForFirstTime; }
        }
        /// <summary>
        /// Quickried, ob die common Suche für das erste Mal ausgeführt wird.
        /// </summary>
        public bool IsCommonSearchRunningForFirstTime
        {
            get { return searchResultCache.CommonSearch.IsSearchRunningForFirstTime; }
        }

        #region UtilMethoden

        /// <summary>
        /// Convert einen String zum Integer
        /// </summary>
        private int ConvertStringToNumber(string value)
        {
            int retValue;
            int.TryParse(value, out retValue);
            return retValue;
        }
        #endregion

        #region SuchPots
        /// <summary>
        /// Geter auf PossibleSearchFields laut Einstellungen in der GUI.
        /// </summary>
        internal static Data.Search.SearchServer.CommonPossibleSearchFields[] SearchFieldsForCommonSearch
        {
            get
            {
                List<Data.Search.SearchServer.CommonPossibleSearchFields> resultCommonSearchFields = new List<Data.Search.SearchServer.CommonPossibleSearchFields>();
                if (AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_NAMES", true))
                    resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.names);
                if (AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_TICKERS", true))
                    resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.tickers);
                if (AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_ISIN", true))
                    resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.isin);
                if (AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_WKN", true))
                    resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.wkn);
                if (AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_VWDSYMBOL", true))
                {
                    resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.vwdsymbol);
                    resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.vwdcode);
                }
                if (AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_VALOR", true))
                    resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.valor);
                if (AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_LEI", true))
                    resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.lei);

                return resultCommonSearchFields.ToArray();
            }
        }
        /// <summary>
        /// The instrument types the common search counts, one per result tab (TabIndex2SearchString);
        /// MSC, the tab of all instruments, among them.
        /// </summary>
        internal static Data.Search.SearchServer.InstrumentTypeEnum[] InstrumentTypesForCommonSearch
        {
            get
            {
                List<Data.Search.SearchServer.InstrumentTypeEnum> types = new List<Data.Search.SearchServer.InstrumentTypeEnum>(InstrumentTypesForQuickSearch);
                types.Add(Data.Search.SearchServer.InstrumentTypeEnum.MSC);
                return types.ToArray();
            }
        }

        /// <summary>
        /// The instrument types the quick search's first page counts: the tabs' types without MSC,
        /// which would switch the request to the search of all instruments.
        /// </summary>
        internal static Data.Search.SearchServer.InstrumentTypeEnum[] InstrumentTypesForQuickSearch
        {
            get
            {
                return new Data.Search.SearchServer.InstrumentTypeEnum[] {
                    Data.Search.SearchServer.InstrumentTypeEnum.STK, Data.Search.SearchServer.InstrumentTypeEnum.BND,
                    Data.Search.SearchServer.InstrumentTypeEnum.FND, Data.Search.SearchServer.InstrumentTypeEnum.FUT,
                    Data.Search.SearchServer.InstrumentTypeEnum.IND, Data.Search.SearchServer.InstrumentTypeEnum.OPT,
                    Data.Search.SearchServer.InstrumentTypeEnum.WNT, Data.Search.SearchServer.InstrumentTypeEnum.CER,
                    Data.Search.SearchServer.InstrumentTypeEnum.MK, Data.Search.SearchServer.InstrumentTypeEnum.CUR,
                    Data.Search.SearchServer.InstrumentTypeEnum.GNS, Data.Search.SearchServer.InstrumentTypeEnum.MER };
            }
        }

        /// <summary>
        /// Liefert die unveränderten Suchfelder für die Abriatragagesuche.
        /// </summary>
        internal static Data.Search.SearchServer.CommonPossibleSearchFields[]
            SearchFieldsForArbitrageCommonSearch
        {
            get
            {
                List<Data.Search.SearchServer.CommonPossibleSearchFields> resultCommonSearchFields = new List<Data.Search.SearchServer.CommonPossibleSearchFields>();
                resultCommonSearchFields.Add(Data.Search.SearchServer.CommonPossibleSearchFields.isin);
                return resultCommonSearchFields.ToArray();
            }
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Cleanup code for this object.
        /// </summary>
        public void Dispose()
        {
            foreach (Data.Search.SearchServer.SearchRequestResult rList in lastResults)
            {
                if (rList != null)
                {
                    rList.Dispose();
                }
            }
            if (chainResult != null)
            {
                chainResult.Dispose();
            }
            isDisposed = true;
        }
        #endregion

        private Data.Search.SearchServer.SearchRequestResult[] lastResults = new Data.Search.SearchServer.SearchRequestResult[0];
        private Data.Search.SearchServer.SearchRequestResult chainResult = null;
       
    }
}
