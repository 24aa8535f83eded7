/*
 * Caches the security type of each instrument and raises Received whenever an instrument's type is
 * first stored or changes. When a UI thread helper exists the event is posted to it
 * asynchronously; otherwise it is raised on the caller's thread. Also provides a static parse from
 * a numeric type code and a lock object for callers.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data.Common;
using MarketManager.Core;

namespace MarketManager.Data.Fields
{
  /// <summary>
  /// Daten des Ereignisses, welches beim Empfang eines neuen SecType ausgelöst wird.
  /// </summary>
  public class SecTypeReceivedEventArgs : EventArgs
  {
    private SecTypeReceivedEventArgs() { }
    internal SecTypeReceivedEventArgs(string instrument, SecType securityType)
    {
      this.instrument = instrument;
      this.securityType = securityType;
    }
    private string instrument;
    public string Instrument
    {
      get { return instrument; }
    }

    private SecType securityType;
    public SecType SecurityType
    {
      get { return securityType; }
    }
  }

  /// <summary>
  /// Nimmt SecurityType-Informationen der Instrumente auf.
  /// </summary>
  public class SecurityTypeCache
  {
    #region Received-Handling

    public event EventHandler<SecTypeReceivedEventArgs> Received;

    private delegate void OnReceivedDelegate(SecTypeReceivedEventArgs e);
    OnReceivedDelegate onReceivedDelegate;

    private void OnReceived(string instrument, SecType securityType)
    {
      if (Received != null)
      {
        SecTypeReceivedEventArgs e = new SecTypeReceivedEventArgs(instrument, securityType);
        // Handlers then run later on the UI thread through BeginInvoke, not before the setter
        // returns.
        if (UiThreadHelper.HasInstance)
          UiThreadHelper.Instance.BeginInvoke(onReceivedDelegate, e);
        else
          OnReceivedInternal(e);
      }
    }

    private void OnReceivedInternal(SecTypeReceivedEventArgs e)
    {
      // Received is read again at delivery time, since handlers may have been removed after the
      // event was queued.
      EventHandler<SecTypeReceivedEventArgs> handler = Received;
      if (handler != null)
        handler(this, e);
    }

    #endregion

    internal SecurityTypeCache()
    {
      onReceivedDelegate = new OnReceivedDelegate(OnReceivedInternal);
    }

    private Dictionary<string, SecType> securityTypes = new Dictionary<string, SecType>();

    public SecType this[string instrument]
    {
      get
      {
        SecType result;
        // Unknown instruments read as SecType.UNDEFINED rather than throwing.
        if (!securityTypes.TryGetValue(instrument, out result))
          result = SecType.UNDEFINED;
        return result;
      }
      set
      {
        SecType oldValue;
        // Assigning the stored value again returns early without logging or raising Received; a
        // changed value is logged, then stored and announced like a new one.
        if (securityTypes.TryGetValue(instrument, out oldValue))
        {
          if (value != oldValue)
            AppUtils.Logger.Info("Aktualisierter SecurityType für '" + instrument + "':" + oldValue.ToString() + " -> "
              + value.ToString() + " (" + ((int)value).ToString() + ").");
          else
            return;
        }
        securityTypes[instrument] = value;

        OnReceived(instrument, value);
      }
    }

    public int Count
    {
      get { return securityTypes.Count; }
    }

    public static bool TryParse(int secTypeNumber, out SecType secType)
    {
      // On any exception from Enum.Parse, secType stays UNDEFINED and false is returned.
      secType = SecType.UNDEFINED;
      try
      {
        secType = (SecType)Enum.Parse(typeof(SecType), secTypeNumber.ToString());
        return true;
      }
      catch { }
      return false;
    }

    public bool Contains(string instrument)
    {
      return securityTypes.ContainsKey(instrument);
    }

    /// <summary>
    /// Exposed for callers; nothing in this class locks on it.
    /// </summary>
    private object syncRoot = new object();
    public object SyncRoot
    {
      get { return this.syncRoot; }
    }
  }
}
