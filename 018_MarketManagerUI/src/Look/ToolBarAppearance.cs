/*
 * Holds the toolbar's styling values: fonts, background colors and gradients, a menu shadow
 * switch, button colors for four states, input field settings, and disabled, selection, highlight
 * and border colors. Every property except ThemeName carries a ThemeProperty key naming where its
 * value sits in a theme. Most keys live under Application.ToolBar, but a few point elsewhere.
 * Anyone renaming theme entries must check each attribute rather than assume a common prefix. As a
 * mutable struct implementing many appearance interfaces, it is copied on assignment, and a set
 * through an interface variable only changes the boxed copy.
 */
namespace MarketManager.Ui.Look
{
    public struct ToolBarAppearance : IConfigAppearance, IDefaultFontAppearance, IAuxiliaryBackgroundColorAppearance, IDefaultColorsAppearance,
        IDefaultBackgroundGradient, IMenuShadowAppearance, IButtonHoverAppearance, IButtonPressedAppearance, IButtonAppearance,
        IInputAppearance, IDisabledColorsAppearance, IBorderColorAppearance, ISelectionColorsAppearance, IHighlightColorsAppearance
    {
        /// <summary>
        /// The only member without a key; TryGetTheme uses it to find the Theme.
        /// </summary>
        public string ThemeName
        {
            get;
            set;
        }

        /// <summary>
        /// Font for the toolbar itself; buttons and inputs have their own font keys below.
        /// </summary>
        [ThemeProperty("Application.ToolBar.Font")]
        public FontInfo DefaultFont
        {
            get;
            set;
        }

        /// <summary>
        /// AuxiliaryBackground reads the plain Application.ToolBar.Background key, while
        /// DefaultBackground below reads ToolBar.DefaultBackground, so the two toolbar backgrounds
        /// are separate theme entries.
        /// </summary>
        [ThemeProperty("Application.ToolBar.Background")]
        public System.Drawing.Color AuxiliaryBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.DefaultBackground")]
        public System.Drawing.Color DefaultBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.DefaultForeground")]
        public System.Drawing.Color DefaultForeground
        {
            get;
            set;
        }

        /// <summary>
        /// Gradient companion to DefaultBackground, with its own key.
        /// </summary>
        [ThemeProperty("Application.ToolBar.DefaultBackgroundGradient")]
        public Gradient DefaultBackgroundGradient
        {
            get;
            set;
        }

        /// <summary>
        /// A switch rather than a color, kept under its own toolbar key.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ShowMenuShadow")]
        public bool ShowMenuShadow
        {
            get;
            set;
        }

        /// <summary>
        /// Button settings sit under Application.ToolBar.ToolBarButton, with one group each for the
        /// default, pressed, disabled and hover states. Each group has a background, gradient,
        /// foreground and border, and the button font is keyed alongside them.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ToolBarButton.Font")]
        public FontInfo ButtonFont
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.DefaultBackground")]
        public System.Drawing.Color ButtonDefaultBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.DefaultBackgroundGradient")]
        public Gradient ButtonDefaultBackgroundGradient
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.DefaultForeground")]
        public System.Drawing.Color ButtonDefaultForeground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.DefaultBorder")]
        public System.Drawing.Color ButtonDefaultBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Pressed-state group, with four keys beginning ToolBarButton.Pressed.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ToolBarButton.PressedBackground")]
        public System.Drawing.Color ButtonPressedBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.PressedBackgroundGradient")]
        public Gradient ButtonPressedBackgroundGradient
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.PressedForeground")]
        public System.Drawing.Color ButtonPressedForeground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.PressedBorder")]
        public System.Drawing.Color ButtonPressedBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Disabled-state group for buttons, distinct from the general DisabledBackground and
        /// DisabledForeground further down.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ToolBarButton.DisabledBackground")]
        public System.Drawing.Color ButtonDisabledBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.DisabledBackgroundGradient")]
        public Gradient ButtonDisabledBackgroundGradient
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.DisabledForeground")]
        public System.Drawing.Color ButtonDisabledForeground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.DisabledBorder")]
        public System.Drawing.Color ButtonDisabledBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Hover-state group, the fourth button state.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ToolBarButton.HoverBackground")]
        public System.Drawing.Color ButtonHoverBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.HoverBackgroundGradient")]
        public Gradient ButtonHoverBackgroundGradient
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.HoverForeground")]
        public System.Drawing.Color ButtonHoverForeground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.ToolBarButton.HoverBorder")]
        public System.Drawing.Color ButtonHoverBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Input fields on the toolbar, keyed under Application.ToolBar.Input: font, background,
        /// foreground and border.
        /// </summary>
        [ThemeProperty("Application.ToolBar.Input.Font")]
        public FontInfo InputFont
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.Input.Background")]
        public System.Drawing.Color InputBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.Input.Foreground")]
        public System.Drawing.Color InputForeground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.Input.Border")]
        public System.Drawing.Color InputBorder
        {
            get;
            set;
        }

        /// <summary>
        /// The general Border is read from the context menu button's default border key, not from a
        /// ToolBar.Border entry.
        /// </summary>
        [ThemeProperty("Application.ToolBar.ContextMenuButton.DefaultBorder")]
        public System.Drawing.Color Border
        {
            get;
            set;
        }

        /// <summary>
        /// These two keys sit directly under Application, so the toolbar's disabled colors follow
        /// the application-wide values rather than a toolbar entry.
        /// </summary>
        [ThemeProperty("Application.DisabledBackground")]
        public System.Drawing.Color DisabledBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.DisabledForeground")]
        public System.Drawing.Color DisabledForeground
        {
            get;
            set;
        }

        /// <summary>
        /// The selection and highlight pairs return to toolbar-specific keys.
        /// </summary>
        [ThemeProperty("Application.ToolBar.SelectionBackground")]
        public System.Drawing.Color SelectionBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.SelectionForeground")]
        public System.Drawing.Color SelectionForeground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.HighlightBackground")]
        public System.Drawing.Color HighlightBackground
        {
            get;
            set;
        }

        [ThemeProperty("Application.ToolBar.HighlightForeground")]
        public System.Drawing.Color HighlightForeground
        {
            get;
            set;
        }
    }
}
