using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using MarketManager.Core;
using GeneratedByXsd = MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  /// <summary>
  /// Holds the parameter blocks of one batched post, keyed by Id, and matches each response block
  /// back to its block by correlation id. Blocks may only be added before BeginRequest runs.
  /// </summary>
  public class XmlInterfaceRequestBase<T> : IXmlInterfaceRequestBase, IEnumerable<RequestParametersBase>
  {
    #region public types
    /// <summary>
    /// Signatur des Callbacks in Klasse XmlInterfaceRequest, wenn die Daten im Schreibcache erfolgreich Genehmigung eingereicht wurden.
    /// </summary>
    public delegate void XmlInterfaceSucceededCallbackDelegate(XmlInterfaceRequestBase<T> xmlInterfaceRequest);


    /// <summary>
    /// Signatur des Callbacks in Klasse XmlInterfaceRequest, wenn die Daten im Schreibcache nicht erfolgreich Genehmigung eingereicht wurden.
    /// </summary>
    public delegate void XmlInterfaceFailedCallbackDelegate(XmlInterfaceRequestBase<T> xmlInterfaceRequest, Exception ex);
    #endregion public types


    #region instance fields
    /// <summary>
    /// User Data.
    /// </summary>
    protected T userData = default(T);

    // AsyncWebRequestServer
    // - Instanz, die den Request bearbeitet.
    protected AsyncWebRequestServer asyncWebRequestServer = null;

    // Response
    // Antwort des XML-Interfaces, wird gesetzt von der Antwortverarbeitung.
    private GeneratedByXsd.ResponseType response = null;

    /// <summary>
    /// Id des Asynchronen Requests.
    /// </summary>
    internal long id = -1;

    // succeededCallback
    // - Rückruffunktion, wenn erfolgreich.
    protected XmlInterfaceSucceededCallbackDelegate succeededCallback = null;
    /// <summary>
    /// Invoked with the exception when the post, deserialization or a pending subrequest fails, or
    /// on a cancel that fires the fail event.
    /// </summary>
    protected XmlInterfaceFailedCallbackDelegate failedCallback = null;
    #endregion instance fields

    /// <summary>
    /// Format unter dem RequestBlock im Stream abgelegt wird.
    /// </summary>
    private string uniqueKeyFormat = "00";

    /// <summary>
    /// Konfiguration des Requests.
    /// </summary>
    protected XmlInterfaceRequestConfiguration config = new XmlInterfaceRequestConfiguration();

    // innerDictionary
    // - Dictionary zum Cachen der RequestedBlocks.
    private Dictionary<string, RequestParametersBase> innerDictionary = new Dictionary<string, RequestParametersBase>();

    /// <summary>
    /// Zähler für die RequestParameterBase aus den RequestedBlocks.
    /// </summary>
    private int parametersBlockCount = 0;

    /// <summary>
    /// Authentifizierung des Requests.
    /// </summary>
    private string authentication = string.Empty;

    /// <summary>
    /// Art der Authentifizierung des Requests.
    /// </summary>
    private string authenticationType = string.Empty;

    /// <summary>
    /// Initialisierung der Sprache, des Responses.
    /// </summary>
    private string[] locales = null;

    /// <summary>
    /// Liste solange der Blocks zum Request hinzugefügt werden.
    /// </summary>
    protected List<RequestParametersBase> requestBlocksToBeCreated = null;

    /// <summary>
    /// Liste alle Request Parameters die noch nicht fertig geladen worden sind.
    /// </summary>
    protected List<RequestParametersBase> requestBlocksWithPendingSubRequests = null;

    /// <summary>
    /// Lock Objekt für Block-Liste.
    /// </summary>
    private object requestBlocksLock = new object();

    /// <summary>
    /// Wird gesetzt, sobald der Failed Callback gerufen wurde.
    /// </summary>
    private bool failedReported = false;

    /// <summary>
    /// Request vom Module
    /// </summary>
    /// <param name="succeededCallback"></param>
    /// <param name="failedCallback"></param>
    public XmlInterfaceRequestBase(XmlInterfaceSucceededCallbackDelegate succeededCallback, XmlInterfaceFailedCallbackDelegate failedCallback)
    {
      // 1.) Context
      this.succeededCallback = succeededCallback;
      this.failedCallback = failedCallback;
    }

    /// <summary>
    /// Same as the two-argument constructor, but also keeps userData for the callbacks to read
    /// through UserData.
    /// </summary>
    public XmlInterfaceRequestBase(XmlInterfaceSucceededCallbackDelegate succeededCallback, XmlInterfaceFailedCallbackDelegate failedCallback,
      T userData) : this(succeededCallback, failedCallback)
    {
      this.userData = userData;
    }

    /// <summary>
    /// Zugriff auf Parameters Block über Id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public RequestParametersBase this[string id]
    {
      get
      {
        return this.innerDictionary[id];
      }
    }

    /// <summary>
    /// Konfiguration des Requests.
    /// </summary>
    public XmlInterfaceRequestConfiguration Config
    {
      get { return this.config; }
    }

    /// <summary>
    /// Get User Data.
    /// </summary>
    public T UserData
    {
      get
      {
        return this.userData;
      }
    }

    /// <summary>
    /// Zugriff auf Response Block.
    /// setzt Response im RequestedBlock.
    /// </summary>
    internal GeneratedByXsd.ResponseType Response
    {
      get
      {
        return response;
      }
      set
      {
        // The response may only be set once; a second set throws and leaves the blocks as they
        // are.
        if (response != null)
        {
          throw new InvalidOperationException("Response is already set.");
        }
        this.response = value;
        // filling ResponseBlocks
        foreach (RequestParametersBase parameters in this.innerDictionary.Values)
        {
          GeneratedByXsd.BlockType block;
          GeneratedByXsd.ErrorType error;
          if (FindResponseBlock(parameters.Id, out block, out error))
          {
            parameters.Error = error;
            parameters.ResponseBlock = block;
          }
        }
      }
    }

    /// <summary>
    /// Zugriff auf Authentification.
    /// </summary>
    public string Authentication
    {
      get
      {
        return this.authentication;
      }
      set
      {
        this.authentication = value;
      }
    }
    /// <summary>
    /// Zugriff auf die Art der Authentifizierung.
    /// </summary>
    public string AuthenticationType
    {
      get
      {
        return this.authenticationType;
      }
      set
      {
        this.authenticationType = value;
      }
    }

    /// <summary>
    /// Zugriff auf Sprache.
    /// </summary>
    public string[] Locales
    {
      get
      {
        return this.locales;
      }
      set
      {
        this.locales = value;
      }
    }

    /// <summary>
    /// Zugriff auf Maximalen Anzahl ParametersBlöcke.
    /// Veraltet.
    /// </summary>
    [Obsolete("Use Config.ParametersCountMax instead")]
    public int MaxParametersCount
    {
      get
      {
        return this.Config.ParametersCountMax;
      }
    }
    /// <summary>
    /// Anzahl der Elemente im RequestedBlock.
    /// </summary>
    public int Count
    {
      get
      {
        return this.innerDictionary.Count;
      }
    }
    /// <summary>
    /// Anzahl der RequestedBlocks im RequestBlock.
    /// </summary>
    public int ParametersBlockCount
    {
      get
      {
        return this.parametersBlockCount;
      }
    }

    /// <summary>
    /// Betriebsart der Klasse ermitteln.
    /// Ist sie durch ein BeginXXX angelaufen.
    /// </summary>
    private bool RequestStarted
    {
      // Becomes true once BeginRequest has built the creation list, and from then on Add throws.
      get
      {
        return this.requestBlocksToBeCreated != null;
      }
    }

    /// <summary>
    /// Zugriff auf AsyncWebRequestServer.
    /// </summary>
    internal AsyncWebRequestServer AsyncWebRequestServer
    {
      get
      {
        return asyncWebRequestServer;
      }
      set
      {
        // Only one server may ever be assigned; a second assignment throws.
        if (asyncWebRequestServer != null)
        {
          throw new InvalidOperationException("AsyncWebRequestServer is already set.");
        }
        asyncWebRequestServer = value;
      }
    }

    /// <summary>
    /// Sind alle Requests der Element den Abbruch des Benutzers durchgeführt wurden.
    /// </summary>
    public bool Canceled
    {
      get
      {
        // True when every block is cancelled, and also true when there are no blocks at all.
        foreach (RequestParametersBase parameters in this.innerDictionary.Values)
        {
          if (!parameters.Canceled)
          {
            return false;
          }
        }
        return true;
      }
    }

    protected virtual void CallExternalFailedCallback(Exception ex)
    {
      // Setting the pending list to null ends later UnregisterSubRequestsPending calls, and
      // failedReported stops SucceededCallback, so no later success is reported after a failure.
      lock (requestBlocksLock)
      {
        // 1.) Anzahl der noch zu ladenden Blöcke auf 0 setzen.
        this.requestBlocksWithPendingSubRequests = null;
        this.failedReported = true;
      }
      // 2.) Wenn registriert, externen Failed Callback aufrufen.
      if (this.failedCallback != null)
      {
        this.failedCallback(this, ex);
      }
    }

    protected virtual void CallExternalSucceededCallback()
    {
      // if registered, call external callback
      // 1.) Wenn registriert, externen Succeeded Callback aufrufen.
      if (this.succeededCallback != null)
      {
        this.succeededCallback(this);
      }
    }

    public bool Contains(string id)
    {
      return innerDictionary.ContainsKey(id);
    }

    public bool TryGetValue(string id, out RequestParametersBase value)
    {
      return innerDictionary.TryGetValue(id, out value);
    }

    /// <summary>
    /// Called once by each block after it has built its RequestedBlock. The post is sent only when
    /// the last outstanding block reports in, so every block is in the request. Calls before
    /// BeginRequest throw, because the list is still null.
    /// </summary>
    public virtual void RegisterCreateRequestBlockCompleted(RequestParametersBase requestParameters)
    {
      // Diese Methode wird gerufen, wenn Subrequests/Instrument-Auflösungen ausgeführt werden müssen.

      // Block als fertig melden..
      if (this.requestBlocksToBeCreated.Remove(requestParameters))
      {
        // With every block cancelled, nothing is posted and no callback fires.
        if (this.requestBlocksToBeCreated.Count == 0)
        {
          if (this.Canceled)
          {
            AppUtils.Logger.Info("XmlInterfaceRequestBase: Request verworfen, da keine Subrequests vorhanden oder alle vom Benutzer abgebrochen.");
          }
          else
          {
            // URL rausfinden.
            string url = Config.Url;
            // An empty Url is only logged; the post below is still started with it.
            if (string.IsNullOrEmpty(url))
            {
              AppUtils.Logger.Info("XmlInterfaceRequestBase: Request verworfen, da kein Url verfügbar.");
            }
            // Proxy rausfinden.
            System.Net.IWebProxy proxy = Config.Proxy;

            // RequestAsString.
            string requestAsString = GetRequestAsString();

            // Variante
            string variant = GetVariant();

            // RequestData
            byte[] requestData = GetRequestData(requestAsString, variant);

            // FILLING A HTTPREQUEST
            // 4.) Request starten.
            long id = this.asyncWebRequestServer.BeginRequest(url,
                                                              null,
                                                              SucceededCallback, FailedCallback, CancelCallback, this.id,
                                                              proxy,
                                                              "application/x-www-form-urlencoded", requestData);
            AppUtils.Logger.Info("XmlInterfaceRequestBase: Postdaten für " + id + "(" + variant + ") gesendet.");
          }
        }
      }
    }

    public byte[] GetRequestData(string request, string variant)
    {
      // The form body is "request=" followed by the URL-encoded XML, plus "&variant=..." when a
      // variant is set. The variant value is appended as it stands, without encoding.
      byte[] requestData = System.Text.Encoding.UTF8.GetBytes("request=" + HttpUtility.UrlEncode(request) + variant);
      return requestData;
    }

    public string GetRequestAsString()
    {
      string result;
      // Serializes the request XML to a MemoryStream and reads it back. The stream is rewound
      // first, or ReadToEnd would return nothing.
      XmlSerializer serializer = new XmlSerializer(typeof(GeneratedByXsd.RequestType));
      using (MemoryStream stream = new MemoryStream())
      {
        serializer.Serialize(stream, this.GetRequest());
        stream.Seek(0, SeekOrigin.Begin);
        using (StreamReader streamReader = new StreamReader(stream))
        {
          result = streamReader.ReadToEnd();
        }
      }
      return result;
    }

    public string GetVariant()
    {
      string variant = string.Empty;
      if (!string.IsNullOrEmpty(config.Variant))
      {
        variant = "&variant=" + config.Variant;
      }
      return variant;
    }

    /// <summary>
    /// Registrieren, dass dieser RequestBlock auf die Beendigung der ausstehenden SubRequests wartet und nicht als Succeeded gemeldet werden darf.
    /// </summary>
    /// <param name="requestParameters"></param>
    public void RegisterSubRequestsPending(RequestParametersBase requestParameters)
    {
      // The first registration creates the list. A null list means no block is waiting on
      // subrequests.
      lock (requestBlocksLock)
      {
        if (this.requestBlocksWithPendingSubRequests == null)
        {
          this.requestBlocksWithPendingSubRequests = new List<RequestParametersBase>();
        }
        this.requestBlocksWithPendingSubRequests.Add(requestParameters);
      }
    }

    /// <summary>
    /// Registrieren, dass dieser RequestBlock auf die Beendigung der ausstehenden SubRequests wartet und als gesucceeded gemeldet werden darf.
    /// </summary>
    /// <param name="requestParameters"></param>
    public void UnregisterSubRequestsPending(RequestParametersBase requestParameters, Exception ex)
    {
      // An error reports failure at once and clears the list, so later unregistrations do nothing.
      // Without an error, removing the last block reports success.
      lock (requestBlocksLock)
      {
        if (this.requestBlocksWithPendingSubRequests != null)
        {
          if (ex != null)
          {
            // CallExternalFailedCallback sperrt requestBlocksLock erneut, was innerhalb derselben Sperre zulässig ist
            CallExternalFailedCallback(ex);
          }
          else
          {
            // every pending block wants to be unregistered and when the last block removes the list is empty. 
            // This signals the Succeeded callback
            if (this.requestBlocksWithPendingSubRequests.Remove(requestParameters))
            {
              if (this.requestBlocksWithPendingSubRequests.Count == 0)
              {
                // alles abgearbeitet => Succeeded als Callback absetzen
                CallExternalSucceededCallback();
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Senden eines Subrequests durch aufrufende Modul veranlassen.
    /// </summary>
    /// <param name="subRequest"></param>
    public long BeginSubRequest(IXmlInterfaceRequestBase subRequest)
    {
      // Only requests built with object as type argument can be sent; anything else is logged and
      // yields -1.
      if (subRequest is XmlInterfaceRequestBase<object>)
      {
        return this.asyncWebRequestServer.BeginRequest<object>((XmlInterfaceRequestBase<object>)subRequest);
      }
      AppUtils.Logger.Info("XmlInterfaceRequestBase<T>: Ungültiges SubRequest in BeginSubRequest.");
      return -1L;
    }

    /// <summary>
    /// Assigns the id, lets each block add generated blocks, then starts block creation. Generated
    /// blocks are added to innerDictionary during the loop, which is why the keys are snapshotted
    /// and the loop repeats until a pass finds no key it has not yet handled.
    /// </summary>
    internal virtual long BeginRequest()
    {
      this.id = AsyncWebRequestServer.GetId();
      // die vom Modul dynamisch erzeugten Requests verarbeiten
      List<string> generatedKeys = new List<string>();
      bool repeat = true;
      while (repeat)
      {
        repeat = false;
        Dictionary<string, RequestParametersBase> tmpDict = new Dictionary<string, RequestParametersBase>();
        foreach (KeyValuePair<string, RequestParametersBase> kvp in innerDictionary)
        {
          if (!generatedKeys.Contains(kvp.Key))
          {
            tmpDict.Add(kvp.Key, kvp.Value);
          }
        }
        foreach (KeyValuePair<string, RequestParametersBase> kvp in tmpDict)
        {
          RequestParametersBase requestParameters = kvp.Value;
          int oldBlockCount = requestParameters.RequestBlockCount;
          // Takes the block's old count out and then adds its new count less the blocks it
          // generated, so the total stays correct. Example: old 2, new 3, 1 generated gives -2 +
          // 2, a net change of 0 for this block, because Add has already counted the generated
          // one.
          this.parametersBlockCount -= oldBlockCount;

          // requestbase liefert anzahl der arrays des xsds
          int numberOfCreated = requestParameters.CreateAdditionalParameters(this);
          this.parametersBlockCount += requestParameters.RequestBlockCount - numberOfCreated;

          // fertig mit den requests
          generatedKeys.Add(kvp.Key);
          repeat = true;
        }
      }

      // Zwischenlisteninitialisierung
      this.requestBlocksToBeCreated = new List<RequestParametersBase>(this.innerDictionary.Values.Count);
      // The creation list must be complete before any block starts. A block may report completion
      // synchronously, and the post goes out as soon as the list is empty.
      foreach (KeyValuePair<string, RequestParametersBase> kvp in this.innerDictionary)
      {
        if (!kvp.Value.Canceled)
        {
          this.requestBlocksToBeCreated.Add(kvp.Value);
        }
      }

      // for each RequestParametersBase the method BeginCreateRequestBlock will be called
      foreach (RequestParametersBase parameter in this.innerDictionary.Values)
      {
        if (!parameter.Canceled)
        {
          parameter.BeginCreateRequestedBlock(this);
        }
      }
      return this.id;
    }

    private void SucceededCallback(long id, System.Net.WebResponse webResponse, Stream stream)
    {
      // 1.) Ergebnis entgegennehmen.
      // FILLING RESPONSE OBJECT
      XmlSerializer serializer = new XmlSerializer(typeof(GeneratedByXsd.ResponseType));
      lock (requestBlocksLock)
      {
        try
        {
          // Runs under the lock so that deserialization and the success check cannot interleave
          // with a concurrent unregister or failure.
          this.Response = (GeneratedByXsd.ResponseType)serializer.Deserialize(stream);
        }
        catch (Exception ex)
        {
          AppUtils.Logger.Info("XmlInterfaceRequest: Deserialisierung Stream: " + id + " ist fehlgeschlagen.");
          CallExternalFailedCallback(ex);
          return;
        }
        // When subrequests are still pending, success is left to the last
        // UnregisterSubRequestsPending call.
        if (this.requestBlocksWithPendingSubRequests == null && !this.failedReported)
        {
          // Vor dem Return muss der CacheComplete Event rausgehauen werden.
          CallExternalSucceededCallback();
        }
      }// Unlock
    }

    /// <summary>
    /// The request server polls this; it reports cancelled only when every block is cancelled.
    /// </summary>
    protected bool CancelCallback()
    {
      // 1.) WirklichenStand wird abgefragt durch API Call.
      return this.Canceled;
    }

    private void FailedCallback(long id, string url, Exception ex)
    {
      AppUtils.Logger.Info("XmlInterfaceRequest: Anfrage:" + id + " auf URL:" + url + " ist fehlgeschlagen.");
      // Fehlermeldung in's Log via MarketManager.Core.AppUtils.Logger
      CallExternalFailedCallback(ex);
    }

    private bool FindResponseBlock(string id, out GeneratedByXsd.BlockType block, out GeneratedByXsd.ErrorType error)
    {
      if (this.Response != null)
      {
        block = null;
        error = null;
        // The first BlockType or ErrorType with a matching correlation id wins. A data block fills
        // block and leaves error null; an error fills error and leaves block null.
        foreach (GeneratedByXsd.BlockOrError item in this.Response.data)
        {
          if (item is GeneratedByXsd.BlockType)
          {
            GeneratedByXsd.BlockType t = (GeneratedByXsd.BlockType)item;

            if (t.correlationId == id)
            {
              block = t;
              return true;
            }
          }
          if (item is GeneratedByXsd.ErrorType)
          {
            GeneratedByXsd.ErrorType t = (GeneratedByXsd.ErrorType)item;

            if (t.correlationId == id)
            {
              error = t;
              return true;
            }
          }
        }
        return false;
      }
      else
      {
        throw new System.InvalidOperationException("Response is null.");
      }
    }
    /// <summary>
    /// Liefert eine fuer die Dauer des Requests eindeutige Id.
    /// </summary>
    /// <returns></returns>
    private string GetUniqueId()
    {
      // Tries "00", "01" and so on, and returns the first key not in use; past 99 the format gives
      // three digits, e.g. "100".
      int i = 0;
      while (this.innerDictionary.ContainsKey(i.ToString(uniqueKeyFormat)))
      {
        i++;
      }
      return i.ToString(uniqueKeyFormat);
    }

    /// <summary>
    /// Mit dieser Methode wird ein RequestParamter-Objekt hinzugefuegt.
    /// </summary>
    /// <param name="requestParameters"></param>
    public void Add(RequestParametersBase requestParameters)
    {
      // Wenn die BeginXXX aufgerufen wurde, darf keine Request-Parameter mehr hinzugefuegt werden.
      if (RequestStarted)
      {
        throw new InvalidOperationException("Request already startet.");
      }
      // Bei Überlauf wird nicht hinzugefuegt.
      if (ParametersBlockCount >= this.config.ParametersCountMax)
      {
        throw new InvalidOperationException("Max parameters count exceeded.");
      }
      // Wenn keine Id gesetzt ist, wird eine selbstgenerierte ergaenzt. Dies ist noetig zur
      // zweifelsfreien Zuordnung der Ergebnis-Daten.
      if (requestParameters.Id == null)
      {
        requestParameters.Id = GetUniqueId();
      }

      // Wenn es die Id schon gibt, wirft der Add-Call eine Exception.
      innerDictionary.Add(requestParameters.Id, requestParameters);
      // Blockcount muss um Anzahl der RequestBlocks hochgezaehlt werden.
      this.parametersBlockCount += requestParameters.RequestBlockCount;
    }


    protected GeneratedByXsd.RequestType GetRequest()
    {
      GeneratedByXsd.RequestType request = new GeneratedByXsd.RequestType();

      request.authentication = this.authentication;
      request.authenticationType = this.authenticationType;

      // Locales are sent comma-joined, e.g. {"de","en"} becomes "de,en"; with null, no locale is
      // set.
      if (this.locales != null)
      {
        request.locale = String.Join(",", this.locales);
      }

      List<GeneratedByXsd.RequestedBlockType> blocks = new List<GeneratedByXsd.RequestedBlockType>();
      foreach (RequestParametersBase parameters in this.innerDictionary.Values)
      {
        GeneratedByXsd.RequestedBlockType b = parameters.RequestedBlock;
        // Blocks that have not built a RequestedBlock, such as cancelled ones, are left out of the
        // post.
        if (b != null)
        {
          blocks.Add(b);
        }
      }
      request.block = blocks.ToArray();

      return request;
    }

    /// <summary>
    /// Alle Instrumente in XmlInterfaceRequest werden in die GALSATO-Codes aufgelöst.
    /// </summary>
    public virtual void ValidateInstrument(ref string instrument, ref MarketManager.Data.Common.SecType secType, ValidateInstrumentCallbackDelegate callback)
    {
      // This base implementation passes the instrument and type to the callback unchanged.
      callback(instrument, secType);
    }

    #region Methoden für Enumerator-Interface von Block.
    /// <summary>
    /// Abbruch der gestarteten Anfrage beim Server.
    /// </summary>
    public void Cancel()
    {
      Cancel(false);
    }

    /// <summary>
    /// Abbruch der gestarteten Anfrage beim Server.
    /// </summary>
    public void Cancel(bool fireFailEvent)
    {
      // Marks every block cancelled. With fireFailEvent, failure is reported through the same path
      // as a transport error, with id -1 and an empty URL.
      foreach (RequestParametersBase requestParameters in this.innerDictionary.Values)
      {
        requestParameters.Cancel();
      }

      if (fireFailEvent)
      {
        this.FailedCallback(-1, string.Empty, new Exception("Abbruch durch den Benutzer"));
      }
    }

    public IEnumerator<RequestParametersBase> GetEnumerator()
    {
      return this.innerDictionary.Values.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
    #endregion Methoden für Enumerator-Interface von Block.

  }
}
