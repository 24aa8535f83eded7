/*
 * Holds the theme values used to draw tables: fonts and colors for the body, the header and text
 * rows, plus the grid and splitter lines. Every property reads its private field and writes it
 * through the base class's Set. Each also carries an editor position and a named entry in
 * ThemeValuesId.All. GridColor and Splitter both name "Border", HeaderFont and TextRowFont both
 * name "BoldFont", and BodyFont names "DefaultFont".
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of tables.
	/// </summary>
	public class TableElement : ThemeElementBase
	{
		/// <summary>
		/// Internal, so elements of this kind are created only inside this assembly.
		/// </summary>
		internal TableElement()
		{
		}

		/// <summary>
		/// Editor positions run 0 to 8 without gaps, in the alphabetical order in which the
		/// properties are declared.
		/// </summary>
		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo BodyFont
		{
			get { return this.bodyFont; }
			set { Set(ref this.bodyFont, value); }
		}

		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color GridColor
		{
			get { return this.gridColor; }
			set { Set(ref this.gridColor, value); }
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "TableHeaderBackground")]
		public Color HeaderBackground
		{
			get { return this.headerBackground; }
			set { Set(ref this.headerBackground, value); }
		}

		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "BoldFont")]
		public FontInfo HeaderFont
		{
			get { return this.headerFont; }
			set { Set(ref this.headerFont, value); }
		}

		[ThemeEditor(4)]
		[ThemeValuesSource(ThemeValuesId.All, "TableHeaderForeground")]
		public Color HeaderForeground
		{
			get { return this.headerForeground; }
			set { Set(ref this.headerForeground, value); }
		}

		[ThemeEditor(5)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Splitter
		{
			get { return this.splitter; }
			set { Set(ref this.splitter, value); }
		}

		[ThemeEditor(6)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color TextRowBackground
		{
			get { return this.textRowBackground; }
			set { Set(ref this.textRowBackground, value); }
		}

		[ThemeEditor(7)]
		[ThemeValuesSource(ThemeValuesId.All, "BoldFont")]
		public FontInfo TextRowFont
		{
			get { return this.textRowFont; }
			set { Set(ref this.textRowFont, value); }
		}

		[ThemeEditor(8)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateForeground")]
		public Color TextRowForeground
		{
			get { return this.textRowForeground; }
			set { Set(ref this.textRowForeground, value); }
		}

		/// <summary>
		/// Fonts start at emptyFontInfo, and all colors, foregrounds included, start at
		/// emptyBackground.
		/// </summary>
		FontInfo bodyFont = ThemeElementBase.emptyFontInfo;
		Color gridColor = ThemeElementBase.emptyBackground;
		Color headerBackground = ThemeElementBase.emptyBackground;
		FontInfo headerFont = ThemeElementBase.emptyFontInfo;
		Color headerForeground = ThemeElementBase.emptyBackground;
		Color splitter = ThemeElementBase.emptyBackground;
		Color textRowBackground = ThemeElementBase.emptyBackground;
		FontInfo textRowFont = ThemeElementBase.emptyFontInfo;
		Color textRowForeground = ThemeElementBase.emptyBackground;
	}
}
