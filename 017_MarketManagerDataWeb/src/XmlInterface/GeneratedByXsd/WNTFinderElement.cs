namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class WNTFinderElement : IFinderElement {
        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private string underlyingIsinField;

        private string underlyingNameField;

        private string warrantTypeField;

        private System.Nullable<decimal> strikeField;

        private System.Nullable<System.DateTime> expirationDateField;

        private string issuernameField;

        private System.Nullable<System.DateTime> issueDateField;

        private System.Nullable<bool> isAmericanField;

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

        private System.Nullable<decimal> performance1wField;

        private System.Nullable<decimal> performance1mField;

        private System.Nullable<decimal> performance3mField;

        private System.Nullable<decimal> performance6mField;

        private System.Nullable<decimal> performance1yField;

        private System.Nullable<decimal> performanceCurrentYearField;

        private System.Nullable<decimal> averageVolume1wField;

        private System.Nullable<decimal> omegaField;

        private System.Nullable<decimal> impliedVolatilityField;

        private System.Nullable<decimal> deltaField;

        private System.Nullable<decimal> intrinsicValueField;

        private System.Nullable<decimal> extrinsicValueField;

        private System.Nullable<decimal> optionPriceField;

        private System.Nullable<decimal> breakevenField;

        private System.Nullable<decimal> fairValueField;

        private System.Nullable<decimal> volatility1mField;

        private System.Nullable<decimal> volatility3mField;

        private System.Nullable<decimal> volatilityCurrentYearField;

        private System.Nullable<decimal> leverageField;

        private System.Nullable<decimal> thetaField;

        private System.Nullable<decimal> gammaField;

        private System.Nullable<decimal> vegaField;

        private System.Nullable<decimal> rhoField;

        private System.Nullable<System.DateTime> edgRatingDateField;

        private string edgScore1Field;

        private string edgScore2Field;

        private string edgScore3Field;

        private string edgScore4Field;

        private string edgScore5Field;

        private string edgTopScoreField;

        private string edgTopClassField;

        private System.Nullable<decimal> optionPricePerYearField;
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
        public string warrantType {
            get {
                return this.warrantTypeField;
            }
            set {
                this.warrantTypeField = value;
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
        public System.Nullable<System.DateTime> expirationDate {
            get {
                return this.expirationDateField;
            }
            set {
                this.expirationDateField = value;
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

        [System.Xml.Serialization.XmlElementAttribute(DataType="date", IsNullable=true)]
        public System.Nullable<System.DateTime> issueDate {
            get {
                return this.issueDateField;
            }
            set {
                this.issueDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<bool> isAmerican {
            get {
                return this.isAmericanField;
            }
            set {
                this.isAmericanField = value;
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
        public System.Nullable<decimal> performance1w {
            get {
                return this.performance1wField;
            }
            set {
                this.performance1wField = value;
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
        public System.Nullable<decimal> performance3m {
            get {
                return this.performance3mField;
            }
            set {
                this.performance3mField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> performance6m {
            get {
                return this.performance6mField;
            }
            set {
                this.performance6mField = value;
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
        public System.Nullable<decimal> performanceCurrentYear {
            get {
                return this.performanceCurrentYearField;
            }
            set {
                this.performanceCurrentYearField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> averageVolume1w {
            get {
                return this.averageVolume1wField;
            }
            set {
                this.averageVolume1wField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> omega {
            get {
                return this.omegaField;
            }
            set {
                this.omegaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> impliedVolatility {
            get {
                return this.impliedVolatilityField;
            }
            set {
                this.impliedVolatilityField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> delta {
            get {
                return this.deltaField;
            }
            set {
                this.deltaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> intrinsicValue {
            get {
                return this.intrinsicValueField;
            }
            set {
                this.intrinsicValueField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> extrinsicValue {
            get {
                return this.extrinsicValueField;
            }
            set {
                this.extrinsicValueField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> optionPrice {
            get {
                return this.optionPriceField;
            }
            set {
                this.optionPriceField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> breakeven {
            get {
                return this.breakevenField;
            }
            set {
                this.breakevenField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> fairValue {
            get {
                return this.fairValueField;
            }
            set {
                this.fairValueField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> volatility1m {
            get {
                return this.volatility1mField;
            }
            set {
                this.volatility1mField = value;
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
        public System.Nullable<decimal> volatilityCurrentYear {
            get {
                return this.volatilityCurrentYearField;
            }
            set {
                this.volatilityCurrentYearField = value;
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
        public System.Nullable<decimal> theta {
            get {
                return this.thetaField;
            }
            set {
                this.thetaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> gamma {
            get {
                return this.gammaField;
            }
            set {
                this.gammaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> vega {
            get {
                return this.vegaField;
            }
            set {
                this.vegaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> rho {
            get {
                return this.rhoField;
            }
            set {
                this.rhoField = value;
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
        public System.Nullable<decimal> optionPricePerYear {
            get {
                return this.optionPricePerYearField;
            }
            set {
                this.optionPricePerYearField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Instrument {
            get {
                if (this.quotedata != null)
                {
                    return this.quotedata.vwdcode;
                }
                return "";
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int maturity
        {
            get
            {
                if (this.expirationDate.HasValue && this.expirationDate.Value.CompareTo(System.DateTime.Today) > 0)
                {
                    int months = 0;
                    System.DateTime myDate = System.DateTime.Today.AddMonths(1);
                    while (myDate.CompareTo(expirationDate.Value) <= 0)
                    {
                        months++;
                        myDate = System.DateTime.Today.AddMonths(months + 1);
                    }

                    return months;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
