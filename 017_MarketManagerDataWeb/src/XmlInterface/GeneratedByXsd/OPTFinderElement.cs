using System;

using MarketManager.Data.Common;

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class OPTFinderElement : IFinderElement
    {
        public InstrumentData instrumentdata { get; set; }

        public QuoteData quotedata { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string underlyingIsin { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string underlyingName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> underlyingPrice { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<System.DateTime> expirationDate { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "gYearMonth", IsNullable = true)]
        public string tradingMonth { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string optionType { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> strike { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<System.DateTime> date { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> price { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string volumeTrade { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> changeNet { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> changePercent { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string volume { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> bid { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> ask { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> spread { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> spreadPercent { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> previousClose { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<System.DateTime> previousCloseDate { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> previousSettlement { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> theta { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> gamma { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> vega { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> rho { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> omega { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> delta { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string optionCategory { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public string exerciseType { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> impliedVolatility { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> thetaRelative { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> theta1w { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> theta1wRelative { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> theta1m { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> theta1mRelative { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> contractSize { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> contractValue { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public Nullable<decimal> contractValueCalculated { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string generationNumber { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer", IsNullable = true)]
        public string versionNumber { get; set; }


        #region IFinderElement Members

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

        public string MarketGalsato
        {
            get 
            {
                if (quotedata != null)
                {
                    return quotedata.marketGalsato;
                }
                else return "";
            }
        }

        #endregion
    }
}
