/*
 * Holds one page's look as a serializable value: a theme name, three fonts and colors for default,
 * alternate, selected, delayed, border and positive, negative or neutral field-change display. It
 * implements one small interface per concern, so code that paints one part can take only that
 * slice. Because it is a struct, a copy read from a property such as
 * IPageControl.ContentAppearance must be changed and then assigned back for the edits to take
 * effect.
 */
using System;
using MarketManager.Ui.Look;
using System.Drawing;

namespace MarketManager.Ui.Pages.Appearance
{
    /// <summary>
    /// Serializable lets the whole value, including the hidden backing fields of the
    /// auto-properties, pass through the .NET formatters. A default instance has Color.Empty for
    /// every color and a null ThemeName.
    /// </summary>
    [Serializable]
    public struct PageContentAppearance : IContentAppearance, IMonospacedFontAppearance, IDefaultColorsAppearance, IAlternateColorsAppearance, ISelectionColorsAppearance, IDelayedColorAppearance, IFieldChangeColorsAppearance, IBorderColorAppearance, IBoldFontAppearance, IDefaultFontAppearance
    {
        public string ThemeName { get; set; }
    
        #region IMonospacedFontAppearance Members

        public FontInfo MonospacedFont { get; set; }
    
        #endregion

        #region IDefaultColorsAppearance Members

		public Color DefaultBackground { get; set; }
    
		public Color DefaultForeground { get; set; }
    
        #endregion

        #region IAlternateColorsAppearance Members

		public Color AlternateBackground { get; set; }
    
		public Color AlternateForeground { get; set; }
    
        #endregion

        #region ISelectionColorsAppearance Members

		public Color SelectionBackground { get; set; }
    
		public Color SelectionForeground { get; set; }
    
        #endregion

        #region IDelayedColorAppearance Members

		public Color Delayed { get; set; }
    
        #endregion

        #region IFieldChangeColorsAppearance Members

		public Color PositiveValuePrimary { get; set; }
    
		public Color PositiveValueSecondary { get; set; }
    
		public Color NegativeValuePrimary { get; set; }
    
		public Color NegativeValueSecondary { get; set; }
    
		public Color NeutralValuePrimary { get; set; }
    
		public Color NeutralValueSecondary { get; set; }

		#endregion

		#region IBorderColorAppearance Members

		public Color Border { get; set; }

		#endregion

		#region IBoldFontAppearance Members

		/// <summary>
		/// Of the three fonts, only BoldFont and DefaultFont carry this marker attribute;
		/// MonospacedFont does not.
		/// </summary>
		[NonEditableAppearanceProperty]
		public FontInfo BoldFont { get; set; }

		#endregion

		#region IDefaultFontAppearance Members

		[NonEditableAppearanceProperty]
		public FontInfo DefaultFont { get; set; }

		#endregion
	}
}
