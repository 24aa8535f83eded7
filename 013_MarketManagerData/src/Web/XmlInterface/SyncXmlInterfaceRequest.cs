/*
 * A synchronous XmlInterface request. Its constructor loads the endpoint and format settings, and
 * its result callbacks go through the UI helper when one exists.
 */
using System;
using System.Text;

using MarketManager.Core;

namespace MarketManager.Data.Web.XmlInterface
{
  /// <summary>
  /// Diese Klasse stellt eine synchrone XmlInterface URL-Anfrage dar.
  /// </summary>
  public class SyncXmlInterfaceRequest<T> : SyncXmlInterfaceRequestBase<T>
  {
    #region Constructor
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="userData">Benutzerdefinierte Daten, die bei den Callbacks zurückgegeben werden.</param>
    public SyncXmlInterfaceRequest(T userData)
      : base(userData)
    {
      // Without a URL manager, Config.Url and Config.Proxy keep whatever the base set.
      if (AppUtils.UrlManager != null)
      {
        AppUtils.UrlManager.GetUrlAndProxy("XML_INTERFACE", out Config.Url,
                                            out Config.Proxy);
      }
      // Skipped entirely when no application settings exist.
      if (AppUtils.ApplicationSettings != null)
      {
        // Each setting passes the current Config value as the fallback, so a missing key leaves
        // that value unchanged.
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
    #endregion

    /// <summary>
    /// <see cref="XmlInterfaceRequestBase&lt;T&gt;.CallExternalFailedCallback"/>
    /// </summary>
    protected override void CallExternalFailedCallback(Exception ex)
    {
      // With a UI helper, the failure callback is dispatched via BeginInvoke; otherwise it runs
      // directly on the current thread.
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
      // Same routing as the failure path, for the success callback.
      if (UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(succeededCallback, this);
      }
      else
      {
        succeededCallback(this);
      }
    }
  }
}
