/*
 * Models a single block trade: an instrument, time, price and optional volumes, plus descriptive
 * data looked up per instrument. A trade is built either directly from values or through TryCreate
 * from a field list. Until RequestUnderlyingData succeeds, SecType, Class, Type, Maturity and
 * Strike return fallback values. Once it succeeds, changes to the underlying info are relayed
 * through Changed. Dispose unsubscribes and hands the info back to UnderlyingDictionary.
 */
using System;
using System.Linq;
using System.Text;
using MarketManager.Data.Common;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data.Fields;
using MarketManager.Core;

namespace MarketManager.Data.DataLinking.BlockTrades
{
  /// <summary>
  /// Wraps a block trade.
  /// </summary>
  public class BlockTrade : IDisposable
  {
    private const string traceClassId = "BlockTrade";

    private const string fieldIdInstrument        = "1981";
    private const string fieldIdClass             = "1981";
    private const string fieldIdTime              = "1606";
    private const string fieldIdPrice             = "1270";
    private const string fieldIdVolume            = "1570";
    private const string fieldIdTotalVolume       = "1572";

    /// <summary>
    /// Built once by the static constructor and shared by every instance; FieldIds returns this
    /// array itself, not a copy.
    /// </summary>
    private static string[] fieldIds;

    private string instrument;
    private DateTime timeStamp;
    private double price;
    private long? volume;
    private long? totalVolume;
    private UnderlyingInfo underlyingInfo;

    public event EventHandler Changed;

    static BlockTrade()
    {
      fieldIds = new string[] { 
        fieldIdInstrument, 
        fieldIdClass,
        fieldIdTime, 
        fieldIdPrice, 
        fieldIdVolume, 
        fieldIdTotalVolume, 
      };
    }

    /// <summary>
    /// Used only by TryCreate, which fills the fields directly and so skips the instrument check of
    /// the other constructors.
    /// </summary>
    private BlockTrade()
    { }

    private BlockTrade(string instrument)
    {
      // An empty string is rejected the same way as null, both with ArgumentNullException.
      if (String.IsNullOrEmpty(instrument))
      {
        throw new ArgumentNullException("instrument");
      }

      this.instrument = instrument;
    }

    public BlockTrade(string instrument, DateTime timeStamp, double price, long? volume, long? totalVolume)
      : this(instrument)
    {
      this.timeStamp = timeStamp;
      this.price = price;
      this.volume = volume;
      this.totalVolume = totalVolume;
    }

    public BlockTrade(MarketManager.Data.Web.XmlInterface.BlockTrade blockTrade)
      : this(blockTrade.Instrument, blockTrade.TimeStamp, blockTrade.Price, blockTrade.Volume, blockTrade.TotalVolume)
    {
    }

    private void OnChanged()
    {
      if (Changed != null)
      {
        Changed(this, EventArgs.Empty);
      }
    }

    internal static string[]  FieldIds
    {
      get { return fieldIds; }
    }

    public string Instrument
    {
      get { return instrument; }
    }

    public DateTime TimeStamp
    {
      get { return this.timeStamp;  }
    }

    public double Price
    {
      get { return price; }
    }

    public long? Volume
    {
      get { return volume; }
    }

    public long? TotalVolume
    {
      get { return totalVolume; }
    }

    public SecType SecType
    {
      // SecType.Invalid is the fallback here; the properties below use String.Empty or null until
      // underlyingInfo is set.
      get { return underlyingInfo != null ? underlyingInfo.SecType : SecType.Invalid; }
    }

    public string Class
    {
      get { return this.underlyingInfo != null ? underlyingInfo.Class : String.Empty; }
    }

    public string Type
    {
      get { return this.underlyingInfo != null ? underlyingInfo.Type : String.Empty; }
    }

    public DateTime? Maturity
    {
      get { return this.underlyingInfo != null ? underlyingInfo.Maturity : null; }
    }

    public double? Strike
    {
      get { return this.underlyingInfo != null ? this.underlyingInfo.Strike : null; }
    }

    internal static bool TryCreate(FieldList fieldList, out BlockTrade blockTrade)
    {
      // Fields with other ids are ignored, and fields that are absent leave their defaults, so an
      // empty list still succeeds, with a null instrument.
      blockTrade = new BlockTrade();
      bool isValid = true;

      foreach (Field field in fieldList)
      {
        switch (field.MetaData.Id)
        {
          case fieldIdInstrument:
            // The instrument fails when the value can't be set or when it comes out null or empty.
            isValid = FieldHelper.SetValue(field, ref blockTrade.instrument) && !String.IsNullOrEmpty(blockTrade.instrument);
            break;
          case fieldIdTime:
            isValid = FieldHelper.SetValue(field, ref blockTrade.timeStamp);
            break;
          case fieldIdPrice:
            isValid = FieldHelper.SetValue(field, ref blockTrade.price);
            break;
          case fieldIdVolume:
            // The volume fields are optional: the result of SetValue is discarded, so a bad volume
            // never rejects the trade.
            FieldHelper.SetValue(field, ref blockTrade.volume);
            break;
          case fieldIdTotalVolume:
            FieldHelper.SetValue(field, ref blockTrade.totalVolume);
            break;
        }

        // The first failure on instrument, time or price discards the half-built object and stops
        // the loop, so the method returns false with a null out value.
        if (!isValid)
        {
          blockTrade = null;
          break;
        }
      }

      return blockTrade != null;
    }

    internal void RequestUnderlyingData()
    {
      if (!String.IsNullOrEmpty(instrument))
      {
        // This instance is passed as the owner; Dispose later releases it with the same owner.
        // Changed is raised at once so listeners pick up the new class, type, maturity and strike.
        if (UnderlyingDictionary.TryGetInfo(instrument, this, out underlyingInfo))
        {
          underlyingInfo.Changed += underlyingInfo_Changed;
          OnChanged();
        }
        else
        {
          AppUtils.Logger.Error("Keine Underlyinginfo verfügbar für '" + instrument + "'.");
        }
      }
      else
      {
        AppUtils.Logger.Error("UnderlyingInfo kann nicht erzeugt werden, da kein Instrument verfügbar.");
      }
    }

    internal bool MayBeDuplicate(BlockTrade blockTrade)
    {
      // Nullable volumes compare equal when both are null. A null argument throws
      // NullReferenceException.
      return
          this.instrument == blockTrade.instrument
          && this.timeStamp == blockTrade.timeStamp
          && this.price == blockTrade.price
          && this.timeStamp == blockTrade.timeStamp
          && this.volume == blockTrade.volume
          && this.totalVolume == blockTrade.totalVolume;
    }

    private void underlyingInfo_Changed(object sender, EventArgs e)
    {
      OnChanged();
    }

    public override string ToString()
    {
      string delimiter = ", ";
      StringBuilder sb = new StringBuilder();
      sb.Append(instrument);
      sb.Append(delimiter);
      sb.Append(timeStamp.ToShortTimeString());
      sb.Append(delimiter);
      sb.Append(price.ToString());
      sb.Append(delimiter);
      // Example output: "ABC, 10:15, 12.5, 100, null"; the time part follows the current culture's
      // short time format.
      sb.Append(volume.HasValue ? volume.ToString() : "null");
      sb.Append(delimiter);
      sb.Append(totalVolume.HasValue ? totalVolume.ToString() : "null");
      return sb.ToString();
    }

    public void Dispose()
    {
      // Unsubscribes before releasing so that a later change to the shared info no longer reaches
      // this trade.
      if (this.underlyingInfo != null)
      {
        this.underlyingInfo.Changed -= this.underlyingInfo_Changed;
        UnderlyingDictionary.ReleaseInfo(this.underlyingInfo.Instrument, this);
        this.underlyingInfo = null;
      }

      // After this, RequestUnderlyingData only logs an error, because the instrument is empty.
      this.instrument = null;
    }
  }
}
