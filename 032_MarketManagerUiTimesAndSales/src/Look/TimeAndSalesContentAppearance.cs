/*
 * Holds the colours, gradients and fonts for the times-and-sales content area: defaults, table
 * header, body and grid, selection, group boxes, alternate colours, tabs, bold, disabled and input
 * styling. It implements many narrow appearance interfaces, so it can be passed through any single
 * one of them, such as ITableHeaderAppearance. As a struct, it is copied on every assignment and
 * boxed when converted to one of those interfaces.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.TimesAndSales.Look
{
    public struct TimeAndSalesContentAppearance : IContentAppearance, IDefaultColorsAppearance, IDefaultFontAppearance, ITableHeaderAppearance, ITableGridColorAppearance,
        ISelectionColorsAppearance, IBorderColorAppearance, IGroupAppearance, IAlternateColorsAppearance, ITabControlAppearance, IBoldFontAppearance, IDisabledColorsAppearance,
        ITableBodyFontAppearance, IInputAppearance
    {
        /// <summary>
        /// RefreshProperties.All makes a property grid re-query all properties whenever the theme
        /// name changes.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        public string ThemeName { get; set; }

        public Color DefaultBackground { get; set; }
        public Color DefaultForeground { get; set; }

        public FontInfo DefaultFont { get; set; }

        public FontInfo TableHeaderFont { get; set; }
        public Color TableHeaderBackground { get; set; }
        public Color TableHeaderForeground { get; set; }

        public Color TableGridColor { get; set; }

        public Color SelectionBackground { get; set; }
        public Color SelectionForeground { get; set; }
        public Color Border { get; set; }

        public FontInfo GroupFont { get; set; }
        public Color GroupCaptionBackground { get; set; }
        public Gradient GroupCaptionBackgroundGradient { get; set; }
        public Color GroupCaptionForeground { get; set; }
        public Color GroupBorder { get; set; }

        public Color AlternateBackground { get; set; }
        public Color AlternateForeground { get; set; }

        /// <summary>
        /// The tab settings cover the control, the page, and two tab states, default and selected.
        /// </summary>
        public Color TabControlBackground { get; set; }
        public Color TabDefaultBackground { get; set; }
        public Color TabDefaultForeground { get; set; }
        public FontInfo TabFont { get; set; }
        public Color TabPageBackground { get; set; }
        public Color TabPageBorder { get; set; }
        public Color TabSelectionBackground { get; set; }
        public Color TabSelectionForeground { get; set; }

        public FontInfo BoldFont { get; set; }

        public Color DisabledBackground { get; set; }
        public Color DisabledForeground { get; set; }

        public FontInfo TableBodyFont { get; set; }

        public Color InputBorder { get; set; }
        public Color InputBackground { get; set; }
        public Color InputForeground { get; set; }
        public FontInfo InputFont { get; set; }
    }
}
