/*
 * Builds and reads instrument name strings for forward requests (outright, swap, percentage) and
 * broken-date requests, and answers lookup questions about currencies, valuta dates and exchanges
 * from static provider data. TryParseInstrument tries regExDefault and then regExBrokenDate,
 * requires the whole string to match, and hands the Match to ProcessMatch, which fills the out
 * values. The GetBrokenDateInstrument overloads write names that the broken-date pattern reads
 * back, with crossrates encoded by GetCrossrateText and decoded by TryParseDouble through the
 * shared "_"-decimal NumberFormatInfo. The lookup methods read static members of
 * OutrightFieldProvider and ValutaInterpolationFieldProvider and return empty collections when
 * those are null.
 */
using System;
using System.Collections.Generic;

using MarketManager.Core;
using System.Text.RegularExpressions;
using System.Globalization;

namespace MarketManager.Data.Fields
{
    public class OutrightUtils
    {
        /// <summary>
        /// Stays null until the NumberFormatInfo property first builds it, after which the same
        /// instance is reused.
        /// </summary>
        private static NumberFormatInfo numberFormatInfo = null;

        /// <summary>
        /// The exchange segment is optional, and there is no crossrate, interpolation base or
        /// suppress segment, so broken-date names fall through to regExBrokenDate.
        /// </summary>
        private static Regex regExDefault = new Regex("(?<from>[A-Z]{3})(?<to>[A-Z]{3})\\.(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})(\\.(?<exchange>[A-Z]{2,10})){0,1}(?<requestedInfo>\\.FO\\.MMF|\\.FS\\.MMF|\\.FP\\.MMF)");
        /// <summary>
        /// After the optional exchange come an optional group of exactly four C tokens (C, then
        /// optional digits with an optional "_" fraction), optional ".IB" with one to three digits
        /// and optional ".SI" with 0 or 1, in that fixed order, for example
        /// "EURUSD.1M.LU.C1_5CCC.IB360.SI1.BD.MMF".
        /// </summary>
        private static Regex regExBrokenDate = new Regex("(?<from>[A-Z]{3})(?<to>[A-Z]{3})\\.(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})(\\.(?<exchange>[A-Z]{2,10})){0,1}(\\.(?<crossrates>C([0-9]+(_[0-9]+)?)?){4}){0,1}(\\.IB(?<interpolationBase>[0-9]{1,3})){0,1}(\\.SI(?<suppressInterpolation>[0-1]{1})){0,1}(?<requestedInfo>\\.BD\\.MMF)");

        private const string regExBrokenDateSuffix = "\\.BD\\.MMF";
        private const string regExOutrightSuffix = "\\.FO\\.MMF";
        private const string regExSwapSuffix = "\\.FS\\.MMF";
        private const string regExPercentageSuffix = "\\.FP\\.MMF";
        /// <summary>
        /// These unescaped forms are compared with the captured requestedInfo text in ProcessMatch,
        /// and BrokenDateSuffix is appended by GetBrokenDateInstrument.
        /// </summary>
        private const string BrokenDateSuffix = ".BD.MMF";
        private const string OutrightSuffix = ".FO.MMF";
        private const string SwapSuffix = ".FS.MMF";
        private const string PercentageSuffix = ".FP.MMF";

        /// <summary>
        /// Two-digit day, month and year, giving the six digits that the date group of both
        /// patterns accepts.
        /// </summary>
        private const string valutaDatePattern = "ddMMyy";

        /// <summary>
        /// Used when a name has no exchange segment, and also sets useDefaultExchangePool in
        /// ProcessMatch.
        /// </summary>
        private const string defaultExchange = "DEF";

        private const string regExIsosValutaExchange = "(?<from>[A-Z]{3})(?<to>[A-Z]{3})\\.(?<date>([0-9]{6})|([0-9]{1,2}[Y,M,W]{1})|ON{1}|TN{1}|SN{1})(\\.(?<exchange>[A-Z]{2,10})){0,1}";

        /// <summary>
        /// Private constructor, so the class is used only through its static members.
        /// </summary>
        private OutrightUtils() { }
        #region Properties

        /// <summary>
        /// The decimal separator is "_" because the crossrate token in regExBrokenDate admits only
        /// digits and an underscore, and "." already separates segments; 1.25 is therefore written
        /// and read as "1_25".
        /// </summary>
        private static NumberFormatInfo NumberFormatInfo
        {
            get
            {
                if (numberFormatInfo == null)
                {
                    // Clone EN NumberFormatInfo and change NumberDecimalSeparator to "_"
                    CultureInfo coreformat = new CultureInfo("en-US");
                    // Works on a clone so that the culture's own NumberFormat is not modified.
                    numberFormatInfo = (NumberFormatInfo)coreformat.NumberFormat.Clone();
                    numberFormatInfo.NumberDecimalSeparator = "_";
                }

                return numberFormatInfo;
            }

        }
        #endregion Properties

        /// <summary>
        /// Returns true only when one of the two patterns matches the whole string and the date
        /// yields a RequestValutaInfo.
        /// </summary>
        internal static bool TryParseInstrument(string instrument, out string fromCurrencyName, out string toCurrencyName,
                                                out RequestValutaInfo valutaInfo, out string exchange,
                                                out RequestedInfo requestedInfo, out bool useDefaultExchangePool, 
                                                out UserDefinedCrossrates userDefinedCrossrates, out int interpolationBase,
                                                out bool suppressInterpolation)
        {
            fromCurrencyName = null;
            toCurrencyName = null;
            exchange = null;
            requestedInfo = RequestedInfo.None;
            useDefaultExchangePool = false;
            userDefinedCrossrates = null;
            // These defaults are what callers get when neither pattern matches; when a pattern
            // matches but the date is rejected, the values ProcessMatch already set remain even
            // though false is returned.
            interpolationBase = 365;
            suppressInterpolation = false;
            valutaInfo = null;

            // evaluate "normal" outright instrument first, which does not contain crossrates
            Match match = regExDefault.Match(instrument);

            // Match can succeed on a substring, so the value must equal the input: for
            // "XEURUSD.1M.FO.MMF" the match is "EURUSD.1M.FO.MMF" starting at index 1, which
            // differs and is rejected.
            if (match.Success && match.Value == instrument)
            {
                return ProcessMatch(match, ref fromCurrencyName, ref toCurrencyName, ref valutaInfo, ref exchange, ref requestedInfo,
                                    ref useDefaultExchangePool, true, ref userDefinedCrossrates, ref interpolationBase, ref suppressInterpolation);
            }

            // A broken-date name ends in ".BD.MMF", which regExDefault does not accept, so only
            // this second pattern can match it in full.
            Match matchBrokenDate = regExBrokenDate.Match(instrument);

            if (matchBrokenDate.Success && matchBrokenDate.Value == instrument)
            {
                bool res = ProcessMatch(matchBrokenDate, ref fromCurrencyName, ref toCurrencyName, ref valutaInfo, ref exchange, ref requestedInfo,
                                    ref useDefaultExchangePool, false, ref userDefinedCrossrates, ref interpolationBase, ref suppressInterpolation);

                return res;
            }

            return false;
        }

        /// <summary>
        /// Both patterns are evaluated up front; the result is true if either matches the entire
        /// string and its date is accepted, and false for null.
        /// </summary>
        internal static bool IsOutrightInstrument(string instrument)
        {
            if (instrument != null)
            {
                Match match = regExDefault.Match(instrument);
                Match match2 = regExBrokenDate.Match(instrument);

                if (match.Success && match.Value == instrument)
                {

                    if (RequestValutaInfo.CreateValutaInfo(match.Groups["date"].Value) != null)
                    {
                        return true;
                    }

                }

                if (match2.Success && match2.Value == instrument)
                {

                    if (RequestValutaInfo.CreateValutaInfo(match2.Groups["date"].Value) != null)
                    {
                        return true;
                    }

                }
            }

            return false;
           
        }

        /// <summary>
        /// Reads the capture at index and strips the leading "C": "C1_25" gives 1.25, a bare "C"
        /// gives NaN with no log entry, and a missing index or unparsable text gives NaN and false,
        /// so the caller can pass the NaN on as "not given".
        /// </summary>
        private static bool TryParseDouble(CaptureCollection captures, int index, out double value)
        {
            if (captures.Count > index)
            {
                string capture = captures[index].Value;
                if (capture.StartsWith("C"))
                {
                    if (capture.Length > 1)
                    {
                        capture = capture.Substring(1);
                        if (double.TryParse(capture, NumberStyles.Number, NumberFormatInfo, out value))
                        {
                            return true;
                        }
                        else
                        {
                            AppUtils.Logger.Info("OutrightUtils: Crossrate '" + capture + "' konnte nicht geparst werden.");
                        }
                    }
                }
                else
                {
                    AppUtils.Logger.Info("OutrightUtils: Ungültige Crossrate: kein C.");
                }
            }
            value = double.NaN;
            return false;
        }

        /// <summary>
        /// The inverse of TryParseDouble: NaN becomes a bare "C" and 1.25 becomes "C1_25".
        /// </summary>
        private static string GetCrossrateText(double value)
        {
            string crossrate = "C";
            if (!double.IsNaN(value))
            {
                crossrate += value.ToString(NumberFormatInfo);
            }
            return crossrate;
        }

        
        /// <summary>
        /// Copies the named groups of a successful match into the ref values; the order matters
        /// only in that the date is validated last and decides the return value.
        /// </summary>
        private static bool ProcessMatch(Match match, ref string fromCurrencyName, ref string toCurrencyName,
                                ref RequestValutaInfo valutaInfo, ref string exchange, 
                                ref RequestedInfo requestedInfo, ref bool useDefaultExchangePool, bool withExchange,
                                ref UserDefinedCrossrates userDefinedCrossrates, ref int interpolationBase, ref bool suppressInterpolation)
        {
            fromCurrencyName = match.Groups["from"].Value;
            toCurrencyName = match.Groups["to"].Value;

            var groupExchange = match.Groups["exchange"];
            // When the optional exchange segment is absent the group has no captures, so the
            // exchange becomes "DEF".
            if (groupExchange.Captures.Count > 0)
            {
                exchange = groupExchange.Captures[0].Value;
            }
            else
            {
                exchange = defaultExchange;
            }

            // An explicit ".DEF" segment also selects the default exchange pool, the same as
            // leaving the segment out.
            if (exchange == defaultExchange)
            {
                useDefaultExchangePool = true;
            }

            string requestedInfoText = match.Groups["requestedInfo"].Value;
            // There is no default branch; both patterns admit only these four suffixes, so one
            // case always applies.
            switch (requestedInfoText)
            {
                case (BrokenDateSuffix):
                    requestedInfo = RequestedInfo.BrokenDate;
                    break;
                case (SwapSuffix):
                    requestedInfo = RequestedInfo.Swap;
                    break;
                case (OutrightSuffix):
                    requestedInfo = RequestedInfo.Outright;
                    break;
                case (PercentageSuffix):
                    requestedInfo = RequestedInfo.Percent;
                    break;
            }

            Group groupCrossrates = match.Groups["crossrates"];
            // The group succeeds only if the crossrate segment is present, and its {4} repeat then
            // yields four captures, read in the order from-ask, from-bid, to-ask, to-bid.
            if (groupCrossrates.Success)
            {
                double cfa = double.NaN;
                double cfb = double.NaN;
                double cta = double.NaN;
                double ctb = double.NaN;

                if (groupCrossrates.Captures.Count > 0)
                {
                    TryParseDouble(groupCrossrates.Captures, 0, out cfa);
                    TryParseDouble(groupCrossrates.Captures, 1, out cfb);
                    TryParseDouble(groupCrossrates.Captures, 2, out cta);
                    TryParseDouble(groupCrossrates.Captures, 3, out ctb);                
                }
                // An object is created even when every token is a bare "C", for example ".CCCC"
                // gives four NaN values.
                userDefinedCrossrates = new UserDefinedCrossrates(cfa, cfb, cta, ctb);
            }

            Group groupInterpolationBase = match.Groups["interpolationBase"];
            if (groupInterpolationBase.Success)
            {
                // int.TryParse writes 0 into interpolationBase on failure, so the default of 365
                // has to be restored afterwards.
                if (!int.TryParse(groupInterpolationBase.Value, out interpolationBase))
                {
                    AppUtils.Logger.Info("OutrightUtils: Interpolationsbasis '" + groupInterpolationBase.Value + "' konnte nicht geparst werden.");
                    interpolationBase = 365;
                }
            }
            else
            {
                interpolationBase = 365; // Default base.
            }

            Group groupSuppressInterpolation = match.Groups["suppressInterpolation"];

            // The pattern allows only 0 or 1; a 1 sets true, and a 0 leaves the value the caller
            // passed in, which TryParseInstrument sets to false.
            if (groupSuppressInterpolation.Success)
            {
                int i;
                if (!int.TryParse(groupSuppressInterpolation.Value, out i))
                {
                    AppUtils.Logger.Info("OutrightUtils: SuppressInterpolation '" + groupSuppressInterpolation.Value + "' konnte nicht geparst werden.");
                    suppressInterpolation = false;
                }
                else
                {
                    if (i == 1)
                    {
                        suppressInterpolation = true;
                    }
                }
            }
            else
            {
                suppressInterpolation = false; // Default.
            }

            // A date that CreateValutaInfo rejects makes the whole parse fail, even though every
            // other ref value has already been written.
            valutaInfo = RequestValutaInfo.CreateValutaInfo(match.Groups["date"].Value);
            
            if (valutaInfo == null)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Appends segments in the order regExBrokenDate expects; with no crossrates, base 365 and
        /// false this gives "EURUSD.1M.DEF.IB365.SI0.BD.MMF". The exchange is always written, and a
        /// null interpolationBase or suppressInterpolation leaves its segment out, which the parser
        /// then reads as 365 and false.
        /// </summary>
        public static string GetBrokenDateInstrument(string fromCurrencyIso, string toCurrencyIso, string valuta, string exchange,
                                                     UserDefinedCrossrates userDefinedCrossrates, int? interpolationBase, bool? suppressInterpolation)
        {
            // returns "EURUSD.240308.LU.C1_0C1_0C1_0C1_0.BD.MMF"
            
            string instrument = fromCurrencyIso + toCurrencyIso + "." + valuta + "." + exchange;
            if (userDefinedCrossrates != null)
            {
                instrument += ".";
                // The from-ask, from-bid, to-ask, to-bid order matches the order in which
                // ProcessMatch passes the four parsed values to the UserDefinedCrossrates
                // constructor.
                instrument += GetCrossrateText(userDefinedCrossrates.CrossrateFromAsk);
                instrument += GetCrossrateText(userDefinedCrossrates.CrossrateFromBid);
                instrument += GetCrossrateText(userDefinedCrossrates.CrossrateToAsk);
                instrument += GetCrossrateText(userDefinedCrossrates.CrossrateToBid);
            }

            if (interpolationBase != null)
            {
                // The range 0 to 999 is what the one-to-three-digit IB group can read back.
                if (interpolationBase < 0 || interpolationBase > 999)
                {
                    throw new ArgumentOutOfRangeException("Invalid interpolationBase.");
                }
                instrument += ".IB" + interpolationBase;
            }

            if (suppressInterpolation != null)
            {
                instrument += ".SI" + ((bool)suppressInterpolation? "1" : "0");
            }

            instrument += BrokenDateSuffix;
            return instrument;
        }


        /// <summary>
        /// Formats the DateTime with ddMMyy before building the name.
        /// </summary>
        public static string GetBrokenDateInstrument(string fromCurrencyIso, string toCurrencyIso, DateTime valuta, string exchange,
                                                     UserDefinedCrossrates userDefinedCrossrates,int? interpolationBase, bool? suppressInterpolation)
        {
            return GetBrokenDateInstrument(fromCurrencyIso, toCurrencyIso, valuta.ToString(valutaDatePattern), exchange, userDefinedCrossrates, interpolationBase, suppressInterpolation);
        }

        /// <summary>
        /// Uses the default exchange and no crossrates, and always writes ".IB365.SI0", which
        /// parses to the same values as omitting those segments.
        /// </summary>
        public static string GetBrokenDateInstrument(string fromCurrencyIso, string toCurrencyIso, string valuta)
        {
            return GetBrokenDateInstrument(fromCurrencyIso, toCurrencyIso, valuta, defaultExchange, null, 365, false);
        }

        public static string GetBrokenDateInstrument(string fromCurrencyIso, string toCurrencyIso, DateTime valuta)
        {
            return GetBrokenDateInstrument(fromCurrencyIso, toCurrencyIso, valuta.ToString(valutaDatePattern));
        }

        /// <summary>
        /// Maps currency names to display names, taken first from the swap entries and then from
        /// the outright entries; the first occurrence of a name is kept. Returns an empty
        /// dictionary when spotInstruments is null.
        /// </summary>
        public static Dictionary<string, string> GetAvailableCurrencies()
        {
            Dictionary<string, string> curDict = new Dictionary<string, string>();
            if (OutrightFieldProvider.spotInstruments == null)
            {
                return curDict;
            }

            ForwardRequestDict dict = (ForwardRequestDict)OutrightFieldProvider.spotInstruments; 

            foreach (var kvp in dict.ForwardSwapDict)
            {
                if (!curDict.ContainsKey(kvp.Value.Name))
                {
                    curDict.Add(kvp.Value.Name, Currencies.GetDisplayName(kvp.Value.Name));
                }
            }

            foreach (var kvp in dict.ForwardOutrightDict)
            {
                if (!curDict.ContainsKey(kvp.Value.Name))
                {
                    curDict.Add(kvp.Value.Name, Currencies.GetDisplayName(kvp.Value.Name));
                }
            }
            return curDict;
        }


        /// <summary>
        /// Copies ValutasList in its order and drops repeated entries, so the first occurrence of
        /// each valuta decides its position.
        /// </summary>
        public static List<string> GetAvailableValutas()
        {
            List<string> valutaList = new List<string>();
            if (ValutaInterpolationFieldProvider.ValutasDict == null || ValutaInterpolationFieldProvider.ValutasDict.ValutasList == null)
            {
                return valutaList;
            }

            foreach (string valuta in ValutaInterpolationFieldProvider.ValutasDict.ValutasList)
            {
                if (!valutaList.Contains(valuta))
                {
                    valutaList.Add(valuta);
                }
            }
            return valutaList;
        }

        /// <summary>
        /// Ermittelt die Valuten mit Forwardrates für die angegeben Waehrungen.
        /// </summary>
        /// <param name="currencyIsoFrom">Waehrung 1.</param>
        /// <param name="currencyIsoTo">Waehrung 2.</param>
        /// <param name="prefferedExchange">Bevorzugte Exchange</param>
        /// <returns>Liste der Valuten.</returns>
        public static List<string> GetMatchingValutaList(string currencyIsoFrom, string currencyIsoTo, string prefferedExchange)
        {
            // The result runs from the first to the last valuta in the master list that both
            // currencies have, including any valutas between them that only one currency or
            // neither currency has. For a master list A,B,C,D,E with both currencies having B and
            // D, A is skipped, B is added, C is added because ContinueSearch finds D, D is added,
            // and the loop stops at E, giving B,C,D.
            List<string> valutaList = new List<string>();
            if (ValutaInterpolationFieldProvider.ValutasDict == null || ValutaInterpolationFieldProvider.ValutasDict.ValutasList == null
                || OutrightFieldProvider.spotInstruments == null)
            {
                return valutaList;
            }

            // spotInstruments is checked for null above, as in GetAvailableCurrencies.
            ForwardRequestDict dict = (ForwardRequestDict)OutrightFieldProvider.spotInstruments;

            // Stays true until the first valuta common to both lists is found; before that,
            // valutas that are not common are skipped without lookahead.
            bool isFirstTime = true;

            List<string> fromValutaList = dict.GetValutaList(currencyIsoFrom, prefferedExchange);
            List<string> toValutaList = dict.GetValutaList(currencyIsoTo, prefferedExchange);

            // If either currency has no valuta list for the exchange, nothing can match and the
            // empty list is returned.
            if (fromValutaList == null || toValutaList == null)
            {
                return valutaList;
            }

            for (int valutaIndex = 0; valutaIndex < ValutaInterpolationFieldProvider.ValutasDict.ValutasList.Count; valutaIndex++)
            {
                string valuta = ValutaInterpolationFieldProvider.ValutasDict.ValutasList[valutaIndex];

                if (isFirstTime)
                {
                    if (fromValutaList.Contains(valuta) && toValutaList.Contains(valuta))
                    {
                        if (!valutaList.Contains(valuta))
                        {
                            valutaList.Add(valuta);
                        }
                        isFirstTime = false;
                    }

                }
                else if (!fromValutaList.Contains(valuta) || !toValutaList.Contains(valuta))
                {
                    //bis hierher haben wir schon einen Matche gefunden.
                    //pruefen ob es weitere Matches hinter diesem gibt,
                    //wenn nein nicht mehr suchen...

                    bool continueSearch = ContinueSearch(valutaIndex + 1, currencyIsoFrom, currencyIsoTo, prefferedExchange);

                    // No common valuta lies further on, so the scan stops and any later entries
                    // are never examined.
                    if (!continueSearch)
                    {
                        break;
                    }
                    else
                    {
                        if (!valutaList.Contains(valuta))
                        {
                            valutaList.Add(valuta);
                        }
                   }
                }
                else //match gefunden
                {
                    if (!valutaList.Contains(valuta))
                    {
                        valutaList.Add(valuta);
                    }
                }
            }

            return valutaList;
        }

        /// <summary>
        /// Falls wir schon keine Matches gefunden haben sollten, uns aber nicht sicher sind, 
        /// ob es trotzdem noch matches geben kann fuer hoehere indizes.
        /// </summary>
        /// <param name="startIndex">der StartIndex.</param>
        private static bool ContinueSearch(int startIndex, string currencyIsoFrom, string currencyIsoTo, string prefferedExchange)
        {
            // Fetches both valuta lists again on every call and relies on GetMatchingValutaList
            // having already checked the providers and both lists for null.
            ForwardRequestDict dict = (ForwardRequestDict)OutrightFieldProvider.spotInstruments;
            List<string> fromValutaList = dict.GetValutaList(currencyIsoFrom, prefferedExchange);
            List<string> toValutaList = dict.GetValutaList(currencyIsoTo, prefferedExchange);

            for (int valutaIndex = startIndex; valutaIndex < ValutaInterpolationFieldProvider.ValutasDict.ValutasList.Count; valutaIndex++)
            {
                string valuta = ValutaInterpolationFieldProvider.ValutasDict.ValutasList[valutaIndex];

                if (fromValutaList.Contains(valuta) && toValutaList.Contains(valuta))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Maps each short name in DefaultExchanges to its long name in ExchangeDict.Exchanges;
        /// short names without a long name are skipped, and repeats keep the first entry.
        /// </summary>
        public static Dictionary<string, string> GetAvailableExchanges()
        {
            Dictionary<string, string> exchangeDict = new Dictionary<string, string>();
            if (OutrightFieldProvider.DefaultExchanges == null)
            {
                return exchangeDict;
            }

            foreach (KeyValuePair<int, string> kvp in OutrightFieldProvider.DefaultExchanges)
            {
                string longName;
                if (!exchangeDict.ContainsKey(kvp.Value)
                    && ValutaInterpolationFieldProvider.ExchangeDict.Exchanges.TryGetValue(kvp.Value, out longName))
                {
                    {
                        exchangeDict.Add(kvp.Value, longName);
                    }
                }
            }

            return exchangeDict;
        }
    }

    /// <summary>
    /// Holds four crossrates that cannot be changed after construction; NaN stands for a rate that
    /// was not given and is written back as a bare "C".
    /// </summary>
    public class UserDefinedCrossrates
    {
        private double crossrateFromAsk = double.NaN;
        public double CrossrateFromAsk
        {
            get { return crossrateFromAsk; }
        }

        private double crossrateFromBid = double.NaN;

        public double CrossrateFromBid
        {
            get { return crossrateFromBid; }
        }

        private double crossrateToAsk = double.NaN;

        public double CrossrateToAsk
        {
            get { return crossrateToAsk; }
        }
        
        private double crossrateToBid = double.NaN;

        public double CrossrateToBid
        {
            get { return crossrateToBid; }
        }

        public UserDefinedCrossrates(double crossrateFromAsk, double crossrateFromBid, double crossrateToAsk, double crossrateToBid)
        {
            this.crossrateFromAsk = crossrateFromAsk;
            this.crossrateFromBid = crossrateFromBid;
            this.crossrateToAsk = crossrateToAsk;
            this.crossrateToBid = crossrateToBid;
        }
    }
}
