/*
 * Holds the persisted settings of one Times and Sales window: a key, four column lists (all data,
 * trade, bid, ask), the date/time sort direction, two group box expand flags and the
 * Nachkommastellen count. The style-aware base holds appearance data. All state is plain public
 * get/set properties, so the host control reads and edits them in place. For example,
 * TimesAndSalesPast clears AllDataColumns before it reloads or deletes headings.
 */
namespace MarketManager.Ui.TimesAndSales.Serialize
{
    using System;
	using System.Xml.Serialization;
	using System.Collections.Generic;
	using MarketManager.Ui.Look;
	using MarketManager.Ui.TimesAndSales.Look;
    using MarketManager.Ui.TimesAndSales.Style;
    using MarketManager.Ui.HeadingsManager;
	

	[Serializable]
    public class TimesAndSalesPastElement : SerializablePropertiesWithStyle<TimeAndSalesContentAppearance,TimeAndSalesConfigAppearance,TimesAndSalesStyle>
    {
		/// <summary>
		/// Defaults: sorting is descending (false), both group boxes start expanded, and
		/// Nachkommastellen is 2, the same default TimesAndSalesStyle uses.
		/// </summary>
		private bool dateTimeSortAscending = false;
	    private String key = "";
        private List<QuotelistColumnProperty> allDataColumns;
        private List<QuotelistColumnProperty> tradeColumns;
        private List<QuotelistColumnProperty> bidColumns;
        private List<QuotelistColumnProperty> askColumns;
        private int nachkomma = 2;
        private  bool expandGroupBox = true;
        private bool vWapExpandGroupBox = true;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor, so this one exists and chains to the
        /// key constructor with an empty key.
        /// </summary>
        public TimesAndSalesPastElement()
            : this(string.Empty)
        { }

        public TimesAndSalesPastElement(String key)
        {
            // Each list starts empty and non-null. The setters store whatever list they are given,
            // including null, so a deserialized instance holds the lists from the data.
            Key = key;
            this.allDataColumns = new List<QuotelistColumnProperty>();
            this.tradeColumns = new List<QuotelistColumnProperty>();
            this.bidColumns = new List<QuotelistColumnProperty>();
            this.askColumns = new List<QuotelistColumnProperty>();
        }
       
        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// TimesAndSalesPast empties this list before the header tools load the default or user
        /// heading, or delete the user heading.
        /// </summary>
        public List<QuotelistColumnProperty> AllDataColumns
        {
            get { return this.allDataColumns; }
            set { this.allDataColumns = value; }
        }

        public List<QuotelistColumnProperty> TradeColumns
        {
            get { return this.tradeColumns; }
            set { this.tradeColumns = value; }
        }

        public List<QuotelistColumnProperty> BidColumns
        {
            get { return this.bidColumns; }
            set { this.bidColumns = value; }
        }

        public List<QuotelistColumnProperty> AskColumns
        {
            get { return this.askColumns; }
            set { this.askColumns = value; }
        }

        public bool DateTimeSortAscending
        {
            get { return this.dateTimeSortAscending; }
            set { this.dateTimeSortAscending = value; }
        }

        public bool ExpandGroupBox
        {
            get 
            {
                return this.expandGroupBox; 
            }
            set 
            {
                this.expandGroupBox = value; 
            }
        }

        public bool VWapExpandGroupBox
        {
            get
            {
                return this.vWapExpandGroupBox;
            }
            set
            {
                this.vWapExpandGroupBox = value;
            }
        }

        public int Nachkommastellen
        {
            get { return this.nachkomma; }
            set { this.nachkomma = value; }
        }
    
    }
}
