/*
 * Holds the colour scheme of the all-fields view and makes it XML-serializable. The constructor
 * fills every field through InitStyle, and properties expose the colours either directly or as
 * invariant-culture strings. Properties marked with ContentAppearanceProperty tie a style colour
 * to a named member of AllFieldsContentAppearance, with direction Both. System.Drawing.Color
 * properties are marked XmlIgnore and carried by string twins, while the value-change pairs are
 * serialized under their Default and OptimizedDrawing names and the upper-case aliases are
 * ignored.
 */
using System.Xml.Serialization;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;
using System.Drawing;

namespace MarketManager.Ui.AllFields.Style
{
    public class AllFieldsStyle : StyleBase
    {
        #region Declarations
        /// <summary>
        /// Value, caption and numbering cells each get a fore/back pair, set only in InitStyle and
        /// through the COLOR_VALUE, COLOR_TITEL and COLOR_NUMBER setters.
        /// </summary>
        private ForeBackColor color_wert;
        private ForeBackColor color_ueberschrieft;
        private ForeBackColor color_nummer;
        private Color backColor;
        private Color colorAlternateRows;
        /// <summary>
        /// Follows the value cells' ForeColor; it is refreshed in InitStyle and in the COLOR_VALUE
        /// setter, and no property shown returns it.
        /// </summary>
        private Color foreColorAlternateRows;
        private ForeBackColor color_positiv;
        private ForeBackColor color_negativ;
        private ForeBackColor color_neutral;
        /// <summary>
        /// Pairs for optimized drawing, which InitStyle derives from the matching change colour.
        /// </summary>
        private ForeBackColor color_positiv_optimizedDrawing;
        private ForeBackColor color_negativ_optimizedDrawing;
        private ForeBackColor color_neutral_optimizedDrawing;
        #endregion

        #region Constructors

        public AllFieldsStyle()
        {
            InitStyle();
        }

        /// <summary>
        /// Public, so it can be called again to restore all defaults. Order matters: color_wert
        /// must be set before foreColorAlternateRows reads it, and the three change pairs before
        /// the optimized pairs copy their BackColor.
        /// </summary>
        public void InitStyle()
        {
            backColor = Color.White;

            // Vordergrund- und Hintegrundfarbe für die Inhaltsfelder  
            color_wert = new ForeBackColor();
            color_wert.BackColor = Color.White;
            color_wert.ForeColor = Color.Black;

            // Vordergrund- und Hintergrundfarben der Bezeichnungsspalte
            color_ueberschrieft = new ForeBackColor();
            color_ueberschrieft.BackColor = Color.AliceBlue;
            color_ueberschrieft.ForeColor = Color.Black;

            // Vordergrund- und Hintergrundfarben der Nummerierungsspalte
            color_nummer = new ForeBackColor();
            color_nummer.BackColor = Color.AliceBlue;
            color_nummer.ForeColor = Color.Black;

            // Vordergrund- und Hintergrundfarben einer Wertänderung: Neutral
            color_neutral = new ForeBackColor();
            color_neutral.BackColor = Color.DarkBlue;
            color_neutral.ForeColor = Color.White;

            // Vordergrund- und Hintergrundfarben einer Wertänderung: Negativ
            color_negativ = new ForeBackColor();
            color_negativ.BackColor = Color.DarkRed;
            color_negativ.ForeColor = Color.White;

            // Vordergrund- und Hintergrundfarben einer Wertänderung: Positiv
            color_positiv = new ForeBackColor();
            color_positiv.BackColor = Color.DarkGreen;
            color_positiv.ForeColor = Color.White;

            // Vordergrund- und Hintegrundfarbe der jeweils ungeradzahlig nummerierten Inhaltszellen
            colorAlternateRows = Color.WhiteSmoke;
            // Copies the value cells' foreground, Black by default, so alternate rows differ from
            // value rows only in background: WhiteSmoke against White.
            foreColorAlternateRows = color_wert.ForeColor;

            // Vordergrund- und Hintergrundfarben für die optimierte Zeichenfärbung
            color_neutral_optimizedDrawing = new ForeBackColor(color_neutral.BackColor, Color.White);
            color_negativ_optimizedDrawing = new ForeBackColor(color_negativ.BackColor, Color.White);
            color_positiv_optimizedDrawing = new ForeBackColor(color_positiv.BackColor, Color.White);
        }
        #endregion

        #region Properties
        /// <summary>
        /// XmlIgnore keeps the Color out of XML, and S_BACK_COLOR stores the same field as text;
        /// the attribute links it to DefaultBackground of the content appearance.
        /// </summary>
        [XmlIgnore]
        [ContentAppearanceProperty("DefaultBackground", AppearancePropertyDirection.Both)]
        public System.Drawing.Color COLOR_BACKGROUND
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        /// <summary>
        /// Converts with the invariant culture, so the saved text does not depend on the user's
        /// locale; the default Color.White becomes "White". The setter parses with the same
        /// culture, and text the converter cannot read makes it throw.
        /// </summary>
        public string S_BACK_COLOR
        {
            get
            {
                ColorConverter cc = new ColorConverter();
                return cc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, backColor);
            }
            set
            {
                ColorConverter cc = new ColorConverter();
                backColor = (Color)cc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
            }
        }

        /// <summary>
        /// COLOR_NUMBER, COLOR_TITEL and COLOR_VALUE are all XmlIgnore with no text twin shown, so
        /// they are left out of XML output.
        /// </summary>
        [XmlIgnore]
        public ForeBackColor COLOR_NUMBER
        {
            get
            {
                return color_nummer;
            }
            set
            {
                color_nummer = value;
            }
        }

        [XmlIgnore]
        public ForeBackColor COLOR_TITEL
        {
            get
            {
                return color_ueberschrieft;
            }
            set
            {
                color_ueberschrieft = value;
            }
        }

        [XmlIgnore]
        public ForeBackColor COLOR_VALUE
        {
            get
            {
                return color_wert;
            }
            set
            {
                color_wert = value;
                // Keeps the alternate-row foreground in step with the value cells, so assigning a
                // new pair changes the text colour of both row kinds.
                foreColorAlternateRows = value.ForeColor;
            }
        }

        /// <summary>
        /// The two arrays pair by position: BackColor maps to NegativeValuePrimary and ForeColor to
        /// NegativeValueSecondary. Unlike its alias COLOR_CHANGE_NEGATIV, this property is
        /// serialized.
        /// </summary>
        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "NegativeValuePrimary", "NegativeValueSecondary" }, AppearancePropertyDirection.Both)]
        public ForeBackColor ColorChangeNegativeDefault
        {
            get
            {
                return color_negativ;
            }
            set
            {
                color_negativ = value;
            }
        }

        /// <summary>
        /// Linked to no appearance member and not refreshed when ColorChangeNegativeDefault
        /// changes; it is serialized on its own.
        /// </summary>
        public ForeBackColor ColorChangeNegativeOptimizedDrawing
        {
            get
            {
                return color_negativ_optimizedDrawing;
            }
            set
            {
                color_negativ_optimizedDrawing = value;
            }
        }

        /// <summary>
        /// Same positional mapping as the negative pair: BackColor goes to PositiveValuePrimary and
        /// ForeColor to PositiveValueSecondary.
        /// </summary>
        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "PositiveValuePrimary", "PositiveValueSecondary" }, AppearancePropertyDirection.Both)]
        public ForeBackColor ColorChangePositiveDefault
        {
            get
            {
                return color_positiv;
            }
            set
            {
                color_positiv = value;
            }
        }

        /// <summary>
        /// Like the negative optimized pair, it keeps whatever InitStyle or a caller last set.
        /// </summary>
        public ForeBackColor ColorChangePositiveOptimizedDrawing
        {
            get
            {
                return color_positiv_optimizedDrawing;
            }
            set
            {
                color_positiv_optimizedDrawing = value;
            }
        }

        /// <summary>
        /// BackColor goes to NeutralValuePrimary and ForeColor to NeutralValueSecondary.
        /// </summary>
        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "NeutralValuePrimary", "NeutralValueSecondary" }, AppearancePropertyDirection.Both)]
        public ForeBackColor ColorChangeNeutralDefault
        {
            get
            {
                return color_neutral;
            }
            set
            {
                color_neutral = value;
            }
        }

        public ForeBackColor ColorChangeNeutralOptimizedDrawing
        {
            get
            {
                return color_neutral_optimizedDrawing;
            }
            set
            {
                color_neutral_optimizedDrawing = value;
            }
        }

        /// <summary>
        /// XmlIgnore alias that forwards to ColorChangeNegativeDefault, so the value is written
        /// once, under the Default name; the positive and neutral aliases below do the same.
        /// </summary>
        [XmlIgnore]
        public ForeBackColor COLOR_CHANGE_NEGATIV
        {
            get
            {
                return ColorChangeNegativeDefault;
            }
            set
            {
                ColorChangeNegativeDefault = value;
            }
        }

        [XmlIgnore]
        public ForeBackColor COLOR_CHANGE_POSITIV
        {
            get
            {
                return ColorChangePositiveDefault;
            }
            set
            {
                ColorChangePositiveDefault = value;
            }
        }

        [XmlIgnore]
        public ForeBackColor COLOR_CHANGE_NEUTRAL
        {
            get
            {
                return ColorChangeNeutralDefault;
            }
            set
            {
                ColorChangeNeutralDefault = value;
            }
        }

        /// <summary>
        /// Linked to AlternateBackground; the Color itself is stored through
        /// S_COLOR_ALTERNATE_ROWS.
        /// </summary>
        [XmlIgnore]
        [ContentAppearanceProperty("AlternateBackground", AppearancePropertyDirection.Both)]
        public System.Drawing.Color COLOR_ALTERNATE_ROWS
        {
            get
            {
                return colorAlternateRows;
            }
            set
            {
                colorAlternateRows = value;
            }
        }

        /// <summary>
        /// Same invariant-culture round trip as S_BACK_COLOR; the default WhiteSmoke is stored as
        /// "WhiteSmoke".
        /// </summary>
        public string S_COLOR_ALTERNATE_ROWS
        {
            get
            {
                ColorConverter cc = new ColorConverter();
                return cc.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, colorAlternateRows);
            }
            set
            {
                ColorConverter cc = new ColorConverter();
                colorAlternateRows = (Color)cc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
            }
        }
        #endregion //Properties
    }
}
