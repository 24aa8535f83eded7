/*
 * Holds forward instruments read from the shared ValutaInterpolation data in two maps: swaps from
 * ForwardRequest rows and outrights from NDForwardRequest rows. Both maps are keyed as currency
 * ISO, exchange id and valuta id joined by dots. Both loaders also record, per currency and
 * exchange, the valuta ids of the first request that has any. Lookups by currency, exchange and
 * valuta check outrights before swaps, while the exchange "DEF" tries each default exchange in
 * turn. The ICurrencies members expose the same maps by currency code and ignore the preferred
 * base.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Xml.Schemes;
using MarketManager.Core;
using System.Data;

namespace MarketManager.Data.Fields
{
    internal class ForwardRequestDict : ISpotDict, ICurrencies
    {        
        #region Fields
        /// <summary>
        /// Key example: currency EUR on exchange 7 with valuta 3M gives "EUR.7.3M"; when several
        /// child rows produce the same key, the first one wins.
        /// </summary>
        private Dictionary<string, ICurrency> forwardSwapDict = new Dictionary<string, ICurrency>();
        internal Dictionary<string, ICurrency> ForwardSwapDict
        {
            get { return forwardSwapDict; }
        }
        private Dictionary<string, ICurrency> forwardOutrightDict = new Dictionary<string, ICurrency>();
        internal Dictionary<string, ICurrency> ForwardOutrightDict
        {
            get { return forwardOutrightDict; }
        }
        /// <summary>
        /// Maps currency ISO plus "." plus exchange id to the valuta ids of the first request row
        /// with that pair that had child rows. Both loaders share it.
        /// </summary>
        private Dictionary<string, List<string>> valutaLimit = new Dictionary<string,List<string>>();
        internal Dictionary<string, List<string>> ValutaLimitList
        {
            get
            {
                return valutaLimit;
            }
        }
        #endregion
        #region Construction
        internal ForwardRequestDict()
        {
            // Swaps are loaded first, so for a currency and exchange pair present in both tables
            // the valuta list comes from the swap request.
            InitForwardSwap();
            InitForwardOutright();
        }
        internal bool IsOutright(ICurrency instrument)
        {
            // ContainsValue walks every entry and compares it using the values' Equals.
            return forwardOutrightDict.ContainsValue(instrument);
        }
        internal bool IsSwap(ICurrency instrument)
        {
            return forwardSwapDict.ContainsValue(instrument);
        }
        #region private Methods
        private void InitForwardSwap()
        {
            ValutaInterpolation valutaInterpolationDataLayer =
                    ValutaInterpolationFieldProvider.ValutaInterpolationData;

            try
            {
                // Uses the first child relation of the request table; its child rows supply the
                // ValutaId and Forward columns read below.
                DataRelation dr = valutaInterpolationDataLayer.ForwardRequest.ChildRelations[0];
                foreach (ValutaInterpolation.ForwardRequestRow forwardRequestRow
                        in valutaInterpolationDataLayer.ForwardRequest.Rows)
                {
                    #region valutafilter 
                    DataRow[] childRows = forwardRequestRow.GetChildRows(dr);
                    // Only the first request row with children for a given pair sets the valuta
                    // list. Later rows for the same pair still add their instruments but leave the
                    // list unchanged.
                    if (childRows.Length > 0 && !valutaLimit.ContainsKey(forwardRequestRow.CurrencyISO + "." + forwardRequestRow.ExchangeId))
                    {
                        List<string> list = new List<string>();
                        foreach (DataRow desDataRow in childRows)
	                    {
		                     // The cast needs ValutaId to hold a string; any other value throws
		                     // and surfaces as CorruptedConfigFileException.
		                     list.Add((string)desDataRow["ValutaId"]);
	                    }
                        valutaLimit.Add(forwardRequestRow.CurrencyISO + "." + forwardRequestRow.ExchangeId, list);
                    }
                    #endregion
                    foreach (DataRow desDataRow in childRows)
                    {
                        string key =  forwardRequestRow.CurrencyISO + "." + forwardRequestRow.ExchangeId + "." + desDataRow["ValutaId"];
		                if (!forwardSwapDict.ContainsKey(key))
                        {
                            forwardSwapDict.Add(key, new Forward(forwardRequestRow.CurrencyISO, forwardRequestRow.BaseCurrencyISO, desDataRow["Forward"].ToString(), forwardRequestRow.Factor, forwardRequestRow.Direct)); 
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new MarketManager.Core.CorruptedConfigFileException("ValutaInterpolation.xml",
                    "Failed to interpret broken date file.", ex);
            }
        }

        private void InitForwardOutright()
        {
            ValutaInterpolation valutaInterpolationDataLayer =
                    ValutaInterpolationFieldProvider.ValutaInterpolationData;

            try
            {
                // Same structure as the swap loader, over the NDForwardRequest table and its first
                // child relation.
                DataRelation dr = valutaInterpolationDataLayer.NDForwardRequest.ChildRelations[0];
                foreach (ValutaInterpolation.NDForwardRequestRow forwardRequestRow
                        in valutaInterpolationDataLayer.NDForwardRequest.Rows)
                {
                    #region valutafilter
                    DataRow[] childRows = forwardRequestRow.GetChildRows(dr);
                    if (childRows.Length > 0 && !valutaLimit.ContainsKey(forwardRequestRow.CurrencyISO + "." + forwardRequestRow.ExchangeId))
                    {
                        List<string> list = new List<string>();
                        foreach (DataRow desDataRow in childRows)
                        {
                            list.Add((string)desDataRow["ValutaId"]);
                        }
                        valutaLimit.Add(forwardRequestRow.CurrencyISO + "." + forwardRequestRow.ExchangeId, list);
                    }
                    #endregion
                    foreach (DataRow desDataRow in childRows)
                    {
                        string key = forwardRequestRow.CurrencyISO + "." + forwardRequestRow.ExchangeId + "." + desDataRow["ValutaId"];
                        if (!forwardOutrightDict.ContainsKey(key))
                        {
                            // An empty Factor on an outright request is treated as a factor of 1.
                            if (forwardRequestRow.IsFactorNull())
                            {
                                forwardOutrightDict.Add(key, new Forward(forwardRequestRow.CurrencyISO, forwardRequestRow.BaseCurrencyISO, desDataRow["Forward"].ToString(), 1, forwardRequestRow.Direct)); 
                            }
                            else
                            {
                                forwardOutrightDict.Add(key, new Forward(forwardRequestRow.CurrencyISO, forwardRequestRow.BaseCurrencyISO, desDataRow["Forward"].ToString(), forwardRequestRow.Factor, forwardRequestRow.Direct)); 
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new MarketManager.Core.CorruptedConfigFileException("ValutaInterpolation.xml",
                    "Failed to interpret broken date file.", ex);
            }
        }

        /// <summary>
        /// Returns the instrument for a name, exchange and valuta, or null. For a concrete exchange
        /// the outright map is searched before the swap map, so a key present in both yields the
        /// outright.
        /// </summary>
        private ICurrency this[string name, string exchange, string valuta]
        {
            get {
                ICurrency retCurrency = null;
                if (!exchange.Equals("DEF"))
                {
                    string searchKey = name + "." + exchange + "." + valuta;
                    if (forwardOutrightDict.ContainsKey(searchKey))//outright
                    {
                        forwardOutrightDict.TryGetValue(searchKey, out retCurrency);
                        if (retCurrency != null)
                        {
                            return retCurrency;
                        }
                    }
                    else if (forwardSwapDict.ContainsKey(searchKey))//swap
                    {
                        forwardSwapDict.TryGetValue(searchKey, out retCurrency);
                        if (retCurrency != null)
                        {
                            return retCurrency; 
                        }
                    }
                }
                else//if exchange="DEF"
                {
                    // For "DEF", each default exchange is tried in the enumeration order of
                    // OutrightFieldProvider.DefaultExchanges, outright before swap for each
                    // exchange, and the first hit ends the search. For example, with defaults A
                    // then B and only "EUR.B.1M" present, looking up EUR, DEF, 1M returns that
                    // entry.
                    foreach (KeyValuePair<int,string> pair in OutrightFieldProvider.DefaultExchanges)
                    {
                        retCurrency = null;
                        string searchKey = name + "." + pair.Value + "." + valuta;
                        if (forwardOutrightDict.ContainsKey(searchKey))//outright
                        {
                            forwardOutrightDict.TryGetValue(searchKey, out retCurrency);
                            if (retCurrency != null)
                                break;
                        }
                        else if (forwardSwapDict.ContainsKey(searchKey))//swap
                        {
                            forwardSwapDict.TryGetValue(searchKey, out retCurrency);
                            if (retCurrency != null)
                            {
                                break;
                            }
                        }
                    }
                    if (retCurrency != null)
                        return retCurrency;
                }
                return null;

            }
        }
        public string GetSpotInstrument(string name, string exchange, string valuta)
        {
            // The indexer runs twice, once to test and once to read Instrument; the result is null
            // when nothing matches.
            if (this[name, exchange, valuta] != null)
            {
                return this[name, exchange, valuta].Instrument;
            }
            return null;
        }
        #endregion
        #endregion

        #region ICurrencies Members

        CurrencyFactors ICurrencies.Factors
        {
            // No factor table is kept here, so this always returns null.
            get { return null; }
        }

        ICurrency[] ICurrencies.GetCurrencies(string name)
        {  
            List<ICurrency> ret = new List<ICurrency>();

            #region swap
            foreach (KeyValuePair<string, ICurrency> item in forwardSwapDict)
            {
                // Compares the first three characters of the key, which is the currency part when
                // the ISO code has three letters. Entries for every exchange and valuta of that
                // currency are returned, swaps before outrights.
                if (item.Key.Substring(0,3).Equals(name))
                {
                    ret.Add(item.Value);
                }
            }
            #endregion
            #region outright
            foreach (KeyValuePair<string, ICurrency> item in forwardOutrightDict)
            {
                if (item.Key.Substring(0,3).Equals(name))
                {
                    ret.Add(item.Value);
                }
            }
            #endregion
            return ret.ToArray();
        }

        /// <summary>
        /// preferredBase is not used; the lookup is the same as the private indexer's.
        /// </summary>
        ICurrency ICurrencies.this[string name, string exchange, string preferredBase, string valuta]
        {
            get { return this[name, exchange, valuta]; }
        }

        #endregion
        public List<string> GetValutaList(string currencyName, string exchange)
        {
            List<string> list = null;
            // Returns null when no request row for this currency and exchange had valuta children.
            valutaLimit.TryGetValue(currencyName + "." + exchange, out list);
            return list;
        }
    }
}
