/*
 * Loads the government benchmark bond table from an XML file in the config directory, once, into a
 * lazily created singleton, and answers lookups on it. Parsing fills a dictionary from country,
 * period and exchange to bond symbol, plus two cross-lookups between periods and countries, which
 * are then sorted and frozen as lists. Public methods build on these: instrument lookup for one
 * country, spread names for two countries with a bond for the same period and exchange, merged
 * period lists and whole spread chains. The file is read only in the constructor, so later changes
 * to it are not picked up.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Raldator.Common.Data;

using MarketManager.Core;
using static MarketManager.Core.Settings;
using MarketManager.Core.Xml;
using MarketManager.Data.Xml;
using MarketManager.Data.Xml.Schemes;

namespace MarketManager.Data.Fields.Providers.Spread.BenchmarkBond
{
  public class BenchmarkBondConfig
  {
    /// <summary>
    /// The explicit static constructor keeps C# from initializing Instance early, so the config
    /// file is read on the first access to BenchmarkBondConfig.Instance; the runtime performs this
    /// initialization once.
    /// </summary>
    private class Creator
    {
      static Creator()
      {
      }
#pragma warning disable 414
      internal static readonly BenchmarkBondConfig Instance = new BenchmarkBondConfig();
#pragma warning restore 414
    }

    private const string fileNameGovernmentBenchmarkBondsXML = "GovernmentBenchmarkBonds.xml";

    public static BenchmarkBondConfig Instance
    {
      get { return Creator.Instance; }
    }

    #region internals

    private List<string> countries;

    private List<string> periods;

    /// <summary>
    /// Period to the countries having a bond for it on any exchange; after CreateLookups each value
    /// is a sorted List&lt;string&gt;.
    /// </summary>
    private Dictionary<string, IEnumerable<string>> periodAndCountriesLookup = new Dictionary<string, IEnumerable<string>>();

    /// <summary>
    /// Country to its periods, built the same way and sorted with PeriodComparer.
    /// </summary>
    private Dictionary<string, IEnumerable<string>> countryAndPeriodsLookup = new Dictionary<string, IEnumerable<string>>();

    /// <summary>
    /// Maps (country, period, exchange) to the bond symbol; a default exchange is entered a second
    /// time under "DEF".
    /// </summary>
    private Dictionary<GovernmentBenchmarkBondKey, string> instrumentDict = new Dictionary<GovernmentBenchmarkBondKey, string>();
    #endregion

    private BenchmarkBondConfig()
    {
      this.ReadConfigFromXML();
    }

    public IEnumerable<string> Countries
    {
      get { return this.countries; }
    }

    public IEnumerable<string> Periods
    {
      get { return this.periods; }
    }

    /// <summary>
    /// Gibt den entsprechenden "Spread Chain Root" zurück.
    /// </summary>
    /// <returns>null wenn kein SpreadInstrument bestimmt werden konnte.</returns>
    public string GetSpreadInstrument(string iso1, string iso2, string period, string exchange)
    {
      string result;
      if (!this.TryGetSpreadInstrument(iso1, iso2, period, exchange, out result))
        result = null;

      return result;
    }

    /// <returns>True wenn es sich um einen gültigen Spread handelt, False sonst.</returns>
    public bool TryGetSpreadInstrument(string iso1, string iso2, string period, string exchange, out string spreadInstrument)
    {
      // Builds the name from both country codes with no separator, e.g. DE, FR, 10Y, DEF gives
      // "DEFR.10Y.DEF.BMB.SPREAD.MMF"; spreadInstrument stays null when either leg is missing.
      spreadInstrument = null;

      bool result = this.ExistsSpreadInstrument(iso1, iso2, period, exchange);
      if (result)
        spreadInstrument = String.Format("{0}{1}.{2}.{3}.BMB.SPREAD.MMF", iso1, iso2, period, exchange);

      return result;
    }

    /// <returns>True wenn es sich um einen gültigen Spread handelt, False sonst.</returns>
    public bool ExistsSpreadInstrument(string iso1, string iso2, string period, string exchange)
    {
      // A spread exists only when both countries have a bond for the same period on the same
      // exchange. Null arguments make the key constructor throw ArgumentException.
      string i1 = this.GetInstrument(iso1, period, exchange);
      string i2 = this.GetInstrument(iso2, period, exchange);

      return !string.IsNullOrEmpty(i1) && !string.IsNullOrEmpty(i2);
    }

    public string GetInstrument(string iso, string period, string exchange)
    {
      string result = null;
      if (!this.instrumentDict.TryGetValue(new GovernmentBenchmarkBondKey(iso, period, exchange), out result))
        result = null;

      return result;
    }

    /// <summary>
    /// Unknown periods or countries give a new empty list instead of null.
    /// </summary>
    public IEnumerable<string> GetCountriesWithPeriod(string period)
    {
      return this.GetYsForX(this.periodAndCountriesLookup, period);
    }

    public IEnumerable<string> GetPeriodsOfCountry(string country)
    {
      return this.GetYsForX(this.countryAndPeriodsLookup, country);
    }

    public string[] GetPeriodsMerge(string iso1, string iso2)
    {
      return this.GetPeriodsMerge(iso1, iso2, false);
    }

    /// <summary>
    /// Unites both countries' periods through the dictionary keys, or keeps only shared ones when
    /// the flag is set, and sorts the result with PeriodComparer. Example: DE {02Y, 10Y} and FR
    /// {10Y, 06M} give 06M, 02Y, 10Y, or only 10Y when restricted to shared periods.
    /// </summary>
    public string[] GetPeriodsMerge(string iso1, string iso2, bool getOnlyPeriodsBothHave)
    {
      Dictionary<string, object> periodHashSet = new Dictionary<string, object>();
      IEnumerable<string> iso1PeriodsEnum = this.GetPeriodsOfCountry(iso1);
      IEnumerable<string> iso2PeriodsEnum = this.GetPeriodsOfCountry(iso2);

      foreach (string p in iso1PeriodsEnum)
        periodHashSet[p] = null;

      foreach (string p in iso2PeriodsEnum)
        periodHashSet[p] = null;

      if (getOnlyPeriodsBothHave)
      {
        // um Änderungen im Enumerator zu vermeiden.
        foreach (string p in periodHashSet.Keys.ToArray())
        {
          if (!iso1PeriodsEnum.Contains(p) || !iso2PeriodsEnum.Contains(p))
            periodHashSet.Remove(p);
        }
      }

      return periodHashSet.Keys.OrderBy(p => p, new PeriodComparer()).ToArray();
    }

    /// <summary>
    /// Maps each period both countries share to its spread name for the given exchange; periods
    /// without a bond on that exchange for both countries are left out.
    /// </summary>
    public Dictionary<string, string> GetSpreadChain(string iso1, string iso2, string exchange)
    {
      Dictionary<string, string> result = new Dictionary<string, string>();
      foreach (string p in this.GetPeriodsMerge(iso1, iso2, true))
      {
        string si;
        if (this.TryGetSpreadInstrument(iso1, iso2, p, exchange, out si))
          result[p] = si;
      }

      return result;
    }

    /// <summary>
    /// Reverses a spread name via SpreadUtils and succeeds only when both legs are benchmark bonds
    /// with equal period and exchange, taking period and exchange from the first leg. Otherwise all
    /// outputs are empty strings and false is returned.
    /// </summary>
    public bool TryGetSpreadData(string instrument, out string iso1, out string iso2,
      out string period, out string exchange)
    {
      ISpreadInstrument instrument1;
      ISpreadInstrument instrument2;
      string db;
      bool result = false;
      iso1 = iso2 = period = exchange = string.Empty;

      if (SpreadUtils.TryParseRequestedInstrument(instrument, out instrument1, out instrument2, out db))
      {
        BenchmarkBond bondInstrument1 = instrument1 as BenchmarkBond;
        BenchmarkBond bondInstrument2 = instrument2 as BenchmarkBond;

        if (bondInstrument1 != null && bondInstrument2 != null)
        {
          if ((bondInstrument1.Exchange == bondInstrument2.Exchange)
            && (bondInstrument1.Period == bondInstrument2.Period))
          {
            result = true;
            iso1 = bondInstrument1.Iso;
            iso2 = bondInstrument2.Iso;
            period = bondInstrument1.Period;
            exchange = bondInstrument1.Exchange;
          }
        }
      }

      return result;
    }

    private IEnumerable<string> GetYsForX(Dictionary<string, IEnumerable<string>> lookup, string key)
    {
      IEnumerable<string> result;
      if (!lookup.TryGetValue(key, out result))
        result = new List<string>();

      return result;
    }

    #region Config einlesen

    /// <summary>
    /// Order matters: the lookups are sorted and replaced by lists only after every bond row has
    /// been added.
    /// </summary>
    private void ReadConfigFromXML()
    {
      var bonds = this.LoadBonds();
      this.ParseDataSet(bonds);
      this.CreateLookups();
    }

    /// <summary>
    /// Any failure, such as a missing or unreadable file, is logged and yields null, which
    /// ParseDataSet skips, leaving every lookup empty.
    /// </summary>
    private GovernmentBenchmarkBonds LoadBonds()
    {
      GovernmentBenchmarkBonds result = null;
      try
      {
        result = new GovernmentBenchmarkBonds();
        var path = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Config), fileNameGovernmentBenchmarkBondsXML);
        XmlSerializationHelper.LoadXmlFile(path, result, XmlReadMode.IgnoreSchema, true);
      }
      catch(Exception ex)
      {
        AppUtils.Logger.Info("BenchmarkBondConfig: Lesen der GovernmentBenchmarkBonds fehlgeschlagen (GovernmentBenchmarkBonds.xml).");
        AppUtils.Logger.Info(ex.ToString());
        result = null;
      }
      return result;
    }

    /// <summary>
    /// Only the first Exchanges row of each bond is used; exchange and period names are
    /// upper-cased, while country codes are kept as read.
    /// </summary>
    private void ParseDataSet(GovernmentBenchmarkBonds bonds)
    {
      if (bonds != null)
      {
        foreach (var rBond in bonds.GovernmentBenchmarkBond)
        {
          var iso = rBond.Country;
          var rExchanges = rBond.GetExchangesRows();
          if (rExchanges.Length > 0)
          {
            var rExchange = rExchanges[0];
            var defaultExchange = rExchange._default.ToUpperInvariant();
            foreach (var rExi in rExchange.GetExchangeRows())
            {
              var exName = rExi.Name.ToUpperInvariant();
              // Both sides are upper-cased, so the default exchange is matched regardless of
              // letter case in the file.
              var isDefaultExchange = (String.Compare(defaultExchange, exName) == 0);

              foreach (var rPi in rExi.GetPeriodRows())
              {
                var periodName = rPi.Name.ToUpperInvariant();
                var periodSymbol = rPi.Symbol;

                this.AddData(iso, exName, periodName, periodSymbol, isDefaultExchange);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// The country-period cross-lookups ignore the exchange, so a period appears for a country if
    /// any of its exchanges lists it.
    /// </summary>
    private void AddData(string country, string exName, string periodName, string periodSymbol,
      bool isDefaultExchange)
    {
      this.AddEntryToInstrumentLookup(new GovernmentBenchmarkBondKey(country, periodName, exName),
        periodSymbol);

      // die Default-Börse kann auch über die Kurzform angesprochen werden
      if (isDefaultExchange)
        this.AddEntryToInstrumentLookup(new GovernmentBenchmarkBondKey(country, periodName, "DEF"),
          periodSymbol);

      this.AddEntryToPeriodAndCountriesLookup(periodName, country);
      this.AddEntryToCountryAndPeriodsLookup(country, periodName);
    }

    /// <summary>
    /// Periode-Wand: kommen welche Länder vor.
    /// </summary>
    private void AddEntryToPeriodAndCountriesLookup(string periodName, string country)
    {
      this.AddEntryToXAndYsLookup(this.periodAndCountriesLookup, periodName, country);
    }

    /// <summary>
    /// Länder-Wand: welche Perioden unterstützt das jeweilige Land.
    /// </summary>
    private void AddEntryToCountryAndPeriodsLookup(string country, string periodName)
    {
      this.AddEntryToXAndYsLookup(this.countryAndPeriodsLookup, country, periodName);
    }

    /// <summary>
    /// Creates the list on the first use of a key and skips values it already holds, so no list
    /// contains duplicates.
    /// </summary>
    private void AddEntryToXAndYsLookup(Dictionary<string, IEnumerable<string>> lookup, string keyValue, string listValue)
    {
      IEnumerable<string> list;
      if (!lookup.TryGetValue(keyValue, out list))
      {
        list = new List<string>();
        lookup.Add(keyValue, list);
      }
      List<string> l = list as List<string>;
      if (!l.Contains(listValue))
        l.Add(listValue);
    }

    /// <summary>
    /// The first definition of a key wins; later ones are only logged.
    /// </summary>
    private void AddEntryToInstrumentLookup(GovernmentBenchmarkBondKey bondKey, string pSymbol)
    {
      if (!this.instrumentDict.ContainsKey(bondKey))
        this.instrumentDict.Add(bondKey, pSymbol);
      else
        AppUtils.Logger.Info(String.Format("BenchmarkBondConfig: Mehrfachdefinition für \"{0}\"-\"{1}\"-\"{2}\"!", bondKey.Iso, bondKey.Period, bondKey.Exchange));
    }

    /// <summary>
    /// Countries per period get default string order (null comparer); periods per country and the
    /// Periods list get PeriodComparer order; Countries is sorted alphabetically.
    /// </summary>
    private void CreateLookups()
    {
      PeriodComparer pC = new PeriodComparer();

      this.SortLists(this.periodAndCountriesLookup, null);
      this.SortLists(this.countryAndPeriodsLookup, pC);

      this.countries = this.countryAndPeriodsLookup.Keys.OrderBy(c => c).ToList();
      this.periods = this.periodAndCountriesLookup.Keys.OrderBy(p => p, pC).ToList();
    }

    private void SortLists(Dictionary<string, IEnumerable<string>> lookup, IComparer<string> comparer)
    {
      // die sortierte Liste muss ggf. "materalisiert" werden, da ein enumerable mit jedem
      // Erzeugen in der sortierten Ordnung zurückgegeben wird. Solange keine weiteren Daten
      // hinzugefügt werden können (wird hier nicht mehr gemacht) können die Listen auch jetzt
      // schon als Listen zurückgegeben werden.

      // um Änderungen im Enumerator zu vermeiden.
      foreach (var l in lookup.ToArray())
        lookup[l.Key] = l.Value.OrderBy(v => v, comparer).ToList();
    }

    #endregion

    /// <summary>
    /// Wird für lookup verwendet.
    /// </summary>
    private struct GovernmentBenchmarkBondKey : IComparable
    {
      /// <summary>
      /// Rejects null parts so that CompareTo and GetHashCode can use them without null checks.
      /// </summary>
      public GovernmentBenchmarkBondKey(string iso, string period, string exchange)
        : this()
      {
        if (iso == null)
          throw new ArgumentException("iso must not be null", "iso");
        if (period == null)
          throw new ArgumentException("period must not be null", "period");
        if (exchange == null)
          throw new ArgumentException("exchange must not be null", "exchange");

        this.Iso = iso;
        this.Period = period;
        this.Exchange = exchange;
      }

      internal string Iso { get; private set; }

      internal string Period { get; private set; }

      internal string Exchange { get; private set; }

      #region IComparable Member

      /// <summary>
      /// Compares country, then period, then exchange, ignoring case; any object that is not a key
      /// compares as -1, so Equals returns false for it.
      /// </summary>
      public int CompareTo(object obj)
      {
        int result = -1;
        if (obj is GovernmentBenchmarkBondKey)
        {
          var o = (GovernmentBenchmarkBondKey)obj;
          var temp = string.Compare(this.Iso, o.Iso, true);
          if (temp != 0)
            result = temp;
          else
          {
            temp = string.Compare(this.Period, o.Period, true);
            if (temp != 0)
              result = temp;
            else
              result = string.Compare(this.Exchange, o.Exchange, true);
          }
        }

        return result;
      }
      

      #endregion

      #region Object Member

      public override bool Equals(object obj)
      {
        return this.CompareTo(obj) == 0;
      }

      public override int GetHashCode()
      {
        return this.Iso.GetHashCode() ^ this.Period.GetHashCode() ^ this.Exchange.GetHashCode();
      }    

      #endregion
    }

    /// <summary>
    /// Sortierung zulässiger Perioden.
    /// </summary>
    private class PeriodComparer : IComparer<string>
    {
      #region IComparer<string> Member

      /// <summary>
      /// Orders three-character periods by their last character first, then by the two leading
      /// characters, so "06M" sorts before "02Y" and "02Y" before "10Y". If either string is not
      /// three characters long, the result is -1.
      /// </summary>
      public int Compare(string x, string y)
      {
        int result = -1;
        if (x.Length == y.Length && x.Length == 3)
        {
          result = string.Compare(x[2].ToString(), y[2].ToString(), true);
          if (result == 0)
            result = string.Compare(x.Substring(0, 2), y.Substring(0, 2), true);
        }

        return result;
      }

      #endregion
    }
  }
}
