/*
 * Loads currency definitions from Currencies.xml in the default properties directory and indexes
 * them by exchange name, then by currency name. The constructor also builds the regions, the
 * exchanges and a two-way factor table, and turns any failure to interpret the data into a
 * CorruptedConfigFileException. Lookups by name and exchange can rebase a currency to a preferred
 * base currency through one factor, or through a second hop via an intermediate currency. Other
 * members list, intersect and sort currencies by name, display name or region, and map an
 * instrument string back to a currency name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using MarketManager.Core.Xml;
using MarketManager.Core.Xml.Schemes;

namespace MarketManager.Core
{
    public class Currencies : ICurrencies
    {
        private const string currencyTranslationPrefix = "MMF.Currencies.";

        private string currenciesFile = "Currencies.xml";
        private CurrencyRegions currencyRegions = null;
        private CurrencyExchanges currencyExchanges = null;
        private CurrencyFactors currencyFactors = null;
        /// <summary>
        /// The outer key is the Name of the exchange looked up by ExchangeId, and the inner key is
        /// the ISO currency name. Entries are filled only in the constructor.
        /// </summary>
        private Dictionary<string, Dictionary<string, Currency>> currencies = new Dictionary<string, Dictionary<string, Currency>>();
        /// <summary>
        /// The exchange GetCurrency searches. It can be changed through DefaultExchange.
        /// </summary>
        private string defaultExchange = "FXVWD";

        internal Currencies()
        {
            MarketManager.Core.Xml.Schemes.Currencies schema = new MarketManager.Core.Xml.Schemes.Currencies();

            // The file is resolved from settings, so AppUtils.Initialize must have run before
            // construction.
            string currenciesFilePath = Path.Combine(AppUtils.Settings.GetDirectory(Settings.Directory.DefaultProperties), currenciesFile);

            XmlSerializationHelper.LoadXmlFile(currenciesFilePath, schema, true);

            try
            {
                currencyRegions = new CurrencyRegions(schema.Region);
                currencyExchanges = new CurrencyExchanges(schema.Exchange);

                // An ISO row can have currency rows on several exchanges, so one ISO currency can
                // yield one Currency object per exchange it is listed on.
                foreach (MarketManager.Core.Xml.Schemes.Currencies.IsoRow iso in schema.Iso.Rows)
                {
                    foreach (MarketManager.Core.Xml.Schemes.Currencies.CurrencyRow currencyRow in iso.GetCurrencyRows())
                    {
                        // Create a new currency.
                        Currency currency = new Currency(
                            iso.Name, iso.RegionId, currencyRow.ExchangeId, currencyRow.Base, currencyRow.Direct, currencyRow.Instrument, iso.CountryId);
                        // Add it to the dictionary of currencies.
                        string exchange = currencyExchanges[currencyRow.ExchangeId].Name;

                        Dictionary<string, Currency> exchangeCurrencies;
                        if (!currencies.TryGetValue(exchange, out exchangeCurrencies))
                        {
                            exchangeCurrencies = new Dictionary<string, Currency>();
                            currencies.Add(exchange, exchangeCurrencies);
                        }

                        // Dictionary.Add throws when the same name appears twice on one exchange.
                        // That lands in the catch below and fails the whole load.
                        exchangeCurrencies.Add(currency.Name, currency);
                    }
                }

                currencyFactors = new CurrencyFactors();

                foreach (MarketManager.Core.Xml.Schemes.Currencies.FactorRow factorRow in schema.Factor.Rows)
                {
                    // CurrencyFactors.Add also stores the reciprocal, so each factor row can be
                    // looked up in both directions.
                    currencyFactors.Add(factorRow.Name, factorRow.Base, factorRow.Value);
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info("Currencies: Datei '" + currenciesFilePath + "' konnte nicht vollständig interpretiert werden (" + e.Message + ").");
                // Rethrows wrapped with the file path, so callers learn which configuration file
                // failed; the original exception is kept as the inner exception.
                throw new CorruptedConfigFileException(currenciesFilePath, "Failed to interpret currencies file.", e);
            }
        }

        #region ICurrencies Members

        //ICurrenciesExchanges members.

        // Indexer for a dictionary of currencies of the exchange 'exchange'.
        public Dictionary<string, Currency> this[string exchange]
        {
            get
            {
                Dictionary<string, Currency> exchangeCurrencies;

                // Returns null, not an empty dictionary, for an exchange that is not loaded.
                if (currencies.TryGetValue(exchange, out exchangeCurrencies))
                {
                    return exchangeCurrencies;
                }

                return null;
            }
        }

        //ICurrenciesName members.

        // Tries to return a currency for the given factor. Returns true if successful; false otherwise. The given base is used to return 'newCurrency'.
        private bool GetMatchingFactor(Currency currency, string preferredBase, string name, double factor, out Currency newCurrency)
        {
            // Example: the currency's base is USD, preferredBase is EUR, and the table holds
            // USD->EUR 0.9. With factor 1.0, a non-direct currency is cloned with value 1.0 * 0.9
            // = 0.9, and a direct one with 1.0 / 0.9 ≈ 1.11. If preferredBase is null, or no
            // factor links the currency's base to it, newCurrency is null and the method returns
            // false.
            if (preferredBase != null)
            {
                double factorToPreferredBase;

                if (Factors.TryGetFactor(currency.BaseCurrencyName, preferredBase, out factorToPreferredBase))
                {
                    if (!currency.Direct)
                    {
                        newCurrency = currency.Clone(name, preferredBase, factor * factorToPreferredBase);
                    }
                    else
                    {
                        newCurrency = currency.Clone(name, preferredBase, factor / factorToPreferredBase);
                    }

                    return true;
                }
            }

            newCurrency = null;
            return false;
        }

        /// <summary>
        /// Search order: the listed currency when it already has the preferred base; that currency
        /// rebased through one factor; the preferred-base currency scaled by a direct
        /// name-&gt;preferredBase factor; then, if tryTwoFactors is set, each currency the name has
        /// a factor to, rebased to preferredBase. If none of these fits, it falls back to the
        /// listed currency, or else to a clone of the first usable intermediate. It returns null
        /// for an unknown exchange or when nothing matches.
        /// </summary>
        public Currency this[string name, string exchange, string preferredBase, bool tryTwoFactors]
        {
            get
            {
                Dictionary<string, Currency> exchangeCurrencies;

                if (currencies.TryGetValue(exchange, out exchangeCurrencies))
                {
                    Currency resCurrency = null;
                    Currency currency;

                    if (exchangeCurrencies.TryGetValue(name, out currency))
                    {
                        // With preferredBase null, this matches only a currency whose
                        // BaseCurrencyName is also null. Otherwise GetMatchingFactor fails at
                        // once, and the currency is kept as the fallback result.
                        if (currency.BaseCurrencyName == preferredBase)
                        {
                            return currency;
                        }

                        Currency newCurrency;

                        if (GetMatchingFactor(currency, preferredBase, name, 1.0, out newCurrency))
                        {
                            return newCurrency;
                        }

                        // Remembered as the fallback, so a later match that reaches preferredBase
                        // still wins over it.
                        resCurrency = currency;
                    }

                    // Do we have a factor relation between the wanted currency and the preferred base?
                    if (preferredBase != null)
                    {
                        double factor;

                        // Tried even when the name itself is not listed on the exchange; this lets
                        // a currency exist only as a factor of a listed one.
                        if (Factors.TryGetFactor(name, preferredBase, out factor))
                        {
                            // Return a clone of the preferred base, with adjusted value
                            // and currency 'name'.
                            Currency preferredBaseCurrency = this[preferredBase, exchange];

                            if (preferredBaseCurrency != null)
                            {
                                // The preferred-base entry is reused under the wanted name with
                                // the name->preferredBase factor applied by Clone.
                                return preferredBaseCurrency.Clone(name, factor);
                            }
                        }
                    }

                    // Find a second factor.
                    if (tryTwoFactors)
                    {
                        Dictionary<string, double> bases;

                        // TryGetBases returns a copy, so the recursive indexer calls inside the
                        // loop cannot disturb the enumeration.
                        if (Factors.TryGetBases(name, out bases))
                        {
                            foreach (KeyValuePair<string, double> keyValuePair in bases)
                            {
                                string @base = keyValuePair.Key;
                                double factor = keyValuePair.Value;

                                // Get the currency of the current base.
                                currency = this[@base, exchange, null, false];

                                if (currency != null)
                                {
                                    Currency newCurrency;

                                    // Chains the two factors. Example: name->base 2 and
                                    // base->preferredBase 0.5 give 2 * 0.5 = 1.0 for a non-direct
                                    // intermediate, and 2 / 0.5 = 4 for a direct one.
                                    if (GetMatchingFactor(currency, preferredBase, name, factor, out newCurrency))
                                    {
                                        return newCurrency;
                                    }

                                    // Used only when the name itself was not listed. The first
                                    // intermediate found is cloned under the name with the factor,
                                    // and the factor is inverted for direct quotes (a factor of 4
                                    // gives 0.25).
                                    if (resCurrency == null)
                                    {
                                        Currency baseCurrency = GetCurrency(currency.BaseCurrencyName);
                                        bool baseCurrencyDirect = baseCurrency != null && baseCurrency.Direct;

                                        if (currency.Direct)
                                        {
                                            resCurrency = currency.Clone(name, 1.0/factor);
                                        }
                                        else
                                        {
                                            resCurrency = currency.Clone(name, factor);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return resCurrency;
                }

                return null;
            }
        }

        public Currency this[string name, string exchange, string preferredBase]
        {
            // Enables the two-factor search by default.
            get { return this[name, exchange, preferredBase, true]; }
        }

        public Currency this[string name, string exchange]
        {
            // With no preferred base, this returns the listed currency, or, when the name is not
            // listed, a clone derived from an intermediate currency through one factor.
            get { return this[name, exchange, null]; }
        }

        ICurrency ICurrencies.this[string name, string exchange, string preferredBase, string valuta]
        {
            // The valuta argument is ignored.
            get { return this[name, exchange, preferredBase]; }
        }

        public int Count
        {
            // Counts exchanges, not currencies.
            get { return currencies.Count; }
        }

        public CurrencyRegions Regions
        {
            get { return currencyRegions; }
        }

        public CurrencyExchanges Exchanges
        {
            get { return currencyExchanges; }
        }


        public string DefaultExchange
        {
            get { return defaultExchange; }
            set { defaultExchange = value; }
        }

        public CurrencyFactors Factors
        {
            get { return currencyFactors; }
        }

        CurrencyFactors ICurrencies.Factors
        {
            get { return Factors; }
        }

        #endregion

        #region others

        // Currency management.

        // Returns the currency with the given name from the default exchange, or null if there is none.
        public Currency GetCurrency(string name)
        {
            Dictionary<string, Currency> exchangeCurrencies;

            if (currencies.TryGetValue(DefaultExchange, out exchangeCurrencies))
            {
                Currency currency;

                if (exchangeCurrencies.TryGetValue(name, out currency))
                {
                    return currency;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the entry for this name from every exchange, in the enumeration order of the
        /// exchange dictionary. The array is empty when no exchange lists the name.
        /// </summary>
        public Currency[] GetCurrencies(string name)
        {
            List<Currency> currencyColl = new List<Currency>();

            foreach (Dictionary<string, Currency> exchangeCurrencies in currencies.Values)
            {
                Currency currency;

                if (exchangeCurrencies.TryGetValue(name, out currency))
                {
                    currencyColl.Add(currency);
                }
            }

            return currencyColl.ToArray();
        }

        /// <summary>
        /// Copies into an ICurrency array because the public overload returns a Currency array.
        /// </summary>
        ICurrency[] ICurrencies.GetCurrencies(string name)
        {
            return new List<ICurrency>(GetCurrencies(name)).ToArray();
        }

        // Given for example FXVWD.EUR.USD it returns USD. Returns the empty string, if no match is found.
        public string GetName(string instrument)
        {
            // First we try to guess, which exchange the instrument belongs to.

            int i = instrument.LastIndexOf('.');

            // The text after the last dot is tried as an exchange key. For "FXVWD.EUR.USD" that is
            // "USD", so unless an exchange of that name is loaded, only the scan over all
            // exchanges below can find the instrument.
            if (i > -1)
            {
                string exchange = instrument.Substring(i + 1);
                Dictionary<string, Currency> exchangeCurrencies;

                if (currencies.TryGetValue(exchange, out exchangeCurrencies))
                {
                    // Now we try to identify the instrument via base and instrument.

                    int j = instrument.IndexOf('.');

                    if (j > -1)
                    {
                        // The text before the first dot is tried as a currency name. For "A.B",
                        // the exchange is "B" and the name is "A".
                        string @base = instrument.Substring(0, j);
                        Currency currency = null;

                        if (exchangeCurrencies.TryGetValue(@base, out currency))
                        {
                            return currency.Name;
                        }
                    }

                    // No match, try to identify the instrument in the whole exchange.

                    foreach (Currency currency in exchangeCurrencies.Values)
                    {
                        if (currency.Instrument == instrument)
                        {
                            return currency.Name;
                        }
                    }
                }
            }

            // No match, try to find an exchange.

            foreach (Dictionary<string, Currency> exchangeCurrencies in currencies.Values)
            {
                // The first exchange and currency in enumeration order whose Instrument matches
                // exactly decides the result.
                foreach (Currency currency in exchangeCurrencies.Values)
                {
                    if (currency.Instrument == instrument)
                    {
                        return currency.Name;
                    }
                }
            }

            return "";
        }

        // Returns all 'currencies' beloging to the region 'region'.
        public List<Currency> GetCurrencies(IEnumerable<Currency> currencies, CurrencyRegion region)
        {
            // Regions are compared by reference, since CurrencyRegion does not overload equality.
            // Only region objects from this instance's regions collection match.
            List<Currency> resCurrencies = new List<Currency>();

            foreach (Currency currency in currencies)
            {
                if (currency.Region == region)
                {
                    resCurrencies.Add(currency);
                }
            }

            return resCurrencies;
        }

        // Sorting.

        [Flags]
        public enum CurrencySort
        {
            None = 0,
            Name = 1,
            DisplayName = 2,
            Region = 4
        };

        private int CompareByName(Currency lhs, Currency rhs)
        {
            // string.CompareTo compares by the current culture, so the order can differ between
            // machines with different culture settings.
            return lhs.Name.CompareTo(rhs.Name);
        }

        private int CompareByDisplayName(Currency lhs, Currency rhs)
        {
            return lhs.DisplayName.CompareTo(rhs.DisplayName);
        }

        // Recursively sorts 'currencies' in place.
        private void Sort(List<Currency> currencies, CurrencySort sort)
        {
            // Currencies are grouped by walking currencyRegions in its enumeration order, and each
            // group is sorted by the remaining flags. A currency whose region is not in
            // currencyRegions matches no group and is dropped from the list.
            if ((sort & CurrencySort.Region) == CurrencySort.Region)
            {
                // Sort by region first (into a seperate List).
                List<Currency> currenciesRegion = new List<Currency>();

                // Get the sorted regions (sorted by Region.Id).
                foreach (CurrencyRegion region in currencyRegions)
                {
                    List<Currency> regionCurrencies = GetCurrencies(currencies, region);

                    // The XOR clears the Region bit, so the recursion is only one level deep. For
                    // example, Region | Name sorts each region group by Name.
                    Sort(regionCurrencies, sort ^ CurrencySort.Region);
                    currenciesRegion.AddRange(regionCurrencies);
                }

                // Clear and AddRange refill the caller's list instead of replacing it, which keeps
                // the sort in place for the recursive call and for public callers.
                currencies.Clear();
                currencies.AddRange(currenciesRegion);
            }
            else if (sort == CurrencySort.Name)
            {
                currencies.Sort(CompareByName);
            }
            else if (sort == CurrencySort.DisplayName)
            {
                currencies.Sort(CompareByDisplayName);
            }
        }

        // Get all currencies of the exchange 'exchange' and sort them by 'sort'.
        public Currency[] GetCurrencies(string exchange, CurrencySort sort)
        {
            // Copies the exchange's values, so sorting never touches the stored dictionary.
            List<Currency> currencies = new List<Currency>(this[exchange].Values);

            // Sort.
            Sort(currencies, sort);

            return currencies.ToArray();
        }

        public Currency[] GetCurrencies(string exchange1, string exchange2, CurrencySort sort)
        {
            // Returns the Currency objects of exchange2 whose names are also listed on exchange1.
            // A missing exchange counts as empty, which gives an empty result.
            List<Currency> marriedCurrencies = new List<Currency>();
            Dictionary<string, Currency> c1;
            Dictionary<string, Currency> c2;

            if (!currencies.TryGetValue(exchange1, out c1))
            {
                c1 = new Dictionary<string, Currency>();
            }

            if (!currencies.TryGetValue(exchange2, out c2))
            {
                c2 = new Dictionary<string, Currency>();
            }

            foreach (Currency currency in c2.Values)
            {
                if (c1.ContainsKey(currency.Name))
                {
                    marriedCurrencies.Add(currency);
                }
            }

            Sort(marriedCurrencies, sort);

            return marriedCurrencies.ToArray();
        }

        // Returns a sorted array with all currencies.
        public Currency[] GetCurrencies(CurrencySort sort)
        {
            // Remove duplicate entries.
            Dictionary<string, Currency> allCurrencies = new Dictionary<string, Currency>();

            // When a name is listed on several exchanges, the entry from the first exchange
            // enumerated is kept.
            foreach (Dictionary<string, Currency> exchangeCurrencies in currencies.Values)
            {
                foreach (Currency currency in exchangeCurrencies.Values)
                {
                    if (!allCurrencies.ContainsKey(currency.Name))
                    {
                        allCurrencies.Add(currency.Name, currency);
                    }
                }
            }

            List<Currency> currenciesSorted = new List<Currency>(allCurrencies.Values);

            Sort(currenciesSorted, sort);

            return currenciesSorted.ToArray();
        }

        // Returns a display name for the given currency.
        public static string GetDisplayName(string name)
        {
            // Looks up "MMF.Currencies." + name. A result that still starts with that prefix is
            // treated as a missing translation, and the raw name is returned instead.
            // AppUtils.Translations must be loaded before this is called.
            string translatedName = AppUtils.Translations[currencyTranslationPrefix + name];

            if (!translatedName.StartsWith(currencyTranslationPrefix))
            {
                return translatedName;
            }

            return name;
        }

        #endregion
    }
}
