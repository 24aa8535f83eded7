/*
 * Holds the theme values for tool bars and their menus: background, gradient, foreground, font,
 * highlight and selection colors, and a menu-shadow flag. It also holds three nested elements, two
 * Button instances and an InputElement. Scalar values are backed by fields written through the
 * base class's Set. The nested elements are created with the object, handed to the base through
 * Register in the constructor and exposed read-only, so callers change their values rather than
 * replace them.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values of tool bars and their menus.
	/// </summary>
	public class ToolBarElement : ThemeElementBase
	{
		/// <summary>
		/// Field initializers run before this body, so the three nested objects already exist when
		/// they are registered.
		/// </summary>
		internal ToolBarElement()
		{
			Register(this.contextMenuButton);
			Register(this.input);
			Register(this.toolBarButton);
		}

		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "ToolBarBackground")]
		public Color Background
		{
			get { return this.background; }
			set { Set(ref this.background, value); }
		}

		/// <summary>
		/// This property has no setter and no ThemeValuesSource; its editor entry is the nested
		/// Button itself, which stays the same for the element's lifetime.
		/// </summary>
		[ThemeEditor(1)]
		public Button ContextMenuButton
		{
			get { return this.contextMenuButton; }
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "ToolBarBackground")]
		public Color DefaultBackground
		{
			get { return this.defaultBackground; }
			set { Set(ref this.defaultBackground, value); }
		}

		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "Gradient")]
		public Gradient DefaultBackgroundGradient
		{
			get { return this.defaultBackgroundGradient; }
			set { Set(ref this.defaultBackgroundGradient, value); }
		}

		[ThemeEditor(4)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultForeground")]
		public Color DefaultForeground
		{
			get { return this.defaultForeground; }
			set { Set(ref this.defaultForeground, value); }
		}

		[ThemeEditor(5)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo Font
		{
			get { return this.font; }
			set { Set(ref this.font, value); }
		}

		[ThemeEditor(6)]
		[ThemeValuesSource(ThemeValuesId.All, "HighlightBackground")]
		public Color HighlightBackground
		{
			get { return this.highlightBackground; }
			set { Set(ref this.highlightBackground, value); }
		}

		[ThemeEditor(7)]
		[ThemeValuesSource(ThemeValuesId.All, "HighlightForeground")]
		public Color HighlightForeground
		{
			get { return this.highlightForeground; }
			set { Set(ref this.highlightForeground, value); }
		}

		[ThemeEditor(8)]
		public InputElement Input
		{
			get { return this.input; }
		}

		[ThemeEditor(9)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionBackground")]
		public Color SelectionBackground
		{
			get { return this.selectionBackground; }
			set { Set(ref this.selectionBackground, value); }
		}

		[ThemeEditor(10)]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionForeground")]
		public Color SelectionForeground
		{
			get { return this.selectionForeground; }
			set { Set(ref this.selectionForeground, value); }
		}

		/// <summary>
		/// Unlike the other entries, this one names "False" as its source; the field starts at
		/// emptyBool.
		/// </summary>
		[ThemeEditor(11)]
		[ThemeValuesSource(ThemeValuesId.All, "False")]
		public bool ShowMenuShadow
		{
			get { return this.showMenuShadow; }
			set { Set(ref this.showMenuShadow, value); }
		}

		[ThemeEditor(12)]
		public Button ToolBarButton
		{
			get { return this.toolBarButton; }
		}

		/// <summary>
		/// Editor positions 0 to 12 follow the alphabetical declaration order. The color fields,
		/// foregrounds included, start at emptyBackground, and the gradient starts at
		/// emptyGradient.
		/// </summary>
		Color background = ThemeElementBase.emptyBackground;
		Button contextMenuButton = new Button();
		Color defaultBackground = ThemeElementBase.emptyBackground;
		Gradient defaultBackgroundGradient = ThemeElementBase.emptyGradient;
		Color defaultForeground = ThemeElementBase.emptyBackground;
		FontInfo font = ThemeElementBase.emptyFontInfo;
		Color highlightBackground = ThemeElementBase.emptyBackground;
		Color highlightForeground = ThemeElementBase.emptyBackground;
		InputElement input = new InputElement();
		Color selectionBackground = ThemeElementBase.emptyBackground;
		Color selectionForeground = ThemeElementBase.emptyBackground;
		bool showMenuShadow = ThemeElementBase.emptyBool;
		Button toolBarButton = new Button();
	}
}
