/*
 * Immutable event data that bundles three Rows collections, an arbitrary caller object, a first
 * timestamp and a flag saying that a maximum count was exceeded. All values are fixed by the
 * constructor and exposed only through getters.
 */
using System;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
  /// <summary>
  /// 
  /// </summary>
  public class SucceededEventArgs : EventArgs
  {
    #region Eigenschaften

    #region public

    /// <summary>
    /// 
    /// </summary>
    public object UserData
    {
      // Returned exactly as it was passed; it is typed object, so the receiver must cast it.
      get { return userData; }
    }

    /// <summary>
    /// 
    /// </summary>
    public Rows AllRows
    {
      get { return allRows; }
    }
    /// <summary>
    /// 
    /// </summary>
    public Rows TradeRows
    {
      get { return tradeRows; }
    }
    /// <summary>
    /// 
    /// </summary>
    public Rows BidAskRows
    {
      get { return bidAskRows; }
    }

    /// <summary>
    /// 
    /// </summary>
    public DateTime FirstTimestamp
    {
      get { return firstTimestamp; }
    }

    /// <summary>
    /// 
    /// </summary>
    public bool MaxCountExceeded
    {
      get { return maxCountExceeded; }
    }
    #endregion public

    #region private
    /// <summary>
    /// 
    /// </summary>
    private Rows allRows;

    private Rows tradeRows;

    private Rows bidAskRows;

    /// <summary>
    /// 
    /// </summary>
    private DateTime firstTimestamp;

    private object userData;

    private bool maxCountExceeded;

    #endregion private

    #endregion Eigenschaften

    #region Konstruktoren und Destruktoren

    /// <summary>
    /// 
    /// </summary>
    /// <param name="allRows"></param>
    /// <param name="tradeRows"></param>
    /// <param name="bidAskRows"></param>
    /// <param name="userData"></param>
    /// <param name="firstTimestamp"></param>
    /// <param name="maxCountExceeded"></param>
    public SucceededEventArgs(Rows allRows, Rows tradeRows, Rows bidAskRows, object userData, DateTime firstTimestamp, bool maxCountExceeded)
    {
      // The fields are assigned by name, so the order of these lines does not matter; callers must
      // pass tradeRows before bidAskRows, as the parameter list requires.
      this.allRows = allRows;
      this.bidAskRows = bidAskRows;
      this.tradeRows = tradeRows;
      this.userData = userData;
      this.firstTimestamp = firstTimestamp;
      this.maxCountExceeded = maxCountExceeded;
    }

    #endregion Konstruktoren und Destruktoren
  }
}
