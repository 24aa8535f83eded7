/*
 * Serves calculated currency option values by grouping field requests into CurrencyOptionRequest
 * objects, one per instrument id and parameter set. OnFieldAdded parses the instrument, finds or
 * creates the matching request and registers the field id on it. The request then subscribes to
 * its source and date fields in the shared FieldCache. During OnFieldCacheChanging it copies
 * incoming source values into its user fields. Results are either computed inside the same cache
 * change or left to a WinForms timer that calls CalculateFields on dynamic requests.
 * OnFieldRemoved unregisters field ids and disposes a request once it has no instruments left,
 * with shared state guarded by lock (cb).
 */
using Raldator.Analytics.Options;
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarketManager.Data.Fields
{
  #region CurrencyOptionFieldProvider
  internal sealed class CurrencyOptionFieldProvider : FieldProviderByField
  {
    #region field
    /// <summary>
    /// Returned by Id, so this string is the key under which the provider is known to the field
    /// server.
    /// </summary>
    internal const string ProviderId = "CurrencyOption";

    /// <summary>
    /// Settings key read by the constructor for the timer interval in milliseconds, with 1000 as
    /// the default.
    /// </summary>
    private const string regulatorIntervalId = "CURRENCY_OPTION_REGULATOR_INTERVAL";

    /// <summary>
    /// A WinForms timer raises Tick on the thread that runs the message loop, so timer_Tick runs
    /// there and takes lock (cb) itself.
    /// </summary>
    private System.Windows.Forms.Timer timer;

    private DataContext context;

    /// <summary>
    /// Only OnFieldRemoved takes this lock, and it takes it before lock (cb), so removals are
    /// serialised ahead of the cb lock.
    /// </summary>
    private Object currentInstrumentsLock = new Object();

    /// <summary>
    /// Keyed by GetRequestId, which is the instrument id followed by the parameter set of the field
    /// id. Field ids that share a parameter set therefore share one request.
    /// </summary>
    private Dictionary<string, CurrencyOptionRequest> requests = new Dictionary<string, CurrencyOptionRequest>();

    #endregion

    /// <summary>
    /// Consumes the source and date fields of one instrument id and parameter set, and writes the
    /// option values for every requested instrument string that maps to it. Each requested
    /// instrument gets its own CurrencyOptionParameterInstrument, while the basis values and dates
    /// are held once and shared by all of them.
    /// </summary>
    internal class CurrencyOptionRequest : FieldsConsumer
    {
      private readonly string[] crossRateFieldIds = new string[] { "80" };

      private readonly string[] volaBidFieldIds = new string[] { "30" };

      private readonly string[] volaAskFieldIds = new string[] { "28" };

      /// <summary>
      /// Two ids are listed, so SetFieldValueToUserField takes the first of them, in this order,
      /// whose value is neither zero nor NaN.
      /// </summary>
      private readonly string[] depositeRateFieldIds = new string[] { "80", "122" };

      private readonly string[] maturityDateFieldIds = new string[] { CurrencyOptionConstants.MaturityDateFieldId };

      private readonly string[] valutaFieldIds = new string[] { CurrencyOptionConstants.ValutaFieldId };

      private readonly string[] daysFieldIds = new string[] { CurrencyOptionConstants.DaysFieldId };

      private readonly string[] calculationDateFieldIds = new string[] { CurrencyOptionConstants.CalculationDateFieldId };

      /// <summary>
      /// Names the user-value parameters and the output data type. A fixed field id that matches
      /// none of the constructor's cases leaves it null.
      /// </summary>
      private CurrencyOptionMetaData metaData;

      /// <summary>
      /// Each user field holds either a value given in the instrument itself or one fed from a
      /// source instrument, and its Update flag marks a value not yet pushed to the outputs. These
      /// fields are assigned only by Initialize, so they stay null for non-dynamic requests.
      /// </summary>
      private CurrencyOptionUserField volaBid;
      private CurrencyOptionUserField volaAsk;
      private CurrencyOptionUserField spotPrice;
      private CurrencyOptionUserField depositRateFromCurrency;
      private CurrencyOptionUserField depositRateToCurrency;
      private CurrencyOptionUserField defStrike;

      /// <summary>
      /// References to the date instrument's cache fields. They are assigned by RequestDateFields
      /// and stay null until the first AddRequestFieldId call.
      /// </summary>
      private Field calculationDate;
      private Field maturityDate;
      private Field days;
      private Field valutaId;

      /// <summary>
      /// Instrument carrying the maturity, calculation date, days and valuta fields, formed from
      /// the instrument id with "DEF.VO.MMF" appended.
      /// </summary>
      private string dateInstrument;
      private CurrencyOptionFieldProvider provider;
      private CurrencyOptionAnalytics currencyOptionAnalytics;
      private string parameters;
      /// <summary>
      /// Latches to true in CanBeCalculate and is never reset, so a later NaN input does not switch
      /// calculation off again.
      /// </summary>
      private bool canBeCalculate = false;
      private string instrumentId;

      private bool isDynamic = true;
      /// <summary>
      /// Maps each requested instrument string to the holder of its output fields. Entries are
      /// added and removed in step with requestInstruments.
      /// </summary>
      private Dictionary<string, CurrencyOptionParameterInstrument> currencyOptionInstruments = new Dictionary<string, CurrencyOptionParameterInstrument>();

      /// <summary>
      /// Maps each source instrument to the field ids to subscribe. InitCurrencyOptionUserField
      /// fills it, and the Request and Remove source methods read it.
      /// </summary>
      private Dictionary<string, List<string>> sourceFields = new Dictionary<string, List<string>>();

      /// <summary>
      /// Maps each requested instrument to its requested field ids. The first entry triggers the
      /// subscriptions, and removing the last entry removes them again.
      /// </summary>
      private Dictionary<string, List<string>> requestInstruments = new Dictionary<string, List<string>>();

      /// <summary>
      /// Set to false when Initialize cannot parse the instrument, so that Create disposes the
      /// request and returns null.
      /// </summary>
      protected bool instrumentValid = true;

      /// <summary>
      /// Derives the instrument id, date instrument and parameter set, and sets European exercise
      /// on a new analytics object. It picks the metadata data type from the field id. Only dynamic
      /// field ids go on to Initialize, because only they need the source subscriptions.
      /// </summary>
      private CurrencyOptionRequest(DataContext context, string instrument, CurrencyOptionFieldProvider provider, bool update, string fieldId)
        : base(context, provider.FieldServer, false, true)
      {
        instrumentId = CurrencyOptionUtils.InstrumentId(instrument);
        dateInstrument = instrumentId + "DEF.VO.MMF";
        this.provider = provider;
        this.currencyOptionAnalytics = new CurrencyOptionAnalytics();
        this.currencyOptionAnalytics.ExerciseType = ExerciseType.European;
        parameters = CurrencyOptionMetaData.GetParameterSet(fieldId);

        if (!CurrencyOptionMetaData.IsDynamicFieldId(fieldId))
        {
          isDynamic = false;
        }

        if (isDynamic)
        {
          if (fieldId.Equals("27") || fieldId.Equals("105007"))
          {
            this.metaData = new CurrencyOptionMetaData(fieldId, FieldDataType.Double);
          }
          else
          {
            this.metaData = new CurrencyOptionMetaData(fieldId, FieldDataType.Double);
          }
          // Initialize reads the parameter names from metaData, so metaData has to be assigned
          // before this call.
          Initialize(instrument);
        }
        else
        {
          // Fixed field ids get a string, double or date data type. Any other fixed id leaves
          // metaData unassigned.
          if (fieldId.Equals("105011"))
          {
            this.metaData = new CurrencyOptionMetaData(fieldId, FieldDataType.String);
          }
          else if (fieldId.Equals("105007"))
          {
            this.metaData = new CurrencyOptionMetaData(fieldId, FieldDataType.Double);
          }
          else if (fieldId.Equals("105012") || fieldId.Equals("141"))
          {
            this.metaData = new CurrencyOptionMetaData(fieldId, FieldDataType.Date);
          }
        }
      }

      protected CurrencyOptionFieldProvider Provider
      {
        get
        {
          return provider;
        }
      }

      public string Parameters
      {
        get
        {
          return parameters;
        }
      }

      /// <summary>
      /// True once both deposit rates, the spot price and both volatilities are non-NaN and both
      /// dates differ from DateTime.MinValue. When defStrike exists it must be non-NaN too. The
      /// getter dereferences the user fields, so it is only reached on dynamic requests.
      /// </summary>
      bool CanBeCalculate
      {
        get
        {
          if (!canBeCalculate
            && !depositRateFromCurrency.IsNaN
            && !depositRateToCurrency.IsNaN
            && !spotPrice.IsNaN
            && !volaAsk.IsNaN
            && !volaBid.IsNaN
            && calculationDate.DateTimeValue != DateTime.MinValue
            && maturityDate.DateTimeValue != DateTime.MinValue
          )
          {
            if (defStrike == null || (defStrike != null && !defStrike.IsNaN))
            {
              canBeCalculate = true;
            }
          }
          return canBeCalculate;
        }
      }

      public bool IsDynamic
      {
        get
        {
          return isDynamic;
        }
      }

      /// <summary>
      /// Splits the instrument into two currencies and valuta info, then builds the source
      /// instrument names. With currencies EUR and USD, valuta key K and deposit parameter P, the
      /// deposit instrument is "EUR.K.P.DRIR.MMF" and a volatility instrument is
      /// "EURUSD.K.P.VO.MMF".
      /// </summary>
      protected void Initialize(string instrument)
      {
        Currency currency1;
        Currency currency2;
        string currency;
        RequestValutaInfo valutaInfo;
        string rateDate;

        if (!CurrencyOptionUtils.TryParseInstrument(instrument, out currency1, out currency2, out valutaInfo, out rateDate, out currency))
        {
          AppUtils.Logger.Info("CurrencyOptionRequest: Instrument '" + instrument + "' konnte nicht interpretiert werden.");
          instrumentValid = false; // Instrument kann nicht interpretiert werden
          return;
        }

        string valutaKey = "";

        // An absolute valuta fixes MaturityDate right away and uses the formatted date as the key.
        // A relative valuta uses its own key, and the maturity then comes from the date fields.
        if (!valutaInfo.IsRelative)
        {
          currencyOptionAnalytics.MaturityDate = valutaInfo.RequestDate;
          valutaKey = valutaInfo.RequestDate.ToString(CurrencyOptionConstants.DateTimeTitleFormat);
        }
        else
        {
          valutaKey = valutaInfo.ValutaKey;
        }

        InitCurrencyOptionUserField(out depositRateFromCurrency, metaData.DepositFromCurrency, currency1.Name + "." + valutaKey + "." + metaData.DepositFromCurrency + ".DRIR.MMF", depositeRateFieldIds, CurrencyOptionConstants.FactorDepositRate);
        InitCurrencyOptionUserField(out depositRateToCurrency, metaData.DepositToCurrency, currency2.Name + "." + valutaKey + "." + metaData.DepositToCurrency + ".DRIR.MMF", depositeRateFieldIds, CurrencyOptionConstants.FactorDepositRate);

        InitCurrencyOptionUserField(out volaBid, metaData.VolaBid, currency1.Name + currency2.Name + "." + valutaKey + "." + metaData.VolaBid + ".VO.MMF", volaBidFieldIds, CurrencyOptionConstants.FactorVolatility);
        InitCurrencyOptionUserField(out volaAsk, metaData.VolaAsk, currency1.Name + currency2.Name + "." + valutaKey + "." + metaData.VolaAsk + ".VO.MMF", volaAskFieldIds, CurrencyOptionConstants.FactorVolatility);



        // Spot and default strike both come from cross rate instruments built by CrossRateUtils.
        // The strike uses the literal parameter "DEF".
        InitCurrencyOptionUserField(out spotPrice, metaData.SpotPrice, CrossRateUtils.GetCrossRateInstrument(currency1.Name, currency2.Name, metaData.SpotPrice), crossRateFieldIds, CurrencyOptionConstants.FactorSpotPrice);
        InitCurrencyOptionUserField(out defStrike, "DEF", CrossRateUtils.GetCrossRateInstrument(currency1.Name, currency2.Name, "DEF"), crossRateFieldIds, CurrencyOptionConstants.FactorStrike);
      }

      /// <summary>
      /// A user field that carries its own value subscribes to nothing. Otherwise its field ids are
      /// merged into sourceFields without duplicates, so an instrument used by two user fields is
      /// subscribed once per field id.
      /// </summary>
      private void InitCurrencyOptionUserField(out CurrencyOptionUserField userField, string userValue, string instrument, string[] fieldIds, double factor)
      {
        userField = new CurrencyOptionUserField(userValue, instrument, fieldIds, factor);

        if (!userField.IsUserValue)
        {

          List<string> fields;
          if (!this.sourceFields.TryGetValue(instrument, out fields))
          {
            fields = new List<string>();
            this.sourceFields.Add(instrument, fields);
          }

          foreach (string fieldId in fieldIds)
          {
            if (!fields.Contains(fieldId))
            {
              fields.Add(fieldId);
            }
          }

        }
      }

      /// <summary>
      /// Factory that hides the constructor. It returns null for an unparsable instrument after
      /// disposing the half-built request, so callers must check for null as OnFieldAdded does.
      /// </summary>
      internal static CurrencyOptionRequest Create(DataContext context, string instrument, CurrencyOptionFieldProvider provider, bool update, string fieldId)
      {
        CurrencyOptionRequest request = new CurrencyOptionRequest(context, instrument, provider, update, fieldId);
        if (request.instrumentValid)
        {
          return request;
        }
        else
        {
          request.Dispose();
          return null;
        }
      }

      /// <summary>
      /// Collects the cache field for every instrument and id pair in sourceFields and adds them in
      /// one batch. The adds are bracketed by SuspendAddRemove and ResumeAddRemove.
      /// </summary>
      private void RequestSourceFields()
      {
        base.SuspendAddRemove();
        AppUtils.Logger.Info("RequestSourceFields");

        List<Field> fieldList = new List<Field>();

        foreach (string sourceInstrument in sourceFields.Keys)
        {
          foreach (string fieldId in sourceFields[sourceInstrument])
          {
            fieldList.Add(provider.FieldCache[sourceInstrument, fieldId]);
          }
        }

        base.Add(fieldList);
        base.ResumeAddRemove();
      }

      /// <summary>
      /// Subscribes the four date fields of the date instrument. Values already valid in the cache
      /// are copied into the analytics at once, so the first calculation does not wait for a date
      /// change.
      /// </summary>
      private void RequestDateFields()
      {

        base.SuspendAddRemove();

        AppUtils.Logger.Info("RequestDateFields");

        List<Field> fieldList = new List<Field>();

        maturityDate = provider.FieldCache[dateInstrument, CurrencyOptionConstants.MaturityDateFieldId];
        if (maturityDate.HasValidValue)
        {
          currencyOptionAnalytics.MaturityDate = maturityDate.DateTimeValue;
        }

        calculationDate = provider.FieldCache[dateInstrument, CurrencyOptionConstants.CalculationDateFieldId];
        if (calculationDate.HasValidValue)
        {
          currencyOptionAnalytics.CalculationDate = calculationDate.DateTimeValue;
        }


        days = provider.FieldCache[dateInstrument, CurrencyOptionConstants.DaysFieldId];
        valutaId = provider.FieldCache[dateInstrument, CurrencyOptionConstants.ValutaFieldId];

        fieldList.Add(maturityDate);
        fieldList.Add(calculationDate);
        fieldList.Add(valutaId);
        fieldList.Add(days);

        base.Add(fieldList);
        base.ResumeAddRemove();
      }

      /// <summary>
      /// Mirrors RequestSourceFields by walking the same sourceFields map and removing each pair
      /// from the provider's cache.
      /// </summary>
      private void RemoveSourceFields()
      {
        AppUtils.Logger.Info("CurrencyOptionRequest.RemoveSourceFields. instrumentId: " + instrumentId + " parameters: " + parameters);

        base.SuspendAddRemove();

        foreach (string sourceInstrument in sourceFields.Keys)
        {
          foreach (string fieldId in sourceFields[sourceInstrument])
          {
            provider.RemoveFromCache(sourceInstrument, new string[] { fieldId });
          }
        }

        base.ResumeAddRemove();
      }

      /// <summary>
      /// Mirrors RequestDateFields by removing the same four date field ids of the date instrument.
      /// </summary>
      private void RemoveFixedFields()
      {
        base.SuspendAddRemove();

        provider.RemoveFromCache(dateInstrument, new string[] {CurrencyOptionConstants.CalculationDateFieldId,
                CurrencyOptionConstants.DaysFieldId,
                CurrencyOptionConstants.ValutaFieldId,
                CurrencyOptionConstants.MaturityDateFieldId});

        base.ResumeAddRemove();
      }

      /// <summary>
      /// A known instrument only gains the field id. A new instrument gets its parameter holder and
      /// is registered, then SimulateTick pushes the values already held, so the new requester gets
      /// data without waiting for a tick.
      /// </summary>
      internal void AddRequestFieldId(string instrument, string fieldId)
      {
        lock (provider.cb)
        {
          List<string> requestFieldIds;

          if (requestInstruments.TryGetValue(instrument, out requestFieldIds))
          {
            if (!requestFieldIds.Contains(fieldId))
            {
              requestFieldIds.Add(fieldId);
            }
          }
          else
          {
            requestFieldIds = new List<string>();

            requestFieldIds.Add(fieldId);

            if (!currencyOptionInstruments.ContainsKey(instrument))
            {
              currencyOptionInstruments.Add(instrument, new CurrencyOptionParameterInstrument(instrument, provider, metaData));
            }

            requestInstruments.Add(instrument, requestFieldIds);

            // A count of one means this is the request's first instrument, so the date and source
            // subscriptions are made only once per request.
            if (requestInstruments.Count == 1)
            {
              RequestDateFields();

              if (CurrencyOptionMetaData.IsDynamicFieldId(fieldId))
              {
                RequestSourceFields();
              }
            }
            SimulateTick(instrument);
          }
        }
      }

      /// <summary>
      /// Returns true only when the last field id of the last instrument is removed, which tells
      /// OnFieldRemoved to dispose the request. For example, with instrument A holding ids x and y,
      /// removing x returns false, while removing y drops A, removes the subscriptions and returns
      /// true.
      /// </summary>
      internal bool RemoveRequestFieldId(string instrument, string fieldId)
      {
        lock (provider.cb)
        {
          List<string> requestFieldIds;
          if (requestInstruments.TryGetValue(instrument, out requestFieldIds))
          {
            if (requestFieldIds.Contains(fieldId))
            {
              requestFieldIds.Remove(fieldId);
            }

            if (requestFieldIds.Count == 0)
            {
              requestInstruments.Remove(instrument);
              if (requestInstruments.Count == 0)
              {
                if (isDynamic)
                {
                  RemoveSourceFields();
                }
                RemoveFixedFields();
              }
              // Removes this instrument's own output fields from the cache before dropping its
              // holder.
              provider.RemoveFromCache(instrument, currencyOptionInstruments[instrument].FieldIds.ToArray());
              currencyOptionInstruments.Remove(instrument);

              return requestInstruments.Count == 0;
            }
          }
        }
        return false;
      }

      /// <summary>
      /// Removes the user field's source ids from this consumer one by one. A field that carries a
      /// user value has none to remove.
      /// </summary>
      private void RemoveField(CurrencyOptionUserField userField)
      {
        if (!userField.IsUserValue)
        {
          foreach (string fieldId in userField.FieldIds)
          {
            AppUtils.Logger.Info("RemoveField: " + userField.Instrument + " / " + fieldId);
            Remove(userField.Instrument, fieldId);
          }
        }
      }

      /// <summary>
      /// Appends the cache fields of a fed user field to fieldList, skipping any that are already
      /// present.
      /// </summary>
      private void AddFieldWithoutUserValue(List<Field> fieldList, CurrencyOptionUserField userField)
      {
        if (!userField.IsUserValue)
        {
          foreach (string fieldId in userField.FieldIds)
          {
            Field field = provider.FieldCache[userField.Instrument, fieldId];
            if (!fieldList.Contains(field))
            {
              fieldList.Add(field);
              AppUtils.Logger.Info("AddField: " + field.Instrument + " / " + field.MetaData.Id);
            }
          }
        }
      }

      /// <summary>
      /// Builds a recap for one instrument from values already held. Dynamic requests push every
      /// non-NaN basis value and calculate when possible, and fixed requests copy the date fields.
      /// Exceptions are caught here so that AddRequestFieldId still finishes its registration.
      /// </summary>
      private void SimulateTick(string instrument)
      {
        try
        {
          FieldList fieldList = new FieldList();
          List<FieldCache.FieldCacheChange> fieldCacheChangeList = new List<FieldCache.FieldCacheChange>();


          if ((Field)this.calculationDate != null && calculationDate.HasValidValue)
          {
            currencyOptionAnalytics.CalculationDate = calculationDate.DateTimeValue;
          }
          if ((Field)this.maturityDate != null && this.maturityDate.HasValidValue)
          {
            currencyOptionAnalytics.MaturityDate = this.maturityDate.DateTimeValue;
          }

          if (this.isDynamic == true)
          {
            // A null field list with a change list passes results as cache changes, the same
            // convention InitField follows.
            UpdateDoubleBasisFieldsForOneInstrument(null, fieldCacheChangeList, currencyOptionInstruments[instrument], true);
            if (this.CanBeCalculate == true)
            {
              currencyOptionInstruments[instrument].CalculateFieldValue(null, fieldCacheChangeList, currencyOptionAnalytics);
              if (currencyOptionInstruments[instrument].IsRecapReceived == false)
              {
                RemovePendingRecap(currencyOptionInstruments[instrument].Instrument, true);
              }
            }
          }
          else
          {
            UpdateFixedFieldForOneInstrument(null, fieldCacheChangeList, currencyOptionInstruments[instrument], null, true);
          }

          if (fieldCacheChangeList.Count > 0)
          {
            // Entered as a Recap, unlike CalculateFields, which enters its timer results as an
            // Update.
            provider.FieldCache.Add(fieldCacheChangeList, FieldCache.FieldCacheChangeType.Recap);
          }
          // When this instrument is still waiting and siblings exist, the non-simulated
          // RemovePendingRecap clears it if any sibling has already received its recap.
          if (currencyOptionInstruments[instrument].IsRecapReceived == false && currencyOptionInstruments.Count > 1)
          {
            RemovePendingRecap(instrument, false);
          }
        }
        catch
        {
        }
      }

      /// <summary>
      /// Each basis value is written when its Update flag is set, or when simulating and it is not
      /// NaN. A default strike is the DEF rate plus the instrument's Increment, so a DEF of 1.10
      /// with an Increment of 0.05 gives 1.15. Otherwise the strike field is rewritten with its own
      /// current value so that it joins every batch.
      /// </summary>
      private void UpdateDoubleBasisFieldsForOneInstrument(FieldList fieldList,
        List<FieldCache.FieldCacheChange> changes,
        CurrencyOptionParameterInstrument currencyOptionInstrument,
        bool simulateTickUpdate)
      {
        if (spotPrice.Update || (simulateTickUpdate && !spotPrice.IsNaN))
        {
          currencyOptionInstrument.UpdateDoubleField(fieldList, changes, currencyOptionInstrument.SpotPriceField, spotPrice.DoubleValue, Field.DataQuality.Realtime);
        }
        if (volaBid.Update || (simulateTickUpdate && !volaBid.IsNaN))
        {
          currencyOptionInstrument.UpdateDoubleField(fieldList, changes, currencyOptionInstrument.VolaBidField, volaBid.DoubleValue, Field.DataQuality.Realtime);
        }
        if (volaAsk.Update || (simulateTickUpdate && !volaAsk.IsNaN))
        {
          currencyOptionInstrument.UpdateDoubleField(fieldList, changes, currencyOptionInstrument.VolaAskField, volaAsk.DoubleValue, Field.DataQuality.Realtime);
        }

        if (depositRateFromCurrency.Update || (simulateTickUpdate && !depositRateFromCurrency.IsNaN))
        {
          currencyOptionInstrument.UpdateDoubleField(fieldList, changes, currencyOptionInstrument.DepositRateFromCurField, depositRateFromCurrency.DoubleValue, Field.DataQuality.Realtime);
        }
        if (depositRateToCurrency.Update || (simulateTickUpdate && !depositRateToCurrency.IsNaN))
        {
          currencyOptionInstrument.UpdateDoubleField(fieldList, changes, currencyOptionInstrument.DepositRateToCurField, depositRateToCurrency.DoubleValue, Field.DataQuality.Realtime);
        }

        if (currencyOptionInstrument.DefaultStrike == true)
        {
          if (defStrike.Update || (simulateTickUpdate && !defStrike.IsNaN))
          {
            currencyOptionInstrument.UpdateDoubleField(fieldList, changes, currencyOptionInstrument.StrikeField, defStrike.DoubleValue + currencyOptionInstrument.Increment, Field.DataQuality.Realtime);
          }
        }

        if (currencyOptionInstrument.DefaultStrike == false)
        {
          currencyOptionInstrument.UpdateDoubleField(fieldList, changes, currencyOptionInstrument.StrikeField, currencyOptionInstrument.StrikeField.DoubleValue, Field.DataQuality.Realtime);
        }
      }

      /// <summary>
      /// When simulating, all four date fields are copied to the instrument. Otherwise only the one
      /// date field that changed is copied.
      /// </summary>
      private void UpdateFixedFieldForOneInstrument(FieldList fieldList, List<FieldCache.FieldCacheChange> changes, CurrencyOptionParameterInstrument currencyOptionInstrument, Field field, bool simulateTickUpdate)
      {
        if (simulateTickUpdate)
        {
          InitField(currencyOptionInstrument.Instrument, this.calculationDate, fieldList, changes);
          InitField(currencyOptionInstrument.Instrument, this.maturityDate, fieldList, changes);
          InitField(currencyOptionInstrument.Instrument, this.days, fieldList, changes);
          InitField(currencyOptionInstrument.Instrument, this.valutaId, fieldList, changes);
        }
        else
        {
          InitField(currencyOptionInstrument.Instrument, field, fieldList, changes);
        }
      }

      /// <summary>
      /// Copies a valid date field onto the target instrument, with Realtime quality. With a change
      /// list it appends a push change and returns null. Without one it fills the target's cache
      /// field, adds it to fieldList and returns it. Invalid or null fields give null.
      /// </summary>
      private Field InitField(string instrument, Field field, FieldList fieldList, List<FieldCache.FieldCacheChange> changes)
      {
        if ((Field)field != null && field.HasValidValue)
        {
          if (changes != null)
          {
            changes.Add(new FieldCache.FieldCacheChange(instrument, field.MetaData.Id, field.Value, Field.DataQuality.Realtime, Field.DataMode.Push));
          }
          else
          {
            // Vor dem Einfügen muss eine Kopie des Feldes erstellt werden, 
            // da das Feld im Table und dem entsprechendem Beamten/Betreuern 
            // gesetzt wird. Wird ein Feld im Cache geändert, werden automatisch die
            // jeweiligen Zeilen angepasst. Jede Zeile wird entsprechend in der 
            // Screenansicht angepasst. Tritt auch nicht zu Problemen.
            Field newField = provider.FieldCache[instrument, field.MetaData];
            newField.Value = field.Value;
            newField.Quality = field.Quality;
            fieldList.Add(newField);

            return newField;
          }
        }
        return null;
      }

      /// <summary>
      /// Looks for the user field's source instrument in the change event and takes the first of
      /// its field ids, in array order, whose value is neither zero nor NaN. With ids "80" and
      /// "122" holding 0 and 2.5, it takes 2.5. If no id qualifies, the previous value stays.
      /// </summary>
      private void SetFieldValueToUserField(CurrencyOptionUserField userField, FieldCache.FieldCacheChangedEventArgs e)
      {
        FieldList fieldList;
        if ((userField.Instrument != null) && e.Fields.TryGetValue(userField.Instrument, out fieldList))
        {
          foreach (string fieldId in userField.FieldIds)
          {
            if (fieldList.Contains(fieldId))
            {
              double userFieldValue = fieldList.Find(fieldId).DoubleValue;
              if (!(double.IsNaN(userFieldValue) || userFieldValue == 0))
              {
                userField.DoubleValue = userFieldValue;
                return;
              }
            }
          }
        }
      }

      /// <summary>
      /// Runs as the cache is about to apply a batch. It updates the analytics dates when the batch
      /// touches them. For dynamic requests it feeds the user fields and, when the timer is off,
      /// computes at once. For fixed requests it copies the changed date fields to every
      /// instrument, and failures are only logged.
      /// </summary>
      protected override void OnFieldCacheChanging(object sender, FieldCache.FieldCacheChangedEventArgs e)
      {
        try
        {
          FieldList dateFieldList;
          if (!e.Fields.TryGetValue(dateInstrument, out dateFieldList))
          {
            dateFieldList = new FieldList();
          }

          if (dateFieldList.Contains(CurrencyOptionConstants.CalculationDateFieldId))
          {
            currencyOptionAnalytics.CalculationDate = calculationDate.DateTimeValue;
          }

          if (dateFieldList.Contains(CurrencyOptionConstants.MaturityDateFieldId))
          {
            currencyOptionAnalytics.MaturityDate = maturityDate.DateTimeValue;
          }

          // The instruments are copied into a list and passed on, so the calculation works on a
          // snapshot of the dictionary values.
          List<CurrencyOptionParameterInstrument> instrumentList = new List<CurrencyOptionParameterInstrument>();
          foreach (CurrencyOptionParameterInstrument instrument in currencyOptionInstruments.Values)
          {
            instrumentList.Add(instrument);
          }

          if (isDynamic)
          {
            SetFieldValueToUserField(spotPrice, e);
            SetFieldValueToUserField(volaBid, e);
            SetFieldValueToUserField(volaAsk, e);
            SetFieldValueToUserField(depositRateFromCurrency, e);
            SetFieldValueToUserField(depositRateToCurrency, e);
            if (defStrike != null)
            {
              SetFieldValueToUserField(defStrike, e);
            }

            // An interval of zero or less means the timer is stopped, so results are added to this
            // same event instead of waiting for CalculateFields.
            if (provider.TimerInterval <= 0)
            {
              SetValuesForCalculateFields(e, null, instrumentList);
            }
          }
          else
          {
            foreach (CurrencyOptionParameterInstrument param_instrument in instrumentList)
            {
              FieldList paramFieldList;
              bool isExists = true;
              if (!e.Fields.TryGetValue(param_instrument.Instrument, out paramFieldList))
              {
                paramFieldList = new FieldList();
                isExists = false;
              }
              foreach (Field dateField in dateFieldList.ToArray()) // JIRA No. 2875 if not toArray() an exception is thrown - FieldList was changed during enumeration
              {
                UpdateFixedFieldForOneInstrument(paramFieldList, null, param_instrument, dateField, false);
              }
              // A new list is attached to the event only if something was written into it, so
              // instruments without changes add no empty entries.
              if (isExists == false && paramFieldList.Count > 0)
              {
                e.Fields.Add(param_instrument.Instrument, paramFieldList);
              }
            }
          }
        }
        catch (Exception exception)
        {
          AppUtils.Logger.Info("CurrencyOptionRequest: Fehler beim OnFieldCacheBeforeChanged (" + exception.Message + ").");
        }
      }

      /// <summary>
      /// Works in two modes. In event mode, with changes null, output goes into the event's
      /// per-instrument lists. In timer mode, with e null, it goes into the change list. There
      /// isExists stays true, so the final check never reads the null paramFieldList.
      /// </summary>
      private void SetValuesForCalculateFields(FieldCache.FieldCacheChangedEventArgs e, List<FieldCache.FieldCacheChange> changes, List<CurrencyOptionParameterInstrument> instruments)
      {
        foreach (CurrencyOptionParameterInstrument param_instrument in instruments)
        {
          FieldList paramFieldList = null;
          bool isExists = true;
          if (changes == null && !e.Fields.TryGetValue(param_instrument.Instrument, out paramFieldList))
          {
            paramFieldList = new FieldList();
            isExists = false;
          }
          // Basis fields are rewritten only when at least one user field received a new value
          // since the last pass.
          if (spotPrice.Update || depositRateFromCurrency.Update || depositRateToCurrency.Update || volaBid.Update || volaAsk.Update || (defStrike != null && defStrike.Update))
          {
            UpdateDoubleBasisFieldsForOneInstrument(paramFieldList, changes, param_instrument, false);
          }

          if (CanBeCalculate)
          {
            param_instrument.CalculateFieldValue(paramFieldList, changes, currencyOptionAnalytics);
            if (param_instrument.IsRecapReceived == false)
            {
              RemovePendingRecap(param_instrument.Instrument, true);
            }
          }
          else
          {
            // While inputs are incomplete, the instrument updates its message field instead of
            // calculated values.
            param_instrument.UpdateMessageField(paramFieldList, changes);
          }
          if (isExists == false && paramFieldList.Count > 0)
          {
            e.Fields.Add(param_instrument.Instrument, paramFieldList);
          }
        }
        // The flags are cleared after the loop and not per instrument, so every instrument sees
        // the same set of updated inputs.
        spotPrice.Update = false;
        volaBid.Update = false;
        volaAsk.Update = false;
        depositRateToCurrency.Update = false;
        depositRateFromCurrency.Update = false;
        if (defStrike != null)
        {
          defStrike.Update = false;
        }

      }

      /// <summary>
      /// Called by the provider's timer. It gathers results for every instrument into one change
      /// list and enters them into the cache as a single Update.
      /// </summary>
      public void CalculateFields()
      {
        List<FieldCache.FieldCacheChange> changes = new List<FieldCache.FieldCacheChange>();
        List<CurrencyOptionParameterInstrument> instruments = new List<CurrencyOptionParameterInstrument>();
        foreach (CurrencyOptionParameterInstrument instrument in currencyOptionInstruments.Values)
        {
          instruments.Add(instrument);
        }
        SetValuesForCalculateFields(null, changes, instruments);

        if (changes.Count > 0)
        {
          provider.FieldServer.FieldCache.Add(changes, FieldCache.FieldCacheChangeType.Update);
        }
      }

      /// <summary>
      /// Once the consumer's own recap has arrived, pending recaps for the outputs can be cleared
      /// as well.
      /// </summary>
      protected override void OnRecapReceived()
      {
        base.OnRecapReceived();

        RemovePendingRecap();
      }

      /// <summary>
      /// Acts only on dynamic requests. With simulateRecap it clears at once. Otherwise it clears
      /// only if some instrument of this request already has IsRecapReceived set, which is checked
      /// under lock (cb). The dictionary indexer throws for an unregistered instrument, so callers
      /// pass registered ones only.
      /// </summary>
      protected void RemovePendingRecap(string instrument, bool simulateRecap)
      {
        CurrencyOptionFieldProvider provider = this.Provider;
        bool isPendingRecap = false;

        CurrencyOptionParameterInstrument currencyOptionInstrument = currencyOptionInstruments[instrument];

        if (provider != null && currencyOptionInstrument != null && isDynamic)
        {
          if (!simulateRecap)
          {
            lock (provider.cb) // Einfuegen wg. DivisionByZero-Fehler
            {
              foreach (CurrencyOptionParameterInstrument parameterInstrument in this.currencyOptionInstruments.Values)
              {
                if (parameterInstrument.IsRecapReceived)
                {
                  isPendingRecap = true;
                  break;
                }
              }
            }
          }
          if (isPendingRecap | simulateRecap)
          {
            provider.FieldServer.AddRequestedOnceInstrument(currencyOptionInstrument.Instrument);
            // Iterates a copy of the instrument's fields while removing their pending recaps.
            foreach (Field field in currencyOptionInstrument.Fields.ToArray())
            {
              provider.FieldServer.PendingRecaps.Remove((FieldProvider)this.Provider, instrument, field.MetaData.Id);
            }
            currencyOptionInstrument.IsRecapReceived = true;
          }
        }
      }

      /// <summary>
      /// Dynamic requests clear every instrument still waiting, in the same steps as the overload
      /// above. Fixed requests remove the pending recap of each requested field id of each
      /// requested instrument.
      /// </summary>
      protected void RemovePendingRecap()
      {
        CurrencyOptionFieldProvider provider = this.Provider;
        if (provider != null)
        {
          if (isDynamic)
          {
            foreach (CurrencyOptionParameterInstrument currencyOptionInstrument in this.currencyOptionInstruments.Values)
            {
              if (!currencyOptionInstrument.IsRecapReceived)
              {
                provider.FieldServer.AddRequestedOnceInstrument(currencyOptionInstrument.Instrument);
                foreach (Field field in currencyOptionInstrument.Fields.ToArray())
                {
                  provider.FieldServer.PendingRecaps.Remove((FieldProvider)this.Provider, currencyOptionInstrument.Instrument, field.MetaData.Id);
                }
                currencyOptionInstrument.IsRecapReceived = true;
              }
            }
          }
          else
          {
            foreach (string instrument in this.requestInstruments.Keys)
            {
              foreach (string fieldId in this.requestInstruments[instrument].ToArray())
              {
                provider.FieldServer.PendingRecaps.Remove((FieldProvider)this.Provider, instrument, fieldId);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Starts at -1, so the constructor's first assignment counts as a change unless the setting is
    /// itself -1.
    /// </summary>
    private int timerInterval = -1;

    /// <summary>
    /// The timer is created before TimerInterval is assigned, because the setter stops, ticks and
    /// restarts it.
    /// </summary>
    public CurrencyOptionFieldProvider(DataContext context, FieldServer fieldServer)
      : base(fieldServer)
    {
      // Registers CurrencyOptionRequest with the cache's ChangingDependencies against the cross
      // rate and simple interpolation request types.
      this.FieldCache.ChangingDependencies.Add(typeof(CurrencyOptionRequest), typeof(CrossRateFieldProvider.CrossRateRequest));
      this.FieldCache.ChangingDependencies.Add(typeof(CurrencyOptionRequest), typeof(SimpleInterpolationFieldProvider.SimpleInterpolationRequest));

      this.context = context;

      timer = new System.Windows.Forms.Timer();
      timer.Tick += new EventHandler(timer_Tick);

      // A configured value of zero or less leaves the timer stopped and switches dynamic requests
      // to immediate calculation in OnFieldCacheChanging.
      TimerInterval = AppUtils.Settings.GetInt(regulatorIntervalId, 1000);
    }

    /// <summary>
    /// Recalculates every dynamic request under lock (cb). It iterates a copied list of requests
    /// rather than the dictionary itself.
    /// </summary>
    private void timer_Tick(object sender, EventArgs e)
    {
      lock (cb)
      {
        List<CurrencyOptionRequest> requestList = new List<CurrencyOptionRequest>();

        foreach (CurrencyOptionRequest request in this.requests.Values)
        {
          requestList.Add(request);
        }

        foreach (CurrencyOptionRequest request in requestList)
        {
          if (request.IsDynamic)
          {
            request.CalculateFields();
          }
        }
      }
    }

    /// <summary>
    /// The setter acts only on a real change. It stops the timer, and for a positive value runs one
    /// tick at once before restarting with the new interval. For example, going from 1000 to 500
    /// stops, ticks, sets 500 and starts, while going to 0 stops and stays stopped.
    /// </summary>
    public int TimerInterval
    {
      get { return timerInterval; }
      set
      {
        if (timerInterval != value)
        {
          timer.Stop();
          timerInterval = value;
          if (timerInterval > 0)
          {
            timer_Tick(this, EventArgs.Empty);
            timer.Interval = timerInterval;
            timer.Start();
          }
        }
      }
    }

    public override string Id
    {
      get { return ProviderId; }
    }

    /// <summary>
    /// Left empty, so this provider registers no metadata of its own.
    /// </summary>
    protected override void InitializeMetaData()
    {
    }

    /// <summary>
    /// Accepts the field only if the instrument parses and the field id is dynamic or fixed.
    /// Otherwise it calls the two-argument RemovePendingRecap for it and creates no request. Errors
    /// are logged and not rethrown.
    /// </summary>
    protected override void OnFieldAdded(FieldRequest request)
    {
      string instrument = request.Instrument;

      CurrencyOptionRequest currencyOptionRequest = null;

      try // Potenzielle Fehlerquelle unbekannt
      {
        lock (cb)
        {
          if (CurrencyOptionUtils.TryParseInstrument(request.Instrument))
          {
            if (CurrencyOptionMetaData.IsDynamicFieldId(request.FieldId) || CurrencyOptionMetaData.IsFixedFieldId(request.FieldId))
            {
              // The id is the instrument id followed by the parameter set, so two field ids with
              // the same parameter set on one instrument reach the same request.
              string requestId = GetRequestId(instrument, request.FieldId);
              if (!this.requests.TryGetValue(requestId, out currencyOptionRequest))
              {
                // Create returns null for an unparsable instrument. Nothing is stored then, and
                // the field id is not registered.
                currencyOptionRequest = CurrencyOptionRequest.Create(this.context, instrument, this, request.Update, request.FieldId);
                if (currencyOptionRequest != null)
                {
                  this.requests.Add(requestId, currencyOptionRequest);
                }
              }

              if (currencyOptionRequest != null)
              {
                currencyOptionRequest.AddRequestFieldId(instrument, request.FieldId);
              }
            }
            else
            {
              RemovePendingRecap(request.Instrument, request.FieldId);
            }
          }
          else
          {
            RemovePendingRecap(request.Instrument, request.FieldId);
          }
        }
      }
      catch (Exception exception)
      {
        AppUtils.Logger.Info("Fehler in CurrencyOptionFieldProvider.OnFieldAdded. Instrument: " + request.Instrument + " FieldId: " + request.FieldId + ".");
        AppUtils.Logger.Info("Exception: " + exception.ToString());
      }
    }

    /// <summary>
    /// Applies the same parsing and field id checks as OnFieldAdded. It disposes and forgets the
    /// request only when RemoveRequestFieldId reports that its last field id is gone.
    /// </summary>
    protected override void OnFieldRemoved(FieldRequest request)
    {
      string instrument = request.Instrument;

      lock (currentInstrumentsLock)
      {
        lock (cb)
        {
          Currency currency1;
          Currency currency2;
          RequestValutaInfo valutaInfo;
          string rateDate;
          string currency;

          if (CurrencyOptionUtils.TryParseInstrument(request.Instrument, out currency1, out currency2, out valutaInfo, out rateDate, out currency))
          {
            if (CurrencyOptionMetaData.IsDynamicFieldId(request.FieldId) || CurrencyOptionMetaData.IsFixedFieldId(request.FieldId))
            {
              CurrencyOptionRequest currencyOptionRequest;

              string requestId = GetRequestId(instrument, request.FieldId);
              if (this.requests.TryGetValue(requestId, out currencyOptionRequest))
              {
                if (currencyOptionRequest.RemoveRequestFieldId(instrument, request.FieldId))
                {
                  currencyOptionRequest.Dispose();
                  this.requests.Remove(requestId);
                  MarketManager.Core.AppUtils.Logger.Info("this.requests.Remove(" + requestId + ")");
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// True only when a request exists for this pair and at least one field it consumes, grouped by
    /// instrument in GetFields, is MsApi-dependent according to FieldServer.
    /// </summary>
    protected internal override bool IsMsApiDependent(string instrument, string fieldId)
    {
      string requestId = GetRequestId(instrument, fieldId);
      CurrencyOptionRequest request;
      return requests.TryGetValue(requestId, out request) && request.GetFields().Any(p => p.Value.Any(q => FieldServer.IsMsApiDependent(p.Key, q.MetaData)));
    }

    /// <summary>
    /// Must match the id that OnFieldAdded used, or OnFieldRemoved and IsMsApiDependent would miss
    /// the request.
    /// </summary>
    private string GetRequestId(string instrument, string fieldId)
    {
      return CurrencyOptionUtils.InstrumentId(instrument) + CurrencyOptionMetaData.GetParameterSet(fieldId);
    }

    /// <summary>
    /// Stops and unhooks the timer before disposing it, so no tick can run on a disposed provider,
    /// and then disposes the base.
    /// </summary>
    public override void Dispose()
    {
      timer.Stop();
      timer.Tick -= new EventHandler(timer_Tick);
      timer.Dispose();
      timer = null;

      base.Dispose();
    }
  }
  #endregion
}
