using System;

namespace Raldator.Analytics.Bonds
{
  /// <summary>
  ///   <para>
  ///   Class representing a single coupon, containing information about 
  ///   the dates of the coupon period and its interest rate.
  ///   </para>
  /// </summary>
  public class Coupon
  {
    #region Variables

    private DateTime periodCalcDate    = DateTime.MinValue;
    private DateTime periodMaturityDate = DateTime.MinValue;
    private double interest            = 0.0;
    private double value               = 0.0;

    #endregion

    #region Constructors

    /// <summary>
    ///   <para>
    ///   Creates a new instance of a Coupon.
    ///   </para>
    /// </summary>
    public Coupon()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    ///   <para>
    ///   The starting date of the coupon period.
    ///   </para>
    /// </summary>
    /// 
    /// <value>The starting date of the coupon period.</value>
    public DateTime PeriodCalcDate
    {
      get
      {
        return periodCalcDate;
      }
      set
      {
        periodCalcDate = value;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   The ending date of the coupon period.
    ///   </para>
    /// </summary>
    /// 
    /// <value>The ending date of the coupon period.</value>
    public DateTime PeriodMaturityDate
    {
      get
      {
        return periodMaturityDate;
      }
      set
      {
        periodMaturityDate = value;
      }
    }

    /// <summary>
    ///   <para>
    ///   The nominal interest rate of the coupon.
    ///   </para>
    /// </summary>
    /// 
    /// <value>The nominal interest rate of the coupon.</value>
    public double Interest
    {
      get
      {
        return interest;
      }
      set
      {
        // Negative rates are not rejected: they are traced and clamped to 0, so a caller never
        // sees an exception and a bad input silently becomes a zero coupon.
        if (value >= 0)
          interest = value;
        else {
          System.Diagnostics.Trace.WriteLine("Warning occured in while setting Coupon.Interest = " + value.ToString());
          System.Diagnostics.Trace.WriteLine("Only values >= 0 allowed. Coupon.Interest is set to 0.");
          interest = 0.0;
        }
      }
    }

    public double Value
    {
      get
      {
        return value;
      }
      set
      {
        this.value = value;
      }
    }


    #endregion
  }
}
