namespace Raldator.Gdi
{
    /// <summary>
    /// Where a GdiRadialGradientBrush puts its centre colour on the filled shape's bounds.
    /// </summary>
    public enum RadialGradientDocking
    {
        TopLeft = 0,
        TopCenter = 1,
        TopRight = 2,
        MiddleLeft = 3,
        Center = 4,
        MiddleRight = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8
    }
}
