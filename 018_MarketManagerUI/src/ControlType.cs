using System;

namespace MarketManager.Ui
{
	public delegate void ClickEventHandler(object sender, Infragistics.Win.UIElementEventArgs e);

	///<summary>
	///Enthält alle möglichen ControlTypes.
	/// </summary>
	//ACHTUNG: Wird ein ControlType nicht mehr benutzt und darf nicht mehr freigeschaltet werden, so markieren diesen als Obsolet um ihn
	//beim laden der RssSequence auf keinen Fall mehr zu laden und tauschen

	public enum ControlType
    {
        Unknown,
        ArbitrageList,
        HistoricalData,
        FastInput,
        Pridanor, //Realtimedienstmeldungen
        News,
        News_Main_Index,
        NewsSearch,
        UserNews,
        AllFields,
        TopFlop,
        InternetBrowser,
        FullQuote, //QuoteDetail,
        VisualQuote, //QuoteVisual,
        GalsatoPages, //GalsatoPageView,
        TimesAndSales, //QuoteTimeSales,
        VerticalQuote, //QuoteVertical,
        VerticalTicker, //QuoteVerticalTicker,
        HorizontalTicker, //QuoteHorizontalTicker,

        FeriTrust, //FeriTrustTicker,
        TheScreener,
        TheScreenerPdf,
        JCF, //QuoteJointCallAndRevenue,
        QuotePanel, //QuotePanel,
        QuoteIndex, //QuoteSmallIndex,
        QuoteList, //QuoteList,
        OptionMatrix,

        Search, //IndexBasicData,
        QuickSearch, //IndexQuickSearch,
        BELRELORCertificateSearch, //IndexBELRELORCertificate,
        SearchBookmark,

        EquitySearch, //EquityBasicData,
        WarrantSearch, //WarrantBasicData,
        BondSearch, //BondBasicData,
        FondSearch,
        JCFSearch, //WarrantOpenInterest
        OptionSearch,//OptionAndWarrantSearch,
        CertificateSearch,//CertificateBasicData,
        AnalysisSearch,
        CommonSearch,
        MSCBasicSearch,// Searchresult MSC Rates and Prices                                                                         

        MSCFinderGroups,
        Portfolio,

        PortfolioManager,
        InterestCalculator,
        CrossrateCalculator,
        BrokenDateCalculator,
        OptionsCalculator,
        BondCalculator,
        WarrantCalculator,
        InterestRates,
        FundsTopPerformer,
        ExchangeCalendar,
        SearchResultGrid,
        RESULT_GRID = SearchResultGrid, // the result grid's (030) own name; the next value follows on
        Derivate, //Suchergebnis zur Derivate-Suche
        HistoricalChart, //Historische Charts
        IntradayChart, //Intraday Charts
        DZIndexPage,
        ValordataBrowser,
        FondsAdvisor,
        PerformanceCalculator,
        Alert,
        Breeze,
        Worksheet,
        Workspace,
        ContactForm,

        BELRELORCertificateMatrix, //BELRELORCertificateMatrix

        CertificateMatrix,
        WarrantMatrix,
        WarrantMatrixStrikeMaturityCall,
        WarrantMatrixStrikeMaturityPut,

        CertificateMatrixNewIssue, //Neue Emittenten
        WarrantMatrixNewIssue, //Neue Emittenten
        MarketMap, //Marketmap Control
        GalsatoDzCmsPdfViewer, //Anzeige von PDFs einer Search Query Url

        PlatowLetter,

        FaqBrowser,
        FirstStepsBrowser,
        ServiceTeamGisBrowser,
        ServiceTeamBELRELORBrowser,
        /// <summary>
        /// Kept in place as obsolete so the numbering of later values does not shift.
        /// </summary>
        [Obsolete]
        Deprecated_FinancialGlossaryBrowser,
        HelpBrowser,
        AdminBrowser,
        HintsAndTricksBrowser,

        ValordataInstrumentBrowser,

        Reuters, //Reuters Browser musste gebreaked werde, da nicht für Auswertung notwendig
        /// <summary>
        /// Alias with the same value as Reuters; parsing either name gives the same type and
        /// ToString may return either name.
        /// </summary>
        ReutersQuotePage = Reuters, //Reuters Browser musste gebreaked werde, da nicht für Auswertung notwendig

        /// <summary>
        /// Later values follow the alias, so this is Reuters plus one.
        /// </summary>
        CertificateMatrixNewIssueDz, //and Holding the Old name
        CertificateMatrixNewIssueBelrelor, //New

        ServiceTeamGalsatoBrowser,

        DZCertificateMatrix,
        Vwap,
        CrossrateMatrix,
        CorrelationMatrix,
        TimeAndSalesVertical, //QuoteTimeSalesVertical,
        GalsatoPdfDisplayControl,

        FactSheetPdf,
        TopFlopIndex,
        TopInstruments,
        AlternativeInstruments,
        GisPortal,
        AnalogInstruments,
        DzFocusProduct,
        BrowserDzFocusCommodity,
        BrowserDzTopics,
        FutureSearch,
        MostViewedInstruments,
        LeverageProductsSearch,
        CorporateActionMatrix,
        MacroeconomicCalendar,
        OctopusSettlement,
        OctopusBlockTrades,
        OctopusVolumeInformation,
        IssuerRatingsSearch,
        HtmlPage,
        // FinancePortal Search
        GisFinderSearch,
        IntaSearchControl = GisFinderSearch, // 030: the finder whose results carry the OffertenSearch_* fields
        CapitalMarketFavorites,
        CdsSearch,
        DZResearchSearch,
        DevControlTheme,
        ReutersRatingBrowser,
        SwapCalculator,
        PortfolioTransaction,
        LeverageProductMatrix,

        // FinancePortal
        SpreadCalculator,
        BenchmarkBondSpreads,
        BondSpreadAnalysis,
        CommodityForwardSpreads,
        GarveliaResearchSearch,
        // FinancePortal
        WatchList,

        // Kettengrafik
        ChainChart,

        // ServiceTeam
        ServiceTeamBrowser,

        // Report kinds with page settings of their own (027 ApplicationReportPageSettings, ReportManager)
        AppraisalScreeningList, ArticleList, BidComparison, CONTRACT, CONTRACT2, CSTApprlWithQuote, CSVExport, ContactList, Cover_Conditions_On_Offer_List, DEV2, DetermineResponseToPrices, DistributionWatchList, Documents, DocumentsForPrinting, Envelopes, Evaluation, FinalAgreement, FinalContract, FinalNotification, GenerateOfferFromMapping, GenerateOfferFromStandardProductGroups, JobList, LeadingTendersList, Letter, Negotiations, NestedXrSubreport, NewScheme, OrderItemList, OrderList, ProjectList, Quote, QuoteToCancelOrder, RecipientList, RecipientLists, Registration, SupplierList, XrSubreportTest,

        // Window kinds, navigator entries and keys the main window (022) and its tools name
        Admin, All, ArbitrageWindow, BankLookup, BankOrdner, BenchmarkBondSpreadsCalculator, BondSpreadAnalysisCalculator, Bookmark, Browser, CalculatorAdvanced, CalendarControl, CertificateMatrixDZ, CertificateMatrixNewIssues, CertificateMatrixNewIssuesBELRELOR, CertificateMatrixNewIssuesDZ, Chart, Chart2, ChartTemplate, CommodityForwardSpreadsCalculator, Contact, Convensys, CrossRateMatrix, CustomPages, DepthOTC, DevControlThemeSample, Faq, FieldChooser, FirstSteps, FormulaChart, FundPortrait, GalsatoCms, GalsatoCmsPdfDisplay, GalsatoNews, GalsatoPdfDisplay, GenoTicker, Help, HintsAndTricks, History, HistoryDataView, HorizontalMarquee, IEBrowser, InterestRateCalculator, InterestRateWindow, MacroEconomicCalendar, MarketListTemplate, Matrix, MultiChart, Navigator, News2, News_Common, None, NotSet, Platow, PortfolioImport, PriceWatcher, SearchBox, SearchControl, ServiceTeam_GALSATO, ServiceTeam_GIS, Settings, SmallOptionCalculator, Snapshot, SnapshotSettings, THEScreener, TickerData, TimeSalesChart, TimeSalesPast, TimesAndSalesVertical, TopFondsWindow, Tradebase, TreeMap, Undefined, ValorDataInstrument, ValorDataInstrumentBrowser, VerticalMarquee, VerticalQuoteSource, VwapControl, WarrantMatrixMaturityStrike, WarrantMatrixNewIssues, WarrantMatrixNewIssuesStrikeMaturity, WarrantMatrixStrikeMaturity,

        // Window kinds the top instruments (023) open a search in
        DetailSearch, InstrumentSearchTableResult,

        // Window kinds the search (029) and the settings (031) name
        FundSearch, YieldStructureSearch, MSCFinderGroupsSearch, QuoteSearch, HebelExpressMassQuoteSearch, ChartWindow,

        // Window kinds the browser (021), the pages (025), the quote list (026) and the settings (031) name
        TheReport, Pdl, OverviewChains, Detail, DiagramType, Portrait, ConfigurationChartWindow,
        PDL_WINDOW = Pdl, Details = Detail,

        // Window kinds the quote list (026) names
        CapitalMarketFavoritesPanel, TickCharts, Infomask, ImpliedVolatility, UCTextbox, AppIssuersDistributionListing, AppIssuersWithoutTransactionsListing,

        // Window, tab and result kinds the search (029) names (values of their own: the kinds are saved and shown by name)
        MainSearch, DetailSearch_Neu_IntelligenteSuche, GlobalSearch, InstrumentSearch, StockSearch, IssuerSearch, EquitiesSearch, WarrantsSearch,
        CertificatesSearch, CertificatesSearchSolbera, WarrantCertificateSearch, FuturesSearch, FuturesSearchSolbera, FutureOptionSearch, DzResearchSearch,
        RtsSearchControlDz, CDSSearch, IssuerRatings, GarveliaResearch, RTS_ANALYSISSEARCH, RtsctFunds, RtsctWarrants, SearchRelatedControls, ResearchView,
        Bookmarks, Blank, NONE, Damag, EXCHANGE_CALENDAR, COMMON_SEARCH, DERIVATE_SEARCH, SEARCH_NON_SET, SEARCH_CERTIFICATES, SEARCH_FUTURES, SEARCH_OPTIONS
    }
}
