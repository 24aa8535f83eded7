/*
 * Holds optional back color, fore color and font overrides, each null when unset. For XML, the
 * Color properties are ignored and their values travel as invariant-culture strings in
 * S_BACK_COLOR and S_FORE_COLOR. The ShouldSerialize methods keep unset values and the legacy
 * XmlFont element out of the output, while XmlFont is still read and turned into FontInfo.
 * ResetSettings clears all three values, IsEmpty reports whether any of them counts as set, and
 * Clone copies them into a new instance.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.ColumnAndRowAppearance
{
    public class ColumnAndRowAppearanceSettings : ICloneable
    {
        #region Private Fields
        /// <summary>
        /// Null means no override; the other two fields follow the same rule.
        /// </summary>
        private Nullable<System.Drawing.Color> backColor = null;
        private Nullable<System.Drawing.Color> foreColor = null;
        private Nullable<FontInfo> fontInfo = null;
        #endregion

        #region Constructors and Initialization
        public ColumnAndRowAppearanceSettings()
        {
        }
        #endregion
        #region Color Properties

        [XmlIgnore]
        public Nullable<System.Drawing.Color> BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
            }
        }

        /// <summary>
        /// Serialized form of BackColor; the getter returns an empty string when no color is set,
        /// which makes ShouldSerializeS_BACK_COLOR skip the element.
        /// </summary>
        public string S_BACK_COLOR
        {
            get
            {
                if (backColor != null)
                {
                    System.Drawing.ColorConverter cvt = new System.Drawing.ColorConverter();
                    return cvt.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, backColor.Value);
                }
                return string.Empty;
            }

            // A null or empty string leaves BackColor as it was rather than clearing it; invariant
            // culture keeps the text the same regardless of the machine's regional settings.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    System.Drawing.ColorConverter cvt = new System.Drawing.ColorConverter();
                    this.BackColor = (System.Drawing.Color)cvt.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
                }
            }
        }

        [XmlIgnore]
        public Nullable<System.Drawing.Color> ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                this.foreColor = value;
            }
        }

        /// <summary>
        /// Serialized form of ForeColor, with the same empty-string rules as S_BACK_COLOR.
        /// </summary>
        public string S_FORE_COLOR
        {
            get
            {
                if (foreColor != null)
                {
                    System.Drawing.ColorConverter cvt = new System.Drawing.ColorConverter();
                    return cvt.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, foreColor.Value);
                }
                return string.Empty;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    System.Drawing.ColorConverter cvt = new System.Drawing.ColorConverter();
                    this.foreColor = (System.Drawing.Color)cvt.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
                }
            }
        }

        #endregion
        #region Font Properties

        public virtual Nullable<FontInfo> FontInfo
        {
            get
            {
                return this.fontInfo;
            }
            set
            {
                this.fontInfo = value;
            }
        }

        /// <summary>
        /// Reading always yields null and ShouldSerializeXmlFont returns false, so the element is
        /// never written; on load a non-null value becomes a FontInfo from the font's name, point
        /// size and style, the Font is disposed by the using block, and a null value clears
        /// FontInfo.
        /// </summary>
        public Ui.Style.XmlFont XmlFont
        {
            get
            {
                // deprecated, but here for de-serialization suppport
                return null;
            }
            set
            {
                if (value != null)
                {
                    using (Font font = value.Font)
                    {
                        this.FontInfo = new FontInfo(font.Name, font.SizeInPoints, font.Style);
                    }
                }
                else
                {
                    this.FontInfo = null;
                }
            }
        }

        #endregion
        #region Public Implementation

        public void ResetSettings()
        {
            this.BackColor = null;
            this.ForeColor = null;
            this.FontInfo = null;
        }

        /// <summary>
        /// Color.Empty counts as unset, so a color override holding Color.Empty does not make the
        /// settings non-empty, while any FontInfo value does.
        /// </summary>
        public bool IsEmpty()
        {
            return (!this.BackColor.HasValue || this.backColor.Value == Color.Empty) &&
                   (!this.ForeColor.HasValue || this.foreColor.Value == Color.Empty) &&
                   (!this.FontInfo.HasValue);
        }

        //do not save S_BACK_COLOR if is empty in XML
        public bool ShouldSerializeS_BACK_COLOR()
        {
            return !string.IsNullOrEmpty(this.S_BACK_COLOR);
        }

        //do not save S_FORE_COLOR if is empty in XML
        public bool ShouldSerializeS_FORE_COLOR()
        {
            return !string.IsNullOrEmpty(this.S_FORE_COLOR);
        }

        //do not save XmlFont in XML
        public bool ShouldSerializeXmlFont()
        {
            return false;
        }

        //do not save FontInfo if is empty in XML
        public bool ShouldSerializeFontInfo()
        {
            return (fontInfo.HasValue);
        }

        #endregion
        #region public statics

        /// <summary>
        /// Parses a serialized font string through XmlFont; null or empty input returns null
        /// without creating an XmlFont.
        /// </summary>
        public static Nullable<MarketManager.Ui.Look.FontInfo> GetFontInfo(string s_font)
        {
            Nullable<MarketManager.Ui.Look.FontInfo> ret = null;

            if (!string.IsNullOrEmpty(s_font))
            {
                XmlFont xfont = new XmlFont();
                xfont.S_Font = s_font;
                ret = xfont.FontInfo;
                xfont.Font.Dispose();
                xfont = null;
            }
            return ret;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Nullable Color and FontInfo are value types, so the copy shares no state with this
        /// instance for these three values.
        /// </summary>
        public virtual object Clone()
        {
            ColumnAndRowAppearanceSettings ret = new ColumnAndRowAppearanceSettings();
            ret.FontInfo = this.FontInfo;
            ret.BackColor = this.BackColor;
            ret.ForeColor = this.ForeColor;
            return ret;
        }

        /// <summary>
        /// Forwards to the virtual Clone so a derived class's override is also used through
        /// ICloneable.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
