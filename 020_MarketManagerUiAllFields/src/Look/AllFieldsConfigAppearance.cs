using MarketManager.Ui.Look;
using System.Drawing;

namespace MarketManager.Ui.AllFields.Look
{
    /// <summary>
    /// Appearance for the configuration side; it holds only the theme name, the font, the
    /// default colours and those of the sort header, without any highlight or row colours.
    /// </summary>
    public struct AllFieldsConfigAppearance : 
        IConfigAppearance,
        IDefaultFontAppearance,
        IDefaultColorsAppearance,
        ITableHeaderAppearance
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

        #region ITableHeaderAppearance Members

        public FontInfo TableHeaderFont
        {
            get;
            set;
        }

        public Color TableHeaderBackground
        {
            get;
            set;
        }

        public Color TableHeaderForeground
        {
            get;
            set;
        }

        #endregion
    }
}
