/*
 * Holds one theme's content look as a plain value: fonts, colors, gradients and line widths, which
 * the appearance interfaces it implements expose. Every member is an auto-property with no logic,
 * so a theme is built by setting properties one by one. A new instance holds defaults until set:
 * Color.Empty for colors, 0 for widths and null for ThemeName. Being a struct, it is copied on
 * assignment and when passed, so setting a property on a copy leaves the theme held elsewhere
 * unchanged. DevControlThemeSerializableProperties plugs it in as its content appearance type.
 */
namespace MarketManager.Ui.Look.Controls
{
    #region  directives 

    using System.Drawing;

    #endregion

    public struct DevControlThemeContentAppearance : IContentAppearance, IDefaultFontAppearance, IMonospacedFontAppearance, IDefaultColorsAppearance, IAlternateColorsAppearance, ISelectionColorsAppearance, IHighlightColorsAppearance, IErrorColorsAppearance, IDelayedColorAppearance, ILinkColorAppearance, IFieldChangeColorsAppearance, ITableHeaderAppearance, ITableTextRowAppearance, IBorderColorAppearance, IShadowColorAppearance, IGroupAppearance, IGroupBasicAppearance, IDisabledColorsAppearance, GardaVexValuesAppearance, IDiamondValuesAppearance, ICrownValuesAppearance, IChartBasicAppearance, IInputAppearance
    {
        #region Properties

        /// <summary>
        /// Stays null until set; no property here checks it.
        /// </summary>
        public string ThemeName {get; set;}

        #region IAppearance

        /// <summary>
        /// DefaultFont and MonospacedFont are separate slots, so a control that wants fixed-width
        /// text reads MonospacedFont instead of DefaultFont.
        /// </summary>
        public FontInfo DefaultFont { get; set; }

        public FontInfo MonospacedFont { get; set; }

        #endregion IAppearance

        #region IDefaultColorsAppearance

        /// <summary>
        /// Colors come in background and foreground pairs per state (default, alternate, selection,
        /// highlight, error, disabled). A caller must set both members of a pair, or the unset one
        /// stays Color.Empty.
        /// </summary>
        public Color DefaultBackground { get; set; }

        public Color DefaultForeground { get; set; }

        #endregion IDefaultColorsAppearance

        #region IAlternateColorsAppearance

        public Color AlternateBackground { get; set; }

        public Color AlternateForeground { get; set; }

        #endregion IAlternateColorsAppearance

        #region ISelectionColorsAppearance

        public Color SelectionBackground { get; set; }

        public Color SelectionForeground { get; set; }

        #endregion ISelectionColorsAppearance

        #region IHighlightColorsAppearance

        public Color HighlightBackground { get; set; }

        public Color HighlightForeground { get; set; }

        #endregion IHighlightColorsAppearance

        #region IErrorColorsAppearance

        public Color ErrorBackground { get; set; }

        public Color ErrorForeground { get; set; }

        #endregion IErrorColorsAppearance

        #region IDelayedColorAppearance

        /// <summary>
        /// Single colors with no background partner, unlike the pairs above.
        /// </summary>
        public Color Delayed { get; set; }

        #endregion IDelayedColorAppearance

        #region ILinkColorAppearance

        public Color Link { get; set; }

        #endregion ILinkColorAppearance

        #region IFieldChangeColorsAppearance

        /// <summary>
        /// Two shades for each direction of change (positive, negative, neutral). Primary and
        /// Secondary are independent values, and nothing here derives one from the other.
        /// </summary>
        public Color PositiveValuePrimary { get; set; }

        public Color PositiveValueSecondary { get; set; }

        public Color NegativeValuePrimary { get; set; }

        public Color NegativeValueSecondary { get; set; }

        public Color NeutralValuePrimary { get; set; }

        public Color NeutralValueSecondary { get; set; }

        #endregion IFieldChangeColorsAppearance

        #region ITableHeaderAppearance

        /// <summary>
        /// Header and text-row settings are kept apart, so a table can give its header row a
        /// different font and colors from its data rows.
        /// </summary>
        public FontInfo TableHeaderFont { get; set; }
    
        public Color TableHeaderBackground {get; set;}
    
        public Color TableHeaderForeground {get; set;}

        #endregion ITableHeaderAppearance

        #region ITableTextRowAppearance

        public FontInfo TableTextRowFont { get; set; }

        public Color TableTextRowBackground {get; set;}
    
        public Color TableTextRowForeground {get; set;}

        #endregion ITableTextRowAppearance

        #region IBorderColorAppearance
    
        public Color Border { get; set; }

        #endregion IBorderColorAppearance

        #region IShadowColorAppearance

        public Color Shadow { get; set; }

        #endregion IShadowColorAppearance

        #region IGroupAppearance

        public FontInfo GroupFont { get; set; }
    
        public Color GroupCaptionBackground { get; set; }

        /// <summary>
        /// Kept next to the plain GroupCaptionBackground color as a separate value, so setting one
        /// does not update the other.
        /// </summary>
        public Gradient GroupCaptionBackgroundGradient { get; set; }

        public Color GroupCaptionForeground { get; set; }

        #endregion IGroupAppearance

        #region IGroupBasicAppearance

        public Color GroupBorder { get; set; }

        #endregion IGroupBasicAppearance

        #region IDisabledColorsAppearance

        public Color DisabledBackground { get; set; }

        public Color DisabledForeground { get; set; }

        #endregion

        #region GardaVexValuesAppearance
    
        /// <summary>
        /// Star, diamond and crown values each have an active and an inactive color, so a symbol
        /// can be drawn in either state.
        /// </summary>
        public Color StarValueActive { get; set; }

        public Color StarValueInactive { get; set; }

        #endregion GardaVexValuesAppearance

        #region IDiamondValuesAppearance

        public Color DiamondValueActive { get; set; }

        public Color DiamondValueInactive { get; set; }

        #endregion IDiamondValuesAppearance

        #region ICrownValuesAppearance

        public Color CrownValueActive { get; set; }

        public Color CrownValueInactive { get; set; }

        #endregion ICrownValuesAppearance

        #region IChartBasicAppearance
    
        public FontInfo ChartDefaultFont {get; set;}
    
        public Color ChartBackground { get; set; }
    
        public Color ChartForeground { get; set; }
    
        public Color ChartSeriesAreaDefaultBackground { get; set; }
    
        public Color ChartSeriesAreaAlternateBackground { get; set; }
    
        public Color ChartSeriesAreaForeground { get; set; }
    
        public Color ChartLegendBackground { get; set; }
    
        public Color ChartLegendForeground { get; set; }
    
        public Color ChartBorder { get; set; }
    
        public Color ChartGrid { get; set; }
    
        public Color ChartPositiveValueBackground { get; set; }

        public Gradient ChartPositiveValueBackgroundGradient { get; set; }

        public Color ChartPositiveValueForeground { get; set; }

        /// <summary>
        /// The three value widths are plain ints and default to 0. No range is enforced here, so
        /// negative widths are accepted.
        /// </summary>
        public int ChartPositiveValueForegroundWidth { get; set; }

        public Color ChartNeutralValueBackground { get; set; }

        public Gradient ChartNeutralValueBackgroundGradient { get; set; }

        public Color ChartNeutralValueForeground { get; set; }

        public int ChartNeutralValueForegroundWidth { get; set; }

        public Color ChartNegativeValueBackground { get; set; }

        public Gradient ChartNegativeValueBackgroundGradient { get; set; }

        public Color ChartNegativeValueForeground { get; set; }

        public int ChartNegativeValueForegroundWidth { get; set; }
        #endregion

        #region IChartSeriesColorsAppearance

        /// <summary>
        /// Ten fixed slots, 0 to 9, with no indexer or array behind them. Code that picks a series
        /// color by number must map that number to a property itself, for example 3 to
        /// ChartSeriesColor_3.
        /// </summary>
        public Color ChartSeriesColor_0 { get; set; }

        public Color ChartSeriesColor_1 { get; set; }

        public Color ChartSeriesColor_2 { get; set; }

        public Color ChartSeriesColor_3 { get; set; }

        public Color ChartSeriesColor_4 { get; set; }

        public Color ChartSeriesColor_5 { get; set; }

        public Color ChartSeriesColor_6 { get; set; }

        public Color ChartSeriesColor_7 { get; set; }

        public Color ChartSeriesColor_8 { get; set; }

        public Color ChartSeriesColor_9 { get; set; }

        #endregion IChartSeriesColorsAppearance

        #region IInputAppearance

        /// <summary>
        /// Input fields get their own font, colors and border color, apart from the default and
        /// table settings.
        /// </summary>
        public FontInfo InputFont { get; set; }

        public Color InputBackground {get;set;}

        public Color InputForeground { get; set; }

        public Color InputBorder { get; set; }

        #endregion IInputAppearance
        #endregion Properties
    }
}
