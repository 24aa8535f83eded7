/*
 * A plain value type that holds the fonts and colours used to draw Reuters page content. It
 * implements many narrow appearance interfaces, so one value can be passed to any consumer that
 * asks for only the default colours, the link colour, the table header or another facet. All
 * members are auto-properties with no checks. Because it is a struct, passing or assigning it
 * copies every setting, so changing a copy leaves the original unchanged.
 */
namespace MarketManager.Ui.Reuters.Appearance
{
    #region Using Directives

    
    using System.Drawing;

    using MarketManager.Ui.Look;

    #endregion Using Directives

    /// <summary>
    /// The interface list decides which appearance facets this value can stand in for; each listed
    /// interface is met only by the matching auto-properties below, so adding an interface means
    /// adding its properties here.
    /// </summary>
    public struct ReutersPageContentAppearance : IContentAppearance, IMonospacedFontAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, IAlternateColorsAppearance, ISelectionColorsAppearance, IDelayedColorAppearance, IFieldChangeColorsAppearance, ILinkColorAppearance, IErrorColorsAppearance, IBorderColorAppearance, ITableHeaderAppearance, ITableGridColorAppearance
    {
        #region IContentAppearance Members
   
        /// <summary>
        /// Left as null in a default-constructed value until a caller sets it.
        /// </summary>
        public string ThemeName
        {
            get;
            set;
        }

        public FontInfo MonospacedFont
        {
            get;
            set;
        }
        public FontInfo DefaultFont
        {
            get;
            set;
        }
        public Color DefaultBackground
        {
            get;
            set;
        }
        public Color DefaultForeground
        {
            get;
            set;
        }
        public Color AlternateBackground
        {
            get;
            set;
        }
        public Color AlternateForeground
        {
            get;
            set;
        }
        public Color SelectionBackground
        {
            get;
            set;
        }
        public Color SelectionForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Colour for delayed content, the single member of IDelayedColorAppearance.
        /// </summary>
        public Color Delayed
        {
            get;
            set;
        }



        /// <summary>
        /// Primary and secondary colours for positive, negative and neutral values; the grouping
        /// suggests the field-change colour facet.
        /// </summary>
        public Color PositiveValuePrimary
        {
            get;
            set;
        }

        public Color PositiveValueSecondary
        {
            get;
            set;
        }

        public Color NegativeValuePrimary
        {
            get;
            set;
        }

        public Color NegativeValueSecondary
        {
            get;
            set;
        }

        public Color NeutralValuePrimary
        {
            get;
            set;
        }

        public Color NeutralValueSecondary
        {
            get;
            set;
        }


        /// <summary>
        /// Colour used to draw links.
        /// </summary>
        public Color Link
        {
            get;
            set;
        }
        /// <summary>
        /// The error background and foreground pair stay independent, so setting one leaves the
        /// other at its default Color.Empty.
        /// </summary>
        public Color ErrorBackground
        {
            get;
            set;
        }
        public Color ErrorForeground
        {
            get;
            set;
        }
        public Color Border
        {
            get;
            set;
        }

        /// <summary>
        /// Table header font and colours are stored separately from the default font and colours,
        /// so headers can look different from body cells.
        /// </summary>
        public FontInfo TableHeaderFont
        {
            get;
            set;
        }
        public Color TableHeaderBackground
        {
            get;
            set;
        }
        public Color TableHeaderForeground
        {
            get;
            set;
        }

        /// <summary>
        /// Colour of the table grid lines.
        /// </summary>
        public Color TableGridColor
        {
            get;
            set;
        }
        #endregion IContentAppearance Members
    }
}
