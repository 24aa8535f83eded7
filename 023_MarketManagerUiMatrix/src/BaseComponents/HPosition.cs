/*
 * Holds a horizontal span as a left edge and width; the constructor and both setters recompute the
 * right edge, so Right never goes stale.
 */
namespace MarketManager.Ui.Matrix.BaseComponents
{
  public class HPosition
  {
    internal int Width
    {
      get { return width; }
      set
      {
        width = value;
        CalculatePosition();
      }
    }
    internal int Left
    {
      get { return left; }
      set
      {
        left = value;
        CalculatePosition();
      }
    }
    internal int Right
    {
      get { return right; }
    }

    #region [private]
    private int left = 0;
    private int right = 0;
    private int width = 0;
    #endregion private

    public HPosition(int left, int width)
    {
      this.width = width;
      this.left = left;
      CalculatePosition();
    }
    internal void CalculatePosition()
    {
      // Right is the exclusive end, e.g. left 10, width 25 gives 35.
      right = left + width;
    }
  }
}
