namespace MarketManager.Ui.Matrix.BaseComponents.Base
{
    /// <summary>
    /// Stores ovm and other names of attached properties for animations etc.
    /// </summary>
    public enum StylePropertyName
    {
        /// <summary>
        /// Keys for StyleProperties; the matching TryGet method decides which value type is
        /// expected for each.
        /// </summary>
        ChangePainting = 0,
        Delayed = 1,
        PainterColors = 2,
        PainterFont = 3,

        PaintBorder = 4,
        IsSelected = 5,        
        Format = 6,

        // The quote list's (026) names for the keys above: blinking is change painting.
        BLINK = ChangePainting,
        COLORS = PainterColors,
        FONT = PainterFont,
        FORMAT_STRING = Format
    }
}
