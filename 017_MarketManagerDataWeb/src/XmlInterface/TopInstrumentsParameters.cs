/*
 * Builds a ranked-list request for the MSC_BestTool block and unpacks its answer.
 * BeginCreateRequestedBlock turns the stored filter and paging settings into block parameters and
 * registers the finished block with the passed request. When a FinderGroupTable response is later
 * assigned through ResponseBlock, it is wrapped in a TopInstrumentsTable scaled by factor, and its
 * total is parsed into TotalCount. Table and TotalCount stay at null and -1 until such a response
 * arrives.
 */
using System;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  /// <summary>
  /// TopInstrumentsParameters heissen technisch in der API MSC_BestTool.
  /// </summary>
  public class TopInstrumentsParameters :
    RequestParametersBase
  {
    #region contants
    private const string key = "MSC_BestTool";
    #endregion

    #region private fields
    private int offset;
    private int count;
    private string secType;
    private string query;
    private string primaryField;
    private string secondaryField;
    private string secondaryOperator;
    /// <summary>
    /// Stays -1 when the ten-argument constructor is used. It is not sent with the request and is
    /// only exposed through SecondaryInterval.
    /// </summary>
    private int secondaryInterval = -1;
    private int itemCount;
    private string sortField;
    /// <summary>
    /// Multiplier applied to every value in the resulting table; for example, with factor -1 a
    /// value of 2.5 becomes -2.5.
    /// </summary>
    private int factor = 1;
    private TopInstrumentsType type = TopInstrumentsType.Unknown;
    private TopInstrumentsTable table = null;
    /// <summary>
    /// -1 means either that no response has arrived yet or that the total was not an integer.
    /// </summary>
    private int totalCount = -1;
    #endregion

    #region constructors
    private TopInstrumentsParameters(string id, int offset, int count)
      : base(id)
    {
      this.offset = offset;
      this.count = count;
    }

    /// <summary>
    /// Chains to the ten-argument constructor, then sets factor, type and secondaryInterval, none
    /// of which become request parameters.
    /// </summary>
    public TopInstrumentsParameters(string id, int offset, int count, string secType, string query, string primaryField, string secondaryField, string secondaryOperator, int secondaryInterval, int itemCount, string sortField, int factor, TopInstrumentsType type)
      : this(id, offset, count, secType, query, primaryField, secondaryField, secondaryOperator, itemCount, sortField)
    {
      this.factor = factor;
      this.type = type;
      this.secondaryInterval = secondaryInterval;
    }

    public TopInstrumentsParameters(string id, int offset, int count, string secType, string query, string primaryField, string secondaryField, string secondaryOperator, int itemCount, string sortField)
      : this(id, offset, count)
    {
      this.secType = secType;
      this.query = query;
      this.primaryField = primaryField;
      this.secondaryField = secondaryField;
      this.secondaryOperator = secondaryOperator;
      this.itemCount = itemCount;
      this.sortField = sortField;
    }
    #endregion

    #region public properties
    public FinderGroupTable Result
    {
      get
      {
        // Null when no response has been assigned or when the block is of another type.
        return responseBlock as FinderGroupTable;
      }
    }
    #endregion

    #region internal properties
    internal override BlockType ResponseBlock
    {
      get
      {
        return base.ResponseBlock;
      }
      set
      {
        base.ResponseBlock = value;
        FinderGroupTable result = this.Result;
        // When the assigned block is not a FinderGroupTable, Table and TotalCount keep their
        // earlier values.
        if (result != null)
        {
          table = new TopInstrumentsTable(result, factor);
          // int.TryParse writes 0 on failure, so -1 is assigned again to keep the 'unknown'
          // marker.
          if (!int.TryParse(result.total, out totalCount))
          {
            AppUtils.Logger.Info("TopInstrumentsParameters: Ungültiger Wert im total '" + result.total + "'.");
            totalCount = -1;
          }
        }
      }
    }
    #endregion

    #region public properties
    public TopInstrumentsType Type
    {
      get
      {
        return type;
      }
    }

    public TopInstrumentsTable Table
    {
      get
      {
        return table;
      }
    }

    public int TotalCount
    {
      get
      {
        return totalCount;
      }
    }

    public string SecondaryField
    {
      get { return secondaryField; }
    }

    public int SecondaryInterval
    {
      get { return secondaryInterval; }
    }

    public string SortField
    {
      get { return sortField; }
    }

    public bool Ascending
    {
      // Always false, so every request carries ascending=False as produced by bool.ToString.
      get { return false; }
    }
    #endregion

    #region protected internal methods
    protected internal override void BeginCreateRequestedBlock(IXmlInterfaceRequestBase xmlInterfaceRequestBase)
    {
      RequestedBlockType requestedBlock = new RequestedBlockType();
      requestedBlock.key = key;
      requestedBlock.id = this.Id;
      List<RequestedBlockTypeParameter> parameters = new List<RequestedBlockTypeParameter>();
      parameters.Add(new RequestedBlockTypeParameter("offset", offset.ToString()));
      parameters.Add(new RequestedBlockTypeParameter("count", count.ToString()));
      parameters.Add(new RequestedBlockTypeParameter("type", secType));
      parameters.Add(new RequestedBlockTypeParameter("query", query));
      parameters.Add(new RequestedBlockTypeParameter("primaryField", primaryField));
      parameters.Add(new RequestedBlockTypeParameter("secondaryField", secondaryField));
      parameters.Add(new RequestedBlockTypeParameter("secondaryFieldOperator", secondaryOperator));
      parameters.Add(new RequestedBlockTypeParameter("numResults", itemCount.ToString()));
      parameters.Add(new RequestedBlockTypeParameter("sortField", sortField));
      parameters.Add(new RequestedBlockTypeParameter("ascending", Ascending.ToString()));
      requestedBlock.parameter = parameters.ToArray();
      this.requestedBlock = requestedBlock;
      // The block is stored before registration so it is already in place when the request is
      // notified.
      xmlInterfaceRequestBase.RegisterCreateRequestBlockCompleted(this);
    }
    #endregion

    #region public static methods
    /// <summary>
    /// Returns the current date shifted by offset months with the time part dropped, formatted with
    /// the shared dateTimeFormatString; offset -3 gives the date three months back at midnight.
    /// AddMonths clamps the day, so starting from the 31st, a target month of 30 days yields the
    /// 30th.
    /// </summary>
    public static string GetDateByMonth(int offset)
    {
      DateTime date = DateTime.Now;
      date = date.AddMonths(offset);
      date = date.Date;
      return date.ToString(RequestParametersBase.dateTimeFormatString);
    }
    #endregion
  }
}
