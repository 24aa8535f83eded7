namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CERFinderElement : IFinderElement {
        
        private InstrumentData instrumentdataField;
        
        private QuoteData quotedataField;
        
        private string underlyingIsinField;
        
        private string underlyingNameField;
        
        private string certificateTypeField;

        private string certificateSubtypeField;
        
        private string certificateTypeFENDAZOField;
        
        private string issuernameField;
        
        private string productnameIssuerField;
        
        private System.Nullable<System.DateTime> expirationDateField;

        private System.Nullable<System.DateTime> dateField;
        
        private System.Nullable<decimal> priceField;
        
        private string volumeTradeField;
        
        private System.Nullable<decimal> changeNetField;
        
        private System.Nullable<decimal> changePercentField;

        private string volumeField;
        
        private System.Nullable<decimal> bidField;
        
        private System.Nullable<decimal> askField;
        
        private System.Nullable<decimal> spreadField;
        
        private System.Nullable<decimal> spreadPercentField;
        
        private System.Nullable<decimal> stoplossField;

        private System.Nullable<decimal> couponField;
        
        private System.Nullable<decimal> strikeField;
        
        private System.Nullable<decimal> capField;
        
        private System.Nullable<decimal> barrierField;
        
        private System.Nullable<decimal> bonusLevelField;
        
        private System.Nullable<decimal> participationLevelField;
        
        private System.Nullable<decimal> participationFactorField;
        
        private System.Nullable<decimal> discountField;
        
        private System.Nullable<decimal> discountRelativeField;
        
        private System.Nullable<decimal> yieldField;
        
        private System.Nullable<decimal> yieldRelativeField;
        
        private System.Nullable<decimal> yieldRelativePerYearField;
        
        private System.Nullable<decimal> gapCapField;

        private System.Nullable<decimal> gapCapRelativeField;
        
        private System.Nullable<decimal> maximumYieldField;
        
        private System.Nullable<decimal> maximumYieldRelativeField;
        
        private System.Nullable<decimal> maximumYieldRelativePerYearField;
        
        private System.Nullable<decimal> unchangedYieldRelativeField;
        
        private System.Nullable<decimal> unchangedYieldRelativePerYearField;
        
        private System.Nullable<decimal> gapBonusLevelRelativeField;
        
        private System.Nullable<decimal> gapBonusBufferRelativeField;
        
        private System.Nullable<decimal> agioField;
        
        private System.Nullable<decimal> agioRelativeField;

        private System.Nullable<decimal> agioRelativePerYearField;
        
        private System.Nullable<System.DateTime> dateBarrierReachedField;

        private System.Nullable<System.DateTime> knockindateField;
        
        private System.Nullable<bool> isknockoutField;
        
        private System.Nullable<decimal> gapBarrierField;
        
        private System.Nullable<decimal> gapBarrierRelativeField;
        
        private System.Nullable<decimal> gapLowerBarrierField;
        
        private string gapLowerBarrierRelativeField;
        
        private System.Nullable<decimal> gapUpperBarrierField;
        
        private System.Nullable<decimal> gapUpperBarrierRelativeField;
        
        private System.Nullable<decimal> underlyingToCapRelativeField;
        
        private System.Nullable<decimal> capToUnderlyingRelativeField;
        
        private System.Nullable<decimal> gapStrikeRelativeField;
        
        private System.Nullable<decimal> performance3yField;
        
        private System.Nullable<decimal> performance1yField;
        
        private System.Nullable<decimal> performance1mField;
        
        private System.Nullable<decimal> performance1wField;
        
        private System.Nullable<decimal> performanceAlltimeField;
        
        private System.Nullable<System.DateTime> edgRatingDateField;

        private string edgScore1Field;
        
        private string edgScore2Field;
        
        private string edgScore3Field;
        
        private string edgScore4Field;
        
        private string edgScore5Field;
        
        private string edgTopScoreField;
        
        private string edgTopClassField;
        
        private System.Nullable<bool> quantoField;
        
        private System.Nullable<decimal> averageVolume1mField;
        
        private string typeKeyField;
        
        private string typeField;
        
        private string subtypeKeyField;
        
        private string subtypeField;
        
        private string underlyingTypeField;
        
        private System.Nullable<decimal> leverageField;
        
        private System.Nullable<decimal> volatility3mField;
        
        private System.Nullable<decimal> performance3mField;
        
        private System.Nullable<decimal> capLevelField;
        
        private System.Nullable<bool> isEndlessField;
        
        private string leverageTypeField;

        [System.Xml.Serialization.XmlIgnore]
        public string Instrument
        {
            get
            {
                if (quotedata != null)
                {
                    return quotedata.vwdcode;
                }
                else return "";
            }
        }

        public InstrumentData instrumentdata {
            get {
                return this.instrumentdataField;
            }
            set {
                this.instrumentdataField = value;
            }
        }
        
        public QuoteData quotedata {
            get {
                return this.quotedataField;
            }
            set {
                this.quotedataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string underlyingIsin {
            get {
                return this.underlyingIsinField;
            }
            set {
                this.underlyingIsinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string underlyingName {
            get {
                return this.underlyingNameField;
            }
            set {
                this.underlyingNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string certificateType {
            get {
                return this.certificateTypeField;
            }
            set {
                this.certificateTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string certificateSubtype {
            get {
                return this.certificateSubtypeField;
            }
            set {
                this.certificateSubtypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string certificateTypeFENDAZO
        {
            get
            {
                return this.certificateTypeFENDAZOField;
            }
            set
            {
                this.certificateTypeFENDAZOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string issuername {
            get {
                return this.issuernameField;
            }
            set {
                this.issuernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string productnameIssuer {
            get {
                return this.productnameIssuerField;
            }
            set {
                this.productnameIssuerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> expirationDate {
            get {
                return this.expirationDateField;
            }
            set {
                this.expirationDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> price {
            get {
                return this.priceField;
            }
            set {
                this.priceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string volumeTrade {
            get {
                return this.volumeTradeField;
            }
            set {
                this.volumeTradeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changeNet {
            get {
                return this.changeNetField;
            }
            set {
                this.changeNetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> changePercent {
            get {
                return this.changePercentField;
            }
            set {
                this.changePercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string volume {
            get {
                return this.volumeField;
            }
            set {
                this.volumeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bid {
            get {
                return this.bidField;
            }
            set {
                this.bidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> ask {
            get {
                return this.askField;
            }
            set {
                this.askField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> spread {
            get {
                return this.spreadField;
            }
            set {
                this.spreadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> spreadPercent {
            get {
                return this.spreadPercentField;
            }
            set {
                this.spreadPercentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> stoploss {
            get {
                return this.stoplossField;
            }
            set {
                this.stoplossField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> coupon {
            get {
                return this.couponField;
            }
            set {
                this.couponField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> strike {
            get {
                return this.strikeField;
            }
            set {
                this.strikeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> cap {
            get {
                return this.capField;
            }
            set {
                this.capField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> barrier {
            get {
                return this.barrierField;
            }
            set {
                this.barrierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> bonusLevel {
            get {
                return this.bonusLevelField;
            }
            set {
                this.bonusLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> participationLevel {
            get {
                return this.participationLevelField;
            }
            set {
                this.participationLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> participationFactor {
            get {
                return this.participationFactorField;
            }
            set {
                this.participationFactorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> discount {
            get {
                return this.discountField;
            }
            set {
                this.discountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> discountRelative {
            get {
                return this.discountRelativeField;
            }
            set {
                this.discountRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> yield {
            get {
                return this.yieldField;
            }
            set {
                this.yieldField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> yieldRelative {
            get {
                return this.yieldRelativeField;
            }
            set {
                this.yieldRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> yieldRelativePerYear {
            get {
                return this.yieldRelativePerYearField;
            }
            set {
                this.yieldRelativePerYearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapCap {
            get {
                return this.gapCapField;
            }
            set {
                this.gapCapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapCapRelative {
            get {
                return this.gapCapRelativeField;
            }
            set {
                this.gapCapRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> maximumYield {
            get {
                return this.maximumYieldField;
            }
            set {
                this.maximumYieldField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> maximumYieldRelative {
            get {
                return this.maximumYieldRelativeField;
            }
            set {
                this.maximumYieldRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> maximumYieldRelativePerYear {
            get {
                return this.maximumYieldRelativePerYearField;
            }
            set {
                this.maximumYieldRelativePerYearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> unchangedYieldRelative {
            get {
                return this.unchangedYieldRelativeField;
            }
            set {
                this.unchangedYieldRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> unchangedYieldRelativePerYear {
            get {
                return this.unchangedYieldRelativePerYearField;
            }
            set {
                this.unchangedYieldRelativePerYearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapBonusLevelRelative {
            get {
                return this.gapBonusLevelRelativeField;
            }
            set {
                this.gapBonusLevelRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapBonusBufferRelative {
            get {
                return this.gapBonusBufferRelativeField;
            }
            set {
                this.gapBonusBufferRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> agio {
            get {
                return this.agioField;
            }
            set {
                this.agioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> agioRelative {
            get {
                return this.agioRelativeField;
            }
            set {
                this.agioRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> agioRelativePerYear {
            get {
                return this.agioRelativePerYearField;
            }
            set {
                this.agioRelativePerYearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> dateBarrierReached {
            get {
                return this.dateBarrierReachedField;
            }
            set {
                this.dateBarrierReachedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> knockindate {
            get {
                return this.knockindateField;
            }
            set {
                this.knockindateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> isknockout {
            get {
                return this.isknockoutField;
            }
            set {
                this.isknockoutField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapBarrier {
            get {
                return this.gapBarrierField;
            }
            set {
                this.gapBarrierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapBarrierRelative {
            get {
                return this.gapBarrierRelativeField;
            }
            set {
                this.gapBarrierRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapLowerBarrier {
            get {
                return this.gapLowerBarrierField;
            }
            set {
                this.gapLowerBarrierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string gapLowerBarrierRelative {
            get {
                return this.gapLowerBarrierRelativeField;
            }
            set {
                this.gapLowerBarrierRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapUpperBarrier {
            get {
                return this.gapUpperBarrierField;
            }
            set {
                this.gapUpperBarrierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapUpperBarrierRelative {
            get {
                return this.gapUpperBarrierRelativeField;
            }
            set {
                this.gapUpperBarrierRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> underlyingToCapRelative {
            get {
                return this.underlyingToCapRelativeField;
            }
            set {
                this.underlyingToCapRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> capToUnderlyingRelative {
            get {
                return this.capToUnderlyingRelativeField;
            }
            set {
                this.capToUnderlyingRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gapStrikeRelative {
            get {
                return this.gapStrikeRelativeField;
            }
            set {
                this.gapStrikeRelativeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance3y {
            get {
                return this.performance3yField;
            }
            set {
                this.performance3yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance1y {
            get {
                return this.performance1yField;
            }
            set {
                this.performance1yField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance1m {
            get {
                return this.performance1mField;
            }
            set {
                this.performance1mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance1w {
            get {
                return this.performance1wField;
            }
            set {
                this.performance1wField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performanceAlltime {
            get {
                return this.performanceAlltimeField;
            }
            set {
                this.performanceAlltimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> edgRatingDate {
            get {
                return this.edgRatingDateField;
            }
            set {
                this.edgRatingDateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string edgScore1 {
            get {
                return this.edgScore1Field;
            }
            set {
                this.edgScore1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string edgScore2 {
            get {
                return this.edgScore2Field;
            }
            set {
                this.edgScore2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string edgScore3 {
            get {
                return this.edgScore3Field;
            }
            set {
                this.edgScore3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string edgScore4 {
            get {
                return this.edgScore4Field;
            }
            set {
                this.edgScore4Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string edgScore5 {
            get {
                return this.edgScore5Field;
            }
            set {
                this.edgScore5Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string edgTopScore {
            get {
                return this.edgTopScoreField;
            }
            set {
                this.edgTopScoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer", IsNullable=true)]
        public string edgTopClass {
            get {
                return this.edgTopClassField;
            }
            set {
                this.edgTopClassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> quanto {
            get {
                return this.quantoField;
            }
            set {
                this.quantoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume1m {
            get {
                return this.averageVolume1mField;
            }
            set {
                this.averageVolume1mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string typeKey {
            get {
                return this.typeKeyField;
            }
            set {
                this.typeKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string subtypeKey {
            get {
                return this.subtypeKeyField;
            }
            set {
                this.subtypeKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string subtype {
            get {
                return this.subtypeField;
            }
            set {
                this.subtypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string underlyingType {
            get {
                return this.underlyingTypeField;
            }
            set {
                this.underlyingTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> leverage {
            get {
                return this.leverageField;
            }
            set {
                this.leverageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility3m {
            get {
                return this.volatility3mField;
            }
            set {
                this.volatility3mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance3m {
            get {
                return this.performance3mField;
            }
            set {
                this.performance3mField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> capLevel {
            get {
                return this.capLevelField;
            }
            set {
                this.capLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> isEndless {
            get {
                return this.isEndlessField;
            }
            set {
                this.isEndlessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string leverageType {
            get {
                return this.leverageTypeField;
            }
            set {
                this.leverageTypeField = value;
            }
        }
    }
}
