/*
 * Holds the theme values used to draw tab controls: colors for the control, for its tabs in
 * default and selected state and for its page, plus one font. Each value is a property backed by a
 * private field. The setter writes that field only through the base class's Set, passing it by
 * ref. Each property also carries an editor position and a named entry in ThemeValuesId.All.
 * Several properties name the same entry; for example, Background and TabPageBackground both name
 * "DefaultBackground".
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of tab controls.
	/// </summary>
	public class TabControlElement : ThemeElementBase
	{
		/// <summary>
		/// Internal, so only code in this assembly can create the element.
		/// </summary>
		internal TabControlElement()
		{
		}

		/// <summary>
		/// The ThemeEditor numbers run 0 to 7 without gaps, in declaration order, which here is
		/// alphabetical by property name.
		/// </summary>
		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultBackground")]
		public Color Background
		{
			get { return this.background; }
			set { Set(ref this.background, value); }
		}

		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color Border
		{
			get { return this.border; }
			set { Set(ref this.border, value); }
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo Font
		{
			get { return this.font; }
			set { Set(ref this.font, value); }
		}

		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color TabDefaultBackground
		{
			get { return this.tabDefaultBackground; }
			set { Set(ref this.tabDefaultBackground, value); }
		}

		[ThemeEditor(4)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateForeground")]
		public Color TabDefaultForeground
		{
			get { return this.tabDefaultForeground; }
			set { Set(ref this.tabDefaultForeground, value); }
		}

		[ThemeEditor(5)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultBackground")]
		public Color TabPageBackground
		{
			get { return this.tabPageBackground; }
			set { Set(ref this.tabPageBackground, value); }
		}

		[ThemeEditor(6)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionBackground")]
		public Color TabSelectionBackground
		{
			get { return this.tabSelectionBackground; }
			set { Set(ref this.tabSelectionBackground, value); }
		}

		[ThemeEditor(7)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionForeground")]
		public Color TabSelectionForeground
		{
			get { return this.tabSelectionForeground; }
			set { Set(ref this.tabSelectionForeground, value); }
		}

		/// <summary>
		/// Every Color field, foregrounds and border included, starts at
		/// ThemeElementBase.emptyBackground, and the font starts at emptyFontInfo, until a value is
		/// set.
		/// </summary>
		Color background = ThemeElementBase.emptyBackground;
		Color border = ThemeElementBase.emptyBackground;
		FontInfo font = ThemeElementBase.emptyFontInfo;
		Color tabDefaultBackground = ThemeElementBase.emptyBackground;
		Color tabDefaultForeground = ThemeElementBase.emptyBackground;
		Color tabPageBackground = ThemeElementBase.emptyBackground;
		Color tabSelectionBackground = ThemeElementBase.emptyBackground;
		Color tabSelectionForeground = ThemeElementBase.emptyBackground;
	}
}
