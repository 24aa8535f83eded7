/*
 * Declares three plain appearance records that hold theme values (a name, fonts, colors and
 * gradients) and carry no logic of their own. The two config structs list the same interfaces and
 * matching properties, so code written against those interfaces handles both alike. The content
 * struct covers a smaller set and adds alternate colors and a bold font. Every member is an
 * auto-property, so a Color that is never set stays Color.Empty.
 */
using MarketManager.Ui.Look;
using System.Drawing;

namespace MarketManager.Ui.Matrix.Octopus
{
	/// <summary>
	/// Because this is a struct, each assignment or pass by value copies every property. Casting it
	/// to one of its interfaces boxes a copy, so setters called through that interface reference
	/// leave the original variable unchanged.
	/// </summary>
	public struct VolumeInfoConfigAppearance : IConfigAppearance, IInputAppearance, IButtonAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IDefaultColorsAppearance, IDisabledColorsAppearance, ISelectionColorsAppearance, IBorderColorAppearance, IDefaultFontAppearance
	{
		public string ThemeName { get; set; }

		public FontInfo DefaultFont { get; set; }

		public Color DefaultBackground { get; set; }

		public Color DefaultForeground { get; set; }


		public Color Border { get; set; }


		public FontInfo ButtonFont { get; set; }

		public Color ButtonDefaultBackground { get; set; }

		/// <summary>
		/// Stored separately from the solid ButtonDefaultBackground, and nothing in this struct
		/// chooses between the two.
		/// </summary>
		public Gradient ButtonDefaultBackgroundGradient { get; set; }

		public Color ButtonDefaultForeground { get; set; }

		public Color ButtonDefaultBorder { get; set; }

		public Color ButtonDisabledBackground { get; set; }

		public Gradient ButtonDisabledBackgroundGradient { get; set; }

		public Color ButtonDisabledForeground { get; set; }

		public Color ButtonDisabledBorder { get; set; }


		public Color InputBorder { get; set; }

		public Color InputBackground { get; set; }

		public Color InputForeground { get; set; }

		public FontInfo InputFont { get; set; }


		public Color DisabledBackground { get; set; }

		public Color DisabledForeground { get; set; }



		public FontInfo TableHeaderFont { get; set; }

		public Color TableHeaderBackground { get; set; }

		public Color TableHeaderForeground { get; set; }



		public Color SelectionBackground { get; set; }

		public Color SelectionForeground { get; set; }


		public Color TableGridColor { get; set; }
	}



	/// <summary>
	/// Mirrors VolumeInfoConfigAppearance member for member but is a distinct type, so a value of
	/// one cannot be assigned to the other without copying each property across.
	/// </summary>
	public struct SettlementConfigAppearance : IConfigAppearance, IInputAppearance, IButtonAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IDefaultColorsAppearance, IDisabledColorsAppearance, ISelectionColorsAppearance, IBorderColorAppearance, IDefaultFontAppearance
	{
		public string ThemeName { get; set; }

		public FontInfo DefaultFont { get; set; }

		public Color DefaultBackground { get; set; }

		public Color DefaultForeground { get; set; }


		public Color Border { get; set; }


		public FontInfo ButtonFont { get; set; }

		public Color ButtonDefaultBackground { get; set; }

		public Gradient ButtonDefaultBackgroundGradient { get; set; }

		public Color ButtonDefaultForeground { get; set; }

		public Color ButtonDefaultBorder { get; set; }

		public Color ButtonDisabledBackground { get; set; }

		public Gradient ButtonDisabledBackgroundGradient { get; set; }

		public Color ButtonDisabledForeground { get; set; }

		public Color ButtonDisabledBorder { get; set; }


		public Color InputBorder { get; set; }

		public Color InputBackground { get; set; }

		public Color InputForeground { get; set; }

		public FontInfo InputFont { get; set; }


		public Color DisabledBackground { get; set; }

		public Color DisabledForeground { get; set; }



		public FontInfo TableHeaderFont { get; set; }

		public Color TableHeaderBackground { get; set; }

		public Color TableHeaderForeground { get; set; }



		public Color SelectionBackground { get; set; }

		public Color SelectionForeground { get; set; }


		public Color TableGridColor { get; set; }
	}

	/// <summary>
	/// Names none of the input, button, table or selection interfaces that the config structs list,
	/// and adds IAlternateColorsAppearance and IBoldFontAppearance instead.
	/// </summary>
	public struct VolumeInfoContentAppearance : IContentAppearance, IDefaultColorsAppearance, IBorderColorAppearance, IAlternateColorsAppearance, IDefaultFontAppearance, IBoldFontAppearance
	{

		public string ThemeName { get; set; }

		public FontInfo DefaultFont { get; set; }

		public FontInfo BoldFont { get; set; }

		public Color DefaultBackground { get; set; }

		public Color DefaultForeground { get; set; }

		/// <summary>
		/// Only stores the alternate pair; no code here decides when it takes the place of the
		/// default pair.
		/// </summary>
		public Color AlternateBackground { get; set; }

		public Color AlternateForeground { get; set; }

		public Color Border { get; set; }
	}

}
