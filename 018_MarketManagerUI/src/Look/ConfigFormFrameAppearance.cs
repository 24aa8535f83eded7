using System.Drawing;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Frame Window appearance.
    /// </summary>
    public struct ConfigFormFrameAppearance : 
        IConfigAppearance,
        IDefaultFontAppearance,
        IDefaultColorsAppearance,
        IDefaultBackgroundGradient,
        ISelectionColorsAppearance,
        ISelectionBackgroundGradient,
        IBorderColorAppearance,
        ISelectionBorderColorAppearance,
        IButtonHoverAppearance,
        IButtonPressedAppearance,
        IButtonAppearance,
        IInputAppearance,
        IDisabledColorsAppearance,
        ISplitterColorAppearance
    {
        #region Members

        /// <summary>
        /// Theme name.
        /// </summary>
        public string ThemeName { get; set; }
        /// <summary>
        /// Fuente por defecto.
        /// </summary>
        [ThemeProperty("Application.DefaultFont")]
        public FontInfo DefaultFont { get; set; }
        /// <summary>
        /// Color de fondo de la barra de título.
        /// </summary>
        [ThemeProperty("Application.DefaultDialog.TitleBackground")]
        public Color DefaultBackground { get; set; }
        /// <summary>
        /// Color del texto de la barra de título.
        /// </summary>
        [ThemeProperty("Application.DefaultDialog.TitleForeground")]
        public Color DefaultForeground { get; set; }
        /// <summary>
        /// Color de fondo de degradado de la barra de título.
        /// </summary>
        [ThemeProperty("Application.DefaultDialog.TitleBackgroundGradient")]
        public Gradient DefaultBackgroundGradient { get; set; }
        /// <summary>
        /// Color de fondo de la barra de título con foco.
        /// </summary>
        [ThemeProperty("Application.SelectionDialog.TitleBackground")]
        public Color SelectionBackground { get; set; }
        /// <summary>
        /// Color del texto con foco.
        /// </summary>
        [ThemeProperty("Application.SelectionDialog.TitleForeground")]
        public Color SelectionForeground { get; set; }
        /// <summary>
        /// Color del fondo de degradado con foco.
        /// </summary>
        [ThemeProperty("Application.SelectionDialog.TitleBackgroundGradient")]
        public Gradient SelectionBackgroundGradient { get; set; }
        /// <summary>
        /// Color del borde de la ventana.
        /// </summary>
        [ThemeProperty("Application.DefaultDialog.Border")]
        public Color Border { get; set; }
        /// <summary>
        /// Color del borde de la ventana con foco.
        /// </summary>
        [ThemeProperty("Application.SelectionDialog.Border")]
        public Color SelectionBorder { get; set; }
        /// <summary>
        /// Color de fondo al pasar por encima.
        /// </summary>
        public Color ButtonHoverBackground { get; set; }
        /// <summary>
        /// Color de fondo de degradado al pasar por encima.
        /// </summary>
        public Gradient ButtonHoverBackgroundGradient { get; set; }
        /// <summary>
        /// Color del texto al pasar por encima.
        /// </summary>
        public Color ButtonHoverForeground { get; set; }
        /// <summary>
        /// Color del borde al pasar por encima.
        /// </summary>
        public Color ButtonHoverBorder { get; set; }
        /// <summary>
        /// Color de fondo cuando esta pulsado.
        /// </summary>
        public Color ButtonPressedBackground { get; set; }
        /// <summary>
        /// Color de fondo de degradado cuando se pulsa.
        /// </summary>
        public Gradient ButtonPressedBackgroundGradient { get; set; }
        /// <summary>
        /// Color del texto cuando se pulsa.
        /// </summary>
        public Color ButtonPressedForeground { get; set; }
        /// <summary>
        /// Color del borde cuando se pulsa.
        /// </summary>
        public Color ButtonPressedBorder { get; set; }
        /// <summary>
        /// Fuente del texto del botón.
        /// </summary>
        public FontInfo ButtonFont { get; set; }
        /// <summary>
        /// Color de fondo por defecto del botón.
        /// </summary>
        public Color ButtonDefaultBackground { get; set; }
        /// <summary>
        /// Color de fondo de degradado por defecto del botón.
        /// </summary>
        public Gradient ButtonDefaultBackgroundGradient { get; set; }
        /// <summary>
        /// Color del texto por defecto del botón.
        /// </summary>
        public Color ButtonDefaultForeground { get; set; }
        /// <summary>
        /// Color del borde por defecto del botón.
        /// </summary>
        public Color ButtonDefaultBorder { get; set; }
        /// <summary>
        /// Color de fondo cuando esta desactivado.
        /// </summary>
        public Color ButtonDisabledBackground { get; set; }
        /// <summary>
        /// Color de fondo de degradado cuando esta desactivado.
        /// </summary>
        public Gradient ButtonDisabledBackgroundGradient { get; set; }
        /// <summary>
        /// Color del texto cuando esta desactivado.
        /// </summary>
        public Color ButtonDisabledForeground { get; set; }
        /// <summary>
        /// Color del borde cuando esta desactivado.
        /// </summary>
        public Color ButtonDisabledBorder { get; set; }
        /// <summary>
        /// Fuente del texto del editor.
        /// </summary>
        public FontInfo InputFont { get; set; }
        /// <summary>
        /// Color de fondo del editor.
        /// </summary>
        public Color InputBackground { get; set; } 
        /// <summary>
        /// Color del texto del editor.
        /// </summary>
        public Color InputForeground { get; set; } 
        /// <summary>
        /// Color del borde del editor.
        /// </summary>
        public Color InputBorder { get; set; }
        /// <summary>
        /// Color de fondo deshabilitado.
        /// </summary>
        [ThemeProperty("Application.DefaultBackground")]
        public Color DisabledBackground { get; set; }
        /// <summary>
        /// Color del texto deshabilitado.
        /// </summary>
        [ThemeProperty("Application.DefaultForeground")]
        public Color DisabledForeground { get; set; }
        [ThemeProperty("Application.DefaultDialog.TitleBackground")]

        public Color Splitter { get; set; }

        #endregion
    }
}
