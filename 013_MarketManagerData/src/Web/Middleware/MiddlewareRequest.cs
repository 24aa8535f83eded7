using System.Drawing.Drawing2D;
using System.Xml.Serialization;

using MarketManager.Core;
using MarketManager.Data.Fields;

namespace MarketManager.Data.Web.Middleware
{
  /// <summary>
  /// Diese Klasse repräsentiert eine Anfrage an den MiddlewareServer.
  /// </summary>
  public class MiddlewareRequest<T, U> : MiddlewareRequestBase<T, U> where U : FunctionBase
  {
    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="succeededCallback">Callback, falls Anfrage erfolgreich war.</param>
    /// <param name="failedCallback">Callback, falls Anfrage fehlschlug.</param>
    public MiddlewareRequest(MiddlewareSucceededCallbackDelegate succeededCallback, MiddlewareFailedCallbackDelegate failedCallback)
      : base(succeededCallback, failedCallback)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="succeededCallback">Callback, falls Anfrage erfolgreich war.</param>
    /// <param name="failedCallback">Callback, falls Anfrage fehlschlug.</param>
    /// <param name="userData">Benutzerdefinierte Daten, die bei den Callbacks zurückgegeben werden.</param>
    public MiddlewareRequest(MiddlewareSucceededCallbackDelegate succeededCallback,
                     MiddlewareFailedCallbackDelegate failedCallback, T userData)
      : base(succeededCallback, failedCallback, userData)
    {
    }
    #endregion

    /// <summary>
    /// Ruft den angegebenen SucceededCallback im UI-Thread auf
    /// (<see cref="MiddlewareRequestBase&lt;T, U&gt;.CallExternalSucceededCallback"/>
    /// </summary>
    protected override void CallExternalSucceededCallback()
    {
      // With a UI helper the callback runs asynchronously on the UI thread; otherwise
      // synchronously on the current thread.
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
    /// Ruft den angegebenen FailedCallback im UI-Thread auf
    /// (<see cref="MiddlewareRequestBase&lt;T, U&gt;.CallExternalFailedCallback"/>
    /// </summary>
    protected override void CallExternalFailedCallback(System.Exception ex)
    {
      // Same dispatch rule as the success callback.
      if (UiThreadHelper.HasInstance)
      {
        UiThreadHelper.Instance.BeginInvoke(failedCallback, this, ex);
      }
      else
      {
        failedCallback(this, ex);
      }
    }
  }
}
