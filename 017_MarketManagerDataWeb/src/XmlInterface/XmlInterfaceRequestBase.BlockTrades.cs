/*
 * Wraps a market's block-trades query. BlockTradesParameters builds an "MSC_ProfessionalTrades"
 * block from the market id and a formatted date. When a response block is assigned, its setter
 * turns the returned trades into immutable BlockTrade objects and keeps the option and future
 * class lists. BlockTrade.TryCreate drops any trade that lacks a date, price or volume, and logs
 * each one it drops. Trades, OptionClasses and FutureClasses stay null until a response block of
 * the right type arrives.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using GeneratedByXsd = MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using System.Text;

namespace MarketManager.Data.Web.XmlInterface
{
  /// <summary>
  /// Immutable container for a block trade, created from the XML-interface data.
  /// </summary>
  public class BlockTrade
  {
    public const string traceClassId = "BlockTrade";

    public readonly string Instrument;
    public readonly DateTime TimeStamp;
    public readonly double Price;
    public readonly long Volume;
    public readonly Nullable<long> TotalVolume;

    /// <summary>
    /// Reads .Value on three nullable fields, which throws if any is null, so it is only reached
    /// through TryCreate after those checks. The nullable day volume is copied as it is, null
    /// included.
    /// </summary>
    private BlockTrade(GeneratedByXsd.BlockTrade blockTrade)
    {
      this.Instrument = blockTrade.vwdcode;
      this.TimeStamp = blockTrade.blockTradeDate.Value;
      this.Price = blockTrade.blockTradePrice.Value;
      this.Volume = blockTrade.blockTradeVolume.Value;
      this.TotalVolume = blockTrade.blockTradeVolumeDay;
    }

    /// <summary>
    /// On failure the out value is null and the result false, so callers can skip the trade. A null
    /// source throws on the first field access.
    /// </summary>
    internal static bool TryCreate(GeneratedByXsd.BlockTrade source, out BlockTrade blockTrade)
    {
      blockTrade = null;
      if (source.blockTradeDate != null && source.blockTradePrice != null && source.blockTradeVolume != null)
      {
        blockTrade = new BlockTrade(source);
      }
      else
      {
        AppUtils.Logger.Error("BlockTrade für '" + source.vwdcode + "' ignoriert (Zeitstempel, Preis oder Volumen fehlt).");
      }
      return blockTrade != null;
    }

    public override string ToString()
    {
      const string Separator = ", ";
      StringBuilder stb = new StringBuilder();
      stb.Append(this.Instrument);
      stb.Append(Separator);

      // Only the time of day is written and the date is dropped. This and the number formatting
      // below follow the current culture.
      stb.Append(this.TimeStamp.ToShortTimeString());
      stb.Append(Separator);

      stb.Append(this.Price.ToString());
      stb.Append(Separator);

      stb.Append(this.Volume.ToString());
      stb.Append(Separator);

      // A missing day volume prints as the literal text null, so the output always has five parts.
      stb.Append(this.TotalVolume != null ? this.TotalVolume.ToString() : "null");

      return stb.ToString();
    }
  }

  /// <summary>
  /// Abfrage der Block Trades eines Marktes zu einem Datum.
  /// </summary>
  public class BlockTradesParameters : RequestParametersBase
  {
    private const string traceClassId = "BlockTradeParameters";
    private string marketId;
    private DateTime date;
    private BlockTrade[] trades = null;
    private string[] optionClasses = null;
    private string[] futureClasses = null;

    public BlockTradesParameters(string id, string marketId, DateTime date)
      : base(id)
    {
      // An empty string is rejected the same way as null, with ArgumentNullException.
      if (string.IsNullOrEmpty(marketId))
      {
        throw new ArgumentNullException("marketId");
      }
      this.marketId = marketId;
      this.date = date;
    }

    private string TraceInstanceId
    {
      // Includes the full date and time string of the query date.
      get { return this.marketId + ", " + this.date.ToString(); }
    }

    public string Market
    {
      get { return this.marketId; }
    }

    public DateTime Date
    {
      get { return this.date; }
    }


    public BlockTrade[] Trades
    {
      get { return this.trades; }
    }

    public string[] OptionClasses
    {
      get { return this.optionClasses; }
    }

    public string[] FutureClasses
    {
      get { return this.futureClasses; }
    }

    internal GeneratedByXsd.MSC_ProfessionalTrades Result
    {
      get
      {
        // Yields null when no block has been set or the block is of another type.
        return responseBlock as GeneratedByXsd.MSC_ProfessionalTrades;
      }
    }

    internal override GeneratedByXsd.BlockType ResponseBlock
    {
      get { return base.ResponseBlock; }
      set
      {
        // The base must store the block first, because Result reads it back on the next line.
        base.ResponseBlock = value;
        GeneratedByXsd.MSC_ProfessionalTrades result = this.Result;
        if (result != null)
        {
          // checkNull
          if (result.blockTrade != null)
          {
            // Prozess der Konvertierung von BlockTrade -> BlockTrade
            List<BlockTrade> workingList = new List<BlockTrade>();
            // Trades that fail TryCreate are left out. For example, 5 returned trades with one
            // missing its price give 4 trades and the log line "4 BlockTrades".
            foreach (GeneratedByXsd.BlockTrade currentTrade in result.blockTrade)
            {
              BlockTrade local;
              if (BlockTrade.TryCreate(currentTrade, out local))
              {
                workingList.Add(local);
              }
            }
            AppUtils.Logger.Info(string.Format("{0} BlockTrades aus Result gelesen.", workingList.Count));
            this.trades = workingList.ToArray();
          }
          else
          {
            AppUtils.Logger.Warn("Keine BlockTrades im Result enthalten(null).");
            // A response with no trades gives an empty array, not null. An empty array means a
            // response was read; null still means none arrived.
            this.trades = new BlockTrade[0];
          }

          if (result.optionClass != null)
          {
            // The response's array is stored by reference, so the getter hands out that same
            // array.
            this.optionClasses = result.optionClass;
          }
          else
          {
            AppUtils.Logger.Warn("Keine OptionClasses im Result enthalten(null).");
            this.optionClasses = new string[0];
          }

          if (result.futureClass != null)
          {
            this.futureClasses = result.futureClass;
          }
          else
          {
            AppUtils.Logger.Warn("Keine FutureClasses im Result enthalten(null).");
            this.futureClasses = new string[0];
          }
        }
        else
        {
          // The three result fields keep whatever they held before.
          AppUtils.Logger.Warn("Result ist null in ResponseBlock-Setter.");
        }
      }
    }

    protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
    {
      GeneratedByXsd.RequestedBlockType r = new GeneratedByXsd.RequestedBlockType();
      // The parameters carry the market id and the date formatted with the inherited
      // dateFormatString.
      r.key = "MSC_ProfessionalTrades";
      r.id = this.Id;

      r.parameter = new GeneratedByXsd.RequestedBlockTypeParameter[]
      {
        new GeneratedByXsd.RequestedBlockTypeParameter("market", this.marketId),
        new GeneratedByXsd.RequestedBlockTypeParameter("date", this.date.ToString(dateFormatString))
      };
      // requestedBlock must be set before registering. When the last block registers, the owning
      // request serializes every RequestedBlock and sends them.
      this.requestedBlock = r;

      // Removes this block from the owner's pending list, and this may send the whole request.
      xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
    }

  }
}
