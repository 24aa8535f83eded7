// Stand-in for the enumerations of Infragistics.Win that the windows set: alignment, borders,
// gradients, button styles and the like. Only the values the code names.
namespace Infragistics.Win
{
    public enum HAlign { Default, Left, Center, Right }

    public enum VAlign { Default, Top, Middle, Bottom }

    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Rounded3, RoundedFlat, WindowsVista, FixedSingle }

    public enum UIElementButtonStyle { Default, Borderless, Button, Button3D, Flat, FlatBorderless, Office2010Button, VisualStudio2010, WindowsXPCommandButton, VisualStudio2005Button }

    public enum GradientStyle { Default, None, Vertical, Horizontal, ForwardDiagonal, Elliptical }

    public enum GradientAlignment { Default, Element, Client }

    public enum ButtonDisplayStyle { Always, OnMouseEnter, Never }

    public enum TextTrimming { Default, None, EllipsisCharacter, EllipsisWord, EllipsisPath }

    [System.Flags]
    public enum DrawPhase { None = 0, BeforeDrawElement = 2, BeforeDrawBackColor = 4, AfterDrawBackColor = 8, AfterDrawBackground = 16, BeforeDrawImageBackground = 32, BeforeDrawBorders = 64, AfterDrawBorders = 128, BeforeDrawForeground = 256, BeforeDrawImage = 512, AfterDrawImage = 1024, BeforeDrawChildElements = 2048, AfterDrawElement = 4096, AfterDrawForeground = 8192, AfterDrawTheme = 16384 }

    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }

    public enum AlphaBlendMode { Default, Disabled, Standard, Optimized }

    public enum ImageBackgroundStyle { Default, Centered, Stretched, Tiled }

    public enum EmbeddableElementDisplayStyle { Default, Flat, VisualStudio2005, WindowsVista, Office2007 }

    public enum HeaderStyle { Default, Standard, WindowsXPCommand }

    public enum DropDownStyle { Default, DropDown, DropDownList }

    public enum AutoCompleteMode { Default, None, Append, Suggest, SuggestAppend }

    public enum ToolTipDisplayStyle { Default, Standard, BalloonTip, Office2007, WatermarkStyle }

    public enum ToolTipImage { Default, None, Info, Warning, Error }

    public enum ShowInkButton { Default, Always, Never, WhenInkAvailable }

    public enum TextPlacement { Default, LeftOfButton, RightOfButton }

    public enum TextRenderingMode { Default, GDI, GDIPlus, GDI_Plus }

    public enum Office2007ColorScheme { Blue, Black, Silver }

}
