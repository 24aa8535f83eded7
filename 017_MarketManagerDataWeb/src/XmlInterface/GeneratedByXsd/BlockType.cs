namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WNT_StaticData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WNT_PriceData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WNT_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WNT_DerivedData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StringResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_StaticData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ScreenerUpDown))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ScreenerMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ScreenerInterest))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ScreenerData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ScreenerAnnotations))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ScreenerAlternatives))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_PriceData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_HistoricEstimates))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_Estimates))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_Dates))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ConvensysRawMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_CompanyProfile))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_AnnualReport))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RSC_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RSC_Analyzer))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RSC_Analysis))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReportsBlock))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GIS_Reports))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_ReportsExtended))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_Reports))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CER_Reports))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PDF_FactsheetMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PDF_Factsheet))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OPT_FinderOpraMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OPT_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NWS_SearchMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NWS_News))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NWS_Email))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_ValuationRates))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_TradingHours))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_TopProductsMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_TopFlop))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_Ticks))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_TickData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_SymbolMapper))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_SearchMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_RatingHistoryMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_RatingHistory))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_RatingData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_ProfessionalTrades))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_PriceData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_PerformanceCalculator))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_MostActive))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_MatrixMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_InstrumentSuggestion))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_Instruments))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_HistoricSnapData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_HistoricData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_GisPages))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_FTAData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_FeedSnapshot))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_ExtendedRatios))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_DerivedRiskData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_CrossRate))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_CorporateActions))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_CompanyDateFinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_Chains))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_Catsos))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MER_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GARVELIA_ResearchFinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InstrumentBasedRawdata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_GalsatoItCompanyRawdata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_ConvensysRawdata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IND_ListByQuote))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IMG_Result))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IMG_PriceResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IMG_RatioUniverse))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GIS_BELRELORCertificates))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GIS_ResearchFinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GIS_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FUT_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_StaticData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_RatioData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_PriceData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_Performance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_FeriPerformances))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_DetailedStaticData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_Allocations))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EDG_Data))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ED_MetaData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ED_Detail))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DirectoryList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CER_StaticDataExtension))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CER_StaticData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CER_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CER_BestTool))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CER_AnalogInstruments))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CDS_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BND_YieldStructure))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BND_StaticData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BND_PriceData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BND_IssuerFinderMetaData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BND_FinderMetadata))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BND_DetailedStaticData))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BlockListType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WNT_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TopProductsTable))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(STK_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RSC_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RSC_DetailedFinder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RSC_AggregatedFinder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OPT_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NWS_Search))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_Quotes))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_PriceDatas))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_PageSearch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_List_Details))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_List_Constituents))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_DateFinder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_CompanyDateFinder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_BasicSearch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_BasicQuoteSearch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_AlternativeInstruments))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MER_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MatrixType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(WNT_Matrix))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OPT_Matrix))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GARVELIA_ResearchFinder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(InstrumentPriceSearchResult))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_QuotePriceSearch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MSC_InstrumentPriceSearch))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GIS_ResearchFinder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GIS_IpoInstruments))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GIS_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FUT_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FND_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FinderGroupTable))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ED_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CER_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CDS_Finder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BND_IssuerFinder))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BND_Finder))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public abstract partial class BlockType : BlockOrError {
        
        private string keyField;
        
        private string languageField;
        
        private string correlationIdField;
        
        private string ttlField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string correlationId {
            get {
                return this.correlationIdField;
            }
            set {
                this.correlationIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="duration")]
        public string ttl {
            get {
                return this.ttlField;
            }
            set {
                this.ttlField = value;
            }
        }
    }
}
