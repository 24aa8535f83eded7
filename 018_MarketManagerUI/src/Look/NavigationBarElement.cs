/*
 * Holds a theme's navigation bar values: a border, colours and a font for the default state, a
 * header font, and colours for the selected state. Each property wraps a private field, writes
 * through the base class Set and starts from the base class's empty value.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of the navigation bar.
	/// </summary>
	public class NavigationBarElement : ThemeElementBase
	{
		internal NavigationBarElement()
		{
		}

		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Border
		{
			get { return this.border; }
			set { Set(ref this.border, value); }
		}

		/// <summary>
		/// ThemeValuesSource ties the default background to the "SelectionBackground" entry, while
		/// the selected state below takes the "Alternate" entries.
		/// </summary>
		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionBackground")]
		public Color DefaultBackground
		{
			get { return this.defaultBackground; }
			set { Set(ref this.defaultBackground, value); }
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "BoldFont")]
		public FontInfo DefaultFont
		{
			get { return this.defaultFont; }
			set { Set(ref this.defaultFont, value); }
		}

		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionForeground")]
		public Color DefaultForeground
		{
			get { return this.defaultForeground; }
			set { Set(ref this.defaultForeground, value); }
		}

		/// <summary>
		/// The header has its own font entry, "EnlargedFont", separate from the default "BoldFont".
		/// </summary>
		[ThemeEditor(4)]
		[ThemeValuesSource(ThemeValuesId.All, "EnlargedFont")]
		public FontInfo HeaderFont
		{
			get { return this.headerFont; }
			set { Set(ref this.headerFont, value); }
		}

		[ThemeEditor(5)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color SelectionBackground
		{
			get { return this.selectionBackground; }
			set { Set(ref this.selectionBackground, value); }
		}

		[ThemeEditor(6)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateForeground")]
		public Color SelectionForeground
		{
			get { return this.selectionForeground; }
			set { Set(ref this.selectionForeground, value); }
		}

		/// <summary>
		/// Every colour field, the foregrounds and the border included, starts from the empty
		/// background value.
		/// </summary>
		Color border = ThemeElementBase.emptyBackground;
		Color defaultBackground = ThemeElementBase.emptyBackground;
		FontInfo defaultFont = ThemeElementBase.emptyFontInfo;
		Color defaultForeground = ThemeElementBase.emptyBackground;
		FontInfo headerFont = ThemeElementBase.emptyFontInfo;
		Color selectionBackground = ThemeElementBase.emptyBackground;
		Color selectionForeground = ThemeElementBase.emptyBackground;
	}
}
