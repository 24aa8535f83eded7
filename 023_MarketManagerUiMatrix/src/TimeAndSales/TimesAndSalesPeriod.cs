/*
 * Holds a time range for time-and-sales data whose ends can float. When IsCurrentDate or IsCurrent
 * is set, GetTimestampFrom and GetTimestampTo ignore the stored timestamps and return today's
 * midnight or the present moment at each call. An Offset string ending in "T" is parsed into
 * Ticks, and setting Ticks rewrites Offset in that form. Equals compares hash codes built from the
 * flags and both timestamps, while == skips a timestamp whenever its flag is set.
 */
using System;


namespace MarketManager.Ui.Matrix.TimeAndSales
{
  [Serializable]
  public class TimesAndSalesPeriod
  {
    private bool isCurrentDate;
    public bool IsCurrentDate
    {
      get { return isCurrentDate; }
      set { isCurrentDate = value; }
    }

    private DateTime fromTimestamp;
    public DateTime FromTimestamp
    {
      get { return fromTimestamp; }
      set { fromTimestamp = value; }
    }

    private bool isCurrent;
    public bool IsCurrent
    {
      get { return isCurrent; }
      set { isCurrent = value; }
    }

    private DateTime toTimestamp;
    public DateTime ToTimestamp
    {
      get { return toTimestamp; }
      set { toTimestamp = value; }
    }

    private string offset;
    public string Offset
    {
      get { return offset; }
      set
      {
        offset = value;
        // InitOffset calls EndsWith on offset, so assigning null here throws
        // NullReferenceException; the constructor, by contrast, checks for null.
        InitOffset();
      }
    }

    private int ticks; // when offset is a number of ticks (e.g 10T for 10 ticks)
    public int Ticks
    {
      get { return ticks; }
      set
      {
        ticks = value;
        // Keeps offset in step, e.g. Ticks = 10 gives "10T"; ticks is already set, so InitOffset
        // is not needed.
        offset = ticks + "T";
      }
    }

    /// <summary>
    /// creates period for current date
    /// </summary>
    public TimesAndSalesPeriod()
    {
      // Both flags are set below, so the Get methods recompute these values on every call rather
      // than reading the stored ones.
      fromTimestamp = DateTime.Now.Date;
      toTimestamp = DateTime.Now;

      isCurrentDate = true;
      isCurrent = true;
    }

    public TimesAndSalesPeriod(bool isCurrentDate,
                                DateTime fromTimestamp,
                                string offset,
                                bool isCurrent,
                                DateTime toTimestamp)
    {
      this.isCurrent = isCurrent;
      this.isCurrentDate = isCurrentDate;
      this.toTimestamp = toTimestamp;
      this.fromTimestamp = fromTimestamp;
      this.offset = offset;
      // A null offset skips parsing and leaves ticks at 0.
      if (offset != null)
      {
        InitOffset();
      }
    }

    private void InitOffset()
    {
      // Only a "T" suffix is parsed, e.g. "12T" gives 12; other offsets leave ticks unchanged, and
      // a non-numeric prefix makes int.Parse throw FormatException.
      if (offset.EndsWith("T"))
      {
        ticks = int.Parse(offset.Substring(0, offset.Length - 1));
      }
    }

    public DateTime GetTimestampFrom()
    {
      // Resolved at call time, so a current-date period moves to the next day after midnight.
      if (isCurrentDate)
      {
        return DateTime.Now.Date;
      }
      else
      {
        return fromTimestamp;
      }
    }

    public DateTime GetTimestampTo()
    {
      if (isCurrent)
      {
        return DateTime.Now;
      }
      else
      {
        return toTimestamp;
      }
    }

    public override int GetHashCode()
    {
      // Offset and ticks are not included; timestamps enter in their default culture string form,
      // which has no fractional seconds, so values differing only below a second hash alike.
      return (isCurrentDate.ToString() + "|" +
            fromTimestamp + "|" +
            isCurrent.ToString() + "|" +
            toTimestamp).GetHashCode();
    }

    public override bool Equals(object obj)
    {
      if (obj is TimesAndSalesPeriod)
      {
        // Equality rests solely on equal hash codes.
        return this.GetHashCode() == ((TimesAndSalesPeriod)obj).GetHashCode();
      }
      return false;
    }

    public bool Equals(TimesAndSalesPeriod obj)
    {
      // A null argument throws NullReferenceException from obj.GetHashCode().
      return this.GetHashCode() == obj.GetHashCode();
    }

    public static bool operator ==(TimesAndSalesPeriod lhs, TimesAndSalesPeriod rhs)
    {
      // Casting to object avoids calling this operator recursively.
      if ((object)lhs != null && (object)rhs != null)
      {
        // A stored timestamp is compared only when its flag is false, so two current-date periods
        // with different fromTimestamp values are equal here.
        return lhs.isCurrentDate == rhs.isCurrentDate
          && (lhs.isCurrentDate || (!lhs.isCurrentDate && lhs.fromTimestamp == rhs.fromTimestamp))
          && lhs.isCurrent == rhs.isCurrent
          && (lhs.IsCurrent || (!lhs.isCurrent && lhs.toTimestamp == rhs.toTimestamp));
      }
      // Exactly one null gives false; both null gives true.
      if ((object)lhs != null || (object)rhs != null)
      {
        return false;
      }
      return true;
    }

    public static bool operator !=(TimesAndSalesPeriod lhs, TimesAndSalesPeriod rhs)
    {
      return !(lhs == rhs);
    }
  }
}
