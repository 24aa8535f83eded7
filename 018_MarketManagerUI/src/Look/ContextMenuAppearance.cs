using System.Drawing;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Context Menu appearance.
    /// </summary>
    public struct ContextMenuAppearance : 
        IConfigAppearance,
        IButtonHoverAppearance,
        IButtonPressedAppearance,
        IButtonAppearance,
        IBorderColorAppearance
    {
        #region Members

        /// <summary>
        /// Theme Name.
        /// </summary>
        public string ThemeName { get; set; }
        /// <summary>
        /// Fuente del texto del botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.Font")]
        public FontInfo ButtonFont { get; set; }
        /// <summary>
        /// Color de fondo por defecto del botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DefaultBackground")]
        public Color ButtonDefaultBackground { get; set; }
        /// <summary>
        /// Color de fondo de degradado por defecto del botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DefaultBackgroundGradient")]
        public Gradient ButtonDefaultBackgroundGradient { get; set; }
        /// <summary>
        /// Color del texto por defecto del botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DefaultForeground")]
        public Color ButtonDefaultForeground { get; set; }
        /// <summary>
        /// Color del borde por defecto del botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DefaultBorder")]
        public Color ButtonDefaultBorder { get; set; }
        /// <summary>
        /// Color de fondo cuando se pulsa.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.PressedBackground")]
        public Color ButtonPressedBackground { get; set; }
        /// <summary>
        /// Color de fondo de degradado cuando se pulsa.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.PressedBackgroundGradient")]
        public Gradient ButtonPressedBackgroundGradient { get; set; }
        /// <summary>
        /// Color del texto de cuando se pulsa.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.PressedForeground")]
        public Color ButtonPressedForeground { get; set; }
        /// <summary>
        /// Color del borde cuando se pulsa.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.PressedBorder")]
        public Color ButtonPressedBorder { get; set; }
        /// <summary>
        /// Color de fondo cuando esta desactivado.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DisabledBackground")]
        public Color ButtonDisabledBackground { get; set; }
        /// <summary>
        /// Color de fondo de degradado cuando esta desactivado.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DisabledBackgroundGradient")]
        public Gradient ButtonDisabledBackgroundGradient { get; set; }
        /// <summary>
        /// Color del texto cuando esta desactivado.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DisabledForeground")]
        public Color ButtonDisabledForeground { get; set; }
        /// <summary>
        /// Color del borde cuando esta desactivado.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DisabledBorder")]
        public Color ButtonDisabledBorder { get; set; }
        /// <summary>
        /// Color de fondo cuando el cursor pasa sobre el botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.HoverBackground")]
        public Color ButtonHoverBackground { get; set; }
        /// <summary>
        /// Color de fondo de degradado cuando el cursor pasa sobre el botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.HoverBackgroundGradient")]
        public Gradient ButtonHoverBackgroundGradient { get; set; }
        /// <summary>
        /// Color del texto cuando el cursor pasa sobre el botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.HoverForeground")]
        public Color ButtonHoverForeground { get; set; }
        /// <summary>
        /// Color del borde cuando el cursor pasa sobre el botón.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.HoverBorder")]
        public Color ButtonHoverBorder { get; set; }
        /// <summary>
        /// Color del borde de la barra.
        /// </summary>
        public Color Border { get; set; }

        #endregion
    }
}
