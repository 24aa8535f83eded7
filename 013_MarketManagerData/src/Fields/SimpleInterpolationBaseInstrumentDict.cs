/*
 * Maps an interpolation type to a lookup table that turns a currency (or currency pair), an
 * exchange and a valuta id into the instrument name configured in ValutaInterpolation.xml. The
 * constructor builds one nested ISpotDict per type up front. Each one reads
 * ValutaInterpolationFieldProvider.ValutaInterpolationData, walks the parent rows and their
 * children over the table's first child relation, and stores keys of the form
 * "currency.exchange.valuta". Any failure while reading is rethrown as
 * CorruptedConfigFileException. Callers then go through GetSpotInstrument, which picks the table
 * by type and returns null for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MarketManager.Core;
using MarketManager.Data.Xml.Schemes;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Enthält Dictionaries die die Zuordnung von 
    /// Spot-Währung und Exchange für einen bestimmte Zinsinstrument (DepositRate, InterestRate usw.) 
    /// zu einem BaseInstrument ermöglichen.
    /// 
    /// Dazu sind Klassen mit der Implementierung von ISpotDict nötig.
    /// </summary>
    public class SimpleInterpolationBaseInstrumentDict
    {
        #region Member
        /// <summary>
        /// One entry per supported SimpleInterpolationType, filled once in the constructor and only
        /// read afterwards.
        /// </summary>
        Dictionary<SimpleInterpolationType, ISpotDict> internalDict;
        #endregion

        #region Implementation of ISpotDict
        /// <summary>
        /// Built from DepositRateRequest rows only, keyed by CurrencyISO, ExchangeId and the child
        /// row's ValutaId.
        /// </summary>
        class DepositRateRequestDict : ISpotDict
        {
            private Dictionary<String, String> dict = new Dictionary<string, string>();
            private Dictionary<String, List<String>> valutaLimit = new Dictionary<string, List<string>>();

            public DepositRateRequestDict()
            {
                ValutaInterpolation valutaInterpol = ValutaInterpolationFieldProvider.ValutaInterpolationData;
                {
                    try
                    {
                        // Uses the first child relation of the table; if the table has none, the
                        // indexer throws and the catch below wraps the error.
                        DataRelation rel = valutaInterpol.DepositRateRequest.ChildRelations[0];
                        foreach (ValutaInterpolation.DepositRateRequestRow row in valutaInterpol.DepositRateRequest.Rows)
                        {
                            foreach (DataRow childRow in row.GetChildRows(rel))
                            {
                                // Example: currency EUR, exchange X and valuta 1M give the key
                                // "EUR.X.1M". With duplicate keys the first row read wins, because
                                // later ones are skipped rather than overwriting or throwing.
                                String key = row.CurrencyISO + '.' + row.ExchangeId + '.' + childRow["ValutaId"];
                                if (!dict.ContainsKey(key)) 
                                    dict.Add(key, childRow["Instrument"].ToString());
                            }
                        }  
                    }
                    catch (Exception exc)
                    { 
                        // Any exception inside the loops, such as a missing relation or an
                        // unreadable row, surfaces as this single exception type, with the
                        // original kept as the inner exception.
                        throw new CorruptedConfigFileException("ValutaInterpolation.xml", "Failed to interpret broken date file.", exc); 
                    }
                }
            }
            /// <summary>
            /// Rebuilds the same dot-joined key as the constructor and returns null when it is
            /// absent, so callers must check for null rather than expect an exception.
            /// </summary>
            private String this[String currencyIso, String exchange, String valuta]
            {
                get
                {
                    String instrument = null;
                    String key = currencyIso + "." + exchange + "." + valuta;
                    if (dict.ContainsKey(key))
                    {
                        dict.TryGetValue(key, out instrument);
                        return instrument;
                    }
                    return null;
                }
            }

            /// <summary>
            /// Fulfils ISpotDict by forwarding to the private indexer; name is the currency ISO
            /// code placed first in the key.
            /// </summary>
            public String GetSpotInstrument(string name, string exchange, string valuta)
            {
                return this[name, exchange, valuta];
            }

            /// <summary>
            /// Looks up "currency.exchange" in valutaLimit; TryGetValue leaves vList null when that
            /// key is absent, so the result may be null.
            /// </summary>
            public List<String> GetValutaList(String currencyName, String exchange)
            {
                List<String> vList = null;
                valutaLimit.TryGetValue(currencyName + "." + exchange, out vList);
                return vList;
            }


        }

        /// <summary>
        /// Merges two sources into one table, deposit rate rows first and interest rate rows
        /// second. Because existing keys are skipped, a deposit entry takes precedence over an
        /// interest entry with the same key.
        /// </summary>
        class FixingRateRequestDict : ISpotDict
        {
            private Dictionary<String, String> dict = new Dictionary<string, string>();
            private Dictionary<String, List<String>> valutaLimit = new Dictionary<string, List<string>>();
            public FixingRateRequestDict()
            {
                // Reads the shared ValutaInterpolationData once and fills the table in two guarded
                // passes, each of which wraps its own failures.
                ValutaInterpolation valutaInterpol = ValutaInterpolationFieldProvider.ValutaInterpolationData;
                {
                    try
                    {
                        DataRelation rel = valutaInterpol.DepositRateRequest.ChildRelations[0];
                        foreach (ValutaInterpolation.DepositRateRequestRow row in valutaInterpol.DepositRateRequest.Rows)
                        {
                            foreach (DataRow childRow in row.GetChildRows(rel))
                            {
                                String key = "";
                                // Deposit rows that have a FixingReferId are stored under that id
                                // instead of ExchangeId, so a lookup by fixing id finds them; rows
                                // without one fall back to the exchange.
                                if (row.IsFixingReferIdNull())
                                    key = row.CurrencyISO + "." + row.ExchangeId + "." + childRow["ValutaId"];
                                else
                                    key = row.CurrencyISO + "." + row.FixingReferId + "." + childRow["ValutaId"];

                                if (!dict.ContainsKey(key)) 
                                    dict.Add(key, childRow["Instrument"].ToString());
                            }
                        }  
                    }
                    catch (Exception exc)
                    { 
                        throw new CorruptedConfigFileException("ValutaInterpolation.xml", "Failed to interpret broken date file.", exc); 
                    }
                }


                {
                    try
                    {
                        // Interest rows are keyed by ExchangeId only; they get no fixing-id
                        // substitution here.
                        DataRelation rel = valutaInterpol.InterestRateRequest.ChildRelations[0];
                        foreach (ValutaInterpolation.InterestRateRequestRow row in valutaInterpol.InterestRateRequest.Rows)
                        {
                            foreach (DataRow childRow in row.GetChildRows(rel))
                            {
                                String key = row.CurrencyISO + '.' + row.ExchangeId + '.' + childRow["ValutaId"];
                                if (!dict.ContainsKey(key))
                                    dict.Add(key, childRow["Instrument"].ToString());
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new CorruptedConfigFileException("ValutaInterpolation.xml", "Failed to interpret broken date file.", exc);
                    }
                }
            }
            /// <summary>
            /// The result depends on whether the exchange is a known fixing id, checked
            /// upper-cased, while the key itself keeps the exchange's casing as passed. For a
            /// fixing id, deposit-rate valutas are looked up under the given exchange and every
            /// other valuta under the fixed exchange segment TFI. For any other exchange the plain
            /// key is used. A null exchange throws here because of ToUpper.
            /// </summary>
            private String this[String currencyIso, String exchange, String valuta]
            {
                get
                {
                    String instrument = null;

                    if (FixingMarket.FixingInfo.ContainsFixingId(exchange.ToUpper()))
                    {
                        String key = "";
                        if (SimpleInterpolationUtils.IsDepositRateValuta(valuta))
                        {
                            key = currencyIso + "." + exchange + "." + valuta;

                            dict.TryGetValue(key, out instrument);
                        }
                        else
                        {
                            // Example: for currency EUR, a fixing exchange F and a valuta that is
                            // not a deposit-rate valuta, the key becomes "EUR.TFI.<valuta>",
                            // whatever F is.
                            key = currencyIso + ".TFI." + valuta;
                            dict.TryGetValue(key, out instrument);  
                        }
                    }
                    else
                    {
                        String key = currencyIso + "." + exchange + "." + valuta;
                        dict.TryGetValue(key, out instrument);
                    } 
                    // Stays null when the chosen key is missing, because TryGetValue resets the
                    // out value to null on a miss.
                    return instrument;
                }
            }

            public String GetSpotInstrument(string name, string exchange, string valuta)
            {
                return this[name, exchange, valuta];
            }

            public List<String> GetValutaList(String currencyName, String exchange)
            {
                List<String> vList = null;
                valutaLimit.TryGetValue(currencyName + "." + exchange, out vList);
                return vList;
            }
        }

        /// <summary>
        /// Interest rate rows only, keyed like the deposit table; the lookup is an exact key match
        /// that returns null on a miss.
        /// </summary>
        class InterestRateRequestDict : ISpotDict
        {
            private Dictionary<String, String> dict = new Dictionary<string, string>();
            private Dictionary<String, List<String>> valutaLimit = new Dictionary<string, List<string>>();

            public InterestRateRequestDict()
            {
                ValutaInterpolation valutaInterpol = ValutaInterpolationFieldProvider.ValutaInterpolationData;
                {
                    try
                    {
                        DataRelation rel = valutaInterpol.InterestRateRequest.ChildRelations[0];
                        foreach (ValutaInterpolation.InterestRateRequestRow row in valutaInterpol.InterestRateRequest.Rows)
                        {
                            foreach (DataRow childRow in row.GetChildRows(rel))
                            {
                                String key = row.CurrencyISO + '.' + row.ExchangeId + '.' + childRow["ValutaId"];
                                if (!dict.ContainsKey(key))
                                    dict.Add(key, childRow["Instrument"].ToString());
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new CorruptedConfigFileException("ValutaInterpolation.xml", "Failed to interpret broken date file.", exc);
                    }
                }
            }
            private String this[String currencyIso, String exchange, String valuta]
            {
                get
                {
                    String instrument = null;
                    {
                        String key = currencyIso + "." + exchange + "." + valuta;
                        if (dict.ContainsKey(key))
                        {
                            dict.TryGetValue(key, out instrument);
                            return instrument;
                        }
                        return null;
                    }
                }
            }

            public String GetSpotInstrument(string name, string exchange, string valuta)
            {
                return this[name, exchange, valuta];
            }

            public List<String> GetValutaList(String currencyName, String exchange)
            {
                List<String> vList = null;
                valutaLimit.TryGetValue(currencyName + "." + exchange, out vList);
                return vList;
            }
        }


        /// <summary>
        /// Keyed by currency pair instead of a single currency, and each child row is stored twice
        /// so the pair can be requested in either order.
        /// </summary>
        class VolatilityRateRequestDict : ISpotDict
        {
            private Dictionary<String, String> dict = new Dictionary<string, string>();
            private Dictionary<String, List<String>> valutaLimit = new Dictionary<string, List<string>>();

            public VolatilityRateRequestDict()
            {
                ValutaInterpolation valutaInterpol = ValutaInterpolationFieldProvider.ValutaInterpolationData;
                {
                    try
                    {
                        DataRelation rel = valutaInterpol.VolatilityRequestInstruments.ChildRelations[0];
                        foreach (ValutaInterpolation.VolatilityRequestInstrumentsRow row in valutaInterpol.VolatilityRequestInstruments.Rows)
                        {
                            foreach (DataRow childRow in row.GetChildRows(rel))
                            {
                                // Example: underlying EURUSD, exchange X and valuta 3M is stored
                                // under "EURUSD.X.3M" and, below, under "USDEUR.X.3M", both
                                // pointing to the same instrument.
                                String key = row.Underlying + '.' + row.ExchangeId + '.' + childRow["ValutaId"];
                                if (!dict.ContainsKey(key))
                                {
                                    dict.Add(key, childRow["Instrument"].ToString());
                                }
                                // Swaps the two three-character halves of the underlying, so it
                                // needs at least six characters. A shorter value makes Substring
                                // throw, which the catch turns into CorruptedConfigFileException.
                                // Characters beyond the sixth are dropped from the swapped key.
                                key = row.Underlying.Substring(3, 3) + row.Underlying.Substring(0, 3) + '.' + row.ExchangeId + '.' + childRow["ValutaId"];
                                if (!dict.ContainsKey(key))
                                {
                                    dict.Add(key, childRow["Instrument"].ToString());
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new CorruptedConfigFileException("ValutaInterpolation.xml", "Failed to interpret broken date file.", exc);
                    }
                }
            }
            /// <summary>
            /// Expects the pair in the same form used when building, e.g. "USDEUR"; no
            /// normalisation of case or order is done at lookup.
            /// </summary>
            private String this[String currencyIsoPair, String exchange, String valuta]
            {
                get
                {
                    String instrument = null;
                    {
                        String key = currencyIsoPair + "." + exchange + "." + valuta;
                        if (dict.ContainsKey(key))
                        {
                            dict.TryGetValue(key, out instrument);
                            return instrument;
                        }
                        return null;
                    }
                }
            }

            public String GetSpotInstrument(string name, string exchange, string valuta)
            {
                return this[name, exchange, valuta];
            }

            public List<String> GetValutaList(String currencyName, String exchange)
            {
                List<String> vList = null;
                valutaLimit.TryGetValue(currencyName + "." + exchange, out vList);
                return vList;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructs all four tables up front, so each one reads the shared configuration data and
        /// any configuration error is thrown here rather than at the first lookup.
        /// </summary>
        internal SimpleInterpolationBaseInstrumentDict()
        {
            internalDict = new Dictionary<SimpleInterpolationType, ISpotDict>();
            internalDict.Add(SimpleInterpolationType.DepositRate, new DepositRateRequestDict()); 
            internalDict.Add(SimpleInterpolationType.InterestRate, new InterestRateRequestDict());
            internalDict.Add(SimpleInterpolationType.FixingRate, new FixingRateRequestDict());
            internalDict.Add(SimpleInterpolationType.VolatilityRate, new VolatilityRateRequestDict()); 
        }
        #endregion

        #region Internal Implementation
        /// <summary>
        /// Only the four types added in the constructor are present. Any other
        /// SimpleInterpolationType makes the dictionary indexer throw KeyNotFoundException, whereas
        /// an unknown key within a valid type yields null.
        /// </summary>
        internal String GetSpotInstrument(SimpleInterpolationType interpolationType, string name, string exchange, string valuta)
        {
            return internalDict[interpolationType].GetSpotInstrument(name, exchange, valuta);
        }
        #endregion
    }
}
