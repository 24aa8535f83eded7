namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using MarketManager.Data.Common;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FundTimeseriesElement : TimeseriesElement {
        
        private System.Nullable<decimal> issuePriceField;
        
        private System.Nullable<decimal> repurchasingPriceField;
        
        private System.Nullable<decimal> netAssetValueField;

        private bool netAssetValueFieldSpecified;

        private System.Nullable<long> volumeField;

        private bool volumeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> issuePrice {
            get {
                return this.issuePriceField;
            }
            set {
                this.issuePriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> repurchasingPrice {
            get {
                return this.repurchasingPriceField;
            }
            set {
                this.repurchasingPriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> netAssetValue {
            get {
                return this.netAssetValueField;
            }
            set {
                this.netAssetValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool netAssetValueSpecified {
            get {
                return this.netAssetValueFieldSpecified;
            }
            set {
                this.netAssetValueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool volumeSpecified {
            get {
                return this.volumeFieldSpecified;
            }
            set {
                this.volumeFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CloseTimeseriesElement : TimeseriesElement {
        
        private System.Nullable<decimal> closeField;
        
        private TickType typeField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> close {
            get {
                return this.closeField;
            }
            set {
                this.closeField = value;
            }
        }
        
        /// <remarks/>
        public TickType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BidAskTimeseriesElement : TimeseriesElement {
        
        private TickType typeField;
        
        private System.Nullable<decimal> bidPriceField;
        
        private System.Nullable<long> bidVolumeField;
        
        private System.Nullable<decimal> askPriceField;
        
        private System.Nullable<long> askVolumeField;

        /// <remarks/>
        public TickType type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bidPrice {
            get {
                return this.bidPriceField;
            }
            set {
                this.bidPriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> bidVolume {
            get {
                return this.bidVolumeField;
            }
            set {
                this.bidVolumeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> askPrice {
            get {
                return this.askPriceField;
            }
            set {
                this.askPriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<long> askVolume {
            get {
                return this.askVolumeField;
            }
            set {
                this.askVolumeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VolumeAggregationTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BinaryTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TickTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TicksTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PerformanceTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OHLCVTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OHLCTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FundTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CloseTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BidAskTradeTimeseries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BidAskTimeseries))]
    public partial class Timeseries {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VolumeAggregationTimeseries : Timeseries {
        
        private VolumeAggregationTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public VolumeAggregationTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BinaryTimeseries : Timeseries {
        
        private System.Type tickType = typeof(object);
        
        private System.Nullable<decimal> protobufNumItemsField;
        
        private string protobufField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> protobufNumItems {
            get {
                return this.protobufNumItemsField;
            }
            set {
                this.protobufNumItemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string protobuf {
            get {
                return this.protobufField;
            }
            set {
                this.protobufField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public System.Type TickType {
            get {
                return this.tickType;
            }
            set {
                this.tickType = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TickTimeseries : Timeseries {
        
        private TickTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public TickTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TicksTimeseries : Timeseries {
        
        private TicksTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public TicksTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PerformanceTimeseries : Timeseries {
        
        private PerformanceTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public PerformanceTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class OHLCVTimeseries : Timeseries {
        
        private OHLCVTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public OHLCVTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class OHLCTimeseries : Timeseries {
        
        private OHLCTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public OHLCTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FundTimeseries : Timeseries {
        
        private FundTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public FundTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CloseTimeseries : Timeseries {
        
        private CloseTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public CloseTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BidAskTradeTimeseries : Timeseries {
        
        private BidAskTradeTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public BidAskTradeTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class BidAskTimeseries : Timeseries {
        
        private BidAskTimeseriesElement[] itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public BidAskTimeseriesElement[] item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FTAMetadata {
        
        private string trendBreveMetaField;
        
        private string inAttoDaGiorniTbreveMetaField;
        
        private string trendMedioMetaField;
        
        private string inAttoDaGiorniTmedioMetaField;
        
        private string trendLungoTermineMetaField;
        
        private string inAttoDaGiorniTlungoMetaField;
        
        private string resistenzaMetaField;
        
        private string supportoMetaField;
        
        private string resistenza1MetaField;
        
        private string supporto1MetaField;
        
        private string mm20GiorniMetaField;
        
        private string mm40GiorniMetaField;
        
        private string mm100GiorniMetaField;
        
        private string rsi8SeduteMetaField;
        
        private string beta3MesiMetaField;
        
        private string indiceCorrelazione3MesiMetaField;
        
        private string alfaMensileMetaField;
        
        private string volatilitaStoricaBreveMetaField;
        
        private string dinaRiskMetaField;
        
        private string volatilityRatioMetaField;
        
        private string distPercleMinUltimiMetaField;
        
        private string distPercleMasUltimiMetaField;
        
        private string pivotHMetaField;
        
        private string pivotLMetaField;
        
        private string pivot1HMetaField;
        
        private string pivot1LMetaField;
        
        private string segnaleUltimaSedutaMetaField;
        
        private string ultimoSegnaleAttivoMetaField;
        
        private string chiusuraSegnaleMetaField;
        
        private string risultPercPosInMetaField;
        
        private string stopLossMetaField;
        
        private string targetMetaField;
        
        private string duePercMetaField;
        
        private string meno2PercMetaField;
        
        private string quattroPercMetaField;
        
        private string meno4PercMetaField;
        
        private string strategiaPortafoglioMetaField;
        
        private string topFlopMetaField;
        
        private string andamentoVolumiMetaField;
        
        private string forzaRelativaMetaField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string trendBreveMeta {
            get {
                return this.trendBreveMetaField;
            }
            set {
                this.trendBreveMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string inAttoDaGiorniTbreveMeta {
            get {
                return this.inAttoDaGiorniTbreveMetaField;
            }
            set {
                this.inAttoDaGiorniTbreveMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string trendMedioMeta {
            get {
                return this.trendMedioMetaField;
            }
            set {
                this.trendMedioMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string inAttoDaGiorniTmedioMeta {
            get {
                return this.inAttoDaGiorniTmedioMetaField;
            }
            set {
                this.inAttoDaGiorniTmedioMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string trendLungoTermineMeta {
            get {
                return this.trendLungoTermineMetaField;
            }
            set {
                this.trendLungoTermineMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string inAttoDaGiorniTlungoMeta {
            get {
                return this.inAttoDaGiorniTlungoMetaField;
            }
            set {
                this.inAttoDaGiorniTlungoMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string resistenzaMeta {
            get {
                return this.resistenzaMetaField;
            }
            set {
                this.resistenzaMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string supportoMeta {
            get {
                return this.supportoMetaField;
            }
            set {
                this.supportoMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string resistenza1Meta {
            get {
                return this.resistenza1MetaField;
            }
            set {
                this.resistenza1MetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string supporto1Meta {
            get {
                return this.supporto1MetaField;
            }
            set {
                this.supporto1MetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string mm20GiorniMeta {
            get {
                return this.mm20GiorniMetaField;
            }
            set {
                this.mm20GiorniMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string mm40GiorniMeta {
            get {
                return this.mm40GiorniMetaField;
            }
            set {
                this.mm40GiorniMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string mm100GiorniMeta {
            get {
                return this.mm100GiorniMetaField;
            }
            set {
                this.mm100GiorniMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string rsi8SeduteMeta {
            get {
                return this.rsi8SeduteMetaField;
            }
            set {
                this.rsi8SeduteMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string beta3MesiMeta {
            get {
                return this.beta3MesiMetaField;
            }
            set {
                this.beta3MesiMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string indiceCorrelazione3MesiMeta {
            get {
                return this.indiceCorrelazione3MesiMetaField;
            }
            set {
                this.indiceCorrelazione3MesiMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string alfaMensileMeta {
            get {
                return this.alfaMensileMetaField;
            }
            set {
                this.alfaMensileMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string volatilitaStoricaBreveMeta {
            get {
                return this.volatilitaStoricaBreveMetaField;
            }
            set {
                this.volatilitaStoricaBreveMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dinaRiskMeta {
            get {
                return this.dinaRiskMetaField;
            }
            set {
                this.dinaRiskMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string volatilityRatioMeta {
            get {
                return this.volatilityRatioMetaField;
            }
            set {
                this.volatilityRatioMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string distPercleMinUltimiMeta {
            get {
                return this.distPercleMinUltimiMetaField;
            }
            set {
                this.distPercleMinUltimiMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string distPercleMasUltimiMeta {
            get {
                return this.distPercleMasUltimiMetaField;
            }
            set {
                this.distPercleMasUltimiMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string pivotHMeta {
            get {
                return this.pivotHMetaField;
            }
            set {
                this.pivotHMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string pivotLMeta {
            get {
                return this.pivotLMetaField;
            }
            set {
                this.pivotLMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string pivot1HMeta {
            get {
                return this.pivot1HMetaField;
            }
            set {
                this.pivot1HMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string pivot1LMeta {
            get {
                return this.pivot1LMetaField;
            }
            set {
                this.pivot1LMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string segnaleUltimaSedutaMeta {
            get {
                return this.segnaleUltimaSedutaMetaField;
            }
            set {
                this.segnaleUltimaSedutaMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string ultimoSegnaleAttivoMeta {
            get {
                return this.ultimoSegnaleAttivoMetaField;
            }
            set {
                this.ultimoSegnaleAttivoMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string chiusuraSegnaleMeta {
            get {
                return this.chiusuraSegnaleMetaField;
            }
            set {
                this.chiusuraSegnaleMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string risultPercPosInMeta {
            get {
                return this.risultPercPosInMetaField;
            }
            set {
                this.risultPercPosInMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string stopLossMeta {
            get {
                return this.stopLossMetaField;
            }
            set {
                this.stopLossMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string targetMeta {
            get {
                return this.targetMetaField;
            }
            set {
                this.targetMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string duePercMeta {
            get {
                return this.duePercMetaField;
            }
            set {
                this.duePercMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string meno2PercMeta {
            get {
                return this.meno2PercMetaField;
            }
            set {
                this.meno2PercMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string quattroPercMeta {
            get {
                return this.quattroPercMetaField;
            }
            set {
                this.quattroPercMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string meno4PercMeta {
            get {
                return this.meno4PercMetaField;
            }
            set {
                this.meno4PercMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string strategiaPortafoglioMeta {
            get {
                return this.strategiaPortafoglioMetaField;
            }
            set {
                this.strategiaPortafoglioMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string topFlopMeta {
            get {
                return this.topFlopMetaField;
            }
            set {
                this.topFlopMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string andamentoVolumiMeta {
            get {
                return this.andamentoVolumiMetaField;
            }
            set {
                this.andamentoVolumiMetaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string forzaRelativaMeta {
            get {
                return this.forzaRelativaMetaField;
            }
            set {
                this.forzaRelativaMetaField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FTACommentary {
        
        private string previsioniField;
        
        private string situazioneField;
        
        private string analisiTecnicaField;
        
        private string segnaliOperativiField;
        
        private string analisiStatisiticaField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string previsioni {
            get {
                return this.previsioniField;
            }
            set {
                this.previsioniField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string situazione {
            get {
                return this.situazioneField;
            }
            set {
                this.situazioneField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string analisiTecnica {
            get {
                return this.analisiTecnicaField;
            }
            set {
                this.analisiTecnicaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string segnaliOperativi {
            get {
                return this.segnaliOperativiField;
            }
            set {
                this.segnaliOperativiField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string analisiStatisitica {
            get {
                return this.analisiStatisiticaField;
            }
            set {
                this.analisiStatisiticaField = value;
            }
        }
    }
}
