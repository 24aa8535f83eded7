using System.Drawing;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// ToolTip content appearance.
    /// </summary>
    public struct ContentToolTipAppearance : IContentAppearance,
        IToolTipAppearance
    {
        #region Members

        /// <summary>
        /// Theme Name.
        /// </summary>
        public string ThemeName { get; set; }
        /// <summary>
        /// Fuente del texto.
        /// </summary>
        [ThemeProperty("Application.ToolTip.Font")]
        public FontInfo ToolTipFont { get; set; }
        /// <summary>
        /// Color de fondo.
        /// </summary>
        [ThemeProperty("Application.ToolTip.Background")]
        public Color ToolTipBackground { get; set; }
        /// <summary>
        /// Color del texto.
        /// </summary>
        [ThemeProperty("Application.ToolTip.Foreground")]
        public Color ToolTipForeground { get; set; }
        /// <summary>
        /// Color del borde.
        /// </summary>
        [ThemeProperty("Application.ToolTip.Border")]
        public Color ToolTipBorder { get; set; }
        #endregion
    }
}
