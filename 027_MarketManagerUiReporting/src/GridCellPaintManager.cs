using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Raldator.Gdi;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Paints a cell of a quote list grid through its cell viewer's paint method.
	/// </summary>
	public class GridCellPaintManager : CellPaintManager
	{
		public delegate void PaintGridCellDel(Xceed.Grid.Cell cell, Xceed.Grid.Column cellColumn, GdiGraphics graphics, Rectangle bounds, bool paintBorder);

		private Xceed.Grid.Cell cell;
		private PaintGridCellDel paintGridCell;

		public GridCellPaintManager(Xceed.Grid.Cell cell, PaintGridCellDel paintGridCell)
		{
			this.cell = cell;
			this.paintGridCell = paintGridCell;
		}

		/// <summary>
		/// The table draws the cell borders, so the viewer paints the content only.
		/// </summary>
		public override Metafile PaintCell(Rectangle bounds)
		{
			try
			{
				using (Bitmap reference = new Bitmap(1, 1))
				using (Graphics graphics = Graphics.FromImage(reference))
				{
					IntPtr hdc = graphics.GetHdc();
					Metafile result = new Metafile(new MemoryStream(), hdc, EmfType.EmfPlusDual, string.Empty);
					graphics.ReleaseHdc(hdc);
					using (GdiGraphics gdiGraphics = new GdiGraphics(result))
					{
						gdiGraphics.Clip = new Region(bounds);
						paintGridCell(cell, cell.ParentColumn, gdiGraphics, bounds, false);
					}
					return result;
				}
			}
			catch (Exception ex)
			{
				MarketManager.Core.AppUtils.Logger.Info("GridCellPaintManager: " + ex.Message);
				return null;
			}
		}
	}
}
