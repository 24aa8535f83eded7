/*
 * Defines the visual style of the Times and Sales grid: font, background, header, row, selected
 * row and grid colors, plus a Nachkommastellen count. The constructor fills in fixed defaults,
 * then overrides the background and header colors when base.IsGis is set. Color properties marked
 * XmlIgnore are persisted through string twins that use ColorConverter with the invariant culture.
 * The attributes on the public properties tie each member to named content or config appearance
 * entries.
 */
using System.Xml.Serialization;
using MarketManager.Data.Web;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.TimesAndSales.Style
{
	using System.Drawing;
    using System.Globalization;
    using MarketManager.Data.Fields;
    
	public class TimesAndSalesStyle : StyleBase 
	{
		private int nachkomma; 
		private Color backColor;
    private ForeBackColor headerColor;
    private XmlFont font;
    private ForeBackColor rowColor;
    private Color gridColor;
    private ForeBackColor selectedRowColor;

		#region TimesAndSalesStyle
		/// <summary>
		/// Order matters here: every default is assigned before the IsGis block, so that block's
		/// two assignments win. If they moved before the defaults, the defaults would overwrite
		/// them.
		/// </summary>
		public TimesAndSalesStyle() : base()
		{
			this.nachkomma = 2;
			this.FONT = new XmlFont(new Font("Tahoma", 8, FontStyle.Regular));
			this.BACK_COLOR = Color.LightSteelBlue; 
			this.HeaderColor = new ForeBackColor(Color.White, Color.LightSteelBlue);
			this.SelectedRowColor = new ForeBackColor(Color.Black, Color.Gold);
			this.RowColor = new ForeBackColor(Color.Black, Color.White);
			this.GRID_COLOR = Color.WhiteSmoke;

      // Only BACK_COLOR and HeaderColor change in this branch. The font, row, selected row and
      // grid colors keep their defaults.
      if(base.IsGis)
      {
        BACK_COLOR = Color.White;
        HeaderColor = new ForeBackColor(Color.White, Color.FromArgb(255, 131, 51));
      }
    }
    #endregion 

    #region Nachkommastellen 
    [SerializableProperty("Nachkommastellen")]
		public int Nachkommastellen
		{
			get { return nachkomma; }
			set { nachkomma = value; }
        }
		#endregion

		#region S_BACK_COLOR 
		/// <summary>
		/// BACK_COLOR is XmlIgnore, so this string carries the background color in XML. With the
		/// invariant culture, a named color round-trips as its name (Color.LightSteelBlue becomes
		/// "LightSteelBlue"). An RGB color becomes its components, so FromArgb(255, 131, 51) gives
		/// "255, 131, 51". Text the converter cannot parse makes the setter throw.
		/// </summary>
		public string S_BACK_COLOR
		{
			get
			{
				ColorConverter cConverter = new ColorConverter();
				string h = cConverter.ConvertToString(null, CultureInfo.InvariantCulture, this.backColor);

				return h;
			}
			set
			{
				ColorConverter cConverter = new ColorConverter();
				this.backColor = (Color)cConverter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
			}
        }
        #endregion

        #region S_GRID_COLOR 
        /// <summary>
        /// This is the XML form of GRID_COLOR and converts the same way as S_BACK_COLOR. The
        /// default Color.WhiteSmoke is stored as "WhiteSmoke".
        /// </summary>
        public string S_GRID_COLOR
        {
            get
            {
                ColorConverter cConverter = new ColorConverter();
                string h = cConverter.ConvertToString(null, CultureInfo.InvariantCulture, this.gridColor);

                return h;
            }
            set
            {
                ColorConverter cConverter = new ColorConverter();
                this.gridColor = (Color)cConverter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
			}
        }
        #endregion

        #region RowColor
        /// <summary>
        /// The BackColor and ForeColor members of this pair are listed with DefaultBackground and
        /// DefaultForeground.
        /// </summary>
        [ContentAppearanceProperty(new[] { "BackColor","ForeColor"  }, new[] { "DefaultBackground", "DefaultForeground" }, AppearancePropertyDirection.ToContentAppearance)]
        public ForeBackColor RowColor
        {
            get { return rowColor; }
            set { rowColor = value; }
        }

        /// <summary>
        /// Returns the same ForeBackColor object as RowColor, so alternate rows get the same colors
        /// as normal rows. It has no setter, and XmlIgnore keeps it out of XML.
        /// </summary>
        [XmlIgnoreAttribute]
        [ContentAppearanceProperty(new[] { "BackColor","ForeColor" }, new[] { "AlternateBackground","AlternateForeground" }, AppearancePropertyDirection.ToContentAppearanceOnly)]
        public ForeBackColor AlternateRow
        {
            get { return rowColor; }
        }
		#endregion

        #region FONT
        /// <summary>
        /// One font is listed against three targets. Only the first direction is
        /// ToContentAppearance; the table body and header entries use ToContentAppearanceOnly.
        /// </summary>
        [ContentAppearanceProperty(new[] { "FontInfo", "FontInfo", "FontInfo" }, new[] {  "DefaultFont", "TableBodyFont", "TableHeaderFont" }, AppearancePropertyDirection.ToContentAppearance,
            AppearancePropertyDirection.ToContentAppearanceOnly, AppearancePropertyDirection.ToContentAppearanceOnly)]
        public XmlFont FONT
        {
            get { return this.font; }
            set { this.font = value; }
        }
		#endregion

        #region HeaderColor
        [ContentAppearanceProperty(new[] { "BackColor", "ForeColor" }, new[] { "TableHeaderBackground", "TableHeaderForeground" }, AppearancePropertyDirection.ToContentAppearance)]
        public ForeBackColor HeaderColor
        {
            get { return headerColor; }
            set { headerColor = value; }
        }
		#endregion

        #region GRID_COLOR
        /// <summary>
        /// Color is not written through XmlSerializer here; S_GRID_COLOR persists the value
        /// instead.
        /// </summary>
        [XmlIgnore]
        [ContentAppearanceProperty("TableGridColor", AppearancePropertyDirection.ToContentAppearance)]
        public Color GRID_COLOR
        {
            get { return gridColor; }
            set { gridColor = value; }
        }
		#endregion

        #region SelectedRowColor
        [ContentAppearanceProperty(new[] { "BackColor", "ForeColor" }, new[] { "SelectionBackground", "SelectionForeground" }, AppearancePropertyDirection.ToContentAppearance)]
        public ForeBackColor SelectedRowColor
        {
            get { return this.selectedRowColor; }
            set { this.selectedRowColor = value; }
        }
		#endregion

        #region BACK_COLOR
        /// <summary>
        /// Unlike the other colors, this one uses ConfigAppearanceProperty. Its XML form is
        /// S_BACK_COLOR.
        /// </summary>
        [XmlIgnore]
        [ConfigAppearanceProperty("DefaultBackground", AppearancePropertyDirection.ToContentAppearance)]
        public Color BACK_COLOR
        {
            get { return backColor; }
            set { backColor = value; }
        }
		#endregion
    }
}
