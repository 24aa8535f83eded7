using System;
using System.Drawing;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// How a report table cell is printed: colours, font, alignment, number format, wrapping and
	/// border; themed once through AppearanceUtil (IReportCellAppearance).
	/// </summary>
	public class CellAppearance : MarketManager.Ui.Look.IReportCellAppearance, IDisposable
	{
		public CellAppearance()
		{
			CellBackColor = Color.White;
			CellForeColor = Color.Black;
			CellFont = new Font("Tahoma", 8.25F);
			TextHAlign = StringAlignment.Near;
			TextVAlign = StringAlignment.Center;
			BorderColor = Color.Black;
			BorderWidth = 1;
		}

		/// <summary>
		/// The appearance of a label as shown: its colours, font and horizontal alignment.
		/// </summary>
		public CellAppearance(Infragistics.Win.Misc.UltraLabel label) : this()
		{
			CellBackColor = label.Appearance.BackColor;
			CellForeColor = label.Appearance.ForeColor;
			CellFont = label.Font;
			TextHAlign = label.Appearance.TextHAlign == Infragistics.Win.HAlign.Center ? StringAlignment.Center
				: label.Appearance.TextHAlign == Infragistics.Win.HAlign.Right ? StringAlignment.Far : StringAlignment.Near;
		}

		public Color CellBackColor { get; set; }
		public Color CellForeColor { get; set; }
		public Font CellFont { get; set; }
		public StringAlignment TextHAlign { get; set; }
		public StringAlignment TextVAlign { get; set; }
		public Color BorderColor { get; set; }
		public int BorderWidth { get; set; }

		/// <summary>
		/// The format of a number or date value; null or empty prints the value as it is.
		/// </summary>
		public string CellFormat { get; set; }
		public bool CellTextWrap { get; set; }

		public bool IsError { get; set; }
		public bool IsEnlarged { get; set; }
		public bool IsBold { get; set; }
		public bool IsHeader { get; set; }
		public bool IsHighlighted { get; set; }
		public bool IsApplyed { get; set; }

		/// <summary>
		/// The font may be shared with other cells (the report's header font), so it stays.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
