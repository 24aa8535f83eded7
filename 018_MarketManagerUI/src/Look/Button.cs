/*
 * Holds one button's theme values: a font, plus a background color, background gradient,
 * foreground and border for each of four states (default, pressed, disabled and hover). Every
 * property is a field read by its getter and written through ThemeElementBase's Set, with the
 * field passed by reference. Each property's ThemeEditor index sets its place in the theme editor.
 * Each property also carries ThemeValuesSource attributes, all with ThemeValuesId.All, that list
 * named values such as DefaultFont or Border. All fields start from ThemeElementBase's empty
 * values until a setter replaces them.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values for button color, font, border, etc.
	/// </summary>
	public class Button : ThemeElementBase
	{
		/// <summary>
		/// The constructor is internal, so only code in this assembly can create a Button. Its body
		/// is empty because the field initializers below already give every value its starting
		/// state.
		/// </summary>
		internal Button()
		{
		}

		/// <summary>
		/// The ThemeEditor indexes run from 0 through 16 without gaps, one per property in
		/// declaration order, and AllowMultiple = false allows only one per property.
		/// </summary>
		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultFont")]
		public FontInfo Font
		{
			get
			{
				// Getters return the stored field as it is, with nothing computed or looked up on
				// read.
				return this.font;
			}
			set
			{
				// Writes go through the base class's Set with the field passed by reference rather
				// than being assigned here. All seventeen properties in this class share that one
				// setter path.
				Set(ref this.font, value);
			}
		}

		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateBackground")]
		public Color DefaultBackground
		{
			get
			{
				return this.defaultBackground;
			}
			set
			{
				Set(ref this.defaultBackground, value);
			}
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient DefaultBackgroundGradient
		{
			get
			{
				return this.defaultBackgroundGradient;
			}
			set
			{
				Set(ref this.defaultBackgroundGradient, value);
			}
		}

		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateForeground")]
		public Color DefaultForeground
		{
			get
			{
				return this.defaultForeground;
			}
			set
			{
				Set(ref this.defaultForeground, value);
			}
		}

		[ThemeEditor(4)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color DefaultBorder
		{
			get
			{
				return this.defaultBorder;
			}
			set
			{
				Set(ref this.defaultBorder, value);
			}
		}

		/// <summary>
		/// PressedBackground and DisabledBackground are the only properties here with three
		/// ThemeValuesSource entries: one two-argument entry, plus three-argument entries for
		/// ContextMenuButton and ToolBarButton that both name AlternateBackground.
		/// </summary>
		[ThemeEditor(5)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultBackground")]
		[ThemeValuesSource(ThemeValuesId.All, "ContextMenuButton", "AlternateBackground")]
		[ThemeValuesSource(ThemeValuesId.All, "ToolBarButton", "AlternateBackground")]
		public Color PressedBackground
		{
			get
			{
				return this.pressedBackground;
			}
			set
			{
				Set(ref this.pressedBackground, value);
			}
		}

		[ThemeEditor(6)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient PressedBackgroundGradient
		{
			get
			{
				return this.pressedBackgroundGradient;
			}
			set
			{
				Set(ref this.pressedBackgroundGradient, value);
			}
		}

		[ThemeEditor(7)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultForeground")]
		public Color PressedForeground
		{
			get
			{
				return this.pressedForeground;
			}
			set
			{
				Set(ref this.pressedForeground, value);
			}
		}

		[ThemeEditor(8)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color PressedBorder
		{
			get
			{
				return this.pressedBorder;
			}
			set
			{
				Set(ref this.pressedBorder, value);
			}
		}

		[ThemeEditor(9)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledBackground")]
		[ThemeValuesSource(ThemeValuesId.All, "ContextMenuButton", "AlternateBackground")]
		[ThemeValuesSource(ThemeValuesId.All, "ToolBarButton", "AlternateBackground")]
		public Color DisabledBackground
		{
			get
			{
				return this.disabledBackground;
			}
			set
			{
				Set(ref this.disabledBackground, value);
			}
		}

		[ThemeEditor(10)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient DisabledBackgroundGradient
		{
			get
			{
				return this.disabledBackgroundGradient;
			}
			set
			{
				Set(ref this.disabledBackgroundGradient, value);
			}
		}

		[ThemeEditor(11)]
		[ThemeValuesSource(ThemeValuesId.All, "DisabledForeground")]
		public Color DisabledForeground
		{
			get
			{
				return this.disabledForeground;
			}
			set
			{
				Set(ref this.disabledForeground, value);
			}
		}

		[ThemeEditor(12)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color DisabledBorder
		{
			get
			{
				return this.disabledBorder;
			}
			set
			{
				Set(ref this.disabledBorder, value);
			}
		}

		/// <summary>
		/// HoverBackground names ToolBarBackground, while DefaultBackground names
		/// AlternateBackground.
		/// </summary>
		[ThemeEditor(13)]
		[ThemeValuesSource(ThemeValuesId.All, "ToolBarBackground")]
		public Color HoverBackground
		{
			get
			{
				return this.hoverBackground;
			}
			set
			{
				Set(ref this.hoverBackground, value);
			}
		}

		[ThemeEditor(14)]
		[ThemeValuesSource(ThemeValuesId.All, "EmptyGradient")]
		public Gradient HoverBackgroundGradient
		{
			get
			{
				return this.hoverBackgroundGradient;
			}
			set
			{
				Set(ref this.hoverBackgroundGradient, value);
			}
		}

		[ThemeEditor(15)]
		[ThemeValuesSource(ThemeValuesId.All, "AlternateForeground")]
		public Color HoverForeground
		{
			get
			{
				return this.hoverForeground;
			}
			set
			{
				Set(ref this.hoverForeground, value);
			}
		}

		[ThemeEditor(16)]
		[ThemeValuesSource(ThemeValuesId.All, "Border")]
		public Color HoverBorder
		{
			get
			{
				return this.hoverBorder;
			}
			set
			{
				Set(ref this.hoverBorder, value);
			}
		}

		/// <summary>
		/// Field initializers run before the empty constructor body, so every new Button already
		/// holds these empty font, gradient, background and foreground values.
		/// </summary>
		FontInfo font = ThemeElementBase.emptyFontInfo;
		Color defaultBackground = ThemeElementBase.emptyBackground;
		Gradient defaultBackgroundGradient = ThemeElementBase.emptyGradient;
		Color defaultForeground = ThemeElementBase.emptyForeground;
		/// <summary>
		/// All four border fields (default, pressed, disabled and hover) start from
		/// emptyBackground, not emptyForeground.
		/// </summary>
		Color defaultBorder = ThemeElementBase.emptyBackground;
		Color pressedBackground = ThemeElementBase.emptyBackground;
		Gradient pressedBackgroundGradient = ThemeElementBase.emptyGradient;
		Color pressedForeground = ThemeElementBase.emptyForeground;
		Color pressedBorder = ThemeElementBase.emptyBackground;
		Color disabledBackground = ThemeElementBase.emptyBackground;
		Gradient disabledBackgroundGradient = ThemeElementBase.emptyGradient;
		Color disabledForeground = ThemeElementBase.emptyForeground;
		Color disabledBorder = ThemeElementBase.emptyBackground;
		Color hoverBackground = ThemeElementBase.emptyBackground;
		Gradient hoverBackgroundGradient = ThemeElementBase.emptyGradient;
		Color hoverForeground = ThemeElementBase.emptyForeground;
		Color hoverBorder = ThemeElementBase.emptyBackground;
	}
}
