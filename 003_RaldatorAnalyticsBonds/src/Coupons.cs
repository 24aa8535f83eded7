using System;
using System.Collections.Generic;

namespace Raldator.Analytics.Bonds
{
  /// <summary>
  ///   <para>
  ///   Class representing the coupons of a bond.
  ///   </para>
  /// </summary>
  public class Coupons
  {
    #region Variables

    protected BondAnalytics bondAnalytics = null;
    protected List<Coupon>  coupons       = new List<Coupon>();
    protected bool          isInitialized = false;
    
    protected int calculatedFrontStubPeriods = 0;
    protected int calculatedBackStubPeriods  = 0;
    
    protected DateTime theoreticalIssueDate      = DateTime.MinValue;
    protected DateTime theoreticalMaturityDate   = DateTime.MinValue;
    protected DateTime theoreticalFirstCouponDate= DateTime.MinValue;
    protected DateTime theoreticalLastCouponDate = DateTime.MinValue;
    protected InterestRunAnomaly theoreticalInterestRunAnomaly = InterestRunAnomaly.None;
    
    #endregion

    #region Constructors

    /// <summary>
    ///   <para>
    ///   Creates a new instance of a Coupons.
    ///   </para>
    /// </summary>
    internal Coupons(BondAnalytics bondAnalytics)
    {
      if (bondAnalytics == null) {
        string message = "Specified BondAnalytics object is null.";
        throw new System.ArgumentNullException(message);
      }
      
      this.bondAnalytics = bondAnalytics;

    }

    #endregion

    #region Properties


    public double Frequency
        {
            get
            {
                // OnceAtMaturity is handled separately so it never reaches the division below.
                if(bondAnalytics.CouponFrequency == CouponFrequency.OnceAtMaturity)
                {
                    return 0;
                }
                else
                {
                    // CouponFrequency is cast to the number of months between coupons, so this
                    // gives payments per year: 6 months gives 2, 3 gives 4, 12 gives 1. Integer
                    // division truncates for months that do not divide 12, e.g. 5 gives 2.
                    return 12 / (int)bondAnalytics.CouponFrequency;
                }

                    
            }
        }

    /// <summary>
    ///   <para>
    ///   Access individual coupons of the collection.
    ///   </para>
    /// </summary>
    public Coupon this [int i]
    {
      get
      {
        return coupons[i];
      }
    }
    
    
    /// <summary>
    ///   <para>
    ///   Contains the number of coupons of the coupon collection.
    ///   </para>
    /// </summary>
    public int Count
    {
      get
      {
        return coupons.Count;
      }
    }

    
    /// <summary>
    ///   <para>
    ///   Access the first coupon of the collection.
    ///   </para>
    /// </summary>
    public Coupon FirstCoupon
    {
      get
        {
          // With no generated coupons a single synthetic coupon spanning issue to maturity is
          // returned; it is a new object each call and is not stored, so changes to it are lost.
          if (Count > 0) {
            return this[0];
          }
          else {
            if (bondAnalytics != null) {
              Coupon coupon = new Coupon();
              coupon.Interest = bondAnalytics.InterestRate;
              coupon.PeriodCalcDate = bondAnalytics.IssueDate;
              coupon.PeriodMaturityDate = bondAnalytics.MaturityDate;
              return coupon;
            }
            else
              return null;
          }
        }
    }
    
    
    /// <summary>
    ///   <para>
    ///   Access the last coupon of the collection.
    ///   </para>
    /// </summary>
    public Coupon LastCoupon
    {
      get
      {
        if (Count > 0) {
          return this[Count-1];
        }
        else {
          // Same fallback as FirstCoupon, so for an empty list FirstCoupon and LastCoupon describe
          // the same issue-to-maturity period.
          if (bondAnalytics != null) {
            Coupon coupon = new Coupon();
            coupon.Interest = bondAnalytics.InterestRate;
            coupon.PeriodCalcDate = bondAnalytics.IssueDate;
            coupon.PeriodMaturityDate = bondAnalytics.MaturityDate;
            return coupon;
          }
          else
            return null;
        }
      }
    }
    
    public bool IsInitialized
    {
      get
      {
        return isInitialized;
      }
    }
    
    public DateTime TheoreticalIssueDate
    {
      get
      {
        return theoreticalIssueDate;
      }
    }

    public DateTime TheoreticalMaturityDate
    {
      get
      {
        return theoreticalMaturityDate;
      }
    }

    public DateTime TheoreticalFirstCouponDate
    {
      get
      {
        return theoreticalFirstCouponDate;
      }
    }
    
    public DateTime TheoreticalLastCouponDate
    {
      get
      {
        return theoreticalLastCouponDate;
      }
    }
    
    public InterestRunAnomaly TheoreticalInterestRunAnomaly
    {
      get
      {
        return theoreticalInterestRunAnomaly;
      }
    }


    internal BondAnalytics BondAnalytics
    {
      get
      {
        return bondAnalytics;
      }
    }
    
    #endregion

    #region Methods

    
    /// <summary>
    ///   <para>
    ///   Initializes the collection of cash-flows for valuation of the bond.
    ///   May only be called once or if <see cref="Coupons.Reset"/> has been called before.
    ///   </para>
    /// </summary>
    public bool Initialize()
    {
      // The steps must run in this order: dates are validated before generation, and the
      // theoretical dates read the generated coupons. A failure leaves partial state behind and
      // isInitialized false.
      if (!CheckRequirements()) {
        System.Diagnostics.Trace.WriteLine("Error: Not all requirements to calculate are met!");
        return false;
      }

      if (!GenerateCouponDates()) {
        System.Diagnostics.Trace.WriteLine("Error: Coupon dates could not be generated.");
        return false;
      }
      
      if (!CalculateTheoreticalDates()) {
        System.Diagnostics.Trace.WriteLine("Error: Calculation of theoretical dates was not successful.");
        return false;
      }

      isInitialized = true;
      return true; 
    }
    
    
    /// <summary>
    ///   <para>
    ///   Resets the collection of cash-flows for valuation of the bond.
    ///   </para>
    /// </summary>
    public void Reset()
    {
      // Clears the derived state so Initialize can run again; theoreticalInterestRunAnomaly is not
      // reset here.
      coupons.Clear();
      calculatedFrontStubPeriods = 0;
      calculatedBackStubPeriods = 0;
      theoreticalIssueDate      = DateTime.MinValue;
      theoreticalMaturityDate   = DateTime.MinValue;
      theoreticalFirstCouponDate= DateTime.MinValue;
      theoreticalLastCouponDate = DateTime.MinValue;
      isInitialized = false;
    }

    protected bool GenerateCouponDates()
    {
      // No calculation necessary for zero bonds
      if (bondAnalytics.InterestType == InterestType.ZeroBond) {
        // Zero bonds have no coupons; the list is emptied so a previous run leaves nothing behind.
        coupons.Clear();
        return true; // nothing to calculate
      }


      if (bondAnalytics.InterestType == InterestType.None)
        System.Diagnostics.Trace.WriteLine("Coupons.GenerateCouponDates - Warning: No interest type specified. Assuming a fixed interest rate.");

      // Try to create a new list of coupon-dates using CouponDatePattern, InterestRunAnomaly, FirstCouponDate and LastCouponDate

      try {
        coupons.Clear();

        Coupon coupon = null;
        // If no first coupon date, last coupon date or pattern-free case applies, the direction
        // stays 0, no coupons are generated and the list stays empty.
        int flagIterationDirection = 0; // 0 = unknown, 1 = forwards in time, -1 backwards in time
        int monthDistance = (int) bondAnalytics.CouponFrequency;

        DateTime endDate = DateTime.MinValue;
        // A known first coupon date anchors the schedule: dates roll forward from it and the first
        // coupon runs from the issue date.
        if (!bondAnalytics.FirstCouponDate.Equals(DateTime.MinValue)) {
          coupon = new Coupon();
          coupon.PeriodCalcDate = bondAnalytics.IssueDate;
          coupon.PeriodMaturityDate = bondAnalytics.FirstCouponDate;
          coupon.Interest = bondAnalytics.InterestRate;
          flagIterationDirection = 1; // Start at FirstCouponDate and go forward in time
          
          if (!bondAnalytics.LastCouponDate.Equals(DateTime.MinValue))
            endDate = bondAnalytics.LastCouponDate;
          else {
            switch (bondAnalytics.InterestRunAnomaly) {
              case InterestRunAnomaly.FractionalLast:
              case InterestRunAnomaly.FractionalFirstFractionalLast:
              case InterestRunAnomaly.FrontStubPeriodFractionalLast:
                // For a fractional last period the last coupon is any regular date strictly before
                // maturity, so the limit is the day before maturity.
                endDate = bondAnalytics.MaturityDate.AddDays(-1);
                break;
              default:
                // Otherwise the last coupon is one full period before maturity; e.g. maturity
                // 15.06.2030 with 6 months gives a limit of 15.12.2029.
                endDate = DateUtils.AddMonthsToDate(bondAnalytics.MaturityDate, -1 * monthDistance, bondAnalytics.RollingRule);
                break;  
            }
          }
            
        }
        else if (!bondAnalytics.LastCouponDate.Equals(DateTime.MinValue)) {
           coupon = new Coupon();
           coupon.PeriodMaturityDate = bondAnalytics.LastCouponDate;
           coupon.Interest = bondAnalytics.InterestRate;
           flagIterationDirection = -1; // Start at LastCouponDate and go backward in time
           switch (bondAnalytics.InterestRunAnomaly) {
             case InterestRunAnomaly.FrontStubPeriod :
             case InterestRunAnomaly.FrontStubPeriodFractionalLast :
             // With a front stub the backward run stops one regular period after the issue date,
             // so the first period is longer than a regular one; otherwise it stops just after the
             // issue date.
             case InterestRunAnomaly.FrontStubPeriodBackStubPeriod :  endDate = bondAnalytics.IssueDate.AddMonths(monthDistance); break;
             default : endDate = bondAnalytics.IssueDate.AddDays(1); break;
           } 
        }
        else if (bondAnalytics.CouponDatePattern == null) {
           coupon = new Coupon();
           // Without anchor dates the last coupon is taken as one period before maturity and the
           // schedule runs backwards to the issue date.
           coupon.PeriodMaturityDate = bondAnalytics.MaturityDate.AddMonths(-1 * monthDistance);
           coupon.Interest = bondAnalytics.InterestRate;
           flagIterationDirection = -1; // Start at maturity date and go backwards in time
           endDate = bondAnalytics.IssueDate.AddDays(1);
        }
        
        // Normal case: A set of dates is generated that are sufficient to generate the rest of the coupons.
        if (flagIterationDirection == 1) {
          // The limit is inclusive, so a coupon ending exactly on endDate is kept; the coupon that
          // first passes endDate is built but never added.
          while (coupon.PeriodMaturityDate.CompareTo(endDate) <= 0) {
            coupons.Add(coupon);
            Coupon coupon1 = coupon;
            DateTime date1 = DateUtils.AddMonthsToDate(coupon.PeriodMaturityDate, monthDistance, bondAnalytics.RollingRule);
            coupon = new Coupon();
            coupon.PeriodCalcDate = coupon1.PeriodMaturityDate;
            coupon.PeriodMaturityDate = date1;
            coupon.Interest = bondAnalytics.InterestRate;
          }
        }
        else if (flagIterationDirection == -1) {
          while (coupon.PeriodMaturityDate.CompareTo(endDate) > 0) {
            // Inserting at the front keeps the list in ascending date order while walking
            // backwards.
            coupons.Insert(0, coupon);
            DateTime date2 = coupon.PeriodMaturityDate.AddMonths(-1 * monthDistance);
            // The start of each coupon is only known once the preceding date is computed, so it is
            // set here on the coupon already in the list.
            coupon.PeriodCalcDate = date2;
            coupon = new Coupon();
            coupon.PeriodMaturityDate = date2;
            coupon.Interest = bondAnalytics.InterestRate;
          }
          // FirstCoupon: Calculate PeriodCalcDate: We could not do this during the iteration, 
          // because we need the MaturityDate of the "Fictitious-coupon" before the first real one
          if (coupons.Count > 0)
            coupons[0].PeriodCalcDate = bondAnalytics.IssueDate;
        }

        switch (bondAnalytics.InterestType) {
          case InterestType.Floater :
            if (bondAnalytics.EstimatedInterestRates.Length > 0) {
              int arrayElementpos = 0;
              int i = 0;
              while (i < coupons.Count) {
                Coupon coupon1 = coupons[i];
                if (coupon1.PeriodMaturityDate.CompareTo(bondAnalytics.ValueDate) >= 0) {
                  if (arrayElementpos > 0) {
                    if (arrayElementpos <= bondAnalytics.EstimatedInterestRates.Length)
                      coupon1.Interest = bondAnalytics.EstimatedInterestRates[arrayElementpos - 1];
                    else
                      coupon1.Interest = bondAnalytics.EstimatedInterestRates[bondAnalytics.EstimatedInterestRates.Length - 1];
                  }
                  arrayElementpos += 1;
                }
                i += 1;
              }
             }
             break;
        }

        // Check coupon dates when special InterestRunAnomaly
        if (!CheckInterestRunAnomaly())
          return false;
      }
      catch (Exception ex) {
        System.Diagnostics.Trace.WriteLine("Coupons.GenerateCouponDates - Fatal Error: Exception when calculating coupon dates.");
        System.Diagnostics.Trace.WriteLine(ex.ToString());
        return false;
      }
      return true;
    }
    
    
    /// <summary>
    /// Returns false rather than throwing so that Initialize can log and stop; every problem found
    /// is traced before returning.
    /// </summary>
    protected bool CheckRequirements()
    {
      // Check if all requirements are met to construct full list of coupon dates

      if (bondAnalytics.CouponFrequency == CouponFrequency.None && bondAnalytics.InterestType != InterestType.ZeroBond) {
        System.Diagnostics.Trace.WriteLine("Coupons.CheckRequirements - Missing mandatory value: No coupon frequency is specified, although it is not a zero bond.");
        return false;
      }

      if (bondAnalytics.MaturityDate.Equals(DateTime.MinValue)) {
        System.Diagnostics.Trace.WriteLine("Coupons.CheckRequirements - Missing mandatory value: No maturity date is specified.");
        return false;
      }


      // Check valid range (1900 - 2200) of dates and count specified ones
      DateTime[] arrayOfAllDates = {
        bondAnalytics.IssueDate,
        bondAnalytics.FirstCouponDate,
        bondAnalytics.PreviousCouponDate,
        bondAnalytics.NextCouponDate,
        bondAnalytics.LastCouponDate,
        bondAnalytics.MaturityDate
      };
      String[] arrayOfDateNames = {
        "Issue date",
        "First coupon date",
        "Previous coupon date",
        "Next coupon date",
        "Last coupon date",
        "Maturity date"
      };
      // All dates are checked before returning so that every invalid or out-of-order date is
      // reported at once.
      bool isSame = true;
      int numberOfDates = 0;
      for (int i = 0; i < arrayOfAllDates.Length; i++) {
        if (!CheckDate(arrayOfAllDates[i])) {
          System.Diagnostics.Trace.WriteLine("Coupons.CheckRequirements - Invalid value: " + arrayOfDateNames[i] + " '" + arrayOfAllDates[i].ToString("dd.MM.yyyy") + "' is not in the valid range between '01.01.1900' and '31.12.2200'.");
          isSame = false;
        }
        // Only dates that are set count toward the minimum of two; MinValue means unset and is
        // skipped by both checks.
        if (!arrayOfAllDates[i].Equals(DateTime.MinValue))
          numberOfDates += 1;
      }
      
      // Check if at least two date parameter where specified to be able to create full list
      if (numberOfDates < 2) {
        System.Diagnostics.Trace.WriteLine("Coupons.CheckRequirements - Too few date values: Only " + numberOfDates + " date values are specified, which is not sufficient to calculate the list of coupon dates.");
        isSame = false;
      }
      
      // Now check the chronology of dates
      for (int i = 0; i < arrayOfAllDates.Length; i++)
        for (int j = i+1; j < arrayOfAllDates.Length; j++)
          if (!arrayOfAllDates[i].Equals(DateTime.MinValue) && !arrayOfAllDates[j].Equals(DateTime.MinValue)) 
            if (arrayOfAllDates[i].CompareTo(arrayOfAllDates[j]) > 0) {
              // The array order issue, first, previous, next, last, maturity is the required
              // chronology, so any earlier entry later than a later entry fails. Equal dates are
              // allowed.
              System.Diagnostics.Trace.WriteLine("Coupons.CheckRequirements - Inconsistent value: " + arrayOfDateNames[j] + " '" + arrayOfAllDates[j].ToString("dd.MM.yyyy") + "' is earlier than " + arrayOfDateNames[i] + " '" + arrayOfAllDates[i].ToString("dd.MM.yyyy") + "'.");
              isSame = false;
            }
      
      // If something's wrong stop here
      if (!isSame)
        return false;

      return true;
    }
    
    private bool CheckInterestRunAnomaly()
    {
      // Check remaining coupon dates if necessary (only when InterestRunAnomaly is set and not None) 
      if (bondAnalytics.InterestRunAnomaly != InterestRunAnomaly.None) {
        int monthDistance = (int) bondAnalytics.CouponFrequency;
        
        if (coupons.Count > 0) {
          bool isSame = true;
          DateTime date;
        
          switch (bondAnalytics.InterestRunAnomaly) {
            case InterestRunAnomaly.FractionalFirst:
            case InterestRunAnomaly.FractionalFirstFractionalLast:
            case InterestRunAnomaly.FractionalFirstBackStubPeriod:
              date = bondAnalytics.IssueDate;
              // A fractional first period must be shorter than a regular one, so the issue date
              // has to fall after one period before the first coupon.
              if (date.CompareTo(coupons[0].PeriodMaturityDate.AddMonths(-1 * monthDistance)) <= 0) {
                 System.Diagnostics.Trace.WriteLine("Coupons.CheckInterestRunAnomaly - Inconsistent value: The specified interest run anomaly '" + bondAnalytics.InterestRunAnomaly.ToString() + "' is inconsistent: The time span between the issue date '" + bondAnalytics.IssueDate.ToString("dd.MM.yyyy") + "' and the first coupon date '" + coupons[0].PeriodMaturityDate.ToString("dd.MM.yyyy") + "' is longer than the regular coupon period of " + monthDistance + " months.");
                isSame = false;
              }
              break;
            case InterestRunAnomaly.FrontStubPeriod:
            case InterestRunAnomaly.FrontStubPeriodFractionalLast:
            case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
              date = bondAnalytics.IssueDate;
              // A front stub must be longer than a regular period, so the issue date must lie
              // before one period before the first coupon.
              if (date.CompareTo(coupons[0].PeriodMaturityDate.AddMonths(-1 * monthDistance)) >= 0) {
                System.Diagnostics.Trace.WriteLine("Coupons.CheckInterestRunAnomaly - Inconsistent value: The specified interest run anomaly '" + bondAnalytics.InterestRunAnomaly.ToString() + "' is inconsistent: The time span between the issue date '" + bondAnalytics.IssueDate.ToString("dd.MM.yyyy") + "' and the first coupon date '" + coupons[0].PeriodMaturityDate.ToString("dd.MM.yyyy") + "' is shorter than the regular coupon period of " + monthDistance + " months.");
                isSame = false;
              }
              break;
            case InterestRunAnomaly.FrontStubPeriodOnlyOneCoupon:
              date = bondAnalytics.IssueDate;
              if (date.CompareTo(bondAnalytics.MaturityDate.AddMonths(-1 * monthDistance)) >= 0) {
                System.Diagnostics.Trace.WriteLine("Coupons.CheckInterestRunAnomaly - Inconsistent value: The specified interest run anomaly '" + bondAnalytics.InterestRunAnomaly.ToString() + "' is inconsistent: The time span between the issue date '" + bondAnalytics.IssueDate.ToString("dd.MM.yyyy") + "' and the maturity date '" + bondAnalytics.MaturityDate.ToString("dd.MM.yyyy") + "' is shorter than the regular coupon period of " + monthDistance + " months.");
                isSame = false;
              }
              break;
          }
          
          switch (bondAnalytics.InterestRunAnomaly) {
            case InterestRunAnomaly.FractionalLast:
            case InterestRunAnomaly.FractionalFirstFractionalLast:
            case  InterestRunAnomaly.FrontStubPeriodFractionalLast:
              date = bondAnalytics.MaturityDate;
              // A fractional last period must end within one regular period after the last coupon.
              if (date.CompareTo(coupons[coupons.Count-1].PeriodMaturityDate.AddMonths(monthDistance)) >= 0) {
                System.Diagnostics.Trace.WriteLine("Coupons.CheckInterestRunAnomaly - Inconsistent value: The specified interest run anomaly '" + bondAnalytics.InterestRunAnomaly.ToString() + "' is inconsistent: The time span between the last coupon date '" + coupons[coupons.Count-1].PeriodMaturityDate.ToString("dd.MM.yyyy") + "' and the maturity date '" + bondAnalytics.MaturityDate.ToString("dd.MM.yyyy") + "' is longer than the regular coupon period of " + monthDistance + " months.");
                isSame = false;
              }
              break;
            case InterestRunAnomaly.BackStubPeriod:
            case InterestRunAnomaly.FractionalFirstBackStubPeriod:
            case InterestRunAnomaly.FrontStubPeriodBackStubPeriod:
              date = bondAnalytics.MaturityDate;
              // A back stub must run longer than one regular period past the last coupon.
              if (date.CompareTo(coupons[coupons.Count-1].PeriodMaturityDate.AddMonths(monthDistance)) <= 0) {
                System.Diagnostics.Trace.WriteLine("Coupons.CheckInterestRunAnomaly - Inconsistent value: The specified interest run anomaly '" + bondAnalytics.InterestRunAnomaly.ToString() + "' is inconsistent: The time span between the last coupon date '" + coupons[coupons.Count-1].PeriodMaturityDate.ToString("dd.MM.yyyy") + "' and the maturity date '" + bondAnalytics.MaturityDate.ToString("dd.MM.yyyy") + "' is shorter than the regular coupon period of " + monthDistance + " months.");
                isSame = false;
              }
              break;
          }
          
          // List not correctly generated according to specified parameters
          if (!isSame)
            return false;
        }
      }
      return true;
    }
    
    protected bool CalculateTheoreticalDates()
    {
      // No calculation necessary for zero bonds
      if (bondAnalytics.InterestType == InterestType.ZeroBond)
        return true; // nothing to calculate

      // These locals hide the fields of the same name; the fields are only updated at the end,
      // after all checks pass.
      int calculatedFrontStubPeriods = 0;
      int calculatedBackStubPeriods = 0;
      int monthDistance = (int)bondAnalytics.CouponFrequency;

      bool success = true;
      bool regularFirstperiod = false, fractionalFirstperiod = false, stubbedFirstperiod = false, 
           regularLastperiod = false, fractionalLastperiod = false, stubbedLastperiod = false;

      // In case of FixedInterest or Floater without Coupons, there are no theoretical dates to calculate.
      // Only fill FirstCouponDate and LastCouponDate with IssueDate ond MaturiyDate, as these should be
      // used implicitly by Cashflow calculation.
      if (Count == 0 && (bondAnalytics.InterestType == InterestType.FixedInterest || bondAnalytics.InterestType == InterestType.Floater)) {
        // Without coupons the issue and maturity dates act as first and last coupon dates for the
        // cash flow calculation.
        theoreticalFirstCouponDate = bondAnalytics.IssueDate;
        theoreticalLastCouponDate = bondAnalytics.MaturityDate;
        return true;
      }
      
      // Calculate FirstCouponDate      
      if (FirstCoupon != null)
        theoreticalFirstCouponDate = DateUtils.AddMonthsToDate(FirstCoupon.PeriodMaturityDate, monthDistance * -1, bondAnalytics.RollingRule);
      else
        theoreticalFirstCouponDate = DateUtils.AddMonthsToDate(bondAnalytics.MaturityDate, monthDistance * -1, bondAnalytics.RollingRule);
      
      // Sichern
      theoreticalIssueDate = theoreticalFirstCouponDate;
      
      // Ist der errechnete erste Kupon-Termin vor dem Valuta-Termin?
      if (theoreticalFirstCouponDate <= bondAnalytics.IssueDate) {
        // FirstCoupon-Date = Maturity-Date oder ist fractional first 
        if (theoreticalFirstCouponDate == bondAnalytics.IssueDate) regularFirstperiod = true;
        else fractionalFirstperiod = true;

        // Setze berechneten Anfangs-Termin auf wirklich definierten Ablauf-Kupon, soweit vorhanden.
        if (FirstCoupon != null)
          theoreticalFirstCouponDate = FirstCoupon.PeriodMaturityDate;
        else 
          theoreticalFirstCouponDate = DateTime.MinValue;
      }
      else // Der errechnete erste Kupon-Termin ist größer als der Valuta-Termin 
      {
        // Counts how many periods must be stepped back to reach the issue date; the cap of 100
        // stops a runaway loop on bad input.
        while (theoreticalIssueDate > bondAnalytics.IssueDate && calculatedFrontStubPeriods < 100) {
          theoreticalIssueDate = DateUtils.AddMonthsToDate(theoreticalIssueDate, monthDistance * -1, bondAnalytics.RollingRule);
          calculatedFrontStubPeriods += 1;
        }

        // Exactly one step back means a front stub of more than one but under two periods; any
        // other count fails initialization.
        if (calculatedFrontStubPeriods == 1) stubbedFirstperiod = true; // 1 <--> 1.5 or more
        else {
          System.Diagnostics.Trace.WriteLine("Coupons.CalculateTheoreticalDates - Error: Coupons.CalculateTheoreticalDates has calculated a front stub period of " + calculatedFrontStubPeriods + ", 1 was expected!");
          return false;
        }
      }
      
      
      
      // Berechne LastCouponDate
      theoreticalLastCouponDate = theoreticalFirstCouponDate;
      
      int guard = 0;
      // Steps forward from the first coupon date by whole periods; if the dates do not line up the
      // walk overshoots and the check below fails. The guard limits it to 10000 steps.
      while (theoreticalLastCouponDate < LastCoupon.PeriodMaturityDate && guard < 10000) {
        theoreticalLastCouponDate = DateUtils.AddMonthsToDate(theoreticalLastCouponDate, monthDistance, bondAnalytics.RollingRule);
        guard += 1;
      }
      
      // Gutsy check #1
      if (LastCoupon != null && theoreticalLastCouponDate != LastCoupon.PeriodMaturityDate) {
        System.Diagnostics.Trace.WriteLine("Error: LastCouponDate and TheoreticalLastCouponDate dont match! Cannot calculate theoretical dates.");
        return false;
      }
      
      // Letzter Relevanter Kupon-Termin ist in Coupons enthalten 
      if (LastCoupon != null) {
        // Beim letzten IKS-Kupon-Termin handelt es sich zufällig um den regulären Maturity-Termin
        if (LastCoupon.PeriodMaturityDate == bondAnalytics.MaturityDate) {
          theoreticalLastCouponDate = LastCoupon.PeriodMaturityDate;
          theoreticalMaturityDate = LastCoupon.PeriodMaturityDate;
          regularLastperiod = true;
        }
        else {
          theoreticalLastCouponDate = LastCoupon.PeriodMaturityDate;
          // One more period after the last coupon is compared with maturity to classify the last
          // period as regular, fractional or stub.
          theoreticalLastCouponDate = DateUtils.AddMonthsToDate(theoreticalLastCouponDate, monthDistance, bondAnalytics.RollingRule);

          // Die berechneten MaturityDate ist größer oder gleich wie das MaturityDate
          if (theoreticalLastCouponDate >= bondAnalytics.MaturityDate) {
            if (theoreticalLastCouponDate == bondAnalytics.MaturityDate) {
              theoreticalMaturityDate = theoreticalLastCouponDate;
              theoreticalLastCouponDate = LastCoupon.PeriodMaturityDate;
              regularLastperiod = true;
            }
            else {
              theoreticalMaturityDate = theoreticalLastCouponDate;
              fractionalLastperiod = true;
            }
          }
          else // Die berechneten MaturityDate ist kleiner wie das MaturityDate
          {
            theoreticalMaturityDate = theoreticalLastCouponDate;
            // As with the front stub, exactly one extra period is accepted as a back stub; the cap
            // of 100 only stops a runaway loop.
            while (theoreticalMaturityDate < bondAnalytics.MaturityDate && calculatedBackStubPeriods < 100) {
              theoreticalMaturityDate = DateUtils.AddMonthsToDate(theoreticalMaturityDate, monthDistance, bondAnalytics.RollingRule);
              calculatedBackStubPeriods += 1;
            }

            if (calculatedBackStubPeriods == 1) stubbedLastperiod = true; // 1 <--> 1.5 or more
            else {
              System.Diagnostics.Trace.WriteLine("Error: Coupons.CalculateTheoreticalDates has calculated a back stub period of " + calculatedBackStubPeriods + ", 1 was expected!");
              return false;
            }
          }
        }
      } 
      else { // Kein Kupon definiert. FirstCoupon = LastCoupon. Dies ist etwa der Fall bei Floatern oder FixedInterest.
        theoreticalLastCouponDate = bondAnalytics.MaturityDate;
        theoreticalMaturityDate = bondAnalytics.MaturityDate;
        regularLastperiod = true;
        fractionalLastperiod = false;
        stubbedLastperiod = false;
      }
      
      // Berechne Coupons.InterestRunAnomaly
      this.calculatedFrontStubPeriods = calculatedFrontStubPeriods;
      this.calculatedBackStubPeriods = calculatedBackStubPeriods;
      theoreticalInterestRunAnomaly = CalculateInterestRunAnomaly(regularFirstperiod, fractionalFirstperiod, stubbedFirstperiod,
                                                                  regularLastperiod, fractionalLastperiod, stubbedLastperiod);
      // A mismatch between the given and derived anomaly is only a warning; initialization still
      // succeeds.
      if (bondAnalytics.InterestRunAnomaly != InterestRunAnomaly.None && bondAnalytics.InterestRunAnomaly != theoreticalInterestRunAnomaly)
        System.Diagnostics.Trace.WriteLine("Coupons.CalculateTheoreticalDates - Warning: Specified and calculated interest run anomaly are different.");
    
      return success;
    }
    
    protected InterestRunAnomaly CalculateInterestRunAnomaly(bool regularFirstperiod, bool fractionalFirstperiod, bool stubbedFirstperiod, 
                                                             bool regularLastperiod, bool fractionalLastperiod, bool stubbedLastperiod)
    {
      // Combines one first-period and one last-period flag into one of nine anomalies; when no
      // flag is set it falls through to None with a trace.
      if (regularFirstperiod) {
         if (regularLastperiod)            return InterestRunAnomaly.None;
         if (fractionalLastperiod)         return InterestRunAnomaly.FractionalLast;
         if (stubbedLastperiod)            return InterestRunAnomaly.BackStubPeriod;
      }
      if (fractionalFirstperiod) {
         if (regularLastperiod)            return InterestRunAnomaly.FractionalFirst;
         if (fractionalLastperiod)         return InterestRunAnomaly.FractionalFirstFractionalLast;
         if (stubbedLastperiod)            return InterestRunAnomaly.FractionalFirstBackStubPeriod;
    }
      if (stubbedFirstperiod) {
         if (regularLastperiod)            return InterestRunAnomaly.FrontStubPeriod;
         if (fractionalLastperiod)         return InterestRunAnomaly.FrontStubPeriodFractionalLast;
         if (stubbedLastperiod)            return InterestRunAnomaly.FrontStubPeriodBackStubPeriod;
    }
      System.Diagnostics.Trace.WriteLine("Cannot resolve bools to Coupon.InterestRunAnomaly.");
      return InterestRunAnomaly.None;
  }
    
    /// <summary>
    ///   <para>
    ///   Checks if the issuedate of the accompanying bond is earlier than its maturitydate.
    ///   </para>
    /// </summary>
    /// <returns>True if issuedate is earlier than maturitydate, otherwise false.</returns>
    public bool CheckDates()
    {
      return CheckDates(bondAnalytics.IssueDate);
    }
    
    
    
    /// <summary>
    ///   <para>
    ///   Checks if the issuedate of the accompanying bond is earlier than its maturitydate,
    ///   and if so, if the given incoming date is between them
    ///   </para>
    /// </summary>
    /// <param name="incomingDate">Date objekt structure to check, if it is between
    /// the issue date of the bond into which the Cashflow-Object is embedded in and the
    /// maturity date of that particular bond (issue date inclusively)</param>
    /// <returns>
    ///  True if the given incoming date structure is between issuedate (inclusively) and maturitydate,
    ///  otherwise false.
    /// </returns>
    public bool CheckDates(DateTime incomingDate)
    {
      bool plausible = true;
      // The issue date is inclusive and the maturity date exclusive; all three conditions are
      // evaluated so each failure is traced.
      bool p1 =   bondAnalytics.IssueDate < bondAnalytics.MaturityDate;
      bool p2 =   bondAnalytics.IssueDate <= incomingDate;
      bool p3 =   incomingDate < bondAnalytics.MaturityDate;
      plausible = p1 && p2 && p3;
      
      if (!plausible) {
        if (!p1)
          System.Diagnostics.Trace.WriteLine("Error: Plausibility-Check: Coupons.IssueDate < Coupons.MaturityDate not satisfied.");
          
        if (!p2)
          System.Diagnostics.Trace.WriteLine("Error: Plausibility-Check: Coupons.IssueDate <= testdate: " + incomingDate.ToString("dd.MM.yyyy") +" not satisfied.");
        
        if (!p3)
          System.Diagnostics.Trace.WriteLine("Error: Plausibility-Check: testdate: " +  incomingDate.ToString("dd.MM.yyyy") + " <= Coupons.MaturityDate not satisfied.");
      }
      return plausible;
    }
    
     /// <summary>
     ///   <para>
     ///   Gets the previous regular coupon of a specified date.
     ///   </para>
     /// </summary>
     /// <param name="incomingDate">Date for which the accordant regular coupon shall be returned.</param>
     /// <returns>
     ///   The last regular coupon ending on or before the incomingDate, or null if there is none.
     /// </returns>
     public Coupon GetPreviousRegularCoupon(DateTime incomingDate)
     {
        for (int i = Count - 1; i >= 0; i--) {
          // Only the date part of the input is compared, so a time of day does not move it past a
          // coupon date; a coupon ending on that day counts as previous.
          if (this[i].PeriodMaturityDate <= incomingDate.Date)
            return this[i];
        }
        return null;
    }
     
     
     
     /// <summary>
     ///   <para>
     ///   Gets the next regular coupon of a specified date.
     ///   </para>
     /// </summary>
     /// <param name="incomingDate">Date for which the accordant regular coupon shall be returned.</param>
     /// <returns>
     ///   The first regular coupon ending after the incomingDate, or null if there is none.
     /// </returns>
     public Coupon GetNextRegularCoupon(DateTime incomingDate)
     {
        for (int i = 0; i < Count; i++) {
          // Strictly later than the date, so a coupon ending on the given day is not returned as
          // next.
          if (incomingDate.Date < this[i].PeriodMaturityDate)
            return this[i];
        }
        return null;
    }
    #endregion

    #region Static methods

    private static bool CheckDate(DateTime dateToCheck)
    {
     // Unset dates (MinValue) pass; only set dates outside 01.01.1900 to 31.12.2200 fail.
     if (!dateToCheck.Equals(DateTime.MinValue))
       if (dateToCheck.CompareTo(new DateTime(1900, 1, 1)) < 0 || dateToCheck.CompareTo(new DateTime(2200, 12, 31)) > 0)
         return false;
     return true;
    }
    #endregion
  }
}
