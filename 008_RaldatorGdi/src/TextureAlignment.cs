namespace Raldator.Gdi
{
    /// <summary>
    /// How a GdiTextureBrush places its bitmap. Default and the flip values tile the area; the
    /// edge and centre values place one copy and paint the rest with the back colour.
    /// </summary>
    public enum TextureAlignment
    {
        Default = 0,
        TileFlipX = 1,
        TileFlipY = 2,
        TileFlipXY = 3,
        Stretch = 4,
        TopLeft = 5,
        TopCenter = 6,
        TopRight = 7,
        LeftCenter = 8,
        Center = 9,
        RightCenter = 10,
        BottomLeft = 11,
        BottomCenter = 12,
        BottomRight = 13
    }
}
