/*
 * Holds the fonts and colours of a correlation matrix's content as settable properties that
 * satisfy the appearance interfaces it declares. Property names such as TableGridColor,
 * TableHeaderBackground and PositiveValuePrimary match the names the style class's attributes
 * point at.
 */
using System.Drawing;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.CorrelationMatrix.Look
{
	/// <summary>
	/// Because this is a struct, assigning or passing it copies every value, so a change made to a
	/// copy does not reach the original. It does not implement IAlternateColorsAppearance, so a
	/// check for that interface fails on it.
	/// </summary>
	public struct CorrelationMatrixContentAppearance : IContentAppearance, IAppearance, IDefaultFontAppearance, IDefaultColorsAppearance, ITableAppearance, ITableHeaderAppearance, ITableGridColorAppearance, IFieldChangeColorsAppearance, IInputAppearance, IDisabledColorsAppearance, ISelectionColorsAppearance
	{
		#region IAppearance Member

		public string ThemeName { get; set; }

		#endregion

		#region IDefaultFontAppearance Member

		public FontInfo DefaultFont { get; set; }

		#endregion

		#region IDefaultColorsAppearance Member

		public Color DefaultBackground { get; set; }

		public Color DefaultForeground { get; set; }

		#endregion

		#region ISelectionColorsAppearance Members

		public Color SelectionBackground { get; set; }

		public Color SelectionForeground { get; set; }

		#endregion

		#region Value Colors

		/// <summary>
		/// The value colours are in no declared interface, so they can only be reached through this
		/// type itself.
		/// </summary>
		public Color PositiveValuePrimary { get; set; }

		public Color PositiveValueSecondary { get; set; }

		public Color NegativeValuePrimary { get; set; }

		public Color NegativeValueSecondary { get; set; }

		public Color NeutralValuePrimary { get; set; }

		public Color NeutralValueSecondary { get; set; }

		#endregion

		#region ITableAppearance Member

		public FontInfo TableHeaderFont { get; set; }

		public Color TableHeaderBackground { get; set; }

		public Color TableHeaderForeground { get; set; }

		public Color TableGridColor { get; set; }

		#endregion

		#region IFieldChangeColorsAppearance Members

		public FontInfo InputFont { get; set; }

		public Color InputBackground { get; set; }

		public Color InputForeground { get; set; }

		public Color InputBorder { get; set; }

		#endregion

		#region IDisabledColorsAppearance Members

		public Color DisabledBackground { get; set; }

		public Color DisabledForeground { get; set; }

		#endregion
	}
}
