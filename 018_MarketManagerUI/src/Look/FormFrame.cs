/*
 * Holds a form frame's title background color and gradient, its title foreground, and its border.
 * Each property carries four ThemeValuesSource attributes, one each for DefaultDialog,
 * SelectionDialog, DefaultDockForm and SelectionDockForm, and each entry names a value for that
 * variant. Getters return the field, and setters go through ThemeElementBase's Set by reference.
 * ThemeEditor indexes 0 through 3 give the editor order.
 */
using System.Drawing;

namespace MarketManager.Ui.Look
{
	/// <summary>
	/// Values for form frame.
	/// </summary>
	public class FormFrame : ThemeElementBase
	{
		/// <summary>
		/// The constructor is internal, so only this assembly creates FormFrame instances. The
		/// fields already hold their empty starting values.
		/// </summary>
		internal FormFrame()
		{
		}

		[ThemeEditor(0)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultDialog", "DefaultBackground")]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionDialog", "AlternateBackground")]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultDockForm", "AlternateBackground")]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionDockForm", "SelectionBackground")]
		public Color TitleBackground
		{
			get
			{
				return this.titleBackground;
			}
			set
			{
				Set(ref this.titleBackground, value);
			}
		}

		/// <summary>
		/// Only the SelectionDockForm entry names Gradient; the other three variants name
		/// EmptyGradient.
		/// </summary>
		[ThemeEditor(1)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultDialog", "EmptyGradient")]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionDialog", "EmptyGradient")]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultDockForm", "EmptyGradient")]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionDockForm", "Gradient")]
		public Gradient TitleBackgroundGradient
		{
			get
			{
				return this.titleBackgroundGradient;
			}
			set
			{
				Set(ref this.titleBackgroundGradient, value);
			}
		}

		[ThemeEditor(2)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultDialog", "DefaultForeground")]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionDialog", "AlternateForeground")]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultDockForm", "AlternateForeground")]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionDockForm", "SelectionForeground")]
		public Color TitleForeground
		{
			get
			{
				return this.titleForeground;
			}
			set
			{
				Set(ref this.titleForeground, value);
			}
		}

		/// <summary>
		/// The two dialog variants name DialogBorderInactive and DialogBorderActive, while both
		/// dock form variants share the Border name.
		/// </summary>
		[ThemeEditor(3)]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultDialog", "DialogBorderInactive")]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionDialog", "DialogBorderActive")]
		[ThemeValuesSource(ThemeValuesId.All, "DefaultDockForm", "Border")]
		[ThemeValuesSource(ThemeValuesId.All, "SelectionDockForm", "Border")]
		public Color Border
		{
			get
			{
				return this.border;
			}
			set
			{
				Set(ref this.border, value);
			}
		}

		/// <summary>
		/// Fields start from ThemeElementBase's empty values, and border starts from
		/// emptyBackground.
		/// </summary>
		Color titleBackground = ThemeElementBase.emptyBackground;
		Gradient titleBackgroundGradient = ThemeElementBase.emptyGradient;
		Color titleForeground = ThemeElementBase.emptyForeground;
		Color border = ThemeElementBase.emptyBackground;
	}
}
