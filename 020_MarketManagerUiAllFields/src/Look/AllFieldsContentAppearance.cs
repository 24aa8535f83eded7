/*
 * Holds the look of the all-fields content area as plain auto-properties: theme name, default font
 * and colours, alternate-row and selection colours, and primary and secondary colours for
 * positive, negative and neutral value changes. Being a struct, it is copied on assignment, so
 * changing a copy leaves the original as it was.
 */
using MarketManager.Ui.Look;
using System.Drawing;

namespace MarketManager.Ui.AllFields.Look
{
    public struct AllFieldsContentAppearance :
        IContentAppearance,
        IDefaultFontAppearance,
        IDefaultColorsAppearance,
        IAlternateColorsAppearance,
        ISelectionColorsAppearance,
        IFieldChangeColorsAppearance
    {
        #region IAppearance Members

        public string ThemeName
        {
            get;
            set;
        }

        #endregion

        #region IDefaultFontAppearance Members

        public FontInfo DefaultFont
        {
            get;
            set;
        }

        #endregion

        #region IDefaultColorsAppearance Members

        /// <summary>
        /// AllFieldsStyle links DefaultBackground to its COLOR_BACKGROUND, which is White by
        /// default.
        /// </summary>
        public Color DefaultBackground
        {
            get;
            set;
        }

        public Color DefaultForeground
        {
            get;
            set;
        }

        #endregion

        #region IFieldChangeColorsAppearance Members

        /// <summary>
        /// AllFieldsStyle maps each change kind's Primary colour to a ForeBackColor's BackColor and
        /// its Secondary colour to ForeColor; for example, NegativeValuePrimary pairs with
        /// ColorChangeNegativeDefault.BackColor, which is DarkRed by default.
        /// </summary>
        public Color PositiveValuePrimary
        {
            get;
            set;
        }

        public Color PositiveValueSecondary
        {
            get;
            set;
        }

        public Color NegativeValuePrimary
        {
            get;
            set;
        }

        public Color NegativeValueSecondary
        {
            get;
            set;
        }

        public Color NeutralValuePrimary
        {
            get;
            set;
        }

        public Color NeutralValueSecondary
        {
            get;
            set;
        }

        #endregion

        #region IAlternateColorsAppearance Members

        /// <summary>
        /// AllFieldsStyle links AlternateBackground to COLOR_ALTERNATE_ROWS, which is WhiteSmoke by
        /// default.
        /// </summary>
        public Color AlternateBackground
        {
            get;
            set;
        }

        public Color AlternateForeground
        {
            get;
            set;
        }

        #endregion
        #region ISelectionColorsAppearance Members

        public Color SelectionBackground
        {
            get;
            set;
        }

        public Color SelectionForeground
        {
            get;
            set;
        }

        #endregion
    }
}
