/*
 * Supplies a correlation field for instrument keys that name two instruments and a performance
 * period. It parses each added key and publishes 1.0 at once when both instruments are the same.
 * Otherwise it creates a CorrelationRequest that fetches daily long-term series for both
 * instruments, or reuses series already stored in the static RequestedLongtermParams by signature.
 * It then builds a Correlation indicator whose output series pushes each new value into the field
 * cache. While request processing is suspended, new requests wait in a CorrelationRequests batch
 * that is sent in size-limited chunks on resume. A twin key shares the CorrelationRequest of its
 * partner and receives the same value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Raldator.Analytics.Indicators;
using MarketManager.Core;
using Raldator.Common.Data;
using MarketManager.Data.Web;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Data.Fields
{
  /// <summary>
  /// Guards its dictionaries with syncRoot in the add, remove and resume handlers; the static
  /// dictionaries are reassigned by every constructor call.
  /// </summary>
  internal class CorrelationFieldProvider : FieldProviderByInstrument
  {
    /// <summary>
    /// Batch of CorrelationRequest objects collected while request processing is suspended; after
    /// Request has run, Add and Remove throw, so the provider replaces the batch with a new one
    /// after each send.
    /// </summary>
    private class CorrelationRequests
    {
      private WebRequestServer webRequestServer;
      /// <summary>
      /// Set by Request and never reset, so the list indices written into each chunk's UserData
      /// still match the list when the callbacks read them.
      /// </summary>
      private bool requestStarted = false;

      /// <summary>
      /// A request's position in this list is the index used in its parameter sub-ids and in the
      /// offset and count ranges of the chunks.
      /// </summary>
      private List<CorrelationRequest> requests = new List<CorrelationRequest>();



      public CorrelationRequests(WebRequestServer webRequestServer)
      {
        if(null == webRequestServer)
        {
          throw new ArgumentNullException("webRequestServer");
        }
        this.webRequestServer = webRequestServer;
      }

      public void Add(CorrelationRequest request)
      {
        if(requestStarted)
        {
          throw new InvalidOperationException("Request already started.");
        }
        requests.Add(request);
      }

      public void Remove(CorrelationRequest request)
      {
        if(requestStarted)
        {
          throw new InvalidOperationException("Request already started.");
        }
        // Removes only the first entry with the same reference; does nothing when the request is
        // absent.
        for(int i=0;i<requests.Count;i++)
        {
          if(requests[i] == request)
          {
            requests.RemoveAt(i);
            return;
          }
        }
      }

      /// <summary>
      /// Builds the sub-id that ties a parameter block to a request index, for example index 3
      /// gives "3|Instrument1"; filling and reading results must use the same format.
      /// </summary>
      internal static string GetId(int index, string subId)
      {
        return index.ToString() + "|" + subId;
      }

      /// <summary>
      /// Records which requests the chunk covers as {start index, count} and moves offset past
      /// them. For example, a first chunk of 5 requests gets {0, 5} and leaves offset at 5 for the
      /// next chunk.
      /// </summary>
      private void BeginReqest(ref XmlInterfaceRequest<int[]> xmlInterfaceRequest, ref int offset, int count)
      {
        xmlInterfaceRequest.UserData[0] = offset;
        xmlInterfaceRequest.UserData[1] = count;
        offset += count;
        webRequestServer.BeginRequest(xmlInterfaceRequest);
      }

      /// <summary>
      /// Walks all queued requests, adding their parameter blocks to the current XML request and
      /// sending it once it nears the configured limit. Each request adds to count even when all
      /// its signatures were already known and it added no blocks, so the callbacks' index ranges
      /// stay continuous.
      /// </summary>
      public void Request()
      {
        requestStarted = true;
                
        XmlInterfaceRequest<int[]> xmlInterfaceRequest = null;
        int offset = 0;
        int count = 0;


        for(int i=0;i<requests.Count;i++)
        {
          // A new XML request is started only for the first request and after each chunk is sent.
          if(null == xmlInterfaceRequest)
          {
            int[] userData = new int[2];

            xmlInterfaceRequest = new XmlInterfaceRequest<int[]>(LongtermSucceededCallback, LongtermFailedCallback, userData);
            count = 0;
          }

          CorrelationRequest request = requests[i];

          // The return value is not needed here; blocks are added only for signatures not yet in
          // RequestedLongtermParams.
          request.FillParameters(xmlInterfaceRequest, i);

          // A null entry marks a signature as requested. Later requests in this batch, and later
          // OnInstrumentAdded calls, then skip fetching it, while LongtermParametersFrom and
          // LongtermParametersTo still return null until a callback stores the data.
          if(!CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(request.LongtermSignatures[0]))
          {
            CorrelationFieldProvider.RequestedLongtermParams.Add(request.LongtermSignatures[0], null);
          }
          
          if(!CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(request.LongtermSignatures[1]))
          {
            CorrelationFieldProvider.RequestedLongtermParams.Add(request.LongtermSignatures[1], null);
          }
          

          count++;

          // The check runs after each request, and one request adds at most two blocks, so a chunk
          // never exceeds the maximum. With a maximum of 20, a chunk holding 18 blocks takes one
          // more request and is sent at 19 or 20 blocks.
          if(xmlInterfaceRequest.ParametersBlockCount > (xmlInterfaceRequest.Config.ParametersCountMax - 2))
          {
            BeginReqest(ref xmlInterfaceRequest, ref offset, count);

            xmlInterfaceRequest = null;
          }
        }

        // Sends the last chunk, which may be partly filled.
        if(xmlInterfaceRequest != null)
        {
          BeginReqest(ref xmlInterfaceRequest, ref offset, count);
        }

      }

      /// <summary>
      /// Reads this chunk's index range and stores each returned series under the matching
      /// request's signature, replacing the null placeholder.
      /// </summary>
      private void LongtermSucceededCallback(XmlInterfaceRequestBase<int[]> xmlInterfaceRequest)
      {
        int offset = xmlInterfaceRequest.UserData[0];
        int count = xmlInterfaceRequest.UserData[1];

        for (int i = offset; i < offset + count; i++)
        {
          string idInstrument1 = GetId(i, CorrelationRequest.idInstrument1);
          string idInstrument2 = GetId(i, CorrelationRequest.idInstrument2);

          if (xmlInterfaceRequest.Contains(idInstrument1))
          {
            LongtermParameters longtermParameters = (LongtermParameters)xmlInterfaceRequest[GetId(i, CorrelationRequest.idInstrument1)];

            if (!CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(requests[i].LongtermSignatures[0]))
            {
              CorrelationFieldProvider.RequestedLongtermParams.Add(requests[i].LongtermSignatures[0], longtermParameters);
            }
            else
            {
              CorrelationFieldProvider.RequestedLongtermParams[requests[i].LongtermSignatures[0]] = longtermParameters;
            }
          }

          if (xmlInterfaceRequest.Contains(idInstrument2))
          {

            LongtermParameters longtermParameters = (LongtermParameters)xmlInterfaceRequest[GetId(i, CorrelationRequest.idInstrument2)];

            // When the second instrument's result is null, the existing entry for that signature
            // is left in place.
            if (longtermParameters != null)
            {
              if (!CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(requests[i].LongtermSignatures[1]))
              {
                CorrelationFieldProvider.RequestedLongtermParams.Add(requests[i].LongtermSignatures[1], longtermParameters);
              }
              else
              {
                CorrelationFieldProvider.RequestedLongtermParams[requests[i].LongtermSignatures[1]] = longtermParameters;
              }
            }
            
          }
        }

        
        // Starts every registered CorrelationRequest, not only those in this chunk;
        // StartCalculation returns early for requests whose series are still missing or whose
        // correlation already exists.
        foreach(KeyValuePair<string, CorrelationRequest> kvp in CorrelationFieldProvider.correlationRequests) {
          kvp.Value.StartCalculation();
        }

        }

      /// <summary>
      /// For every request in the failed chunk, removes the pending recap entries for its requested
      /// and twin names; the signatures keep their null placeholders.
      /// </summary>
      private void LongtermFailedCallback(XmlInterfaceRequestBase<int[]> xmlInterfaceRequest, Exception ex)
      {
        int offset = xmlInterfaceRequest.UserData[0];
        int count = xmlInterfaceRequest.UserData[1];

        for (int i = offset; i < offset + count; i++)
        {
          requests[i].RemovePendingRecap();
        }
      }

      /// <summary>
      /// Linear search on RequestedInstrument that returns the first match; twin names are not
      /// compared.
      /// </summary>
      internal bool TryGetRequest(string instrumentToSearch, out CorrelationRequest correlationRequest)
      {
        correlationRequest = null;
        foreach(CorrelationRequest corReq in requests)
        {
          if(corReq.RequestedInstrument.Equals(instrumentToSearch))
          {
            correlationRequest = corReq;
            return true;
          }
        }
        return false;
      }

      internal bool ContainsRequest(string instrumentToSearch)
      {
        foreach (CorrelationRequest corReq in requests)
        {
          if (corReq.RequestedInstrument.Equals(instrumentToSearch))
          {
            return true;
          }
        }
        return false;
    }
  }

    /// <summary>
    /// One correlation computation between instrument1 and instrument2. As a FieldsConsumer it can
    /// subscribe to their realtime fields and receive field-cache changes.
    /// </summary>
    private class CorrelationRequest : FieldsConsumer
    {
      /// <summary>
      /// Ordered preference list used by MissingDataValues to choose a substitute input value.
      /// </summary>
      private static List<DataValue> singleDataValuesIfMissing = new List<DataValue>() { DataValue.Close, DataValue.Volume, DataValue.Last, DataValue.Last };

      internal const string idInstrument1 = "Instrument1";
      internal const string idInstrument2 = "Instrument2";

      internal CorrelationFieldProvider provider;
      private string requestedInstrument;
      /// <summary>
      /// Empty when there is no twin; every use checks it with IsNullOrEmpty.
      /// </summary>
      private string twinInstrument = "";
      /// <summary>
      /// History length handed to Correlation. It comes from the provider's per-instrument cache
      /// when present, otherwise from GetWindowSize, and realtime day appends raise it.
      /// </summary>
      private int windowSize;

      private string instrument1;
      private string instrument2;

      private DateTime dateFrom;
      private DateTime dateTo;

      private PerformanceParameter parameter;

      /// <summary>
      /// Sub-id index used when this request is sent on its own through Request; it is only ever
      /// set to 0.
      /// </summary>
      private int requestIndex;
      /// <summary>
      /// Last value taken from the output series; it stays NaN until the first output and is what a
      /// newly linked twin receives.
      /// </summary>
      private double actualCorrelationValue = Double.NaN;

      bool isRealtimeRequest = false;

      private DataSeries retDataSeries = null;

      private PerfMode requestMode;

      public string RequestedInstrument
      {
        get { return requestedInstrument; }
        set { requestedInstrument = value; }
      }

      public string TwinInstrument
      {
        get { return twinInstrument; }
        set { twinInstrument = value; }
      }

      /// <summary>
      /// Series for instrument1 from the shared cache. It is null when no signatures were given,
      /// when the signature is unknown, or while the placeholder is still null.
      /// </summary>
      public LongtermParameters LongtermParametersFrom
      {
        get
        {
          if (longtermSignatures == null)
          {
            return null;
          }

          if (CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(longtermSignatures[0]))
          {
            return CorrelationFieldProvider.RequestedLongtermParams[longtermSignatures[0]];
          }
          else
          {
            return null;
          }

        }
      }
      
      public LongtermParameters LongtermParametersTo
      {
        get
        {
          if (longtermSignatures == null)
          {
            return null;
          }

          if (CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(longtermSignatures[1]))
          {
            return CorrelationFieldProvider.RequestedLongtermParams[longtermSignatures[1]];
          }
          else
          {
            return null;
          }

        }
      }

      public string[] LongtermSignatures
      {
        get { return longtermSignatures; }
      }

      private bool isDisposed = false;
      private string[] longtermSignatures;

      private Correlation correlation = null;

      /// <summary>
      /// Rejects null or empty instrument names and DateTime.MinValue dates. It preloads windowSize
      /// when the provider already holds one for this requested instrument.
      /// </summary>
      public CorrelationRequest(DataContext context, CorrelationFieldProvider provider, string instrument1, string instrument2, DateTime dateFrom, DateTime dateTo, string requestedInstrument, bool isRealTimeRequest, PerfMode requestMode, string[] longtermSignatures, PerformanceParameter parameter)
        : base(context, provider.FieldServer, false, true)
      {
        if (null == provider)
        {
          throw new ArgumentNullException("provider");
        }

        if (String.IsNullOrEmpty(requestedInstrument))
        {
          throw new ArgumentNullException("requestedInstrument");
        }

        if (String.IsNullOrEmpty(instrument1))
        {
          throw new ArgumentNullException("instrument1");
        }

        if (String.IsNullOrEmpty(instrument2))
        {
          throw new ArgumentNullException("instrument2");
        }

        if(DateTime.MinValue == dateFrom)
        {
          throw new ArgumentNullException("dateFrom");
        }

        if(DateTime.MinValue == dateTo)
        {
          throw new ArgumentNullException("dateTo");
        }

        this.parameter = parameter;

        this.longtermSignatures = longtermSignatures;

        this.provider = provider;
        this.requestedInstrument = requestedInstrument;

        this.instrument1 = instrument1;
        this.instrument2 = instrument2;
        this.dateFrom = dateFrom;
        this.dateTo = dateTo;
        this.isRealtimeRequest = isRealTimeRequest;
        this.requestMode = requestMode;

        if (this.provider.WindowSizes.ContainsKey(this.requestedInstrument))
        {
          this.windowSize = this.provider.WindowSizes[this.requestedInstrument];
        }
      }

      
      /// <summary>
      /// Sends a single XML request with index 0 covering only the signatures not yet cached. When
      /// both are cached, nothing is sent. Unlike the batch path, it registers no placeholders, so
      /// the success callback adds the entries itself.
      /// </summary>
      public void Request()
      {
        int[] userData = new int[2];

        XmlInterfaceRequest<int[]> xmlInterfaceRequest = new XmlInterfaceRequest<int[]>(LongtermSucceededCallback, LongtermFailedCallback, userData);

        if(FillParameters(xmlInterfaceRequest, 0))
        {
          requestIndex = 0;
          provider.webRequestServer.BeginRequest(xmlInterfaceRequest);
        }
        else
        {
          xmlInterfaceRequest = null;
        }
       
        
      }

      /// <summary>
      /// Removes the pending recap for the requested name and, if set, for the twin name.
      /// </summary>
      internal void RemovePendingRecap()
      {
        if (provider != null)
        {
          provider.FieldServer.PendingRecaps.Remove(provider, requestedInstrument);
          if (!String.IsNullOrEmpty(twinInstrument))
          {
            provider.FieldServer.PendingRecaps.Remove(provider, twinInstrument);
          }
        }
      }

      /// <summary>
      /// Turns requestMode into the dividend and performance flags. Percentage alone sets neither,
      /// and any combination not listed falls to the default with both false. For example,
      /// Percentage | Factors sets only performance. It then adds one daily-period block covering
      /// all time-series values.
      /// </summary>
      private void FillParameters(IXmlInterfaceRequestBase xmlInterfaceRequest, string id, string instrument, DateTime dateFrom, DateTime dateTo) {
        bool dividend = false;
        bool performance = false;
        switch (requestMode)
        {
          case PerfMode.Default:
            break;
          case PerfMode.Percentage:
            break;
          case PerfMode.Dividends:
            dividend = true;
            break;
          case PerfMode.Factors:
            performance = true;
            break;
          case PerfMode.Dividends | PerfMode.Factors:
            dividend = true;
            performance = true;
            break;
          case PerfMode.Percentage | PerfMode.Dividends | PerfMode.Factors:
            performance = true;
            dividend = true;
            break;
          case PerfMode.Percentage | PerfMode.Dividends:
            dividend = true;
            break;
          case PerfMode.Percentage | PerfMode.Factors:
            performance = true;
            break;
          default:
            break;
        }
        xmlInterfaceRequest.Add(new LongtermParameters(id, instrument, Common.SecType.Unknown, dateFrom, dateTo, new Common.Period(Common.TimeUnit.Day, 1), Common.TimeSeriesValues.All, true, new DataSeries(), "", dividend, performance, false));

      }

      /// <summary>
      /// Returns true when at least one block was added, which is how Request decides whether to
      /// send anything.
      /// </summary>
      internal bool FillParameters(XmlInterfaceRequest<int[]> xmlInterfaceRequest, int i)
      {
        bool needForRequest = false;
        if (!CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(longtermSignatures[0]))
        {
          FillParameters(xmlInterfaceRequest, CorrelationRequests.GetId(i, idInstrument1), instrument1, dateFrom, dateTo);
          needForRequest = true;
        }
        if (!CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(longtermSignatures[1]))
        {
          FillParameters(xmlInterfaceRequest, CorrelationRequests.GetId(i, idInstrument2), instrument2, dateFrom, dateTo);
          needForRequest = true;
        }

        return needForRequest;
      }
      
      /// <summary>
      /// Callback passed to Correlation. When the indicator asks for exactly one value from the
      /// preference list and the input series has mappings, it switches to the first listed value
      /// present in the mapping. For example, asking for Last when the mapping has Volume and Last
      /// selects Volume.
      /// </summary>
      protected virtual void MissingDataValues(IIndicator indicator, DataValue[] dataValues)
      {
        if(dataValues != null)
        {
          if(indicator.InputSeries.InnerValueMapping.Count > 0)
          {
            if(dataValues.Length == 1)
            {
              if(singleDataValuesIfMissing.Contains(dataValues[0]))
              {
                foreach(DataValue preferredDataValue in singleDataValuesIfMissing)
                {
                  if(indicator.InputSeries.InnerValueMapping.Contains(preferredDataValue))
                  {
                    indicator.DataValues = new DataValue[] { preferredDataValue };
                    break;
                  }
                }
              }
            }
          }
        }
      }

      /// <summary>
      /// Counts the timestamps of the From series that also occur in the To series. The scan of To
      /// resumes after the last match, so each To point is matched at most once and pairs are found
      /// only when both series are in ascending time order. For example, From days 1,2,3,5 and To
      /// days 2,3,4,5 give 3. The result is 1 when a series is missing or nothing matches.
      /// </summary>
      private int GetWindowSize()
      {
        if(null == LongtermParametersFrom || null == LongtermParametersTo)
        {
          return 1;
        }
        
        int windowSize = 0;

        int index2 = 0;

        for(int i=0;i< LongtermParametersFrom.DataSeries.Count;i++)
        {
          for(int j=index2;j<LongtermParametersTo.DataSeries.Count;j++)
          {
            if (LongtermParametersFrom.DataSeries[i].TimeStamp == LongtermParametersTo.DataSeries[j].TimeStamp)
            {
              if (i == j)
              {
                index2 = j + 1;
              }
              else if (i > j)
              {
                index2 = j + 1;
              }
              else if (j > i)
              {
                index2 = j + 1;
              }
              windowSize++;
              break;
            }
          }
        }

        if(windowSize == 0)
        {
          windowSize = 1;
        }

        return windowSize;
      }


      /// <summary>
      /// Does nothing until both series are present or once a correlation exists, so repeated calls
      /// from callbacks and the provider are harmless. On the first computation, the window size is
      /// stored per requested instrument in the provider.
      /// </summary>
      internal void StartCalculation()
      {
        if (null == LongtermParametersFrom || null == LongtermParametersTo)
        {
          return;
        }

        if (null != correlation)
        {
          return;
        }
        
        if(this.provider.WindowSizes.ContainsKey(requestedInstrument))
        {
          this.windowSize = this.provider.WindowSizes[requestedInstrument];
        }
        else
        {
          this.windowSize = GetWindowSize();
          // Add is reached only when the key is absent, so it cannot throw on a duplicate.
          this.provider.WindowSizes.Add(requestedInstrument, windowSize);
        }


        // Unhooks and disposes any earlier output series before the new one is wired up.
        DisposeReturnDataSeries();

        retDataSeries = new DataSeries();

        retDataSeries.Changed += new EventHandler<DataChangedEventArgs<DataSeriesAction>>(retDataSeries_Changed);

        // Correlation always receives a history of at least 1.
        int historySize = windowSize;
        if (historySize <= 0) historySize = 1;

        correlation = new Correlation(LongtermParametersFrom.DataSeries, LongtermParametersTo.DataSeries, null, retDataSeries, MissingDataValues, historySize);
        
        RequestRealtimeData();
      }

      /// <summary>
      /// Subscribes to seven fields of each instrument in one suspended add, only for requests
      /// whose end date reaches today and that are not disposed.
      /// </summary>
      private void RequestRealtimeData()
      {
        if (isRealtimeRequest && !isDisposed)
        {
          List<Field> fields = new List<Field>();

          fields.Add(provider.FieldCache[instrument1, "28"]); // TR
          fields.Add(provider.FieldCache[instrument1, "30"]); // RD
          fields.Add(provider.FieldCache[instrument1, "67"]); // VP
          fields.Add(provider.FieldCache[instrument1, "53"]); // VO
          fields.Add(provider.FieldCache[instrument1, "63"]); // VT
          fields.Add(provider.FieldCache[instrument1, "80"]); // Last
          fields.Add(provider.FieldCache[instrument1, "82"]); // Date

          fields.Add(provider.FieldCache[instrument2, "28"]); // TR
          fields.Add(provider.FieldCache[instrument2, "30"]); // RD
          fields.Add(provider.FieldCache[instrument2, "67"]); // VP
          fields.Add(provider.FieldCache[instrument2, "53"]); // VO
          fields.Add(provider.FieldCache[instrument2, "63"]); // VT
          fields.Add(provider.FieldCache[instrument2, "80"]); // Last
          fields.Add(provider.FieldCache[instrument2, "82"]); // Date
          
          SuspendAddRemove();
          
          Add(fields);
          
          ResumeAddRemove();
        }
      }

    /// <summary>
    /// Uses the first value of the last action's data point as the current correlation and pushes
    /// it to the requested key and the twin key in one update. Actions without a data point are
    /// ignored.
    /// </summary>
    private void retDataSeries_Changed(object sender, DataChangedEventArgs<DataSeriesAction> e)
      {
        if (e.Actions.Count > 0 && e.Actions[e.Actions.Count - 1].DataPoint != null)
        {
          double value = e.Actions[e.Actions.Count - 1].DataPoint.Values[0];

          this.actualCorrelationValue = value;

          List<FieldCache.FieldCacheChange> fieldChanges = new List<FieldCache.FieldCacheChange>();

          fieldChanges.Add(new FieldCache.FieldCacheChange(requestedInstrument, CorrelationValueFieldId, value, Field.DataQuality.Realtime, Field.DataMode.Push));
          
          if (!String.IsNullOrEmpty(twinInstrument))
          {
            fieldChanges.Add(new FieldCache.FieldCacheChange(twinInstrument, CorrelationValueFieldId, value, Field.DataQuality.Realtime, Field.DataMode.Push));
          }

          this.provider.FieldCache.Add(fieldChanges, FieldCache.FieldCacheChangeType.Update);

          RemovePendingRecap();
        }
      }

      /// <summary>
      /// Stores this request's own results under its signatures, then tries to start the
      /// calculation.
      /// </summary>
      private void LongtermSucceededCallback(XmlInterfaceRequestBase<int[]> xmlInterfaceRequest)
      {
        string subId1 = CorrelationRequests.GetId(requestIndex, idInstrument1);
        string subId2 = CorrelationRequests.GetId(requestIndex, idInstrument2);

        
        if (xmlInterfaceRequest.Contains(subId1))
        {
          LongtermParameters longtermParameters = (LongtermParameters)xmlInterfaceRequest[subId1];

          if (!CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(longtermSignatures[0]))
          {
            CorrelationFieldProvider.RequestedLongtermParams.Add(longtermSignatures[0], longtermParameters);
          }
          else
          {
            CorrelationFieldProvider.RequestedLongtermParams[longtermSignatures[0]] = longtermParameters;
          }
        }

        if (xmlInterfaceRequest.Contains(subId2))
        {
          LongtermParameters longtermParameters = (LongtermParameters)xmlInterfaceRequest[subId2];

            if (!CorrelationFieldProvider.RequestedLongtermParams.ContainsKey(longtermSignatures[1]))
          {
            CorrelationFieldProvider.RequestedLongtermParams.Add(longtermSignatures[1], longtermParameters);
          }
          else
          {
            CorrelationFieldProvider.RequestedLongtermParams[longtermSignatures[1]] = longtermParameters;
          }
        }
        
        StartCalculation();

      }

      /// <summary>
      /// Logs the instruments and dates and clears the pending recaps; no correlation is built for
      /// this request.
      /// </summary>
      private void LongtermFailedCallback(XmlInterfaceRequestBase<int[]> xmlInterfaceRequest, Exception ex)
      {
        AppUtils.Logger.Info("CorrelationRequest: XmlInterface-Request fehlgeschlagen für '" + this.instrument1 + "' '" + this.instrument2 + "' " + this.dateFrom.ToString() + " - " + this.dateTo.ToString());
        RemovePendingRecap();
      }



      /// <summary>
      /// Clears the pending recaps once the base class has handled the recap.
      /// </summary>
      protected override void OnRecapReceived()
      {
        base.OnRecapReceived();

        RemovePendingRecap();
      }



      /// <summary>
      /// Merges realtime data into the last daily points. Returns after the base handler while
      /// either series is missing. For each instrument it takes the last price and date from the
      /// cache, lets values in this event override them, and truncates the date to midnight. It
      /// then replaces a same-day last point whose fourth value differs from the last price, or
      /// flags data for a new day.
      /// </summary>
      protected override void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
      {
        base.OnFieldCacheChanged(sender, e);

        bool realtimeDataFrom = false;
        bool realtimeDataTo = false;

        if(null == LongtermParametersFrom || null == LongtermParametersTo)
        {
          base.OnFieldCacheChanged(sender, e);
          return;
        }

        // Inserts empty lists into the event for instruments it lacks, so the loops below always
        // have a list to walk.
        FieldList fieldListFor1;
        if (!e.Fields.TryGetValue(instrument1, out fieldListFor1))
        {
          fieldListFor1 = new FieldList();
          e.Fields.Add(instrument1, fieldListFor1);
        }

        FieldList fieldListFor2;
        if (!e.Fields.TryGetValue(instrument2, out fieldListFor2))
        {
          fieldListFor2 = new FieldList();
          e.Fields.Add(instrument2, fieldListFor2);
        }

        // Falls back to the current time when the cached date field has no valid value.
        DateTime actualDate = DateTime.Now;
        double actualLast = 0;
        if (provider.FieldCache[instrument1, "80"].HasValidValue)
        {
          actualLast = provider.FieldCache[instrument1, "80"].DoubleValue;
        }
        if (provider.FieldCache[instrument1, "82"].HasValidValue)
        {
          actualDate = provider.FieldCache[instrument1, "82"].DateTimeValue;
        }

        foreach (Field field in fieldListFor1)
        {
          if (field.MetaData.Id.Equals("80"))
          {
            if (field.HasValidValue)
            {
              actualLast = field.DoubleValue;
            }
          }
          if (field.MetaData.Id.Equals("82"))
          {
            if (field.HasValidValue)
            {
              actualDate = field.DateTimeValue;
            }
          }

        }

        // Drops the time of day so the date compares equal to daily timestamps; 14:35 becomes
        // 00:00 of the same day.
        actualDate = new DateTime(actualDate.Year, actualDate.Month, actualDate.Day);
        double rdValueFrom = provider.FieldCache[instrument1, "67"].DoubleValue; // VALUE_PERFORMANCE
        double voValueFrom = provider.FieldCache[instrument1, "53"].DoubleValue;
        double vtValueFrom = provider.FieldCache[instrument1, "63"].DoubleValue; 
        int indexLastDate = LongtermParametersFrom.DataSeries.Count - 1;
        bool isValidRealTimeFrom = false;
        // Realtime data counts only when all four values are non-zero and not NaN.
        if (!rdValueFrom.Equals(0) && !Double.IsNaN(rdValueFrom) && !voValueFrom.Equals(0) && !Double.IsNaN(voValueFrom) && !vtValueFrom.Equals(0) && !Double.IsNaN(vtValueFrom) && !actualLast.Equals(0) && !Double.IsNaN(actualLast))
        {
          isValidRealTimeFrom = true;
        }
        if (LongtermParametersFrom.DataSeries.Count > 0 && LongtermParametersFrom.DataSeries[indexLastDate].TimeStamp.Equals(actualDate))
        {
          if (LongtermParametersFrom.DataSeries[indexLastDate][3] != actualLast && isValidRealTimeFrom)
          {
            // The point holds the three cached values plus the last price at index 3, which the
            // comparison above reads.
            LongtermParametersFrom.DataSeries[indexLastDate] = new Raldator.Common.Data.DataPoint(actualDate, new double[4] { rdValueFrom, voValueFrom, vtValueFrom, actualLast}, 0);
          }
        }
        else
        {
          realtimeDataFrom = isValidRealTimeFrom;
        }

        DateTime actualDateTo = DateTime.Now;
        double actualLastTo = 0;
        if (provider.FieldCache[instrument2, "80"].HasValidValue)
        {
          actualLastTo = provider.FieldCache[instrument2, "80"].DoubleValue;
        }
        if (provider.FieldCache[instrument2, "82"].HasValidValue)
        {
          actualDateTo = provider.FieldCache[instrument2, "82"].DateTimeValue;
        }

        foreach (Field field in fieldListFor2)
        {
          if (field.MetaData.Id.Equals("80"))
          {
            if (field.HasValidValue)
            {
              actualLastTo = field.DoubleValue;
            }
          }
          if (field.MetaData.Id.Equals("82"))
          {
            if (field.HasValidValue)
            {
              actualDateTo = field.DateTimeValue;
            }
          }
        }
        actualDateTo = new DateTime(actualDateTo.Year, actualDateTo.Month, actualDateTo.Day);
        double rdValueTo = provider.FieldCache[instrument2, "67"].DoubleValue; // VALUE_PERFORMANCE
        double voValueTo = provider.FieldCache[instrument2, "53"].DoubleValue;
        double vtValueTo = provider.FieldCache[instrument2, "63"].DoubleValue;
        indexLastDate = LongtermParametersTo.DataSeries.Count - 1;
        bool isValidRealTimeTo = false;
        if (!rdValueTo.Equals(0) && !Double.IsNaN(rdValueTo) && !voValueTo.Equals(0) && !Double.IsNaN(voValueTo) && !vtValueTo.Equals(0) && !Double.IsNaN(vtValueTo) && !actualLastTo.Equals(0) && !Double.IsNaN(actualLastTo))
        {
          isValidRealTimeTo = true;
        }
        if (LongtermParametersTo.DataSeries.Count > 0 && LongtermParametersTo.DataSeries[LongtermParametersTo.DataSeries.Count - 1].TimeStamp.Equals(actualDateTo))
        {
          if (LongtermParametersTo.DataSeries[indexLastDate][3] != actualLastTo && isValidRealTimeTo)
          {
            LongtermParametersTo.DataSeries[indexLastDate] = new Raldator.Common.Data.DataPoint(actualDateTo, new double[4] { rdValueTo, voValueTo, vtValueTo, actualLastTo }, 0);
          }
        }
        else
        {
          realtimeDataTo = isValidRealTimeTo;
        }

        // Appends only when both instruments have valid data for the same new day, so the two
        // series grow together; for example, windowSize 250 becomes 251.
        if (realtimeDataFrom && realtimeDataTo && actualDate == actualDateTo)
        {
          LongtermParametersFrom.DataSeries.Add(new Raldator.Common.Data.DataPoint(actualDate, new double[4] { rdValueFrom, voValueFrom, vtValueFrom, actualLast }, 0));
          LongtermParametersTo.DataSeries.Add(new Raldator.Common.Data.DataPoint(actualDateTo, new double[4] { rdValueTo, voValueTo, vtValueTo, actualLastTo }, 0));
          this.windowSize += 1;
        }

        RemovePendingRecap();
      }

      /// <summary>
      /// Setting isDisposed first stops RequestRealtimeData from subscribing after disposal; the
      /// output series is then unhooked and released.
      /// </summary>
      public override void Dispose()
      {
        isDisposed = true;
        base.Dispose();

        DisposeReturnDataSeries();

        AppUtils.Logger.Info("Dispose CorrelationRequest: " + this.GetHashCode());
      }

      /// <summary>
      /// Pushes the current value, NaN if no output has arrived yet, to the newly linked twin and
      /// clears the twin's pending recap.
      /// </summary>
      internal void UpdateFieldCacheForTwinInstrument()
      {
        if (!String.IsNullOrEmpty(twinInstrument))
        {
          FieldCache.FieldCacheChange fieldChange = new FieldCache.FieldCacheChange(twinInstrument, CorrelationValueFieldId, actualCorrelationValue, Field.DataQuality.Realtime, Field.DataMode.Push);
          this.provider.FieldCache.Add(fieldChange, FieldCache.FieldCacheChangeType.Update);
          this.provider.FieldServer.PendingRecaps.Remove(this.provider, twinInstrument);
        }
      }

     
      /// <summary>
      /// Unhooks the handler before disposing the series, so a disposed series no longer calls into
      /// this request.
      /// </summary>
      private void DisposeReturnDataSeries()
      {
        if (retDataSeries != null)
        {
          retDataSeries.Changed -= new EventHandler<DataChangedEventArgs<DataSeriesAction>>(retDataSeries_Changed);
          retDataSeries.Dispose();
          retDataSeries = null;
        }
      }
    }

    public const string CorrelationValueFieldId = "107000";
    public const string ProviderId = "CorrelationProvider";
   
    protected object syncRoot = new object();
    
    private WebRequestServer webRequestServer;

    private DataContext context;


    private CorrelationRequests unprocessedRequests;

    /// <summary>
    /// Maps requested instrument keys to their request; a twin key maps to the same object as its
    /// partner.
    /// </summary>
    private static Dictionary<string, CorrelationRequest> correlationRequests;

    /// <summary>
    /// Long-term series keyed by signature and shared by all requests; a null value means fetched
    /// or being fetched with no data stored yet.
    /// </summary>
    internal static Dictionary<string, LongtermParameters> RequestedLongtermParams;
    /// <summary>
    /// Window size per requested instrument, written once by StartCalculation.
    /// </summary>
    internal Dictionary<string, Int32> WindowSizes;

    public CorrelationFieldProvider(DataContext context, FieldServer fieldServer, WebRequestServer webRequestServer)
      : base(fieldServer)
    {
      // Enables the suspended-processing path, in which OnInstrumentAdded queues requests into
      // unprocessedRequests.
      suspendedRequestProcessingSupported = true;

      if (null == webRequestServer)
      {
        throw new ArgumentNullException("webRequestServer");
      }

      if (null == context)
      {
        throw new ArgumentNullException("context");
      }

      this.webRequestServer = webRequestServer;
      this.context = context;

      unprocessedRequests = new CorrelationRequests(this.webRequestServer);

      correlationRequests = new Dictionary<string, CorrelationRequest>();

      RequestedLongtermParams = new Dictionary<string, LongtermParameters>();
      WindowSizes = new Dictionary<string, Int32>();
    }
    
    /// <summary>
    /// Under the lock: ignores keys that do not parse and publishes 1.0 when both instruments are
    /// equal. Creates a request when neither the key nor its twin is known; links to an existing
    /// twin request when only the twin is known; otherwise only logs.
    /// </summary>
    protected override void OnInstrumentAdded(InstrumentRequest request)
    {
      base.OnInstrumentAdded(request);

      lock (syncRoot)
      {
        string instrument1 = "";
        string instrument2 = "";
        string twinInstrument = "";
        PerformanceParameter parameter;
        string[] longtermSignatures;
        
        if (CorrelationFieldUtils.TryParseRequestedInstrument(request.Instrument, out instrument1, out instrument2, out parameter, out twinInstrument, out longtermSignatures))
        {
          if (instrument1.Equals(instrument2))
          {
            FieldCache.FieldCacheChange fieldChange = new FieldCache.FieldCacheChange(request.Instrument, CorrelationFieldProvider.CorrelationValueFieldId, 1.0D, Field.DataQuality.Realtime, Field.DataMode.Push);
            this.FieldCache.Add(fieldChange, FieldCache.FieldCacheChangeType.Update);

            this.fieldServer.PendingRecaps.Remove(this, request.Instrument);

            return;
          }

          if (!correlationRequests.ContainsKey(request.Instrument) && !correlationRequests.ContainsKey(twinInstrument))
          {
            // A request counts as realtime when the end date is today or later.
            CorrelationRequest creReq = new CorrelationRequest(context, this, instrument1, instrument2, parameter.GetStartDate(), parameter.GetEndDate(), request.Instrument, parameter.GetEndDate().Date >= DateTime.Now.Date, parameter.Mode, longtermSignatures, parameter);
            correlationRequests.Add(request.Instrument, creReq);
            
            // A null placeholder counts as present, so such a request goes to StartCalculation,
            // which returns early until the batch callback supplies the data.
            if(!RequestedLongtermParams.ContainsKey(longtermSignatures[0]) || !RequestedLongtermParams.ContainsKey(longtermSignatures[1]))
            {
              if (this.RequestProcessingSuspended)
              {
                // Prevents the same instrument from being queued twice in one batch.
                if (!this.unprocessedRequests.ContainsRequest(request.Instrument))
                {
                  this.unprocessedRequests.Add(creReq);

                  return;
                }
                else
                {
                  return;
                }
              }
              else
              {
                creReq.Request();
                return;
              }
            }
            else
            {
              creReq.StartCalculation();
            }

            
          }
          else if (!correlationRequests.ContainsKey(request.Instrument) && correlationRequests.ContainsKey(twinInstrument))
          {
            // The twin key maps to the existing request object, which learns the twin's name and
            // publishes its current value to it.
            correlationRequests.Add(request.Instrument, correlationRequests[twinInstrument]);
            correlationRequests[twinInstrument].TwinInstrument = request.Instrument;
            correlationRequests[twinInstrument].UpdateFieldCacheForTwinInstrument();
          }
          else
          {
            AppUtils.Logger.Info("CorrelationFieldProvider: Unbehandelte Weiche: MainInstrument: " + request.Instrument + " - " + correlationRequests.ContainsKey(request.Instrument).ToString() + ". TwinInstrument: " + twinInstrument + correlationRequests.ContainsKey(twinInstrument).ToString());

          }


        }
      }
    }

    /// <summary>
    /// Under the lock: disposes the request only when the other name it serves, requested or twin,
    /// is no longer mapped. For example, removing A while its twin B is still mapped only drops A's
    /// key. A request still waiting in the batch is removed from it together with both of its keys.
    /// </summary>
    protected override void OnInstrumentRemoved(InstrumentRequest request)
    {
      base.OnInstrumentRemoved(request);

      lock (syncRoot)
      {
        CorrelationRequest creReq;
        if (correlationRequests.TryGetValue(request.Instrument, out creReq))
        {
          bool dispose = true;
          if (creReq.TwinInstrument.Equals(request.Instrument))
          {
            if (correlationRequests.ContainsKey(creReq.RequestedInstrument))
            {
              dispose = false;
            }
          }
          if (creReq.RequestedInstrument.Equals(request.Instrument))
          {
            if(correlationRequests.ContainsKey(creReq.TwinInstrument))
            {
              dispose = false;
            }
          }
          if (dispose)
          {
            creReq.Dispose();
            creReq = null;
          }

          correlationRequests.Remove(request.Instrument);

          CorrelationRequest corReq;
          if (unprocessedRequests.TryGetRequest(request.Instrument, out corReq))
          {
            unprocessedRequests.Remove(corReq);
            correlationRequests.Remove(corReq.RequestedInstrument);
            correlationRequests.Remove(corReq.TwinInstrument);
            

          }
        }
      }
    }

    /// <summary>
    /// Any key in the dictionary, twin keys included, counts as having current data.
    /// </summary>
    protected override bool HasCurrentData(string instrument)
    {
      return correlationRequests.ContainsKey(instrument);
    }

    public override string Id
    {
      get { return ProviderId; }
    }


    /// <summary>
    /// Registers the single correlation field under this provider's id, with translated title and
    /// description.
    /// </summary>
    protected override void InitializeMetaData()
    {
      List<FieldMetaData> fields = new List<FieldMetaData>();

      fields.Add(new FieldMetaData(CorrelationValueFieldId, Id, AppUtils.Translations["DATA.CORRELATION_FIELD_PROVIDER_CORRELATION_VALUE_TITLE"], string.Empty, AppUtils.Translations["DATA.CORRELATION_FIELD_PROVIDER_CORRELATION_VALUE_DESC"], FieldDataType.Double, false, false));

      FieldCache.MetaData.Add(Id, fields);
    }


    /// <summary>
    /// Sends the whole batch, then replaces it, because a started batch rejects further Add and
    /// Remove calls.
    /// </summary>
    protected override void OnRequestProcessingResumed()
    {
      lock (syncRoot)
      {
          this.unprocessedRequests.Request();
          this.unprocessedRequests = new CorrelationRequests(this.webRequestServer);
      }
    }

    /// <summary>
    /// Uses the same rule as the realtime flag: true only for a parsable key with two different
    /// instruments whose end date is today or later.
    /// </summary>
    protected internal override bool IsMsApiDependent(string instrument, string fieldId)
    {
      string instrument1 = "";
      string instrument2 = "";
      string twinInstrument = "";
      PerformanceParameter parameter;
      string[] longtermSignatures;

      if (CorrelationFieldUtils.TryParseRequestedInstrument(instrument, out instrument1, out instrument2, out parameter, out twinInstrument, out longtermSignatures))
      {
        if (instrument1.Equals(instrument2))
        {
          return false;
        }

        return parameter.GetEndDate().Date >= DateTime.Now.Date;
      }
      else
      {
        return false;
      }
    }
  }
}
