/*
 * Holds the visual settings of a table (border, fonts, header, row and alternate row colours,
 * value colours and decimal places) in a form a style system and XML storage can read. Attributes
 * link properties either to stored names or to appearance keys, copied from the appearance into
 * the style. Each Color with a string twin is round-tripped through ColorConverter using the
 * invariant culture. Setters for the ForeBackColor pairs replace a transparent background with
 * white. The constructor fills in the defaults.
 */
using MarketManager.Ui.Look;
using System;
using MarketManager.Ui.Style;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using System.Globalization;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
  public class TableStyle : StyleBase
  {

    #region Eigenschaften

    #region Serializable
    /// <summary>
    /// Stored under the name "DecimalPlaces"; no range is enforced here.
    /// </summary>
    [SerializableProperty("DecimalPlaces")]
    public int DecimalPlaces
    {
      get { return decimalPlaces; }
      set { decimalPlaces = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    [ContentAppearanceProperty("FontInfo", "DefaultFont", AppearancePropertyDirection.AppearanceToStyle)]
    public XmlFont FONT
    {
      get { return font; }
      set { font = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    [XmlIgnore]
    public Color BORDER_COLOR
    {
      get { return borderColor; }
      set { borderColor = value; }
    }

    /// <summary>
    /// Because BORDER_COLOR is XML-ignored, this string form carries the colour; ColorConverter
    /// with the invariant culture keeps the text independent of the user's locale, and the setter
    /// parses it back through BORDER_COLOR.
    /// </summary>
    public string S_BORDER_COLOR
    {
      get
      {
        ColorConverter cc = new ColorConverter();

        return cc.ConvertToString(null, CultureInfo.InvariantCulture, this.borderColor);
      }
      set
      {
        ColorConverter cc = new ColorConverter();
        this.BORDER_COLOR = (Color)cc.ConvertFromString(null, CultureInfo.InvariantCulture, value);
      }
    }
    #endregion Serializable

    #region Non Serializable

    [SerializableProperty("AlternateRowsColored")]
    public bool AlternateRowsColored
    {
      get { return alternateRowsColored; }
      set { alternateRowsColored = value; }
    }
    /// <summary>
    /// 
    /// </summary>
    [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "TableHeaderBackground", "TableHeaderForeground" }, AppearancePropertyDirection.AppearanceToStyle)]
    public ForeBackColor HEADER_COLOR
    {
      get { return headerColor; }
      // A transparent background is replaced with white, so the header always gets an opaque fill;
      // the fore colour is kept as given.
      set
      {
        headerColor = value;
        if (headerColor.BackColor.Equals(Color.Transparent))
          headerColor.BackColor = Color.White;
      }
    }
    [XmlIgnore]
    [ContentAppearanceProperty("FontInfo", "TableHeaderFont", AppearancePropertyDirection.AppearanceToStyle)]
    public XmlFont TableHeaderFont
    {
      // Returns the same XmlFont object as FONT and has no setter, so the header and body share
      // one font.
      get { return font; }
    }

    /// <summary>
    /// 
    /// </summary>
    [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "DefaultBackground", "DefaultForeground" }, AppearancePropertyDirection.AppearanceToStyle)]
    public ForeBackColor ROW_COLOR
    {
      get { return rowColor; }
      // The same transparent-to-white rule applies to normal rows and, below, to alternate rows.
      set
      {
        rowColor = value;
        if (rowColor.BackColor.Equals(Color.Transparent))
          rowColor.BackColor = Color.White;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "AlternateBackground", "AlternateForeground" }, AppearancePropertyDirection.AppearanceToStyle)]
    public ForeBackColor ALTERNATE_ROWS_COLOR
    {
      get { return alternateRowsColor; }
      set
      {
        alternateRowsColor = value;
        if (alternateRowsColor.BackColor.Equals(Color.Transparent))
          alternateRowsColor.BackColor = Color.White;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    [XmlIgnore]
    [ContentAppearanceProperty("PositiveValuePrimary", AppearancePropertyDirection.AppearanceToStyle)]
    public Color COLOR_POSITIV
    {
      get { return positivColor; }
      set { positivColor = value; }
    }

    /// <summary>
    /// Same round trip as S_BORDER_COLOR; the setter goes through COLOR_POSITIV, so text that the
    /// converter cannot parse fails there.
    /// </summary>
    public string S_POSITIV_COLOR
    {
      get
      {
        ColorConverter cc = new ColorConverter();

        return cc.ConvertToString(null, CultureInfo.InvariantCulture, this.positivColor);
      }
      set
      {
        ColorConverter cc = new ColorConverter();
        this.COLOR_POSITIV = (Color)cc.ConvertFromString(null, CultureInfo.InvariantCulture, value);
      }
    }

    /// <summary>
    /// 
    /// </summary>
    [ContentAppearanceProperty("NegativeValuePrimary", AppearancePropertyDirection.AppearanceToStyle)]
    public Color COLOR_NEGATIV
    {
      get { return negativColor; }
      set { negativColor = value; }
    }

    /// <summary>
    /// The string form of the negative colour, converted with the invariant culture both ways.
    /// </summary>
    public string S_NEGATIV_COLOR
    {
      get
      {
        ColorConverter cc = new ColorConverter();

        return cc.ConvertToString(null, CultureInfo.InvariantCulture, this.negativColor);
      }
      set
      {
        ColorConverter cc = new ColorConverter();
        this.COLOR_NEGATIV = (Color)cc.ConvertFromString(null, CultureInfo.InvariantCulture, value);
      }
    }

    /// <summary>
    /// 
    /// </summary>
    [ContentAppearanceProperty("NeutralValuePrimary", AppearancePropertyDirection.AppearanceToStyle)]
    public virtual Color COLOR_NEUTRAL
    {
      get { return neutralColor; }
      set { neutralColor = value; }
    }

    /// <summary>
    /// This goes through the virtual COLOR_NEUTRAL setter, so an override in a subclass also sees
    /// values read from text.
    /// </summary>
    public string S_NEUTRAL_COLOR
    {
      get
      {
        ColorConverter cc = new ColorConverter();

        return cc.ConvertToString(null, CultureInfo.InvariantCulture, this.neutralColor);
      }
      set
      {
        ColorConverter cc = new ColorConverter();
        this.COLOR_NEUTRAL = (Color)cc.ConvertFromString(null, CultureInfo.InvariantCulture, value);
      }
    }
    #endregion Non Serializable


    #region private
    /// <summary>
    /// 
    /// </summary>
    private Color borderColor;

    /// <summary>
    /// Header-Färbung
    /// </summary>
    private ForeBackColor headerColor;

    /// <summary>
    /// 
    /// </summary>
    private XmlFont font;

    /// <summary>
    /// 
    /// </summary>
    private ForeBackColor rowColor;

    /// <summary>
    /// 
    /// </summary>
    private ForeBackColor alternateRowsColor;

    /// <summary>
    /// 
    /// </summary>
    private Color positivColor;

    /// <summary>
    /// 
    /// </summary>
    private Color neutralColor;

    /// <summary>
    /// 
    /// </summary>
    private Color negativColor;


    private int decimalPlaces;


    private bool alternateRowsColored = true;
    #endregion private
    #endregion Eigenschaften

    #region Konstruktoren und Destruktoren

    /// <summary>
    /// 
    /// </summary>
    public TableStyle()
    {
      // The defaults go through the property setters where they exist, so the transparent-to-white
      // rule applies to the header and row colours.
      BORDER_COLOR = Color.Black;
      XmlFont xFont = new XmlFont(new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point));

      FONT = xFont;

      HEADER_COLOR = new ForeBackColor(Color.Black, Color.Orange);

      ROW_COLOR = new ForeBackColor(Color.Black, Color.White);
      
      negativColor = Color.Red;
      positivColor = Color.FromArgb(0, 87, 166); //blau;
      neutralColor = Color.Gray;

      ALTERNATE_ROWS_COLOR = new ForeBackColor(Color.Black, Color.LightGray);

      // These assignments replace the three colours set just above, so they are the values a new
      // style starts with.
      positivColor = Color.FromArgb(0, 200, 0);
      negativColor = Color.FromArgb(200, 0, 0);
      neutralColor = Color.CornflowerBlue;

      decimalPlaces = 2;
    }


    /// <summary>
    /// Empty: the style holds no resources of its own to release.
    /// </summary>
    public void Dispose()
    {

    }
    #endregion Konstruktoren und Destruktoren
  }
}
