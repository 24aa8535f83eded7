using System;
using System.Drawing;
using System.Text;
using System.Xml.Serialization;

namespace MarketManager.Ui.Style
{
  /// <summary>Dient zum Serialisieren von Vorder- und Hintergrundfarbe eines Controls.</summary>
  [Serializable()]
  public class ForeBackColor
  {
    /// <summary>
    /// Only the S_ properties are written to XML; the Color properties are excluded, so both colors
    /// are always stored as text.
    /// </summary>
    private Color foreColor;
    private Color backColor;

    /// <summary>Erstellt die Instanz.</summary>
    public ForeBackColor(Color foreColor, Color backColor)
    {
      this.foreColor = foreColor;
      this.backColor = backColor;
    }

    /// <summary>Erstellt die Instanz.</summary>
    public ForeBackColor() : this(Color.Black, Color.White) { }

    /// <summary>Setzt bzw. gibt die Vordergrundfarbe.</summary>
    [XmlIgnore()]
    public Color ForeColor
    {
      set { foreColor = value; }
      get { return foreColor; }
    }

    /// <summary>Setzt bzw. gibt die Hintergrundfarbe.</summary>
    [XmlIgnore()]
    public Color BackColor
    {
      set { backColor = value; }
      get { return backColor; }
    }

    /// <summary>Hilfsproperty dient nur dem Serialisierer.</summary>
    public string S_ForeColor
    {
      // The string goes through StyleBase's color converter with invariant culture, so a saved
      // color reads back the same on any machine locale.
      set { foreColor = StyleBase.GetColor(value); }
      get { return StyleBase.GetString(foreColor); }
    }

    /// <summary>Hilfsproperty dient nur dem Serialisierer.</summary>
    public string S_BackColor
    {
      set { backColor = StyleBase.GetColor(value); }
      get { return StyleBase.GetString(backColor); }
    }
  }
}
