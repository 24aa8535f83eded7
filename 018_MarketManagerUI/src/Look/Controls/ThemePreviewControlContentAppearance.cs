/*
 * Holds a complete set of theme appearance values as plain settable properties with no logic.
 * These are a theme name, fonts, and colour pairs for default, alternate, highlight, selection,
 * value-change, table-header, grid and border styling. Callers fill it in and pass it wherever an
 * IContentAppearance is expected.
 */
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.AppStyling.Runtime;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// Because this is a struct, each assignment or pass by value copies every property value, so
    /// setting a property on a copy leaves the source unchanged; Color properties never set stay at
    /// default(Color), which is Color.Empty.
    /// </summary>
    struct ThemePreviewControlContentAppearance :
        IContentAppearance
    {
        #region Implementation of IAppearance
        /// <summary>
        /// As a string, its value in a default instance is null rather than empty.
        /// </summary>
        public string ThemeName { get; set; }
        #endregion

        #region Implementation of IDefaultFontAppearance
        public FontInfo DefaultFont { get; set; }
        #endregion

        #region Implementation of IDefaultColorsAppearance
        public System.Drawing.Color DefaultBackground { get; set; }
        public System.Drawing.Color DefaultForeground { get; set; }
        #endregion

        #region Implementation of IAlternateColorsAppearance
        public System.Drawing.Color AlternateBackground { get; set; }
        public System.Drawing.Color AlternateForeground { get; set; }
        #endregion

        #region Implementation of IHighlightColorsAppearance
        public System.Drawing.Color HighlightBackground { get; set; }
        public System.Drawing.Color HighlightForeground { get; set; }
        #endregion

        #region Implementation of ISelectionColorsAppearance
        public System.Drawing.Color SelectionBackground { get; set; }
        public System.Drawing.Color SelectionForeground { get; set; }
        #endregion

        #region Implementation of IFieldChangeColorsAppearance
        /// <summary>
        /// Three primary/secondary pairs cover positive, negative and neutral values; nothing in
        /// this type ties either colour of a pair to a specific use.
        /// </summary>
        public System.Drawing.Color PositiveValuePrimary { get; set; }
        public System.Drawing.Color PositiveValueSecondary { get; set; }
        public System.Drawing.Color NegativeValuePrimary { get; set; }
        public System.Drawing.Color NegativeValueSecondary { get; set; }
        public System.Drawing.Color NeutralValuePrimary { get; set; }
        public System.Drawing.Color NeutralValueSecondary { get; set; }
        #endregion

        #region Implementation of ITableHeaderAppearance
        /// <summary>
        /// Kept separate from DefaultFont, so setting one never changes the other.
        /// </summary>
        public FontInfo TableHeaderFont { get; set; }
        public System.Drawing.Color TableHeaderBackground { get; set; }
        public System.Drawing.Color TableHeaderForeground { get; set; }
        #endregion

        #region Implementation of ITableGridColorAppearance
        public System.Drawing.Color TableGridColor { get; set; }
        #endregion

        #region Implementation of IBorderColorAppearance
        /// <summary>
        /// A single colour rather than a background/foreground pair, like TableGridColor.
        /// </summary>
        public System.Drawing.Color Border { get; set; }
        #endregion
    }
}
