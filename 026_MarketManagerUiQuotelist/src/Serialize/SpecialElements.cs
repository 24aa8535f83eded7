/*
 * Serializable text elements for grid header and footer rows. Color properties are excluded from
 * XML and are carried instead by the string properties SForeColor and SBackColor, which convert
 * through ThirdPartyCaster. ShouldSerialize methods let XmlSerializer omit the colors when they
 * convert to an empty string. HeaderAndFooterElement implements ITextRowControl. Assigning its
 * DefaultAppearance builds DisplayAppearance from that default and the user settings, and when no
 * user settings exist the stored colors and font are copied onto it.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using MarketManager.Ui.ColumnAndRowAppearance;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Quotelist.Serialize
{
    #region class TextRowElement

    /// <summary>
    /// Textelement für einzelne Headers/Footers
    /// </summary>
    public class TextRowElement
    {
        private string fontName;

        public string FontName
        {
            get { return fontName; }
            set { fontName = value; }
        }

        private float fontSize;

        public float FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        private string rowText;

        public string RowText
        {
            get { return rowText; }
            set { rowText = value; }
        }

        private Color foreColor;

        [XmlIgnore]
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        private Color backColor;

        [XmlIgnore]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        private ColumnAndRowAppearanceSettings rowFixAppearance;

        public ColumnAndRowAppearanceSettings RowFixAppearance
        {
            get { return rowFixAppearance; }
            set { rowFixAppearance = value; }
        }

        private FontStyle fontStyle;

        public FontStyle FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }

        /// <summary>
        /// ForeColor is XmlIgnore, so this string form is the one that persists it; the setter
        /// writes the field directly.
        /// </summary>
        public string SForeColor
        {
            get { return ThirdPartyCaster.ConvertToString(foreColor); }
            set { foreColor = ThirdPartyCaster.ConvertFromString(value); }
        }

        public string SBackColor
        {
            get { return ThirdPartyCaster.ConvertToString(backColor); }
            set { backColor = ThirdPartyCaster.ConvertFromString(value); }
        }

        /// <summary>
        /// XmlSerializer finds these methods by the ShouldSerialize plus property name convention
        /// and omits the element when they return false.
        /// </summary>
        public bool ShouldSerializeSBackColor()
        {
            return !String.IsNullOrEmpty(SBackColor);
        }

        public bool ShouldSerializeSForeColor()
        {
            return !String.IsNullOrEmpty(SForeColor);
        }

        public bool ShouldSerializeFontInfo()
        {
            return !String.IsNullOrEmpty(fontName);
        }

        public TextRowElement()
        {
        }
    }
    #endregion // class TextRowElement

    #region interface ITextRowControl

    /// <summary>
    /// beschreibt die schreibweise der Schnittstelle für Kopf-/Fußzeile
    /// </summary>
    public interface ITextRowControl
    {
        bool Visible { get; set; }
        string Text { get; set; }
        int Height { get; set; }
        XmlFont SFont { get; set; }
        Color ForeColor { get; set; }
        Color BackColor { get; set; }
        string SForeColor { get; set; }
        string SBackColor { get; set; }
        Font Font { get; }
        ITableTextRowAppearance DefaultAppearance { get; set; }
        TextRowAppearance DisplayAppearance { get; }
        ColumnAndRowAppearanceSettings UserAppearanceSettings { get; set; }
    }
    #endregion // interface ITextRowControl

    #region class HeaderAndFooterElement

    /// <summary>
    /// Textelement für einzelne Headers/Footers
    /// </summary>
    public class HeaderAndFooterElement : ITextRowControl
    {

        /// <summary>
        /// A header or footer stays hidden unless Visible is set or deserialized as true.
        /// </summary>
        private bool visible = false;

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private int height;

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// A new instance is created on every read, so changes made to a returned Default do not
        /// carry over to later calls.
        /// </summary>
        public static HeaderAndFooterElement Default
        {
            get
            {
                HeaderAndFooterElement e = new HeaderAndFooterElement();
                e.BackColor = Color.LightGray;
                e.ForeColor = Color.Black;
                return e;
            }
        }

        private XmlFont sfont;

        public XmlFont SFont
        {
            get { return sfont; }
            set { sfont = value; }
        }

        private Color foreColor;

        [XmlIgnore]
        public Color ForeColor
        {
            get
            {
                // An unassigned Color field is Color.Empty, so an unset fore color reads as Black
                // through Default; BackColor has no such fallback.
                if (foreColor.IsEmpty)
                    return Default.ForeColor;
                return foreColor;
            }
            set { foreColor = value; }
        }

        private Color backColor;

        [XmlIgnore]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        public string SForeColor
        {
            // This reads the raw field rather than the ForeColor getter, so an unset fore color is
            // stored as the converted empty Color, not as Black.
            get { return ThirdPartyCaster.ConvertToString(foreColor); }
            set { foreColor = ThirdPartyCaster.ConvertFromString(value); }
        }

        public string SBackColor
        {
            get { return ThirdPartyCaster.ConvertToString(BackColor); }
            set { backColor = ThirdPartyCaster.ConvertFromString(value); }
        }

        [XmlIgnore]
        public Font Font
        {
            // Requires DefaultAppearance to have been assigned, since displayAppearance is only
            // created in that setter.
            get { return displayAppearance.FontFromFontInfo(); }
        }

        private ITableTextRowAppearance defaultAppearance;

        [XmlIgnore]
        public ITableTextRowAppearance DefaultAppearance
        {
            get { return defaultAppearance; }
            // UserAppearanceSettings must be set before this, because changing it afterwards does
            // not rebuild DisplayAppearance.
            set
            {
                defaultAppearance = value;
                DisplayAppearance = new TextRowAppearance(defaultAppearance, userAppearanceSettings);
            }
        }

        private TextRowAppearance displayAppearance;

        [XmlIgnore]
        public TextRowAppearance DisplayAppearance
        {
            get { return displayAppearance; }
            private set
            {
                displayAppearance = value;
                // With user settings present, the stored colors and SFont are not applied, and the
                // appearance stays as constructed from the default and user settings.
                if (userAppearanceSettings == null)
                {
                    // wenn keine benutzerspezifischen Einstellungen da sind,
                    // dann können die aus der alten Version übernommen werden
                    displayAppearance.BackColor = backColor;
                    displayAppearance.ForeColor = foreColor;
                    // Without a stored font, the font of the default appearance is kept.
                    if (sfont != null)
                        displayAppearance.FontInfo = FontInfo.FromFont(sfont.Font);
                }
            }
        }

        /// <summary>
        /// Read only when DefaultAppearance is assigned, where it decides whether the stored colors
        /// and font override the display appearance.
        /// </summary>
        private ColumnAndRowAppearanceSettings userAppearanceSettings;

        public ColumnAndRowAppearanceSettings UserAppearanceSettings
        {
            get { return userAppearanceSettings; }
            set { userAppearanceSettings = value; }
        }

        public HeaderAndFooterElement()
        {
        }
    }
    #endregion // class HeaderAndFooterElement
}
