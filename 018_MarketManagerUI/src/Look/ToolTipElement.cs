/*
 * Holds the theme values for tool tips: background, border and foreground colors and a font. Each
 * is backed by a field written through the base class's Set, tagged with an editor position from 0
 * to 3 and a named entry in ThemeValuesId.All. Instances are created only inside this assembly.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of tool tips.
	/// </summary>
	public class ToolTipElement : ThemeElementBase
	{
		internal ToolTipElement()
		{
		}

		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "ToolTipBackground")]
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
		[ThemeValuesSource(ThemeValuesId.All, "ToolTipForeground")]
		public Color Foreground
		{
			get { return this.foreground; }
			set { Set(ref this.foreground, value); }
		}

		/// <summary>
		/// All colors, the foreground included, start at emptyBackground.
		/// </summary>
		Color background = ThemeElementBase.emptyBackground;
		Color border = ThemeElementBase.emptyBackground;
		FontInfo font = ThemeElementBase.emptyFontInfo;
		Color foreground = ThemeElementBase.emptyBackground;
	}
}
