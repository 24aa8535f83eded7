/*
 * Holds a theme's three scroll bar colours. Each wraps a private field that is written through the
 * base class Set and starts from the base class's empty background value.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of scroll bars.
	/// </summary>
	public class ScrollBarElement : ThemeElementBase
	{
		internal ScrollBarElement()
		{
		}

		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "ScrollBarBackground")]
		public Color Background
		{
			get { return this.background; }
			set { Set(ref this.background, value); }
		}

		/// <summary>
		/// Draws on its own scroll bar entry rather than the shared "Border" entry that other
		/// elements use.
		/// </summary>
		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "ScrollBarBorder")]
		public Color Border
		{
			get { return this.border; }
			set { Set(ref this.border, value); }
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "ScrollBarForeground")]
		public Color Foreground
		{
			get { return this.foreground; }
			set { Set(ref this.foreground, value); }
		}

		Color background = ThemeElementBase.emptyBackground;
		Color border = ThemeElementBase.emptyBackground;
		Color foreground = ThemeElementBase.emptyBackground;
	}
}
