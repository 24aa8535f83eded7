/*
 * Describes one government benchmark bond chosen by country code, period and exchange, and exposes
 * the field IDs to read for its yield, date and time. The instrument symbol is resolved once, at
 * construction, from the BenchmarkBondConfig singleton.
 */
using Raldator.Common.Data;
using MarketManager.Core;

namespace MarketManager.Data.Fields.Providers.Spread.BenchmarkBond
{
  class BenchmarkBond : ISpreadInstrument
  {
    #region Construction

    internal BenchmarkBond(string iso, string period, string exchange)
    {
      this.iso = iso;
      this.period = period;
      this.exchange = exchange;

      // Null when the configuration has no bond for this combination; IsValid reports that case.
      this.instrument = BenchmarkBondConfig.Instance.GetInstrument(this.iso, this.period, this.exchange);
    }

    #endregion

    #region Fields

    /// <summary>
    /// Landeskuerzel, z.b. "DE"
    /// </summary>
    string iso;

    string period;

    string exchange;

    string instrument;

    #endregion

    #region Constants

    /// <summary>
    /// Field IDs shared by all benchmark bonds; only the instrument symbol differs per bond.
    /// </summary>
    private const string yieldFieldId = "102111";

    private const string dateFieldId = "25";

    private const string timeFieldId = "26";

    #endregion

    #region ISpreadInstrument Member

    public string Iso
    {
      get { return this.iso; }
    }

    public string Period
    {
      get { return this.period; }
    }

    public string Exchange
    {
      get { return this.exchange; }
    }

    public bool IsValid
    {
      get { return !string.IsNullOrEmpty(this.instrument); }
    }

    public string Instrument
    {
      get { return this.instrument; }
    }

    public string ValueFieldId
    {
      get { return BenchmarkBond.yieldFieldId; }
    }

    public string DateFieldId
    {
      get { return BenchmarkBond.dateFieldId; }
    }

    public string TimeFieldId
    {
      get { return BenchmarkBond.timeFieldId; }
    }

    #endregion
  }
}
