/*
 * Holds the colours, gradients and fonts for the times-and-sales configuration UI, grouped into
 * input, default, button, selection, group box, disabled and highlight settings. Because it is a
 * struct, every assignment copies all values, so changing a copy leaves the stored value
 * unchanged.
 */
using System.ComponentModel;
using System.Windows.Forms;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.TimesAndSales.Look
{
    public struct TimeAndSalesConfigAppearance : IConfigAppearance
    {
        /// <summary>
        /// RefreshProperties.All makes a property grid re-query every property after ThemeName
        /// changes.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        public string ThemeName { get; set; }

        public FontInfo InputFont { get; set; }
        public System.Drawing.Color InputBackground { get; set; }
        public System.Drawing.Color InputForeground { get; set; }
        public System.Drawing.Color InputBorder { get; set; }

        public System.Drawing.Color DefaultBackground { get; set; }
        public System.Drawing.Color DefaultForeground { get; set; }

        /// <summary>
        /// Buttons have three states, default, disabled and pressed, and each state has a
        /// background, a gradient, a foreground and a border.
        /// </summary>
        public FontInfo ButtonFont { get; set; }
        public System.Drawing.Color ButtonDefaultBackground { get; set; }
        public Gradient ButtonDefaultBackgroundGradient { get; set; }
        public System.Drawing.Color ButtonDefaultForeground { get; set; }
        public System.Drawing.Color ButtonDefaultBorder { get; set; }
        public System.Drawing.Color ButtonDisabledBackground { get; set; }
        public Gradient ButtonDisabledBackgroundGradient { get; set; }
        public System.Drawing.Color ButtonDisabledForeground { get; set; }
        public System.Drawing.Color ButtonDisabledBorder { get; set; }
        public System.Drawing.Color ButtonPressedBackground { get; set; }
        public Gradient ButtonPressedBackgroundGradient { get; set; }
        public System.Drawing.Color ButtonPressedForeground { get; set; }
        public System.Drawing.Color ButtonPressedBorder { get; set; }

        public FontInfo DefaultFont { get; set; }

        public System.Drawing.Color SelectionBackground { get; set; }
        public System.Drawing.Color SelectionForeground { get; set; }
        public System.Drawing.Color Border { get; set; }

        public FontInfo GroupFont { get; set; }
        public System.Drawing.Color GroupCaptionBackground { get; set; }
        public Gradient GroupCaptionBackgroundGradient { get; set; }
        public System.Drawing.Color GroupCaptionForeground { get; set; }
        public System.Drawing.Color GroupBorder { get; set; }

        public System.Drawing.Color DisabledBackground { get; set; }
        public System.Drawing.Color DisabledForeground { get; set; }

        public System.Drawing.Color HighlightBackground { get; set; }
        public System.Drawing.Color HighlightForeground { get; set; }
    }
}
