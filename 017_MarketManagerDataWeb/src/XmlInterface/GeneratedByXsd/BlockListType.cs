namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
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
public abstract partial class BlockListType : BlockType {
    
    private string offsetField;
    
    private string countField;
    
    private string totalField;
    
    private Sort sortField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string offset {
        get {
            return this.offsetField;
        }
        set {
            this.offsetField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string count {
        get {
            return this.countField;
        }
        set {
            this.countField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string total {
        get {
            return this.totalField;
        }
        set {
            this.totalField = value;
        }
    }
    
    /// <remarks/>
    public Sort sort {
        get {
            return this.sortField;
        }
        set {
            this.sortField = value;
        }
    }
}
}
