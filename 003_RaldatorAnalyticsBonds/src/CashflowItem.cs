using System;

namespace Raldator.Analytics.Bonds
{
  /// <summary>
  ///   <para>
  ///   Class representing an item of the cashflow items of a bond.
  ///   </para>
  /// </summary>
  public class CashflowItem
  {

    #region Variables

    /// <summary>
    /// DateTime.MinValue is the "not set" marker used throughout this library, so an unset item
    /// date compares equal to MinValue rather than being null.
    /// </summary>
    private DateTime    date            = DateTime.MinValue;
    /// <summary>
    /// All numeric fields start at zero and are plain storage; no property validates or derives
    /// them, so whatever a caller assigns is kept as is.
    /// </summary>
    private double      timePeriod      = 0.0;
    private double      cashValue       = 0.0;
    private double      presentValue    = 0.0;
    private double      couponFactor    = 0.0;

    #endregion

    #region Constructors

    /// <summary>
    ///   <para>
    ///   Creates an instance of a CashflowItem.
    ///   </para>
    /// </summary>
    public CashflowItem()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    ///   <para>
    ///   The cash flow item date.
    ///   </para>
    /// </summary>
    public DateTime Date
    {
      get
      {
        return date;
      }
      set
      {
        date = value;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   The time period of the cash flow item.
    ///   </para>
    /// </summary>
    public double TimePeriod
    {
      get
      {
        return timePeriod;
      }
      set
      {
        timePeriod = value;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   The cash value of the cash flow item.
    ///   </para>
    /// </summary>
    public double CashValue
    {
      get
      {
        return cashValue;
      }
      set
      {
        cashValue = value;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   The present value of the cash flow item.
    ///   </para>
    /// </summary>
    public double PresentValue
    {
      get
      {
        return presentValue;
      }
      set
      {
        presentValue = value;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   The coupon factor of the cash flow item.
    ///   </para>
    /// </summary>
    public double CouponFactor
    {
      get
      {
        return couponFactor;
      }
      set
      {
        couponFactor = value;
      }
    }

    #endregion
  }
}
