/*
 * XmlInterface requests come in two forms. A non-generic variant carries no user data and offers a
 * helper for the default authentication. A generic variant reads endpoint and format settings,
 * routes result callbacks through the UI helper when possible, and resolves instruments to their
 * primary instrument. Validation groups callbacks per requested instrument, so repeated
 * validations share one primary-instrument lookup. When the lookup answers, every waiting callback
 * receives the primary instrument and its security type, and the entry is cleared.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Raldator.Common.Data;

using MarketManager.Core;

using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Data.Web.XmlInterface
{
  /// <summary>
  /// Diese Klasse stellt eine XmlInterface URL-Anfrage dar.
  /// </summary>
  public class XmlInterfaceRequest : XmlInterfaceRequest<Object>
  {
    #region Constructor
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="succeededCallback">Callback, falls Anfrage erfolgreich war</param>
    /// <param name="failedCallback">Callback, falls Anfrage fehlschlug</param>
    public XmlInterfaceRequest(XmlInterfaceSucceededCallbackDelegate succeededCallback,
                               XmlInterfaceFailedCallbackDelegate failedCallback)
      : base(succeededCallback, failedCallback, null)
    {
    }

    /// <summary>
    /// Gibt den Standard-Authentisierungsstring für die Datenbankzugriffe zurück.
    /// </summary>
    public static void GetDefaultAuthentication(global::MarketManager.Data.DataCore dataCore, out string authentication, out string authenticationType)
    {
      // The default is AppId and User joined by a colon, e.g. AppId A and User B give 'A:B'.
      authentication = dataCore.LoginStatus.AppId + ":" + dataCore.LoginStatus.User;
      if (AppUtils.ApplicationSettings != null)
      {
        // A configured XmlInterfaceAuthentication value replaces that default; the type defaults
        // to an empty string when not set.
        authentication = AppUtils.ApplicationSettings.GetString("XmlInterfaceAuthentication", authentication);
        authenticationType = AppUtils.ApplicationSettings.GetString("XmlInterfaceAuthenticationType", "");
      }
      else
      {
        // Without application settings, only the default authentication is used and the type is
        // empty.
        authenticationType = string.Empty;
      }
    }
    #endregion
  }
  
  public class XmlInterfaceRequest<T> : XmlInterfaceRequestBase<T>
  {
    /// <summary>
    /// Maps a requested instrument to the callbacks still waiting for its primary instrument; an
    /// entry exists only while a lookup is pending.
    /// </summary>
    private Dictionary<string, List<ValidateInstrumentCallbackDelegate>> validateInstrumentCallbacks =
      new Dictionary<string, List<ValidateInstrumentCallbackDelegate>>();

    /// <summary>
    /// Guards validateInstrumentCallbacks for both ValidateInstrument and
    /// PrimaryInstrumentReceivedCallback.
    /// </summary>
    private Object validateInstrumentCallbacksLock = new Object();
    
    #region Constructor
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="succeededCallback">Callback, falls Anfrage erfolgreich war</param>
    /// <param name="failedCallback">Callback, falls Anfrage fehlschlug</param>
    /// <param name="userData">Benutzerdefinierte Daten, die bei den Callbacks zurückgegeben werden.</param>
    public XmlInterfaceRequest(XmlInterfaceSucceededCallbackDelegate succeededCallback,
                               XmlInterfaceFailedCallbackDelegate failedCallback, T userData)
      : base(succeededCallback, failedCallback, userData)
    {
      // Loads URL, proxy and format settings the same way as SyncXmlInterfaceRequest, keeping the
      // current Config values as fallbacks.
      if (AppUtils.UrlManager != null)
      {
        AppUtils.UrlManager.GetUrlAndProxy("XML_INTERFACE", out Config.Url,
                                           out Config.Proxy);
      }
      if (AppUtils.ApplicationSettings != null)
      {
        Config.ParametersCountMax = AppUtils.ApplicationSettings.GetInt("XMLINTERFACEREQUEST_PARAMETERS_COUNT_MAX",
                                                                        Config.ParametersCountMax);
        Config.TickDataFormat = AppUtils.ApplicationSettings.GetString("XMLINTERFACEREQUEST_TICKDATA_FORMAT",
                                                                       Config.TickDataFormat);
        Config.HistoricDataFormat = AppUtils.ApplicationSettings.GetString("XMLINTERFACEREQUEST_HISTORICDATA_FORMAT",
                                                                           Config.HistoricDataFormat);
        Config.Variant = AppUtils.ApplicationSettings.GetString("XMLINTERFACEREQUEST_VARIANT",
                                                                Config.Variant);
      }
    }

    /// <summary>
    /// Constructor without user data.
    /// </summary>
    public XmlInterfaceRequest(XmlInterfaceSucceededCallbackDelegate succeededCallback,
                               XmlInterfaceFailedCallbackDelegate failedCallback)
      : this(succeededCallback, failedCallback, default(T))
    {
    }
    #endregion
    
    /// <summary>
    /// <see cref="XmlInterfaceRequestBase&lt;T&gt;.CallExternalFailedCallback"/>
    /// </summary>
    protected override void CallExternalFailedCallback(Exception ex)
    {
      // Dispatches the failure callback via the UI helper when one exists, otherwise calls it on
      // the current thread.
      if (UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(failedCallback, this, ex);
      }
      else
      {
        failedCallback(this, ex);
      }
    }

    /// <summary>
    /// <see cref="XmlInterfaceRequestBase&lt;T&gt;.CallExternalSucceededCallback"/>
    /// </summary>
    protected override void CallExternalSucceededCallback()
    {
      // Same routing, for the success callback.
      if (UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(succeededCallback, this);
      }
      else
      {
        succeededCallback(this);
      }
    }

    /// <summary>
    /// Called with the original and the primary instrument, either by the field server or directly
    /// from ValidateInstrument on a cache hit.
    /// </summary>
    private void PrimaryInstrumentReceivedCallback(string originalInstrument, string primaryInstrument)
    {
      lock (validateInstrumentCallbacksLock)
      {
        List<ValidateInstrumentCallbackDelegate> callbackList;
        if (validateInstrumentCallbacks.TryGetValue(originalInstrument, out callbackList))
        {
          // The security type is looked up for the primary instrument, not the original one, and
          // is passed to every waiting callback.
          SecType secType = ((WebRequestServer)asyncWebRequestServer).FieldServer.SecurityTypeCache[primaryInstrument];
          foreach (ValidateInstrumentCallbackDelegate validateInstrument in callbackList)
          {
            validateInstrument(primaryInstrument, secType);
          }
          // Removing the entry lets the next ValidateInstrument for this instrument start a fresh
          // lookup.
          validateInstrumentCallbacks.Remove(originalInstrument);
        }
        else
        {
            // No callbacks are waiting for this instrument, so the call is only logged.
            AppUtils.Logger.Info("XmlInterfaceRequest: PrimaryInstrumentReceivedCallback für unbekanntes Originalinstrument '"
              + originalInstrument + "'");
        }
      }
    }

    /// <summary>
    /// <see cref="XmlInterfaceRequestBase&lt;T&gt;.ValidateInstrument"/>
    /// </summary>
    public override void ValidateInstrument(ref string instrument, ref SecType secType,
                                            ValidateInstrumentCallbackDelegate callback)
    {
      // The lock is reentrant on the same thread, so the cache-hit call into
      // PrimaryInstrumentReceivedCallback below can take it again.
      lock (validateInstrumentCallbacksLock)
      {
        List<ValidateInstrumentCallbackDelegate> callbackList;
        // Only the first caller for an instrument starts a lookup; later callers append to the
        // list and are answered together.
        if (!validateInstrumentCallbacks.TryGetValue(instrument, out callbackList))
        {
          callbackList = new List<ValidateInstrumentCallbackDelegate>();
          callbackList.Add(callback);
          // The entry is added before GetPrimaryInstrument, so the callback finds it whether it
          // runs immediately or later.
          validateInstrumentCallbacks.Add(instrument, callbackList);

          bool wasLoadedFromCache;
          string rawPrimaryInstrument = ((WebRequestServer)asyncWebRequestServer).FieldServer.GetPrimaryInstrument(
            instrument, PrimaryInstrumentReceivedCallback, out wasLoadedFromCache);
          // On a cache hit the result is delivered right away, which also removes the entry.
          if (wasLoadedFromCache)
          {
            PrimaryInstrumentReceivedCallback(instrument, rawPrimaryInstrument);
          }
        }
        else
        {
          callbackList.Add(callback);
        }
      }
    }
  }
}
