namespace Raldator.Gdi.Text
{
    /// <summary>
    /// Metrics of a font on a GdiGraphics, in pixels: the line height and the average character
    /// width.
    /// </summary>
    public struct TextMetric
    {
        public int Height;
        public int AveCharWidth;
    }
}
