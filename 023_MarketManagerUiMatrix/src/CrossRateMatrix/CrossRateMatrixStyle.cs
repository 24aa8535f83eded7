/*
 * Holds the persisted style of the cross-rate matrix: font, header and row colors, border color
 * and display switches. Attributes on the properties link them to the content appearance.
 * ContentAppearanceProperty names the appearance members and a direction, and SerializableProperty
 * names a storage key. The constructor sets the defaults that apply until a stored style
 * overwrites them. The color and font members are objects created once here, so a property read
 * hands out the instance this style keeps.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Matrix.CrossRateMatrix
{
  public class CrossRateMatrixStyle : StyleBase
  {
    #region data members

    private ForeBackColor headerColor;
    private ForeBackColor rowColor;
    private Color borderColor;
    private XmlFont font;

    private int decimalPlaces = 6;
    private bool flagsVisible = true;
    private bool headerTextVisible = true;
    private bool isBorderPainting = true;

    #endregion

    #region construction

    /// <summary>
    /// Defaults are black text on a light blue header, black on white rows, a light gray border and
    /// Tahoma 8.25 regular.
    /// </summary>
    public CrossRateMatrixStyle()
    {
      headerColor = new ForeBackColor(Color.Black,
        Color.FromArgb(0xb0, 0xc8, 0xde));
      borderColor = Color.LightGray;
      rowColor = new ForeBackColor(Color.Black, Color.White);
      font = new XmlFont(new Font("Tahoma", 8.25F, FontStyle.Regular));
    }

    #endregion

    #region public properties

    /// <summary>
    /// AppearanceToStyle means the font is read from DefaultFont. The color members below go to the
    /// appearance.
    /// </summary>
    [ContentAppearanceProperty("FontInfo", "DefaultFont", AppearancePropertyDirection.AppearanceToStyle)]
    public XmlFont FONT
    {
      get { return font; }
      set { font = value; }
    }

    /// <summary>
    /// Kept out of XML directly; S_BORDER_COLOR carries the same value as text so the border color
    /// still round-trips.
    /// </summary>
    [XmlIgnore]
    [ContentAppearanceProperty("TableGridColor", AppearancePropertyDirection.StyleToAppearance)]
    public Color BORDER_COLOR
    {
      get { return borderColor; }
      set { borderColor = value; }
    }

    /// <summary>
    /// Uses the invariant culture both ways, so a string written on one locale reads back to the
    /// same color on another.
    /// </summary>
    public string S_BORDER_COLOR
    {
      get
      {
        ColorConverter conv = new ColorConverter();
        return conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.borderColor);
      }
      set
      {
        ColorConverter conv = new ColorConverter();
        this.borderColor = (Color)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
      }
    }


    /// <summary>
    /// Rahmenlinie anzeigen bzw. verstecken. FALSE zeigt den Rahmen nicht an.
    /// </summary>
    [SerializableProperty("GridVisible")]
    public bool BorderVisible
    {
      // Stored under the key GridVisible rather than its own name, which is the same name
      // CrossRateMatrixProperties uses for its grid-line switch.
      get { return isBorderPainting; }
      set { isBorderPainting = value; }
    }

      /// <summary>
      /// Style to appearance: the pair's BackColor and ForeColor map, in that order, onto
      /// TableHeaderBackground and TableHeaderForeground.
      /// </summary>
      [ContentAppearanceProperty(
          new string[] { "BackColor", "ForeColor" },
          new string[] { "TableHeaderBackground", "TableHeaderForeground" },
          AppearancePropertyDirection.StyleToAppearance)]
      public ForeBackColor HEADER_COLOR
    {
      get { return headerColor; }
      set { headerColor = value; }
    }

      /// <summary>
      /// Same pairing as the header, but onto DefaultBackground and DefaultForeground for the body
      /// rows.
      /// </summary>
      [ContentAppearanceProperty(
          new string[] { "BackColor", "ForeColor" },
          new string[] { "DefaultBackground", "DefaultForeground" },
          AppearancePropertyDirection.StyleToAppearance)]
      public ForeBackColor ROW_COLOR
    {
      get { return rowColor; }
      set { rowColor = value; }
    }

    [SerializableProperty("DecimalPlaces")]
    public int DecimalPlaces
    {
      // Unlike CrossRateMatrixProperties.DecimalPlaces, this setter does not pass the value
      // through any correction.
      get { return decimalPlaces; }
      set { decimalPlaces = value; }
    }

    /// <summary>
    /// Flags auf der Rowheader anzeigen.
    /// </summary>
    [SerializableProperty("FlagsVisible")]
    public bool FlagsVisible
    {
      get { return flagsVisible; }
      set { flagsVisible = value; }
    }

    /// <summary>
    /// Texte auf der Rowheader anzeigen.
    /// </summary>
    [SerializableProperty("HeaderTextVisible")]
    public bool HeaderTextVisible
    {
      get { return headerTextVisible; }
      set { headerTextVisible = value; }
    }
    #endregion

  }
}
