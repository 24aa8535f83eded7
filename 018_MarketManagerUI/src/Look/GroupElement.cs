/*
 * Holds a theme's group box values: border, caption colours, caption gradient and font. Each
 * property reads its private field and writes through the base class Set, and every field starts
 * from the base class's empty value until it is assigned.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of group boxes.
	/// </summary>
	public class GroupElement : ThemeElementBase
	{
		internal GroupElement()
		{
		}

		/// <summary>
		/// ThemeEditor numbers run from 0 to 4 in declaration order.
		/// </summary>
		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Border
		{
			get { return this.border; }
			// Writing the field directly would bypass Set, so changes go through the property.
			set { Set(ref this.border, value); }
		}

		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color CaptionBackground
		{
			get { return this.captionBackground; }
			set { Set(ref this.captionBackground, value); }
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient CaptionBackgroundGradient
		{
			get { return this.captionBackgroundGradient; }
			set { Set(ref this.captionBackgroundGradient, value); }
		}

		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateForeground")]
		public Color CaptionForeground
		{
			get { return this.captionForeground; }
			set { Set(ref this.captionForeground, value); }
		}

		[ThemeEditor(4)]
		[ThemeValuesSource(ThemeValuesId.All, "BoldFont")]
		public FontInfo Font
		{
			get { return this.font; }
			set { Set(ref this.font, value); }
		}

		Color border = ThemeElementBase.emptyBackground;
		Color captionBackground = ThemeElementBase.emptyBackground;
		Gradient captionBackgroundGradient = ThemeElementBase.emptyGradient;
		/// <summary>
		/// The caption foreground starts from the empty background value, like every colour field
		/// here.
		/// </summary>
		Color captionForeground = ThemeElementBase.emptyBackground;
		FontInfo font = ThemeElementBase.emptyFontInfo;
	}
}
