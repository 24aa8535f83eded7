using System.Text.RegularExpressions;
using MarketManager.Core;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Data.Fields
{
	internal class CrossRateUtils
	{
		// regular expression for cross rate currency pairs, with an optional strangler part
		private static Regex regEx = new Regex("(?<from>[A-Z]{3})(?<to>[A-Z]{3}).(?<exchange>[A-Z]{2,5})(?<strangler>.S)?.CR.MMF");
		private const string CrossRateSuffix = ".CR.MMF";

		internal enum CrossRateCalculationMode
		{
			Unknown = 0,
			OneCurrency = 1,
			OneCurrencyFromCurrencyAsIt = 2,
			OneCurrencyFromCurrencyInverted = 3,
			OneCurrencyToCurrencyAsIt = 4,
			OneCurrencyToCurrencyInverted = 5,
			TwoCurrencies = 6,
			ThreeCurrencies = 7,
		}

		internal static bool TryParseInstrument(string instrument, out string fromCurrency, out string toCurrency, out string exchange, out bool useStrangler)
		{
			var match = regEx.Match(instrument);
			if (match.Success && match.Value == instrument)
			{
				fromCurrency = match.Groups["from"].Value;
				toCurrency = match.Groups["to"].Value;

				exchange = match.Groups["exchange"].Value;
				// "DEF" is a placeholder code that maps to the configured default exchange.
				if (exchange == "DEF")
				{
					exchange = AppUtils.Currencies.DefaultExchange;
				}

				string strangler = match.Groups["strangler"].Value;
				useStrangler = !string.IsNullOrEmpty(strangler);
				return true;
			}

			fromCurrency = null;
			toCurrency = null;
			exchange = null;
			useStrangler = false;
			return false;
		}

		/// <summary>
		/// Checks if instrument denominates a cross rate for currency instruments (like EURNOK.DEF.CR.MMF)
		/// </summary>
		/// <param name="instrument"></param>
		/// <returns></returns>
		internal static bool IsCrossRateInstrument(string instrument)
		{
			return instrument != null && regEx.IsMatch(instrument);
		}

		/// <summary>
		/// returns the standard cross rate instrument ("EURNOK.DEF.CR.MMF")
		/// </summary>
		/// <param name="currency1">first currency ISO name (EUR)</param>
		/// <param name="currency2">second currency ISO name (NOK)</param>
		/// <param name="exchange">exchange mic (DEF)</param>
		/// <returns></returns>
		internal static string GetCrossRateInstrument(string currency1, string currency2, string exchange)
		{
			return currency1 + currency2 + "." + exchange + CrossRateSuffix;
		}

		/// <summary>
		/// returns the standard cross rate instrument ("EURNOK.DEF.CR.MMF")
		/// </summary>
		/// <param name="currency1">first currency ISO name (EUR)</param>
		/// <param name="currency2">second currency ISO name (NOK)</param>
		/// <returns></returns>
		internal static string GetCrossRateInstrument(string currency1, string currency2)
		{
			return CrossRateUtils.GetCrossRateInstrument(currency1, currency2, "DEF");
		}

		internal static CrossRateCalculationMode GetCalculationMode(string fromCurrencyName, string toCurrencyName, string exchangeName, string valuta, ICurrencies currencies, ref ICurrency fromCurrency, ref ICurrency toCurrency, ref ICurrency intermediateCurrency, ref double oneCurrencyFactor)
		{
			// Same currency on both sides: the rate is 1, e.g. EUREUR gives factor 1.0.
			if (fromCurrencyName == toCurrencyName)
			{
				oneCurrencyFactor = 1.0;
				return CrossRateCalculationMode.OneCurrency;
			}

			// A configured fixed factor between the two currencies takes precedence over quoted
			// rates.
			if (currencies.Factors != null && currencies.Factors.TryGetFactor(fromCurrencyName, toCurrencyName, out oneCurrencyFactor))
			{
				return CrossRateCalculationMode.OneCurrency;
			}

			fromCurrency = currencies[fromCurrencyName, exchangeName, toCurrencyName, valuta];
			toCurrency = currencies[toCurrencyName, exchangeName, fromCurrencyName, valuta];

			// currency pairs having the "to" currency as it's base currency are inverted. Thus we have to calculate the reciprocal value for them.
			// if the from currency is not inverted then the quote rate is already the cross rate between them
			if (fromCurrency != null && toCurrencyName == fromCurrency.BaseCurrencyName)
			{
				// The from-currency is quoted against the to-currency. A direct quote has to be
				// inverted, e.g. 10.0 becomes 0.1.
				return fromCurrency.Direct ? CrossRateCalculationMode.OneCurrencyFromCurrencyInverted : CrossRateCalculationMode.OneCurrencyFromCurrencyAsIt;
			}

			if (toCurrency != null && fromCurrencyName == toCurrency.BaseCurrencyName)
			{
				return toCurrency.Direct ? CrossRateCalculationMode.OneCurrencyToCurrencyAsIt : CrossRateCalculationMode.OneCurrencyToCurrencyInverted;
			}

			// Both currencies are quoted against a common base, so the cross rate comes from the
			// two quotes together.
			if (toCurrency != null && fromCurrency != null)
			{
				if (fromCurrency.BaseCurrencyName == toCurrency.BaseCurrencyName)
				{
					return CrossRateCalculationMode.TwoCurrencies;
				}
				else
				{
					// we define an intermediate currency by preferring the case of two currencies being the base currency for a third currency.
					// E.g. if EURMXN.DEF.MMF and EURUSD.DEF.MMF exist we use EURUSD.DEF.MMF as intermediate currency for EURMXN and USDMXN. Though there may be USDMXN.DEF.MMF it would be an intermediate currency of USD and MXN in a third currency (EUR, MXN, USD)
					// we consider all combinations of
					// (fromCurrency.BaseCurrency, toCurrency.BaseCurrency) and (toCurrency.BaseCurrency, fromCurrency.BaseCurrency)
					ICurrency fromTo = currencies[fromCurrency.BaseCurrencyName, exchangeName, toCurrency.BaseCurrencyName, valuta];
					// The intermediate pair must have the other side's base currency as its own
					// base. The fromBase/toBase order is tried first, then toBase/fromBase.
					if (fromTo != null && fromTo.BaseCurrencyName == toCurrency.BaseCurrencyName)
					{
						intermediateCurrency = fromTo;
					}
					else
					{
						ICurrency toFrom = currencies[toCurrency.BaseCurrencyName, exchangeName, fromCurrency.BaseCurrencyName, valuta];
						if (toFrom != null && toFrom.BaseCurrencyName == fromCurrency.BaseCurrencyName)
						{
							intermediateCurrency = toFrom;
						}
					}

					if (intermediateCurrency == null)
					{
						AppUtils.Logger.Info($"CrossRateUtils: Keine passende intermediäre Währung gefunden für {fromCurrency.Name}->{toCurrency.Name}.");
						return CrossRateCalculationMode.Unknown;
					}
					else
					{
						// we will compose a new cross rate from existing two currency rates
						return CrossRateCalculationMode.ThreeCurrencies;
					}
				}
			}

			return CrossRateCalculationMode.Unknown;
		}
	}
}
