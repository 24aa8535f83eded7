/*
 * Bundles the foreground color, background color and font description of a table text row into one
 * value type. It can be built from explicit values, from a Font, or from a theme appearance, with
 * optional user settings overriding single parts. It can also turn its FontInfo into a new Font.
 */
using System.Drawing;

using Infragistics.Win;

using MarketManager.Data;
using MarketManager.Ui.ColumnAndRowAppearance;
using MarketManager.Ui.Look;


namespace MarketManager.Ui
{
    public struct TextRowAppearance
    {
        public FontInfo FontInfo { get; set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }
        
        /// <summary>
        /// The call to this() clears every auto-property first, as a struct constructor requires
        /// before it can assign the properties.
        /// </summary>
        public TextRowAppearance(Color foreColor, Color backColor, FontInfo fontInfo)
            : this()
        {
            this.BackColor = backColor;
            this.ForeColor = foreColor;
            this.FontInfo = fontInfo;
        }

                
        public TextRowAppearance(Color foreColor, Color backColor, Font font)
            : this(foreColor, backColor, FontInfo.FromFont(font))
        {
            
        }


        /// <summary>
        /// Creates a TextRowAppearance init'd with the ITableTextRowAppearance
        /// </summary>
        public TextRowAppearance(ITableTextRowAppearance app)
            : this()
        {
            // A null appearance leaves both colors empty and FontInfo at its default.
            if(app != null)
            {
                BackColor = app.TableTextRowBackground;
                ForeColor = app.TableTextRowForeground;
                FontInfo = app.TableTextRowFont;
            }
        }

        public TextRowAppearance(ITableTextRowAppearance app, ColumnAndRowAppearanceSettings userAppearanceSettings)
            : this(app)
        {
            // Each part is overridden only when the user set it. If only ForeColor has a value,
            // the background and font still come from the theme appearance.
            if (userAppearanceSettings is object && !userAppearanceSettings.IsEmpty())
            {
                // Override the default row appearance where it was explicitly set by the user
                if (userAppearanceSettings.BackColor.HasValue)
                {
                    this.BackColor = userAppearanceSettings.BackColor.Value;
                }

                if (userAppearanceSettings.ForeColor.HasValue)
                {
                    this.ForeColor = userAppearanceSettings.ForeColor.Value;
                }

                if (userAppearanceSettings.FontInfo.HasValue)
                {
                    this.FontInfo = userAppearanceSettings.FontInfo.Value;
                }
            }
        }

        /// <summary>
        /// Builds a new Font from the name, size and style on each call, so the caller owns every
        /// Font returned.
        /// </summary>
        public static Font FontFromFontInfo(FontInfo fontInfo)
        {
            return new Font(fontInfo.Name,
                            fontInfo.Size,
                            fontInfo.Style);
        }


        public Font FontFromFontInfo()
        {
            return FontFromFontInfo(FontInfo);
        }
    }
}
