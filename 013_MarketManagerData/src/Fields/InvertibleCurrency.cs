namespace MarketManager.Data.Fields
{
	/// <summary>
	///	InvertibleCurrency provides storage of MarketManager.Core.Currency informations
	///	and informs if the currency is direct or indirect depending on if fromCurrency 
	///	and toCurrency of currency and requested value are the same. 
	/// </summary>
	internal class InvertibleCurrency
	{
		#region Nested types

		/// <summary>
		/// Nested type that wrappes the MarketManager.Core.Currency's indirect property
		/// and add a value that defines states that won't be permitted via boolean.
		/// </summary>
		public enum CurrencyMode
		{
			Default,
			Direct,
			Indirect,
			Inverted
		};

		#endregion

		#region Private fiels

		private MarketManager.Core.ICurrency currency;
		private CurrencyMode currencyMode;
		private bool inverted;
		private Field bidField;
		private Field askField;
		private Field lastField;

		#endregion

		#region Construction

		/// <summary>
		/// Swaps the bid and ask sources when inverted, because the bid of 1/x comes from the ask
		/// of x.
		/// </summary>
		public InvertibleCurrency(FieldServer fieldServer, MarketManager.Core.ICurrency currency, CurrencyMode currencyMode)
		{
			this.currency = currency;

			string from = this.currency.Instrument;

			this.currencyMode = currencyMode;
			// Default leaves inverted false, so the quote is used as it stands.
			switch (this.currencyMode)
			{
				case CurrencyMode.Direct:
					inverted = !this.currency.Direct;
					break;
				case CurrencyMode.Indirect:
					inverted = this.currency.Direct;
					break;
				case CurrencyMode.Inverted:
					inverted = true;
					break;
			}

			if (inverted)
			{
				bidField = fieldServer.FieldCache[from, currency.Ask];
				askField = fieldServer.FieldCache[from, currency.Bid];
			}
			else
			{
				bidField = fieldServer.FieldCache[from, currency.Bid];
				askField = fieldServer.FieldCache[from, currency.Ask];
			}

			lastField = fieldServer.FieldCache[from, currency.Last];
		}

		#endregion

		#region Public properties

		/// <summary>
		///	Gets the MarketManager.Core.Currency that is represented by this instance. If it is a from currency
		/// the Currency informs if it's direct and this instance can decide if it must be inverted - if not
		/// we expect it to be a to currency.
		///</summary>
		public MarketManager.Core.ICurrency Currency
		{
			get { return currency; }
		}

		/// <summary>
		///	Gets a value indicating if this instance is indirect relatived to the requested currency.
		/// </summary>
		public bool Inverted
		{
			get { return inverted; }
		}

		/// <summary>
		///	Gets a value indicating if this instance is direct relatived to the requested currency.
		/// </summary>
		public bool Direct
		{
			// True when the inverted flag differs from the currency's own Direct flag.
			get { return (inverted ^ currency.Direct); }
		}

		/// <summary>
		///	Gets the bid field of the MarketManager.Core.Currency instance that is represented 
		/// by this CrossRateFieldProvider.InvertibleCurrency object.
		///</summary>
		/// <value>MarketManager.Data.Fields.Field value containing real time bid information.
		/// <remarks>
		/// The this instance is defined as indirect, the bid and ask fields of the currency object, 
		/// are changed.
		/// </remarks>
		/// </value>
		public Field BidField
		{
			get { return bidField; }
		}

		/// <summary>
		///	Gets the ask field of the MarketManager.Core.Currency instance that is represented 
		/// by this CrossRateFieldProvider.InvertibleCurrency object.
		///</summary>
		/// <value>MarketManager.Data.Fields.Field value containing real time ask information.
		/// <remarks>
		/// The this instance is defined as indirect, the bid and ask fields of the currency object, 
		/// are changed.
		/// </remarks>
		/// </value>
		public Field AskField
		{
			get { return askField; }
		}

		/// <summary>
		///	Gets the last field of the MarketManager.Core.Currency instance that is represented 
		/// by this CrossRateFieldProvider.InvertibleCurrency object.
		///</summary>
		/// <value>MarketManager.Data.Fields.Field value containing real time last information.
		/// <remarks>
		/// The this instance is defined as indirect, the bid and ask fields of the currency object, 
		/// are changed.
		/// </remarks>
		/// </value>
		public Field LastField
		{
			get { return lastField; }
		}

		/// <summary>
		///	Gets the bid double value of the MarketManager.Core.Currency instance that is represented 
		/// by this CrossRateFieldProvider.InvertibleCurrency object and it's factor.
		///</summary>
		/// <value>Double value containing the real scaled bid information.
		/// <remarks>
		/// The this instance is defined as indirect, the bid value of the represented currency object is exchanged 
		/// for the ask value and the calculated value for indirect rate calculation is 1 divided by the bid 
		/// value of the currency.
		/// </remarks>
		/// </value>
		public double BidValue
		{
			get
			{
				// Values are scaled by the currency factor before inversion; for example a quote
				// of 2 with factor 0.5 and inversion gives 1/(2*0.5) = 1. A zero quote gives
				// infinity, and a NaN quote stays NaN.
				double value = bidField.DoubleValue * currency.Factor;
				return (inverted) ? (1 / value) : value;
			}
		}

		/// <summary>
		///	Gets the ask double value of the MarketManager.Core.Currency instance that is represented 
		/// by this CrossRateFieldProvider.InvertibleCurrency object and it's factor.
		///</summary>
		/// <value>Double value containing the real scaled ask information.
		/// <remarks>
		/// The this instance is defined as indirect, the ask value of the represented currency object is exchanged 
		/// for the bid value and the calculated value for indirect rate calculation is 1 divided by the ask 
		/// value of the currency.
		/// </remarks>
		/// </value>
		public double AskValue
		{
			get
			{
				double value = askField.DoubleValue * currency.Factor;
				return (inverted) ? (1 / value) : value;
			}
		}

		/// <summary>
		///Gets the last double value of the MarketManager.Core.Currency instance that is represented 
		/// by this CrossRateFieldProvider.InvertibleCurrency object and it's factor.
		///</summary>
		/// <value>Double value containing the real scaled last information.
		/// <remarks>
		/// The this instance is defined as indirect, the last value of the represented currency object is exchanged 
		/// for the last bid value and the calculated value for indirect rate calculation is 1 divided by the last 
		/// value of the currency.
		/// </remarks>
		/// </value>
		public double LastValue
		{
			get
			{
				double value = lastField.DoubleValue * currency.Factor;
				return (inverted) ? (1 / value) : value;
			}
		}

		#endregion
	}
}
