using System.Drawing;
using System.Drawing.Imaging;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Paints the content of a grid cell that is drawn rather than written (bars, stars, images)
	/// into a metafile for a report's table cell, with the padding the picture keeps in the cell.
	/// </summary>
	public abstract class CellPaintManager
	{
		public int PaddingLeft { get; set; }
		public int PaddingRight { get; set; }
		public int PaddingTop { get; set; }
		public int PaddingBottom { get; set; }

		/// <summary>
		/// How the painted picture fills the report cell.
		/// </summary>
		public ReportPictureBoxSizing PictureBoxSizing { get; set; }

		/// <summary>
		/// The cell painted into bounds; null when it can't be painted.
		/// </summary>
		public abstract Metafile PaintCell(Rectangle bounds);
	}
}
