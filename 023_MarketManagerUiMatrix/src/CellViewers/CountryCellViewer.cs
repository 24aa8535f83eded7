using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
  /// <summary>
  /// CellViewer class for ISO Country cells. Display the flag and the ISO code.
  /// </summary>
  public class CountryCellViewer : TextAndFlagCellViewer
  {
    public CountryCellViewer(Painters painters, ImageOrTextMode mode)
      : base(painters, mode)
    {
    }

    protected override void Paint(MatrixCell cell, GdiGraphics graphics, PainterBase painter, GdiRectangle rect, ImageOrTextMode mode)
    {
      string countryId = cell.GetCellText();
      // The cell text is both the code shown and the country whose flag is drawn, so both
      // arguments get the same value.
      Paint(cell, graphics, painter, rect, mode, countryId, countryId);
    }
  }
}
