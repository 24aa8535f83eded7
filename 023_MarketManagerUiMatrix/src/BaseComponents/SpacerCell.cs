/*
 * Defines a grid cell that passes its row and column to ValueCell.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace MarketManager.Ui.Matrix.BaseComponents
{
  public class SpacerCell : ValueCell
  {
    #region [properties]
    /// <summary>
    /// Private Text and Value return an empty string and null, and discard any assignment.
    /// </summary>
    private string Text
    {
      get { return ""; }
      set { }
    }
    private object Value
    {
      get { return null; }
      set { }
    }
    #endregion [properties]

    #region [CTORS]
    public SpacerCell(Row row, Column column)
      : base(row, column)
    {
    }
    #endregion [CTORS]
  }
}
