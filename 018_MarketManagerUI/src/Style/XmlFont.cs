using System;
using System.Text;
using System.Drawing;

using System.Xml.Serialization;

using MarketManager.Ui.Style;
using MarketManager.Ui.Look;


namespace MarketManager.Ui.Style
{
  /// <summary>Dient zum Serialisieren eines Fonts.</summary>
  [Serializable()]
  public class XmlFont
  {
    private Font font;

    /// <summary>Erstellt die Instanz.</summary>
    public XmlFont(Font font)
    {
      this.font = font;
    }

    /// <summary>Erstellt die Instanz.</summary>
    public XmlFont()
      : this(new Font("Tahoma", 8.0f))
    {
    }


    /// <summary>Gibt den Font.</summary>
    [XmlIgnore()]
    public Font Font
    {
      get { return font; }
    }

    /// <summary>Hilfsproperty dient nur dem Serialisierer.</summary>
    public string S_Font
    {
      set { font = StyleBase.GetFont(value); }
      get { return StyleBase.GetString(font); }
    }

    /// <summary>Hilfsproperty dient nur dem Serialisierer.</summary>
    public string S_FONT
    {
      // Upper-case alias of S_Font; both read and write the same font, so XML using either element
      // name loads.
      set { S_Font = value; }
      get { return S_Font; }
    }
    
    /// <summary>
    /// Speichert die Schriftartineigenschaften in einem FontInfo, erst ab Version2. Bis dahin werden die Schriftart als Font serialisiert.
    /// </summary>
    public FontInfo FontInfo
    {
      // The font is rebuilt from name, size and style only; any other Font settings take the
      // constructor's defaults.
      set { this.font = new Font(value.Name, value.Size, value.Style); }
      get { return MarketManager.Ui.Look.FontInfo.FromFont(font); }
    }
  }
}
