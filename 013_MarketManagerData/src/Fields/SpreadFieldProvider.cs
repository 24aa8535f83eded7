using System;
using System.Linq;
using System.Collections.Generic;
using MarketManager.Core;
using MarketManager.Data.Common;

namespace MarketManager.Data.Fields
{
  /// <summary>
  /// Publishes a spread instrument whose value is the difference of two source yields scaled by
  /// 100, plus date and time fields, computed from recaps and cache updates of the two source
  /// instruments.
  /// </summary>
  internal sealed class SpreadFieldProvider : FieldProviderByInstrument
  {
    /// <summary>
    /// Innere Klasse, welche die Anfrage für ein einzelnes Spread Instrument one dimensional modelliert.
    /// </summary>
    private class SpreadRequest : FieldsConsumer
    {
      #region SpreadInstrument
      /// <summary>
      /// Zugriff auf ein Instrument des Spreads (Subtrahend oder Minuend)
      /// </summary>
      private class SpreadInstrumentAccessor
      {
        //Zugriffsschnitstelle mit ISpreadInstrument.
        private ISpreadInstrument spreadInstrument;
        //Felder für die Feldschnittstelle
        private Field valueField, dateField, timeField;

        //Initialisierung des SpreadInstrument Accesor mit einem ISpreadInstrument und einem FieldProvider. 
        //Mit den Angaben in der ISpreadInstrument Schnittstelle werden die Felder aus dem FieldProvider
        //geladen.
        internal SpreadInstrumentAccessor(ISpreadInstrument initInstrument, FieldProvider fieldProvider)
        {
          // The source fields are looked up once here; a null field from the cache stays null and
          // is skipped when requesting, but the value and time fields are dereferenced later in
          // the calculation.
          spreadInstrument = initInstrument;
          valueField = fieldProvider.FieldCache[initInstrument.Instrument, initInstrument.ValueFieldId];
          dateField = fieldProvider.FieldCache[initInstrument.Instrument, initInstrument.DateFieldId];
          timeField = fieldProvider.FieldCache[initInstrument.Instrument, initInstrument.TimeFieldId];
        }

        internal ISpreadInstrument SpreadInstrument => spreadInstrument;

        internal string Instrument => spreadInstrument.Instrument;

        internal string ValueFieldId => spreadInstrument.ValueFieldId;

        internal string DateFieldId => spreadInstrument.DateFieldId;

        internal string TimeFieldId => spreadInstrument.TimeFieldId;

        internal Field ValueField => valueField;

        internal Field DateField => dateField;

        internal Field TimeField => timeField;

        /// <summary>
        /// Eigentlicher Wert als double bzw. double.NaN, wenn nicht vorhanden.
        /// </summary>
        internal double Value => valueField.DoubleValue;

        /// <summary>
        /// Datum als DateTime im Format DateTime.Date wenn nicht vorhanden DateTime.Today.
        /// </summary>
        internal DateTime Date => dateField == null ? DateTime.Today : dateField.DateTimeValue;

        /// <summary>
        /// Zeit als DateTime wenn nicht vorhanden DateTime.Now.
        /// </summary>
        internal DateTime Time => timeField == null ? DateTime.Now : timeField.DateTimeValue;
      }
      #endregion

      private string instrument;
      private SpreadFieldProvider provider;
      private bool update;

      //Accessors für beide Instrumente eines Spreads.
      private SpreadInstrumentAccessor minuendInstrument;
      private SpreadInstrumentAccessor subtrahendInstrument;
      
      //Felder des zu berechnenden Spread Instruments. Hierüber soll die Berechnung des Wertes für den Spread laufen.
      private Field valueField, dateField, timeField;

      private string beforeChangedInstrument;
      private bool isSpreadRequestDisposed = false;
      private bool instrumentValid = true;

      /// <summary>
      /// Initialize runs inside the constructor, so a request whose instrument cannot be parsed
      /// still exists briefly and must be disposed by Create.
      /// </summary>
      protected SpreadRequest(DataContext context, string instrument, SpreadFieldProvider provider, bool update) 
        : base(context, provider.FieldServer, false, true)
      {
        this.instrument = instrument;
        this.provider = provider;
        this.update = update;
        Initialize();
      }

      #region Properties
      /// <summary>
      /// Der Basis-Instrumentname dieser Anfrage.
      /// </summary>
      public string Instrument => instrument;

      private bool IsValid => instrumentValid;
      #endregion

      /// <summary>
      /// Erzeugt eine neue SpreadRequest falls die interne Überprüfung gültig ist.
      /// </summary>
      internal static SpreadRequest Create(DataContext context, string instrument, SpreadFieldProvider provider, bool update)
      {
        // Create is the only intended way to build a request: an invalid instrument yields null
        // after disposing the half-built consumer.
        SpreadRequest request = new SpreadRequest(context, instrument, provider, update);
        if (request.IsValid == true)
        {
          return request;
        }
        else
        {
          request.Dispose();
          return null;
        }
      }

      #region Handhabung der Subtrahend/Minuend SpreadInstrument Accessor

      private void Initialize()
      {
        ISpreadInstrument subtrahendInstrumentInterface, minuendInstrumentInterface;
        string instrumentParseErrorMessage;

        //versuchen den Request Instrument String im ISpreadInstrument Format zu parsen. 
        //Wenn das Instrument erfolgreich interpretiert wurde, wird es in den Intern statischen
        //SpreadInstrumentAccessor geladen. 
        //→ In diesen werden Subtrahend und Minuend gekapselt.
        if (SpreadUtils.TryParseRequestedInstrument(instrument, out subtrahendInstrumentInterface, out minuendInstrumentInterface, out instrumentParseErrorMessage))
        {
          // Both accessors must exist before the spread fields and the source subscription are set
          // up, because RequestSourceFields reads their fields.
          subtrahendInstrument = new SpreadInstrumentAccessor(subtrahendInstrumentInterface, provider);
          minuendInstrument = new SpreadInstrumentAccessor(minuendInstrumentInterface, provider);
          InitializeInstrumentFields();
          UpdateSecurityTypeCache();
          RequestSourceFields();
        }
        else
        {
          //wenn die Instrumentinterpretation nicht erfolgreich verlaufen ist, gibt es einen Information Log Eintrag.
          AppUtils.Logger.Info($"SpreadRequest: Instrument '{instrument}' konnte nicht interpretiert werden.");
          if (!string.IsNullOrEmpty(instrumentParseErrorMessage))
          {
            AppUtils.Logger.Info(instrumentParseErrorMessage);
          }
          //und der Spread wird als ungültiges Instrument markiert.
          instrumentValid = false;
        }
      }

      private void InitializeInstrumentFields()
      {
        FieldCache cache = provider.FieldCache;
        
        // The spread's own fields always use the provider's fixed ids, independent of the field
        // ids named in the parsed instrument.
        valueField = cache[Instrument, yieldFieldId];
        dateField = cache[Instrument, dateFieldId];
        timeField = cache[Instrument, timeFieldId];
      }

      private void UpdateSecurityTypeCache()
      {
        SecurityTypeCache securityTypeCache = provider.FieldServer.SecurityTypeCache;
        // The check and the insert run under the cache's lock so a type already stored for this
        // instrument is never overwritten.
        lock (securityTypeCache.SyncRoot)
        {
          if (!securityTypeCache.Contains(instrument))
          {
            securityTypeCache[instrument] = SecType.Spread;
          }
        }
      }

      private void RequestSourceFields()
      {
        List<Field> fields = new List<Field>();
        // Fields missing from the cache are left out, so a source without a date or time field is
        // still subscribed by its remaining fields.
        AddToFieldList(minuendInstrument, fields);
        AddToFieldList(subtrahendInstrument, fields);
        Add(fields);
      }

      private void AddToFieldList(SpreadInstrumentAccessor spreadInstrument, List<Field> fields)
      {
        if (spreadInstrument.ValueField != null)
        {
          fields.Add(spreadInstrument.ValueField);
        }
        if (spreadInstrument.DateField != null)
        {
          fields.Add(spreadInstrument.DateField);
        }
        if (spreadInstrument.TimeField != null)
        {
          fields.Add(spreadInstrument.TimeField);
        }
      }
      #endregion

      
      #region Berechnung der Preisinformationen
      /// <summary>
      /// Zentrale Funktion zur Berechnung der Spread-Felder.
      /// 
      /// <para>Anhand der vorhandenen Eingangsfelder wird, unter Berücksichtigung der Datenquality, der zu berechnende Wert
      /// für den Spread neu gesetzt.</para>
      /// </summary>
      private List<FieldCache.FieldCacheChange> CalculateSpreadFields(FieldList minuendFieldList, FieldList subtrahendFieldList, FieldList resultFieldList)
      {
        // Returns null when nothing is to be published; callers only push changes when the list is
        // non-null.
        List<FieldCache.FieldCacheChange> fieldChanges = null;

        //Es kann nur gerechnet werden, wenn Minuend oder Subtrahend im Datacontainer enthalten sind.
        //Das ist man im Falle eine Recaps bzw. eines FieldCacheChangedEvents der Fall.
        if (minuendFieldList != null || subtrahendFieldList != null)
        {
          double bidValue = double.NaN;

          //Datacontainer, welche die Änderung des jeweiligen Instrumentes enthalten, decken 
          //bei einzelnen Events nicht immer den kompletten Spread ab.
          //Falls also keine Datacontainer geliefert werden gibt es als Rückfall auf keinen Fall einen FieldProviderChange

          minuendFieldList = minuendFieldList ?? new FieldList();
          subtrahendFieldList = subtrahendFieldList ?? new FieldList();

          bool minuendValueFieldPresent = minuendFieldList.Contains(minuendInstrument.ValueFieldId);
          bool subtrahendValueFieldPresent = subtrahendFieldList.Contains(subtrahendInstrument.ValueFieldId);

          // An update that touches neither source value field, such as a date-only change,
          // produces no spread change.
          if (minuendValueFieldPresent || subtrahendValueFieldPresent)
          {
            //Spread wird nur berechnet, wenn Minuend und Subtrahend gültige Werte haben.
            if (minuendInstrument.ValueField.HasValidValue && subtrahendInstrument.ValueField.HasValidValue)
            {
              // Example: minuend 4.25 and subtrahend 3.90 give (4.25 - 3.90) * 100 = 35.0. If
              // either side is invalid the value stays NaN and nothing is published.
              bidValue = (minuendInstrument.Value - subtrahendInstrument.Value) * 100d;
            }

            //Fieldchanges erzeugen, wenn ein gültiger Wert vorhanden ist.
            if (!double.IsNaN(bidValue))
            {
              fieldChanges = new List<FieldCache.FieldCacheChange>();

              //Die Datenqualität wird anhand des vorhandenen Instrumentes ermittelt.
              Field.DataQuality dataQuality = (minuendValueFieldPresent ? minuendInstrument.ValueField : subtrahendInstrument.ValueField).Quality;

              //Digits des Spreads bestimmen.
              int digits = Math.Max(minuendInstrument.ValueField.Digits, subtrahendInstrument.ValueField.Digits);
              // Scaling by 100 moves the decimal point two places, so the spread shows two fewer
              // digits, but at least one. Example: source digits 3 give spread digits 1. The
              // change itself still carries the unreduced digit count.
              valueField.Digits = Math.Max(1, digits - 2);

              //FieldChanges hinzufügen. Die Änderungen beinhalten die Berechnung der Zeitstempel des Spreads. 
              AddChange(fieldChanges, valueField, bidValue, dataQuality, digits);

              AddChangeDateTime(fieldChanges, minuendValueFieldPresent, dataQuality);
            }
          }
        }
        return fieldChanges;
      }

      private void AddChangeDateTime(List<FieldCache.FieldCacheChange> changes, bool minuendValueFieldPresent, Field.DataQuality dataQuality)
      {
        DateTime bestDateTime;
        DateTime bestTime;

        //Optimalen Zeitstempel ermitteln 
        if (minuendValueFieldPresent == true)
        {
          // The date of the spread is taken from the source date field and the time from the
          // source time field, preferring the side whose value changed.
          bestDateTime = minuendInstrument.Date;
          bestTime = minuendInstrument.Time;
        }
        else
        {
          bestDateTime = subtrahendInstrument.Date;
          bestTime = subtrahendInstrument.Time;
        }

        //Zeitstempel als Field
        AddChange(changes, dateField, bestDateTime, dataQuality);
        AddChange(changes, timeField, bestTime, dataQuality);
      }
      #endregion

      #region Überschriebene Methoden
      private void RemovePendingRecap()
      {
        // The provider is read once into a local so every step below works on the same reference.
        SpreadFieldProvider currentProvider = provider; //für konsistente Auswertung provider lokal kopieren.
        if (currentProvider != null)
        {
          currentProvider.fieldServer.AddRequestedOnceInstrument(Instrument);
          currentProvider.fieldServer.PendingRecaps.Remove(provider, Instrument);

          //Nachdem der Recap empfangen wurde, wird das Instrument zu der Liste der Instrumente hinzugefügt, 
          //für die ein Recap empfangen wurde.
          lock (currentProvider.currentInstrumentsLock)
          {
            // The list stays free of duplicates so one removal in OnInstrumentRemoved clears the
            // entry.
            if (!currentProvider.currentInstruments.Contains(Instrument))
            {
              currentProvider.currentInstruments.Add(Instrument);
            }
          }
        }
      }

      protected override void OnRecapReceived()
      {
        base.OnRecapReceived();
        // The pending recap is cleared and the instrument marked current even when the request is
        // already disposed or invalid.
        RemovePendingRecap();

        if (!isSpreadRequestDisposed && IsValid)
        {
          // On a recap all three source fields of both sides are passed, so the spread is computed
          // from the current cache state.
          FieldList minuendFieldList = BuildSpreadFieldList(minuendInstrument);
          FieldList subtrahendFieldList = BuildSpreadFieldList(subtrahendInstrument);

          List<FieldCache.FieldCacheChange> fieldChanges = CalculateSpreadFields(minuendFieldList, subtrahendFieldList, null);
          
          //nur wenn Berechnung überhaupt geklappt hat die Änderungen übermitteln.
          if (fieldChanges != null)
          {
            //Fieldchanges übergeben:
            provider.FieldCache.Add(fieldChanges, FieldCache.FieldCacheChangeType.Recap);
          }
        }
      }

      protected override void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
      {
        if (IsValid)
        {
          FieldList minuendFieldList = null, subtrahendFieldList = null;
          string changedInstrument = CreateDataFromEvent(e, out minuendFieldList, out subtrahendFieldList);

          List<FieldCache.FieldCacheChange> fieldChanges = CalculateSpreadFields(minuendFieldList, subtrahendFieldList, null);
          //nur wenn Berechnung überhaupt geklappt hat die Änderungen übermitteln.
          if (fieldChanges != null)
          {
            SetBeforeChangedInstrument(changedInstrument);
            //Fieldchanges übergeben:
            provider.FieldCache.Add(fieldChanges, FieldCache.FieldCacheChangeType.Update);
          }
          // The base handler runs after the spread changes are added, and only for valid requests.
          base.OnFieldCacheChanged(sender, e);
        }
      }
      #endregion

      private string CreateDataFromEvent(FieldCache.FieldCacheChangedEventArgs data, out FieldList minuendFieldList, out FieldList subtrahendFieldList)
      {

        string changedInstrument = "";

        // If both sources appear in the same event, the subtrahend wins as the reported changed
        // instrument; if neither appears the result is an empty string.
        if (data.Fields.TryGetValue(minuendInstrument.Instrument, out minuendFieldList))
        {
          changedInstrument = minuendInstrument.Instrument;
        }

        if (data.Fields.TryGetValue(subtrahendInstrument.Instrument, out subtrahendFieldList))
        {
          changedInstrument = subtrahendInstrument.Instrument;
        }

        return changedInstrument;
      }

      #region Hilfsfunktionen
      private void AddChange(List<FieldCache.FieldCacheChange> changes, Field field, double value, Field.DataQuality dataQuality, int digits)
      {
        // NaN values are dropped so no change with an undefined value is ever added.
        if (!double.IsNaN(value))
        {
          FieldCache.FieldCacheChange change = new FieldCache.FieldCacheChange(instrument, field.MetaData.Id, value, dataQuality, Field.DataMode.Pull, digits);
          changes.Add(change);
        }
      }

      private void AddChange(List<FieldCache.FieldCacheChange> changes, Field field, DateTime? value, Field.DataQuality dataQuality)
      {
        if (value.HasValue)
        {
          FieldCache.FieldCacheChange change = new FieldCache.FieldCacheChange(instrument, field.MetaData.Id, value.Value, dataQuality, Field.DataMode.Pull);
          changes.Add(change);
        }
      }

      private void SetBeforeChangedInstrument(string instrument)
      {
        // The changed instrument is only remembered while no recap has yet been received for this
        // spread.
        if (provider != null && provider.fieldServer.IsRequestedOnce(Instrument) == false)
        {
          beforeChangedInstrument = instrument;
        }
      }

      private static FieldList BuildSpreadFieldList(SpreadInstrumentAccessor spreadInstrument)
      {
        FieldList spreadFieldLst = new FieldList();
        spreadFieldLst.Add(spreadInstrument.ValueField);
        spreadFieldLst.Add(spreadInstrument.DateField);
        spreadFieldLst.Add(spreadInstrument.TimeField);
        return spreadFieldLst;
      }
      #endregion

      public override void Dispose()
      {
        // The flag is set before base disposal so a recap arriving meanwhile does not publish
        // changes.
        isSpreadRequestDisposed = true;
        base.Dispose();
      }
    }

    internal const string ProviderId = "Spread";

    /// <summary>
    /// These three ids are the only fields this provider serves, as listed in InitializeMetaData.
    /// </summary>
    internal const string yieldFieldId = "1265";
    internal const string dateFieldId = "25";
    internal const string timeFieldId = "26";

    private DataContext context;

    /// <summary>
    /// Keys distinguish update and one-shot requests for the same instrument, so one instrument can
    /// have two spread requests.
    /// </summary>
    private Dictionary<FieldProviderByInstrument.InstrumentRequest, SpreadRequest> requests = new Dictionary<FieldProviderByInstrument.InstrumentRequest, SpreadRequest>();

    private List<string> currentInstruments = new List<string>();
    private object currentInstrumentsLock = new object();

    public SpreadFieldProvider(DataContext context, FieldServer fieldServer)
      : base(fieldServer)
    {
      this.context = context;
    }

    public override string Id => ProviderId;

    protected override void InitializeMetaData()
    {
      fieldIds = new string[] { yieldFieldId, dateFieldId, timeFieldId };
    }

    protected internal override bool IsMsApiDependent(string instrument, string fieldId)
    {
      SpreadRequest request;
      // An instrument counts as dependent if either its update or its one-shot request is
      // dependent.
      return (requests.TryGetValue(new InstrumentRequest(instrument, true), out request)
        || requests.TryGetValue(new InstrumentRequest(instrument, false), out request))
        && fieldServer.IsMsApiDependent(request);
    }

    protected override void OnInstrumentAdded(InstrumentRequest request)
    {
      base.OnInstrumentAdded(request);

      string instrument = request.Instrument;

      lock (cb)
      {
        SpreadRequest spread;

        // An existing request for the same key is reused; a failed Create leaves no entry, so a
        // later add retries parsing.
        if (!requests.TryGetValue(request, out spread))
        {
          spread = SpreadRequest.Create(context, instrument, this, request.Update);
          if (spread != null)
          {
            requests.Add(request, spread);
          }
        }
      }
    }

    protected override void OnInstrumentRemoved(InstrumentRequest request)
    {
      base.OnInstrumentRemoved(request);

      string instrument = request.Instrument;

      // cb is always taken before the instrument-list lock here, matching the order used by
      // HasCurrentData callers under cb.
      lock (cb)
      {
        lock (currentInstrumentsLock)
        {
          SpreadRequest spread;

          if (requests.TryGetValue(request, out spread))
          {
            spread.Dispose();
            requests.Remove(request);
          }

          // Cached values are removed only when no request of the other kind still holds the
          // instrument.
          if (GetInstruments(!request.Update).ContainsKey(instrument) == false)
          {
            RemoveFromCache(instrument);
          }

          //Wenn die Entfernung für einen Update-Konsument kam, wird überprüft,
          //ob noch eine Update-Anfrage für das Instrument besteht
          if (request.Update)
          {
            InstrumentRequest updateRequest = new InstrumentRequest(request.Instrument, true);
            if (requests.ContainsKey(updateRequest) == false)
            {
              currentInstruments.Remove(instrument);
            }
          }

        }
      }
    }

    protected override bool HasCurrentData(string instrument)
    {
      lock (currentInstrumentsLock)
      {
        return currentInstruments.Contains(instrument);
      }
    }

    public override void Dispose()
    {
      if (requests != null)
      {
        lock (cb)
        {
          // The keys are copied first because disposing and removing while enumerating the
          // dictionary would throw.
          InstrumentRequest[] keys = new InstrumentRequest[requests.Keys.Count];
          requests.Keys.CopyTo(keys, 0);

          for (int i = 0; i < keys.Length; i++)
          {
            InstrumentRequest key = keys[i];
            requests[key].Dispose();
            requests.Remove(key);
          }

          // Setting requests to null makes a second Dispose skip this block.
          requests = null;
        }
      }

      base.Dispose();
    }
  }
}
