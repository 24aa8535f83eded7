/*
 * Holds a complete set of config appearance values as settable properties: theme name, fonts,
 * colours and a caption gradient.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Because this is a struct, storing it as an IConfigAppearance boxes a copy, so later changes
	/// to the original variable do not reach that copy.
	/// </summary>
	internal struct ExampleConfigAppearance : IConfigAppearance
	{
		#region IConfigAppearance properties 

		public string ThemeName { get; set; }
		public FontInfo DefaultFont { get; set; }
		public FontInfo BoldFont { get; set; }
		public FontInfo EnlargedFont { get; set; }
		public Color DefaultBackground { get; set; }
		public Color DefaultForeground { get; set; }
		public FontInfo GroupFont { get; set; }
		public Color GroupCaptionBackground { get; set; }
		public Gradient GroupCaptionBackgroundGradient { get; set; }
		public Color GroupCaptionForeground { get; set; }
		public Color GroupBorder { get; set; }
		public FontInfo InputFont { get; set; }
		public Color InputBackground { get; set; }
		public Color InputForeground { get; set; }
		public Color InputDisabledBackground { get; set; }
		public Color InputDisabledForeground { get; set; }
		public Color InputBorder { get; set; }
		public Color DisabledBackground { get; set; }
		public Color DisabledForeground { get; set; }

		#endregion
	}
}
