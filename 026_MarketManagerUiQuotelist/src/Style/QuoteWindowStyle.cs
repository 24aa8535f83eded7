/*
 * Holds the look of a quote window table: font, default, alternate, selection, grid, header and
 * row separator colours, colour pairs for negative, positive, neutral and delayed values, and
 * several layout flags. The constructor and field initializers set the defaults, and most setters
 * store the value and then call OnChanged. Each Color property is marked XmlIgnore and has a
 * string twin that XML uses instead. Most twins convert through ColorConverter with the invariant
 * culture, the rest through GetString and GetColor.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using MarketManager.Ui.HeadingsManager;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Style
{
	/// <summary>
	/// XmlInclude lets XmlSerializer accept QuotelistColumnProperty instances where a base type is
	/// declared.
	/// </summary>
	[XmlInclude(typeof(QuotelistColumnProperty))]
	public class QuoteWindowStyle : StyleBase
	{
		#region Member
		// Schriftart der Tabelle
		XmlFont font;
		// Hintergrundfarbe der Tabelle
		Color backColor;
		// Vordergrundfarbe der Tabelle
		Color foreColor;
		// Farbe der Linien
		Color gridLineColor;
		// Hintergrundfarbe bei aktualisierung
		Color backGroundRowColor;
		// Markierungsfarbe des ausgewählten Feldes
		Color selectionBackColor;

		/// <summary>
		/// Each colour pair is replaced as a whole by its setter; changing BackColor or ForeColor
		/// on the returned instance does not pass through that setter, so its OnChanged call is not
		/// reached.
		/// </summary>
		ForeBackColor colorChangeNegativ;
		ForeBackColor colorChangePositiv;
		ForeBackColor colorChangeNeutral;
		ForeBackColor colorDelay;
		Color backColorAlternate;

		/// <summary>
		/// Header and row separator colours get their defaults from these initializers, not from
		/// the constructor.
		/// </summary>
		Color headerColorText = Color.White;
		Color headerBackColor = Color.FromArgb(69, 115, 194);

		bool isBorderPainting = true;
		bool colorRow = false;
		/// <summary>
		/// SORT_TIMER_INTERVALL stores any value as given with no range check, so zero or negative
		/// values reach readers unchanged.
		/// </summary>
		int sortTimerIntervall = 30;

		Color rowSeparatorNormalColor = Color.LightGray;
		Color rowSeparatorSelectedColor = Color.DarkBlue;
		bool alternateRowsColored = false;
		bool optimizeRowHeight = false;
		bool headerBoxFix = false;
		bool columnHeaderFix = true;
		#endregion

		#region Constructor

		public QuoteWindowStyle()
		{
			// Sets the defaults for the font, the value colour pairs, and the background,
			// alternate, grid, row, selection and foreground colours; the other fields keep their
			// initializer values.
			font = new XmlFont(new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point));
			colorChangeNegativ = new ForeBackColor();
			colorChangeNegativ.BackColor = Color.FromArgb(200, 0, 0);
			colorChangeNegativ.ForeColor = Color.White;
			colorChangePositiv = new ForeBackColor();
			colorChangePositiv.BackColor = Color.FromArgb(0, 200, 0);
			colorChangePositiv.ForeColor = Color.White;
			colorChangeNeutral = new ForeBackColor();
			colorChangeNeutral.BackColor = Color.DarkTurquoise;
			colorChangeNeutral.ForeColor = Color.White;
			backColor = Color.White;
			backColorAlternate = Color.WhiteSmoke;
			gridLineColor = Color.Black;
			backGroundRowColor = Color.Cornsilk;
			colorDelay = new ForeBackColor();
			colorDelay.BackColor = Color.Black;
			colorDelay.ForeColor = Color.Goldenrod;
			selectionBackColor = Color.DarkBlue;
			colorRow = false;
			foreColor = Color.Black;
			alternateRowsColored = false;
			optimizeRowHeight = false;
		}

		#endregion

		#region Properties

		[ContentAppearanceProperty(new[] { "FontInfo", "FontInfo" }, new[] { "DefaultFont", "TableHeaderFont" },
			new[] { AppearancePropertyDirection.Description, AppearancePropertyDirection.Both })]
		public XmlFont FONT
		{
			get { return this.font; }
			set
			{
				this.font = value;
				this.OnChanged();
			}

		}

		[SerializableProperty("SortTimerInterval")]
		public int SORT_TIMER_INTERVALL
		{
			get { return this.sortTimerIntervall; }
			set
			{
				// The value is stored before OnChanged is called, so anything reached through
				// OnChanged already reads the new interval.
				sortTimerIntervall = value;
				this.OnChanged();
			}
		}

		public bool COLOR_ROW
		{
			get { return false; }
			set
			{
				this.colorRow = value;
				this.OnChanged();
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty("TableHeaderForeground")]
		public Color HEADER_COLOR_TEXT
		{
			get { return this.headerColorText; }
			set
			{
				this.headerColorText = value;
				this.OnChanged();
			}
		}

		public string S_HEADER_COLOR_TEXT
		{
			get
			{
				// ConvertToString with InvariantCulture keeps the stored text independent of the
				// user's locale, so a file written on one machine reads back the same on another.
				var myConverter = new ColorConverter();
				return myConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.headerColorText);
			}
			set
			{
				ColorConverter myConverter = new ColorConverter();
				// The parsed value is stored as is, with no Transparent or Empty fallback.
				this.headerColorText = (Color)myConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
				this.OnChanged();
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty("TableHeaderBackground")]
		public Color HEADER_BACK_COLOR
		{
			get { return this.headerBackColor; }
			set
			{
				this.headerBackColor = value;
				this.OnChanged();
			}
		}

		public string S_HEADER_BACK_COLOR
		{
			get
			{
				var myConverter = new ColorConverter();
				return myConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.headerBackColor);
			}
			set
			{
				ColorConverter myConverter = new ColorConverter();
				this.headerBackColor = (Color)myConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
				this.OnChanged();
			}
		}

		[SerializableProperty("GridVisible")]
		public bool GRID_VISIBLE
		{
			// GRID_VISIBLE is backed by isBorderPainting, which starts true.
			get { return this.isBorderPainting; }
			set
			{
				this.isBorderPainting = value;
				this.OnChanged();
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty("DefaultBackground")]
		public Color COLOR_BACKGROUND
		{
			get { return this.backColor; }
			set
			{
				// Transparent is swapped for white before storing; for example, setting
				// Color.Transparent here stores Color.White.
				if (value == Color.Transparent)
				{
					value = Color.White;
				}
				this.backColor = value;
				this.OnChanged();
			}
		}

		public string S_BACK_COLOR
		{
			get
			{
				var myConverter = new ColorConverter();
				return myConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.backColor);
			}
			set
			{
				ColorConverter myConverter = new ColorConverter();
				// This string setter writes the field directly, so the Transparent-to-white
				// substitution of COLOR_BACKGROUND is not applied on load.
				this.backColor = (Color)myConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
				this.OnChanged();
			}
		}

		public string S_BACK_COLOR_ALTERNATE
		{
			get
			{
				var myConverter = new ColorConverter();
				return myConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.backColorAlternate);
			}
			set
			{
				ColorConverter myConverter = new ColorConverter();
				// As with S_BACK_COLOR, the field is written directly, bypassing the Transparent
				// check in COLOR_BACKGROUND_ALTERNATE.
				this.backColorAlternate = (Color)myConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
				this.OnChanged();
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty("AlternateBackground")]
		public Color COLOR_BACKGROUND_ALTERNATE
		{
			get { return this.backColorAlternate; }
			set
			{
				if (value == Color.Transparent)
				{
					value = Color.White;
				}
				this.backColorAlternate = value;
				this.OnChanged();
			}
		}

		[ContentAppearanceProperty(new[] { "BackColor", "ForeColor" }, new[] { "NegativeValuePrimary", "NegativeValueSecondary" })]
		public ForeBackColor COLOR_CHANGE_NEGATIV
		{
			get { return this.colorChangeNegativ; }
			set
			{
				this.colorChangeNegativ = value;
				this.OnChanged();
			}
		}

		[ContentAppearanceProperty(new[] { "BackColor", "ForeColor" }, new[] { "PositiveValuePrimary", "PositiveValueSecondary" })]
		public ForeBackColor COLOR_CHANGE_POSITIV
		{
			get { return this.colorChangePositiv; }
			set
			{
				this.colorChangePositiv = value;
				this.OnChanged();
			}
		}

		[ContentAppearanceProperty(new[] { "BackColor", "ForeColor" }, new[] { "NeutralValuePrimary", "NeutralValueSecondary" })]
		public ForeBackColor COLOR_CHANGE_NEUTRAL
		{
			get { return this.colorChangeNeutral; }
			set
			{
				this.colorChangeNeutral = value;
				this.OnChanged();
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty(null, new[] { "DefaultForeground", "SelectionForeground", "AlternateForeground" },
			new[] { AppearancePropertyDirection.Description, AppearancePropertyDirection.Both, AppearancePropertyDirection.Both })]
		public Color COLOR_FOREGROUND
		{
			get { return this.foreColor; }
			set
			{
				this.foreColor = value;
				this.OnChanged();

			}
		}

		public string S_COLOR_FOREGROUND
		{
			get
			{
				var colorConverter = new ColorConverter();
				return colorConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.foreColor);
			}
			set
			{
				var colorConverter = new ColorConverter();
				this.foreColor = (Color)colorConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);

				// A converted result equal to Color.Empty falls back to black, so loading cannot
				// leave the foreground unset this way; the COLOR_FOREGROUND setter has no such
				// check.
				if (this.foreColor == Color.Empty)
				{
					this.foreColor = Color.Black;
				}
				this.OnChanged();
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty("TableGridColor")]
		public Color GRID_LINE_COLOR
		{
			get { return this.gridLineColor; }
			set
			{
				this.gridLineColor = value;
				this.OnChanged();
			}
		}

		public string S_GRID_LINE_COLOR
		{
			get
			{
				var myConverter = new ColorConverter();
				return myConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.gridLineColor);
			}
			set
			{
				ColorConverter myConverter = new ColorConverter();
				this.gridLineColor = (Color)myConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
				this.OnChanged();
			}
		}

		[XmlIgnore]
		public Color ROW_BACK_COLOR
		{
			get { return this.backGroundRowColor; }
			set
			{
				this.backGroundRowColor = value;
				// ROW_BACK_COLOR carries no appearance attribute and reaches XML only through
				// S_ROW_BACK_COLOR.
				this.OnChanged();
			}
		}

		public string S_ROW_BACK_COLOR
		{
			get
			{
				var myConverter = new ColorConverter();
				return myConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.backGroundRowColor);
			}
			set
			{
				ColorConverter myConverter = new ColorConverter();
				this.backGroundRowColor = (Color)myConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
				this.OnChanged();
			}
		}

		[ContentAppearanceProperty("ForeColor", "Delayed")]
		public ForeBackColor COLOR_DELAY
		{
			// Defaults to goldenrod text on black, set in the constructor.
			get { return this.colorDelay; }
			set
			{
				this.colorDelay = value;
				this.OnChanged();
			}
		}

		[XmlIgnore]
		[ContentAppearanceProperty("SelectionBackground")]
		public Color SELECTION_BACK_COLOR
		{
			get { return this.selectionBackColor; }
			set
			{
				// Transparent falls back to white here as well.
				if (value == Color.Transparent)
				{
					value = Color.White;
				}
				this.selectionBackColor = value;
				this.OnChanged();
			}
		}

		public string S_SELECTION_BACK_COLOR
		{
			get { return GetString(this.selectionBackColor); }
			// Routes through SELECTION_BACK_COLOR, so loaded text gets the Transparent-to-white
			// substitution and raises OnChanged like a direct set.
			set { this.SELECTION_BACK_COLOR = GetColor(value); }
		}

		[XmlIgnore]
		[ContentAppearanceProperty("TableSplitter")]
		public Color RowSeparatorNormalColor
		{
			get { return this.rowSeparatorNormalColor; }
			set
			{
				// Transparent falls back to light gray, the initializer default, rather than to
				// white.
				if (value == Color.Transparent)
				{
					value = Color.LightGray;
				}
				this.rowSeparatorNormalColor = value;
				this.OnChanged();
			}
		}

		public string S_RowSeparatorNormalColor
		{
			get { return GetString(this.rowSeparatorNormalColor); }
			// Writes the field directly, so neither the Transparent fallback of
			// RowSeparatorNormalColor nor OnChanged runs when this is set.
			set { this.rowSeparatorNormalColor = GetColor(value); }
		}

		[XmlIgnore]
		public Color RowSeparatorSelectedColor
		{
			get { return this.rowSeparatorSelectedColor; }
			set
			{
				// Transparent falls back to dark blue, the same value as the field's initializer.
				if (value == Color.Transparent)
				{
					value = Color.DarkBlue;
				}
				this.rowSeparatorSelectedColor = value;
				this.OnChanged();
			}
		}

		public string S_RowSeparatorSelectedColor
		{
			get { return GetString(this.rowSeparatorSelectedColor); }
			// Like S_RowSeparatorNormalColor, this skips both the Transparent fallback and
			// OnChanged.
			set { this.rowSeparatorSelectedColor = GetColor(value); }
		}

		/// <summary>
		/// These flags are stored as given and each change calls OnChanged; they default to false,
		/// except ColumnHeaderFix, which starts true.
		/// </summary>
		[SerializableProperty("AlternateRowsColored")]
		public bool AlternateRowsColored
		{
			get { return this.alternateRowsColored; }
			set
			{
				this.alternateRowsColored = value;
				this.OnChanged();
			}
		}

		[SerializableProperty("OptimizeRowHeight")]
		public bool OptimizeRowHeight
		{
			get { return this.optimizeRowHeight; }
			set
			{
				this.optimizeRowHeight = value;
				this.OnChanged();
			}
		}

		[SerializableProperty("HeaderBoxFix")]
		public bool HeaderBoxFix
		{
			get { return this.headerBoxFix; }
			set
			{
				this.headerBoxFix = value;
				this.OnChanged();
			}
		}

		[SerializableProperty("ColumnHeaderFix")]
		public bool ColumnHeaderFix
		{
			get { return this.columnHeaderFix; }
			set
			{
				this.columnHeaderFix = value;
				this.OnChanged();
			}
		}
		#endregion
	}
}
