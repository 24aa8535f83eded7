using System;
using System.Text;
using System.Drawing;
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;
using System.Globalization;
using System.Xml.Serialization;

namespace MarketManager.Ui.Style
{
  /// <summary>
  /// Basisklasse für alle (serialisierbaren) Styles.
  /// </summary>
  [Serializable()]
  public class StyleBase : IStyle
  {
    #region Members

    /// <summary>
    /// NonSerialized on the backing field keeps subscribers out of binary serialization of a style.
    /// </summary>
    [field: NonSerialized]
    public event EventHandler Changed;

    #endregion

    #region Methods

    /// <summary>
    /// Outside a suspend block the event fires at once; inside one, the change is only recorded.
    /// The event is raised after the lock is released, so handlers never run while syncRoot is
    /// held.
    /// </summary>
    protected void OnChanged()
    {
      lock (syncRoot)
      {
        if (AddChange())
        {
          return;
        }
      }

      if (Changed != null)
      {
        Changed(this, EventArgs.Empty);
      }
    }

    public void SuspendChanged()
    {
      lock (syncRoot)
      {
        suspendCounter++;
      }
    }

    public void ResumeChanged()
    {
      bool hasChanges;
      lock (syncRoot)
      {
        // Suspends nest, and only the call that takes the counter from 1 to 0 can fire, and only
        // if a change was recorded. E.g. Suspend, change, Suspend, Resume, Resume fires once, on
        // the last Resume; a Resume at zero does nothing.
        hasChanges = suspendCounter > 0 && --suspendCounter == 0 && this.hasChanges;
        if (hasChanges)
        {
          // Cleared under the lock so the next suspend block starts with no pending change.
          this.hasChanges = false;
        }
      }

      if (hasChanges)
      {
        OnChanged();
      }
    }

    private bool AddChange()
    {
      lock (syncRoot)
      {
        if (suspendCounter > 0)
        {
          hasChanges = true;
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// True only when AppId is "6"; any other id, a missing setting or null settings give false.
    /// </summary>
    protected bool IsGis
    {
      get
      {
        if (AppUtils.ApplicationSettings != null)
        {
          switch (AppUtils.ApplicationSettings.GetString("AppId", ""))
          {
            case "6":
              return true;
            case "23":
              return false;
          }
        }
        return false;
      }
    }

    #endregion
    #region Static Methods

    private static ColorConverter colorConverter = new ColorConverter();
    private static FontConverter fontConverter = new FontConverter();

    /// <summary>
    /// Erstellt einen String aus einer Farbe.
    /// </summary>
    /// <param name="color">Die Farbe.</param>
    /// <returns>Der Color-String.</returns>
    public static string GetString(Color color)
    {
      // Invariant culture keeps the stored text the same across machine locales, so saved looks
      // load the same everywhere.
      return colorConverter.ConvertToString(null, CultureInfo.InvariantCulture, color);
    }

    /// <summary>
    /// Erstellt aus dem übergebenen String eine Farbe.
    /// </summary>
    /// <param name="serializedColor">Der Serialisierte String.</param>
    /// <returns>Die Farbe.</returns>
    public static Color GetColor(string serializedColor)
    {
      return (Color)colorConverter.ConvertFromString(null, CultureInfo.InvariantCulture, serializedColor);
    }

    /// <summary>
    /// Erstellt einen String aus einem Font.
    /// </summary>
    /// <param name="font">Der Font.</param>
    /// <returns>Der Font-String.</returns>
    public static string GetString(Font font)
    {
      return fontConverter.ConvertToString(null, CultureInfo.InvariantCulture, font);
    }

    /// <summary>
    /// Erstellt aus dem übergebenen String einen Font.
    /// </summary>
    /// <param name="seriealizedFont">Der Serialisierte String.</param>
    /// <returns>Der Font.</returns>
    public static Font GetFont(string seriealizedFont)
    {
      return (Font)fontConverter.ConvertFromString(null, CultureInfo.InvariantCulture, seriealizedFont);
    }

    private object syncRoot = new object();
    private int suspendCounter = 0;
    private bool hasChanges = false;

    #endregion
  }
}
