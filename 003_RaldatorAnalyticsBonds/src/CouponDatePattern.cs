using System;

namespace Raldator.Analytics.Bonds
{
  /// <summary>
  ///   <para>
  ///   Class representing a pattern for monthly recurring coupon dates in a calendar year.
  ///   The coupon date pattern can define a specific day in the month to be used to generate the coupon dates.
  ///   </para>
  /// </summary>
  public class CouponDatePattern
  {
    #region Variables

    private int day = 0;
    private int month = 0;


    #endregion


    /// <summary>
    ///   <para>
    ///   Creates an instance of a CouponDatePattern.
    ///   </para>
    /// </summary>
    /// <param name="month">The month to get the coupon date pattern from.</param>
    /// <param name="day">The day to set in every month to generate the calendar year coupon dates from.</param>
    public CouponDatePattern(int month, int day)
    {
      // Month is validated first because the day check below needs a valid month for DaysInMonth.
      if (month < 1 || month > 12) {
        string message = "Invalid value '"+month+"' for instance variable 'month'.";
        throw new System.ArgumentException(message, "month");
      }

      // The year 2001 is a non-leap year, so 29 February is rejected: February allows days 1 to 28
      // only, April 1 to 30, January 1 to 31.
      if (day < 1 || day > DateTime.DaysInMonth(2001, month)) {
        string message = "Invalid value '" + day + "' for instance variable 'day' and specified month '" + month + "'.";
        throw new System.ArgumentException(message, "day");
      }

      this.month = month;
      this.day = day;
    }


    #region Properties
    
    /// <summary>
    ///   <para>
    ///   The month to get the coupon date pattern from.
    ///   </para>
    /// </summary>
    /// 
    /// <value>The month to get the coupon date pattern from.</value>
    public int Month
    {
       get
      {
        return month;
      }
    }
    
    /// <summary>
    ///   <para>
    ///   The day to set in every month to generate the calendar year coupon dates from.
    ///   </para>
    /// </summary>
    /// 
    /// <value>The day to set in every month to generate the calendar year coupon dates from.</value>
    public int Day
    {
       get
      {
        return day;
      }
    }


    #endregion
  }
}
