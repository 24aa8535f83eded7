using System.Drawing;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Content Message Box appearance.
    /// </summary>
    public struct ContentMessageBoxAppearance : 
        IConfigAppearance,
        IDefaultColorsAppearance,
        IDefaultFontAppearance,
        IBorderColorAppearance,
        IButtonHoverAppearance,
        IButtonPressedAppearance,
        IButtonAppearance,
        IDisabledColorsAppearance,
        ISplitterColorAppearance,
        IInputAppearance
    {
        #region Members

        /// <summary>
        /// Theme name.
        /// </summary>
        public string ThemeName { get; set; }
        /// <summary>
        /// Color de fondo.
        /// </summary>
        public Color DefaultBackground { get; set; }
        /// <summary>
        /// Color del texto.
        /// </summary>
        public Color DefaultForeground { get; set; }
        /// <summary>
        /// Fuente del texto.
        /// </summary>
        public FontInfo DefaultFont { get; set; }
        /// <summary>
        /// Color del borde.
        /// </summary>
        public Color Border { get; set; }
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
        /// Color de fondo deshabilitado.
        /// </summary>
        public Color DisabledBackground { get; set; }
        /// <summary>
        /// Color del texto deshabilitado.
        /// </summary>
        public Color DisabledForeground { get; set; }

        /// <summary>
        /// Splitter is required by ISplitterColorAppearance. Unlike the frame appearance, no member
        /// of this struct carries a ThemeProperty attribute, so none is tied to a theme key. Every
        /// value, including this one, holds only what is assigned directly and is otherwise the
        /// default Color. Because this is a struct, changes made to a copy are lost unless the copy
        /// is stored back.
        /// </summary>
        public Color Splitter { get; set; }

        /// <summary>
        /// The input members below are required by IInputAppearance and style editors shown inside
        /// the message box. As with the rest of this struct, none carries a theme key, so each must
        /// be assigned explicitly. The default FontInfo is used otherwise.
        /// </summary>
        public FontInfo InputFont { get; set; }

        /// <summary>
        /// Background of editors inside the message box. It is separate from DefaultBackground, so
        /// the two can differ.
        /// </summary>
        public Color InputBackground { get; set; }

        /// <summary>
        /// Text colour of editors inside the message box. It is separate from DefaultForeground, so
        /// the two can differ.
        /// </summary>
        public Color InputForeground { get; set; }

        /// <summary>
        /// Border of editors inside the message box. It is independent of the Border member, which
        /// outlines the whole box.
        /// </summary>
        public Color InputBorder { get; set; }
        #endregion
    }
}
