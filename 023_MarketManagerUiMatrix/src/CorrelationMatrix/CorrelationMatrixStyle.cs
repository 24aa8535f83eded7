/*
 * Holds the settings for a correlation matrix's look: decimal places, border visibility and
 * colour, header and row colours, the colours for positive and negative values, and the font.
 * Attributes link each property to a named appearance property and give the direction in which
 * values are copied. The Color properties are marked XmlIgnore and are persisted through paired
 * string properties, which convert them with ColorConverter under the invariant culture.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

using MarketManager.Ui.Look;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Matrix.CorrelationMatrix
{
	public class CorrelationMatrixStyle : StyleBase
	{
		private int decimalPlaces = 2;
		/// <summary>
		/// The constructor replaces this initial value with LightGray.
		/// </summary>
		private Color borderColor = SystemColors.ActiveBorder;
		private bool isBorderPainting = true;
		private ForeBackColor headerColor;
		private ForeBackColor rowColor;
		/// <summary>
		/// The constructor sets neither positive nor negative colour, so both start as the default
		/// Color until they are assigned or loaded.
		/// </summary>
		private Color positivColor;
		private Color negativColor;
		private MarketManager.Ui.Style.XmlFont font;

		/// <summary>
		/// Header text is white on dark blue, rows are black on white, and the font is 8.25pt
		/// Tahoma.
		/// </summary>
		public CorrelationMatrixStyle()
		{
			headerColor = new ForeBackColor(Color.White, Color.FromArgb(0, 68, 148));
			borderColor = Color.LightGray;
			rowColor = new ForeBackColor(Color.Black, Color.White);
			this.font = new MarketManager.Ui.Style.XmlFont(new Font("Tahoma", 8.25f, FontStyle.Regular));
		}

		[ContentAppearanceProperty("FontInfo", "DefaultFont", AppearancePropertyDirection.StyleToAppearance)]
		public MarketManager.Ui.Style.XmlFont FONT
		{
			get { return font; }
			set { font = value; }
		}

		[SerializableProperty("DecimalPlaces")]
		public int DecimalPlaces
		{
			get
			{
				return decimalPlaces;
			}
			set
			{
				decimalPlaces = value;
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty("TableGridColor", AppearancePropertyDirection.AppearanceToStyle)]
		public Color BORDER_COLOR
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		/// <summary>
		/// This string form is what XML serialization stores in place of BORDER_COLOR. Because it
		/// uses the invariant culture, the text reads the same on any machine locale, and a string
		/// that cannot be converted makes the setter throw.
		/// </summary>
		public string S_BORDER_COLOR
		{
			get
			{
				ColorConverter cc = new System.Drawing.ColorConverter();
				return cc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, borderColor);
			}
			set
			{
				ColorConverter cc = new System.Drawing.ColorConverter();
				borderColor = (Color)cc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
			}
		}

		[SerializableProperty("GridVisible")]
		public bool BorderVisible
		{
			get
			{
				return isBorderPainting;
			}
			set
			{
				isBorderPainting = value;
			}
		}

		[ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "TableHeaderBackground", "TableHeaderForeground" }, AppearancePropertyDirection.AppearanceToStyle)]
		public ForeBackColor HEADER_COLOR
		{
			get { return headerColor; }
			set { headerColor = value; }
		}

		[ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "DefaultBackground", "DefaultForeground" }, AppearancePropertyDirection.AppearanceToStyle)]
		public ForeBackColor ROW_COLOR
		{
			get { return rowColor; }
			set { rowColor = value; }
		}

		[XmlIgnore]
		[ContentAppearanceProperty("PositiveValuePrimary", AppearancePropertyDirection.AppearanceToStyle)]
		public Color COLOR_POSITIV
		{
			get { return positivColor; }
			set { positivColor = value; }
		}

		/// <summary>
		/// This string form is what XML serialization stores in place of COLOR_POSITIV, using the
		/// same invariant-culture conversion as S_BORDER_COLOR.
		/// </summary>
		public string S_POSITIV_COLOR
		{
			get
			{
				ColorConverter cc = new System.Drawing.ColorConverter();
				return cc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, positivColor);
			}
			set
			{
				ColorConverter cc = new System.Drawing.ColorConverter();
				positivColor = (Color)cc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty("NegativeValuePrimary", AppearancePropertyDirection.AppearanceToStyle)]
		public Color COLOR_NEGATIV
		{
			get { return negativColor; }
			set { negativColor = value; }
		}

		/// <summary>
		/// This string form is what XML serialization stores in place of COLOR_NEGATIV, using the
		/// same invariant-culture conversion as S_BORDER_COLOR.
		/// </summary>
		public string S_NEGATIV_COLOR
		{
			get
			{
				ColorConverter cc = new System.Drawing.ColorConverter();
				return cc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, negativColor);
			}
			set
			{
				ColorConverter cc = new System.Drawing.ColorConverter();
				negativColor = (Color)cc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
			}
		}
	}
}
