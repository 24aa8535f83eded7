/*
 * Declares the appearance contracts that themed controls and values expose: each interface groups
 * a few colours, fonts, gradients, widths or flags, and most properties carry a ThemeProperty
 * attribute naming their key in the theme. Control groups use dotted keys with a prefix such as
 * Input., Button., Chart., Table., Group. or TabControl., while the state, value and other groups
 * use bare keys such as DefaultBackground. Every interface except IAppearance itself and
 * IAlternate derives from IAppearance, so each implementer also carries a ThemeName. The
 * interfaces hold no logic; a type combines the ones it needs, and inheritance chains such as base
 * button, pressed and hover build richer states on simpler ones.
 */
using Infragistics.Win;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Root of the appearance contracts; its only member is a settable ThemeName with no
    /// ThemeProperty key, unlike most members below.
    /// </summary>
    public interface IAppearance
    {
        string ThemeName { get; set; }
    }
    // ____________________ InputOutputLook ____________________
    public interface IInputAppearance : IAppearance, IDisabledColorsAppearance
    {
        /// <summary>
        /// Input members are read-write, unlike most in this file, so an implementer must accept
        /// assignments; by also inheriting IDisabledColorsAppearance an input appearance exposes
        /// DisabledBackground and DisabledForeground under their bare keys.
        /// </summary>
        [ThemeProperty("Input.Font")]
        FontInfo InputFont { get; set; }

        [ThemeProperty("Input.Background")]
        Color InputBackground { get; set; }

        [ThemeProperty("Input.Foreground")]
        Color InputForeground { get; set; }

        [ThemeProperty("Input.Border")]
        Color InputBorder { get; set; }
    }

    /// <summary>
    /// Covers the default and disabled button states, each with a solid background, a background
    /// gradient, a foreground and a border, all get-only, plus one font shared by every state.
    /// </summary>
    public interface IButtonAppearance : IAppearance
    {
        [ThemeProperty("Button.Font")]
        FontInfo ButtonFont { get; }

        [ThemeProperty("Button.DefaultBackground")]
        Color ButtonDefaultBackground { get; }

        [ThemeProperty("Button.DefaultBackgroundGradient")]
        Gradient ButtonDefaultBackgroundGradient { get; }

        [ThemeProperty("Button.DefaultForeground")]
        Color ButtonDefaultForeground { get; }

        [ThemeProperty("Button.DefaultBorder")]
        Color ButtonDefaultBorder { get; }

        [ThemeProperty("Button.DisabledBackground")]
        Color ButtonDisabledBackground { get; }

        [ThemeProperty("Button.DisabledBackgroundGradient")]
        Gradient ButtonDisabledBackgroundGradient { get; }

        [ThemeProperty("Button.DisabledForeground")]
        Color ButtonDisabledForeground { get; }

        [ThemeProperty("Button.DisabledBorder")]
        Color ButtonDisabledBorder { get; }
    }

    /// <summary>
    /// Hover extends pressed, which extends the base button, so an implementer of this interface
    /// must supply four states, default, disabled, pressed and hover, each with the same four
    /// parts.
    /// </summary>
    public interface IButtonHoverAppearance : IButtonPressedAppearance
    {
        [ThemeProperty("Button.HoverBackground")]
        Color ButtonHoverBackground { get; }

        [ThemeProperty("Button.HoverBackgroundGradient")]
        Gradient ButtonHoverBackgroundGradient { get; }

        [ThemeProperty("Button.HoverForeground")]
        Color ButtonHoverForeground { get; }

        [ThemeProperty("Button.HoverBorder")]
        Color ButtonHoverBorder { get; }
    }

    /// <summary>
    /// A type implementing this without the hover interface offers default, disabled and pressed
    /// states only; its keys follow the same Button., state, part naming as the base interface.
    /// </summary>
    public interface IButtonPressedAppearance : IButtonAppearance
    {
        [ThemeProperty("Button.PressedBackground")]
        Color ButtonPressedBackground { get; }

        [ThemeProperty("Button.PressedBackgroundGradient")]
        Gradient ButtonPressedBackgroundGradient { get; }

        [ThemeProperty("Button.PressedForeground")]
        Color ButtonPressedForeground { get; }

        [ThemeProperty("Button.PressedBorder")]
        Color ButtonPressedBorder { get; }
    }

    /// <summary>
    /// The chart members shared by both chart interfaces: colours and a default font, with no
    /// widths or gradients, which IChartAppearance adds on top.
    /// </summary>
    public interface IChartBasicAppearance : IAppearance
    {
        [ThemeProperty("Chart.DefaultFont")]
        FontInfo ChartDefaultFont { get; }

        [ThemeProperty("Chart.Background")]
        Color ChartBackground { get; }

        [ThemeProperty("Chart.Foreground")]
        Color ChartForeground { get; }

        [ThemeProperty("Chart.SeriesAreaDefaultBackground")]
        Color ChartSeriesAreaDefaultBackground { get; }

        [ThemeProperty("Chart.SeriesAreaAlternateBackground")]
        Color ChartSeriesAreaAlternateBackground { get; }

        [ThemeProperty("Chart.SeriesAreaForeground")]
        Color ChartSeriesAreaForeground { get; }

        [ThemeProperty("Chart.LegendBackground")]
        Color ChartLegendBackground { get; }

        [ThemeProperty("Chart.LegendForeground")]
        Color ChartLegendForeground { get; }

        /// <summary>
        /// Ten series colours keyed Chart.SeriesColor_0 to Chart.SeriesColor_9 are separate
        /// properties rather than a list, so the interface fixes the count at ten and a caller
        /// choosing by series index must map the index to a property itself.
        /// </summary>
        [ThemeProperty("Chart.SeriesColor_0")]
        Color ChartSeriesColor_0 { get; }

        [ThemeProperty("Chart.SeriesColor_1")]
        Color ChartSeriesColor_1 { get; }

        [ThemeProperty("Chart.SeriesColor_2")]
        Color ChartSeriesColor_2 { get; }

        [ThemeProperty("Chart.SeriesColor_3")]
        Color ChartSeriesColor_3 { get; }

        [ThemeProperty("Chart.SeriesColor_4")]
        Color ChartSeriesColor_4 { get; }

        [ThemeProperty("Chart.SeriesColor_5")]
        Color ChartSeriesColor_5 { get; }

        [ThemeProperty("Chart.SeriesColor_6")]
        Color ChartSeriesColor_6 { get; }

        [ThemeProperty("Chart.SeriesColor_7")]
        Color ChartSeriesColor_7 { get; }

        [ThemeProperty("Chart.SeriesColor_8")]
        Color ChartSeriesColor_8 { get; }

        [ThemeProperty("Chart.SeriesColor_9")]
        Color ChartSeriesColor_9 { get; }

        [ThemeProperty("Chart.Border")]
        Color ChartBorder { get; }

        [ThemeProperty("Chart.Grid")]
        Color ChartGrid { get; }
    }

    /// <summary>
    /// Extends the basic chart set with integer widths, a series area background flag, gradients
    /// for the background, series area, value kinds and series, and colours for selection,
    /// tooltips, drawing tools and the scroll bar.
    /// </summary>
    public interface IChartAppearance : IChartBasicAppearance
    {
        /// <summary>
        /// ChartDefaultWidth, ChartDrawingToolWidth, ChartSeriesLineWidth and ChartSeriesPointWidth
        /// are plain ints; the interface sets no unit or range for them.
        /// </summary>
        [ThemeProperty("Chart.DefaultWidth")]
        int ChartDefaultWidth { get; }

        [ThemeProperty("Chart.BackgroundGradient")]
        Gradient ChartBackgroundGradient { get; }

        [ThemeProperty("Chart.SeriesAreaDefaultBackgroundGradient")]
        Gradient ChartSeriesAreaDefaultBackgroundGradient { get; }

        [ThemeProperty("Chart.SeriesAreaHasBackground")]
        bool ChartSeriesAreaHasBackground { get; }

        [ThemeProperty("Chart.LegendFont")]
        FontInfo ChartLegendFont { get; }

        [ThemeProperty("Chart.Selection")]
        Color ChartSelection { get; }

        [ThemeProperty("Chart.ToolTipBackground")]
        Color ChartToolTipBackground { get; }

        [ThemeProperty("Chart.ToolTipForeground")]
        Color ChartToolTipForeground { get; }

        [ThemeProperty("Chart.DrawingToolFont")]
        FontInfo ChartDrawingToolFont { get; }

        [ThemeProperty("Chart.DrawingToolWidth")]
        int ChartDrawingToolWidth { get; }

        /// <summary>
        /// Only two drawing tool colours exist, indexes 0 and 1, against ten series colours and
        /// gradients.
        /// </summary>
        [ThemeProperty("Chart.DrawingToolColor_0")]
        Color ChartDrawingToolColor_0 { get; }

        [ThemeProperty("Chart.DrawingToolColor_1")]
        Color ChartDrawingToolColor_1 { get; }

        /// <summary>
        /// Positive, neutral and negative values each get a background, a background gradient and a
        /// foreground, nine members in all, keyed as Chart. followed by the kind, Value and the
        /// part.
        /// </summary>
        [ThemeProperty("Chart.PositiveValueBackground")]
        Color ChartPositiveValueBackground { get; }

        [ThemeProperty("Chart.PositiveValueBackgroundGradient")]
        Gradient ChartPositiveValueBackgroundGradient { get; }

        [ThemeProperty("Chart.PositiveValueForeground")]
        Color ChartPositiveValueForeground { get; }

        [ThemeProperty("Chart.NeutralValueBackground")]
        Color ChartNeutralValueBackground { get; }

        [ThemeProperty("Chart.NeutralValueBackgroundGradient")]
        Gradient ChartNeutralValueBackgroundGradient { get; }

        [ThemeProperty("Chart.NeutralValueForeground")]
        Color ChartNeutralValueForeground { get; }

        [ThemeProperty("Chart.NegativeValueBackground")]
        Color ChartNegativeValueBackground { get; }

        [ThemeProperty("Chart.NegativeValueBackgroundGradient")]
        Gradient ChartNegativeValueBackgroundGradient { get; }

        [ThemeProperty("Chart.NegativeValueForeground")]
        Color ChartNegativeValueForeground { get; }

        [ThemeProperty("Chart.SeriesLineWidth")]
        int ChartSeriesLineWidth { get; }

        [ThemeProperty("Chart.SeriesPointWidth")]
        int ChartSeriesPointWidth { get; }

        /// <summary>
        /// Series gradients mirror the ten series colours index for index, keys
        /// Chart.SeriesGradient_0 to Chart.SeriesGradient_9, so series n can take its colour and
        /// its gradient from the same slot number.
        /// </summary>
        [ThemeProperty("Chart.SeriesGradient_0")]
        Gradient ChartSeriesGradient_0 { get; }

        [ThemeProperty("Chart.SeriesGradient_1")]
        Gradient ChartSeriesGradient_1 { get; }

        [ThemeProperty("Chart.SeriesGradient_2")]
        Gradient ChartSeriesGradient_2 { get; }

        [ThemeProperty("Chart.SeriesGradient_3")]
        Gradient ChartSeriesGradient_3 { get; }

        [ThemeProperty("Chart.SeriesGradient_4")]
        Gradient ChartSeriesGradient_4 { get; }

        [ThemeProperty("Chart.SeriesGradient_5")]
        Gradient ChartSeriesGradient_5 { get; }

        [ThemeProperty("Chart.SeriesGradient_6")]
        Gradient ChartSeriesGradient_6 { get; }

        [ThemeProperty("Chart.SeriesGradient_7")]
        Gradient ChartSeriesGradient_7 { get; }

        [ThemeProperty("Chart.SeriesGradient_8")]
        Gradient ChartSeriesGradient_8 { get; }

        [ThemeProperty("Chart.SeriesGradient_9")]
        Gradient ChartSeriesGradient_9 { get; }

        [ThemeProperty("Chart.ScrollBar")]
        Color ChartScrollBar { get; }
    }

    /// <summary>
    /// Table look is split into small interfaces for header, body font, text rows, grid colour and
    /// splitter, so a table type implements only the parts it uses.
    /// </summary>
    public interface ITableHeaderAppearance : IAppearance
    {
        [ThemeProperty("Table.HeaderFont")]
        FontInfo TableHeaderFont { get; }

        [ThemeProperty("Table.HeaderBackground")]
        Color TableHeaderBackground { get; }

        [ThemeProperty("Table.HeaderForeground")]
        Color TableHeaderForeground { get; }
    }

    public interface ITableBodyFontAppearance : IAppearance
    {
        [ThemeProperty("Table.BodyFont")]
        FontInfo TableBodyFont { get; }
    }

    public interface ITableTextRowAppearance : IAppearance
    {
        [ThemeProperty("Table.TextRowFont")]
        FontInfo TableTextRowFont { get; }

        [ThemeProperty("Table.TextRowBackground")]
        Color TableTextRowBackground { get; }

        [ThemeProperty("Table.TextRowForeground")]
        Color TableTextRowForeground { get; }
    }

    public interface ITableGridColorAppearance : IAppearance
    {
        [ThemeProperty("Table.GridColor")]
        Color TableGridColor { get; }
    }

    public interface ITableSplitterColorAppearance : IAppearance
    {
        /// <summary>
        /// TableSplitter is settable, unlike the other table members, and its Table.Splitter key is
        /// distinct from the bare Splitter key of ISplitterColorAppearance further down.
        /// </summary>
        [ThemeProperty("Table.Splitter")]
        Color TableSplitter { get; set; }
    }

    /// <summary>
    /// Only the group font and border; IGroupAppearance adds the caption background, its gradient
    /// and the caption foreground.
    /// </summary>
    public interface IGroupBasicAppearance : IAppearance
    {
        [ThemeProperty("Group.Font")]
        FontInfo GroupFont { get; }

        [ThemeProperty("Group.Border")]
        Color GroupBorder { get; }
    }

    public interface IGroupAppearance : IGroupBasicAppearance
    {
        [ThemeProperty("Group.CaptionBackground")]
        Color GroupCaptionBackground { get; }

        [ThemeProperty("Group.CaptionBackgroundGradient")]
        Gradient GroupCaptionBackgroundGradient { get; }

        [ThemeProperty("Group.CaptionForeground")]
        Color GroupCaptionForeground { get; }
    }

    /// <summary>
    /// Tab control look: one font, a background for the control, default and selected colour pairs
    /// for the tabs, and a background and border for the page.
    /// </summary>
    public interface ITabControlAppearance : IAppearance
    {
        [ThemeProperty("TabControl.Font")]
        FontInfo TabFont { get; }

        [ThemeProperty("TabControl.Background")]
        Color TabControlBackground { get; }

        [ThemeProperty("TabControl.TabDefaultBackground")]
        Color TabDefaultBackground { get; }

        [ThemeProperty("TabControl.TabDefaultForeground")]
        Color TabDefaultForeground { get; }

        [ThemeProperty("TabControl.TabSelectionBackground")]
        Color TabSelectionBackground { get; }

        [ThemeProperty("TabControl.TabSelectionForeground")]
        Color TabSelectionForeground { get; }

        [ThemeProperty("TabControl.TabPageBackground")]
        Color TabPageBackground { get; }

        /// <summary>
        /// The key TabControl.Border backs a property named TabPageBorder, so a search of the theme
        /// for the property name will not find it; likewise TabFont reads TabControl.Font.
        /// </summary>
        [ThemeProperty("TabControl.Border")]
        Color TabPageBorder { get; }
    }

    // ____________________ StateLook ____________________
    public interface IDefaultColorsAppearance : IAppearance
    {
        /// <summary>
        /// State look groups use bare keys with no control prefix, unlike the control groups above.
        /// </summary>
        [ThemeProperty("DefaultBackground")]
        Color DefaultBackground { get; }

        [ThemeProperty("DefaultForeground")]
        Color DefaultForeground { get; }
    }

    public interface IDisabledColorsAppearance : IAppearance
    {
        /// <summary>
        /// Also inherited by IInputAppearance, so inputs expose these two colours under the same
        /// bare keys as any other type implementing this interface.
        /// </summary>
        [ThemeProperty("DisabledBackground")]
        Color DisabledBackground { get; }

        [ThemeProperty("DisabledForeground")]
        Color DisabledForeground { get; }
    }

    public interface IHighlightColorsAppearance : IAppearance
    {
        [ThemeProperty("HighlightBackground")]
        Color HighlightBackground { get; }

        [ThemeProperty("HighlightForeground")]
        Color HighlightForeground { get; }
    }

    public interface ISelectionColorsAppearance : IAppearance
    {
        [ThemeProperty("SelectionBackground")]
        Color SelectionBackground { get; }

        [ThemeProperty("SelectionForeground")]
        Color SelectionForeground { get; }
    }

    public interface IDefaultBackgroundGradient : IAppearance
    {
        [ThemeProperty("DefaultBackgroundGradient")]
        Gradient DefaultBackgroundGradient { get; }
    }

    public interface ISelectionBackgroundGradient : IAppearance
    {
        [ThemeProperty("SelectionBackgroundGradient")]
        Gradient SelectionBackgroundGradient { get; }
    }

    public interface IBorderColorAppearance : IAppearance
    {
        [ThemeProperty("Border")]
        Color Border { get; }
    }

    public interface IFocusAppearance : IAppearance
    {
        [ThemeProperty("Focus")]
        Color Focus { get; }
    }

    public interface IShadowColorAppearance : IAppearance
    {
        [ThemeProperty("Shadow")]
        Color Shadow { get; }
    }

    /// <summary>
    /// Internal, and its three members carry no ThemeProperty attribute, unlike the public state
    /// interfaces around it; code outside this assembly cannot see or implement it.
    /// </summary>
    internal interface IScrollbarColorsAppearance : IAppearance
    {
        Color ScrollbarBackground { get; }
        Color ScrollbarForeground { get; }
        Color ScrollbarBorder { get; }
    }

    public interface IErrorColorsAppearance : IAppearance
    {
        [ThemeProperty("ErrorBackground")]
        Color ErrorBackground { get; }

        [ThemeProperty("ErrorForeground")]
        Color ErrorForeground { get; }
    }

    public interface ISelectionBorderColorAppearance : IAppearance
    {
        [ThemeProperty("SelectionBorder")]
        Color SelectionBorder { get; }
    }

    public interface IMenuShadowAppearance : IAppearance
    {
        /// <summary>
        /// ShowMenuShadow is a flag rather than a colour; a separate Shadow colour is declared in
        /// IShadowColorAppearance.
        /// </summary>
        [ThemeProperty("ShowMenuShadow")]
        bool ShowMenuShadow { get; }
    }

    public interface ISplitterColorAppearance : IAppearance
    {
        /// <summary>
        /// Bare Splitter key, separate from Table.Splitter, and get-only where the table splitter
        /// is settable.
        /// </summary>
        [ThemeProperty("Splitter")]
        Color Splitter { get; }
    }

    public interface IFieldChangeColorsAppearance : IAppearance
    {
        /// <summary>
        /// All six are settable: one primary and one secondary colour each for positive, negative
        /// and neutral values, with no gradient or background and foreground split as the chart
        /// value members have.
        /// </summary>
        [ThemeProperty("PositiveValuePrimary")]
        Color PositiveValuePrimary { get; set; }

        [ThemeProperty("PositiveValueSecondary")]
        Color PositiveValueSecondary { get; set; }

        [ThemeProperty("NegativeValuePrimary")]
        Color NegativeValuePrimary { get; set; }

        [ThemeProperty("NegativeValueSecondary")]
        Color NegativeValueSecondary { get; set; }

        [ThemeProperty("NeutralValuePrimary")]
        Color NeutralValuePrimary { get; set; }

        [ThemeProperty("NeutralValueSecondary")]
        Color NeutralValueSecondary { get; set; }
    }

    public interface IAlternateColorsAppearance : IAppearance
    {
        [ThemeProperty("AlternateBackground")]
        Color AlternateBackground { get; }

        [ThemeProperty("AlternateForeground")]
        Color AlternateForeground { get; }
    }

    // ____________________ ValueLook ____________________

    public interface IDefaultFontAppearance : IAppearance
    {
        /// <summary>
        /// Value look fonts come as four single-font interfaces, default, bold, enlarged and
        /// monospaced, each returning FontInfo under a bare key, so a value type can take only the
        /// fonts it uses.
        /// </summary>
        [ThemeProperty("DefaultFont")]
        FontInfo DefaultFont { get; }
    }

    public interface IBoldFontAppearance : IAppearance
    {
        [ThemeProperty("BoldFont")]
        FontInfo BoldFont { get; }
    }

    public interface IEnlargedFontAppearance : IAppearance
    {
        [ThemeProperty("EnlargedFont")]
        FontInfo EnlargedFont { get; }
    }

    public interface IMonospacedFontAppearance : IAppearance
    {
        [ThemeProperty("MonospacedFont")]
        FontInfo MonospacedFont { get; }
    }

    public interface IAuxiliaryBackgroundColorAppearance : IAppearance
    {
        /// <summary>
        /// AuxiliaryBackground has no ThemeProperty attribute, unlike the other colour and font
        /// members of this section.
        /// </summary>
        Color AuxiliaryBackground { get; }
    }

    public interface ILinkColorAppearance : IAppearance
    {
        [ThemeProperty("Link")]
        Color Link { get; }
    }

    public interface GardaVexValuesAppearance : IAppearance
    {
        /// <summary>
        /// The star, diamond and crown interfaces share one shape: an active and an inactive
        /// colour, each keyed by the same name as its property.
        /// </summary>
        [ThemeProperty("StarValueActive")]
        Color StarValueActive { get; }

        [ThemeProperty("StarValueInactive")]
        Color StarValueInactive { get; }
    }

    public interface IDiamondValuesAppearance : IAppearance
    {
        [ThemeProperty("DiamondValueActive")]
        Color DiamondValueActive { get; }

        [ThemeProperty("DiamondValueInactive")]
        Color DiamondValueInactive { get; }
    }

    public interface ICrownValuesAppearance : IAppearance
    {
        [ThemeProperty("CrownValueActive")]
        Color CrownValueActive { get; }

        [ThemeProperty("CrownValueInactive")]
        Color CrownValueInactive { get; }
    }

    public interface IGuidanceLineColorAppearance : IAppearance
    {
        [ThemeProperty("GuidanceLine")]
        Color GuidanceLine { get; }
    }

    public interface IDelayedColorAppearance : IAppearance
    {
        [ThemeProperty("Delayed")]
        Color Delayed { get; }
    }

    public interface IAlternate
    {
        /// <summary>
        /// IAlternate does not derive from IAppearance and has no theme key; its one settable flag
        /// is held by the implementer rather than read from a theme value.
        /// </summary>
        bool IsAlternate { get; set; }
    }

    // ____________________ OtherLook ___________________

    public interface IProgressBarColorsAppearance : IAppearance
    {
        /// <summary>
        /// Progress bar background and foreground use bare keys, like the state look groups.
        /// </summary>
        [ThemeProperty("ProgressBarBackground")]
        Color ProgressBarBackground { get; }

        [ThemeProperty("ProgressBarForeground")]
        Color ProgressBarForeground { get; }
    }

    // ____________________ Editors Look ___________________
    internal interface IAppearancesEditorFontAppearance : IAppearance
    {
        /// <summary>
        /// The editor look interfaces are internal and their members carry no ThemeProperty
        /// attribute, so this font has no theme key in this file.
        /// </summary>
        FontInfo AppearancesEditorFont { get; }
    }

    /// <summary>
    /// Tooltip font and three colours without theme keys, separate from the keyed
    /// Chart.ToolTipBackground and Chart.ToolTipForeground members of IChartAppearance.
    /// </summary>
    internal interface IToolTipAppearance : IAppearance
    {
        FontInfo ToolTipFont { get; }

        Color ToolTipBackground { get; }

        Color ToolTipForeground { get; }

        Color ToolTipBorder { get; }
    }
}
