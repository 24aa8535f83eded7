using MarketManager.Core;

namespace MarketManager.Data.Fields
{
	/// <summary>
	/// Diese Klasse erzeugt ein Forward Inst.
	/// <p><b>
	/// Name = Kurzbezeichnung (z.B. USD/EUR).
    /// BaseCurrencyName = Preiswährung (z.B. USD).
    /// Direct = true, wenn Ausgangswährung = Underlying AND Preiswährung = Contraactive Currency.
	/// </b></p>
	/// </summary>
	public class Forward : ICurrency
	{
		#region Member
		private string name;
		private string baseCurrencyName;
		private bool direct;
        private string instrument = "";
		private double factor;
        /// <summary>
        /// Ask, Bid and Last are fixed field identifiers that the constructor does not set; every
        /// Forward carries the same three values.
        /// </summary>
        private string ask = "28";
        private string bid = "30";
        private string last = "80";

		#endregion

		#region Properties
        public string Name
		{ 
			get { return name; }
		}

        public string BaseCurrencyName
		{ 
			get { return baseCurrencyName; }
		}

        public bool Direct
		{
			get {return direct;}
		}

        public string Instrument
		{
            get { return instrument; }
		}

        public double Factor
		{
			get { return factor; }
		}

        public string Ask
        {
            get { return ask; }
        }

        public string Bid
        {
            get { return bid; }
        }

        public string Last
        {
            get { return last; }
        }

		#endregion 

		#region Constructor
		/// <param name="name">Kurzbezeichnung</param>
		/// <param name="baseCurrencyName">Name der Preiswährung</param>
		/// <param name="instrument">Instrument</param>
        public Forward(string name, string baseCurrencyName, string instrument, double factor, bool direct)
		{
            // All values are set only here and exposed read-only, so a Forward does not change
            // after construction.
            this.name = name;
            this.baseCurrencyName = baseCurrencyName;
			this.instrument = instrument;
            this.factor = factor;
			this.direct = direct;
		}
		#endregion

        /// <summary>
        /// liefert einen Clone
        /// </summary>
        ICurrency ICurrency.Clone(double factor)
        {
            // Builds a new instance from this instance's stored fields, using the given factor.
            return new Forward(this.name, this.baseCurrencyName, this.instrument, factor, this.direct);
        }
	}
}
