/*
 * A base component that runs one search through the DataCore web request server and reports the
 * outcome as events. PerformSearch marks the state Running and calls DoSearch. DoSearch adds an
 * optional hidden-metadata request, builds a request that carries every parameter registered
 * through Add, and attaches search parameters keyed by InputData.Id. The request goes to
 * Datacore.WebRequestServer.BeginRequest, and the outcome comes back through
 * succeededCallbackFunction or failedCallbackFunction. On success the search result and any hidden
 * metadata are packed into SearchCompletedEventArgs, State returns to Ready and SearchCompleted is
 * raised. Datacore and InputData must both be set before a search.
 */
using System;
using System.ComponentModel;

using MarketManager.Data;

using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using System.Collections.Generic;

namespace MarketManager.Ui.Search.Wrapper
{
  // Jede Suchklasse - also *lock-ups* - benötigte in der übergeordneten Gridklasse eine sog.
  // *Wrapper-Klasse*. In dieser werden Eventhandler für Suche initiiert. 
  public class WrapperBase<T> : Component where T : class
  {
    // Hidden-Metadata-Request
    internal const string hiddenMetadataParametersKey = "HiddenMetadata";
    private SearchState currentState;
    private ControlType searchType = ControlType.Unknown;
    /// <summary>
    /// Gates CancelSearch. While false, a cancel request does nothing.
    /// </summary>
    private bool searchCanBeAborded = false;
    private List<RequestedBlockTypeParameter> additionalParameters = new List<RequestedBlockTypeParameter>();
    private InputData inputData;

    /// <summary>
    /// Compared in succeededCallbackFunction with a string UserData. A response carrying a
    /// different string is ignored.
    /// </summary>
    protected string sKey = "";

    /// <summary>
    /// Extra request parameters added to each request built by CreateRequest. This stays null until
    /// the first Add call and is set back to null by Clear.
    /// </summary>
    private List<RequestParametersBase> additionalRequestParameters = null;

    // Eventhandler für den SearchController
    // Dies im wesentlichen für die SearchbuttonControl, 
    // d. h. um das Control je nach Suchstatus auszuschalten
    // während der aktieven Suche und um das Control nach Abschluß
    // eines Suchvorgangs wieder in Urspungszustand zu versetzen.
    public event EventHandler<SearchCompletedEventArgs<T>> SearchCompleted;
    /// <summary>
    /// Raised with null EventArgs when the request fails. State is not changed on that path.
    /// </summary>
    public event EventHandler FailCallback;
    public event EventHandler ProgressChanged;

    private MarketManager.Data.DataCore datacore = null;

    /// <summary>
    /// Ohne Parameter ist nur für SearchGrids gedacht (Globalsearch, detailsearch,..)
    /// </summary>
    public WrapperBase()
      : this(null, null)
    {
    }



    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="datacore"> Ein Datacore</param>
    /// <param name="inputData"> Input Data</param>
    public WrapperBase(MarketManager.Data.DataCore datacore, InputData inputData)
    {
      this.inputData = inputData;
      Datacore = datacore;
      additionalParameters = new List<RequestedBlockTypeParameter>();
    }

    /// <summary>
    /// Both callbacks are bound before the extra parameters are copied in. The key is passed on to
    /// the request.
    /// </summary>
    protected XmlInterfaceRequest<object> CreateRequest(string key)
    {
      XmlInterfaceRequest<object> request = new XmlInterfaceRequest<object>(new XmlInterfaceRequestBase<object>.XmlInterfaceSucceededCallbackDelegate(succeededCallbackFunction),
                                                                            new XmlInterfaceRequestBase<object>.XmlInterfaceFailedCallbackDelegate(failedCallbackFunction),
                                                                                                                                                   key);


      if (additionalRequestParameters != null)
      {
        foreach (RequestParametersBase para in additionalRequestParameters)
        {
          request.Add(para);
        }
      }

      return (request);
    }

    // ich bleibe einmal bei DoSearch, obwohl ich
    // PerformSearch für angemessen halte
    protected virtual void DoSearch()
    {
      if (this.InputData != null)
      {
        // Hidden-Metadata-Request
        AddHiddenMetadataUpdate(InputData.HiddenMetadataQuery);

        // Built after AddHiddenMetadataUpdate, so the hidden-metadata parameters added through Add
        // are already in the list that CreateRequest copies.
        XmlInterfaceRequest<object> request = CreateRequest(null);

        // Keyed by InputData.Id, the same key succeededCallbackFunction uses to find the result
        // again.
        SearchParameters<T> parameters = new SearchParameters<T>(this.InputData.Id, this.InputData.Query,
                                                       this.InputData.Offset, this.InputData.Count, this.InputData.SortBy, this.InputData.Ascending, false);

        if (AdditionalParameters.Count > 0)
          parameters.AdditionalParameters.AddRange(AdditionalParameters);

        request.Add(parameters);
        // The returned timestamp is not used afterwards.
        long timestamp = Datacore.WebRequestServer.BeginRequest<object>(request);
      }
      else
      {
        // PerformSearch catches this and only logs it, so callers see no exception and State stays
        // Running.
        throw new Exception("Input Data Required");
      }
    }

    protected virtual void succeededCallbackFunction(XmlInterfaceRequestBase<object> obj)
    {
      if (obj.UserData is String)
      {
        if (sKey != obj.UserData.ToString())
        {
          return;
        }
      }

      RequestParametersBase value;
      SearchParameters<T> parameters = null;

      // When the response has no entry under InputData.Id, parameters stays null and
      // OnSearchCompleted will not raise SearchCompleted.
      if (obj.TryGetValue(InputData.Id, out value))
      {
        parameters = (SearchParameters<T>)value;
      }

      // Hidden-Metadata-Response: Ergebnis aus erster Anfrage holen
      Dictionary<string, SearchMetadataEntries> hidden =
        GetHiddenMetadataUpdate(obj, InputData.HiddenMetadataKey);

      SearchCompletedEventArgs<T> humar = new SearchCompletedEventArgs<T>(parameters, SearchState.CompletedSuccessfully, null, SearchType, this.InputData, hidden);

      // State goes back to Ready before the event, so handlers already see the finished state.
      State = SearchState.Ready;
      OnSearchCompleted(humar);
    }

    protected virtual void failedCallbackFunction(XmlInterfaceRequestBase<object> obj, Exception exception)
    {
      if (FailCallback != null)
      {
        FailCallback(this, null);
      }
    }

    #region Suchstatus / Datenfluß

    // aktueller Suchstatus
    public SearchState State
    {
      get
      {
        return currentState;
      }
      protected set
      {
        currentState = value;
      }
    }

    // der gesamte Datenfluß zw. Kontroller, Wrapper und Grid
    public InputData InputData
    {
      get
      {
        return inputData;
      }
      set
      {
        inputData = value;
      }
    }

    // auf welchem Control, also
    // GlobalSearch, QuickSearh, ProductearchKeyboard, ...
    public ControlType SearchType
    {
      get
      {
        return searchType;
      }
      set
      {
        searchType = value;
      }
    }


    #region RequesParameters
    public List<RequestedBlockTypeParameter> AdditionalParameters
    {
      get { return additionalParameters; }
      set { additionalParameters = value; }
    }

    /// <summary>
    /// Returns a new array of the registered parameters, or null when none were added.
    /// </summary>
    public RequestParametersBase[] AdditionalRequestParameters
    {
      get
      {
        if (additionalRequestParameters!=null){
        return (additionalRequestParameters.ToArray());
        }
        return null;
      }
    }

    #endregion


    #endregion Suchstatus / Datenfluß



    #region Datacore
    /// <summary>
    /// Datacore der Komponente
    /// </summary>
    public MarketManager.Data.DataCore Datacore
    {
      get
      {
        return datacore;
      }
      set
      {
        datacore = null;
        datacore = value;
      }
    }

    #endregion Datacore

    #region Abbruchmöglichkeit

    public bool SearchCanBeAborded
    {
      get
      {
        return searchCanBeAborded;
      }
      set
      {
        searchCanBeAborded = value;
      }
    }

    /// <summary>
    /// Aborts only when aborting is allowed and a search is Running. Every other case returns
    /// silently.
    /// </summary>
    public void CancelSearch()
    {
      if (searchCanBeAborded)
      {
        if ((currentState == SearchState.Running) &&
            (searchCanBeAborded == true))
        {
          Abord();
        }
      }
    }

    // dies für zukünftige Suchklassen, die, wie bei mir, eine
    // Suchabbruchsmöglichkeit kennen ..
    protected virtual void Abord()
    {
      // The args carry no SearchParameters. Because the state is not ErrorOccured,
      // OnSearchCompleted only logs for these args and does not raise SearchCompleted.
      SearchCompletedEventArgs<T> humar = new SearchCompletedEventArgs<T>(null, SearchState.Aborded, null, ControlType.Unknown, inputData);
      OnSearchCompleted(humar);

    }

    #endregion Abbruchmöglichkeit


    // was passiert bei Veränderung eines Suchstatus?
    protected virtual void OnProgressChanged()
    {
      if (ProgressChanged != null)
      {
        ProgressChanged(this, EventArgs.Empty);
      }
    }

    // was passiert bei Beendigung einer Suche?
    protected virtual void OnSearchCompleted(SearchCompletedEventArgs<T> e)
    {
      // was passiert bei Beendigung einer Suche
      // ist die Suche erfolgreich beendet worden,
      // ist ein Fehler aufgetreten, wurde sie abgebrochen?
      // Event-Info soll in jedem Fall propagiert werden
      if (e.State == SearchState.ErrorOccured)
      {
        if (SearchCompleted != null)
        {
          SearchCompleted(this, e);
        }
      }
      else
      {
        if (e.SearchParameters == null)
        {
          Core.AppUtils.Logger.Info(string.Format("WrapperBase: Suchanfrage abgeschlossen: Status: {0} - SearchParameters is null : {1}", e.State.ToString(), e.SearchParameters == null));
        }

        // in Ausnahmefällen, bei denen SearchParameters null ist,
        // wird nur Logger.Info geschrieben und kein Event ausgelöst

        if (e != null)
        {
          if (e.SearchParameters != null)
          {
            if (SearchCompleted != null)
            {
              SearchCompleted(this, e);
            }
          }
        }

      }
    }

    /// <summary>
    /// Performs the search
    /// </summary>
    public void PerformSearch()
    {
      try
      {
        State = SearchState.Running;
        DoSearch();

      }
      catch (Exception e)
      {
        MarketManager.Core.AppUtils.Logger.Info("Exception in MarketManager.Ui.Search.Wrapper.PerformSearch " + e.ToString() + " Target Site:" + e.TargetSite.ToString());

      }
    }

    /// <summary>
    /// Null arguments are ignored, and the list is created on first use.
    /// </summary>
    public void Add(RequestParametersBase requestParameters)
    {
      if (requestParameters != null)
      {
        if (additionalRequestParameters == null)
        {
          additionalRequestParameters = new List<RequestParametersBase>();
        }
        additionalRequestParameters.Add(requestParameters);
      }
    }

    public void Clear()
    {
      additionalRequestParameters = null;
    }


    #region Hidden-Metadata

    /// <summary>
    /// Goes through Add, so the entry is sent with every later request until Clear is called. The
    /// values follow the argument order DoSearch uses, with an offset of 1 and a count of 0.
    /// </summary>
    protected void AddHiddenMetadataUpdate(string query)
    {
      if (query != null)
      {
        Add(new SearchParameters<T>(hiddenMetadataParametersKey, query, 1, 0, string.Empty, false, false));
      }
    }

    /// <summary>
    /// Returns a dictionary holding just the one requested entry. It returns null when the response
    /// lacks hidden-metadata parameters of this type or lacks that key. The key is first normalised
    /// by SearchParameters.CorrectMetadataKey.
    /// </summary>
    protected static Dictionary<string, SearchMetadataEntries>
      GetHiddenMetadataUpdate(XmlInterfaceRequestBase<object> request, string metadataKey)
    {
      SearchParameters.CorrectMetadataKey(ref metadataKey);

      RequestParametersBase value = null;
      if (request.TryGetValue(hiddenMetadataParametersKey, out value) &&
          value is SearchParameters<T>)
      {
        Dictionary<string, SearchMetadataEntries> metadata =
          ((SearchParameters<T>)value).Metadata;
        SearchMetadataEntries test;
        if (metadata.TryGetValue(metadataKey, out test))
        {
          Dictionary<string, SearchMetadataEntries> temp =
            new Dictionary<string, SearchMetadataEntries>();
          temp.Add(metadataKey, test);
          return temp;
        }
      }

      return null;
    }

    #endregion Hidden-Metadata


    /// <summary>
    /// Additional parameters for a search query are taken from the settings 
    /// DETAIL_SEARCH_USE_ADD_PARA_NAMES    = names
    /// DETAIL_SEARCH_USE_ADD_PARA_TICKERS  = tickers
    /// DETAIL_SEARCH_USE_ADD_PARA_ISIN     = isin
    /// DETAIL_SEARCH_USE_ADD_PARA_WKN      = wkn
    /// DETAIL_SEARCH_USE_ADD_PARA_VWDSYMBOL= vwdsymbol, vwdcode
    /// DETAIL_SEARCH_USE_ADD_PARA_VALOR    = valor
    /// DETAIL_SEARCH_USE_ADD_PARA_LEI      = lei
    /// </summary>
    protected void AddAdditionalParametersForQuickAndCommonSearch()
    {
      if (Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_NAMES", true))
        AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", "names"));
      if (Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_TICKERS", true))
        AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", "tickers"));
      if (Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_ISIN", true))
        AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", "isin"));
      if (Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_WKN", true))
        AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", "wkn"));
      if (Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_VWDSYMBOL", true))
      {
        AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", "vwdsymbol"));
        AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", "vwdcode"));
      }
      if (Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_VALOR", true))
        AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", "valor"));
      if (Core.AppUtils.Settings.GetBool("DETAIL_SEARCH_USE_ADD_PARA_LEI", true))
        AdditionalParameters.Add(new RequestedBlockTypeParameter("searchfield", "lei"));
    }



  }
}
