/*
 * Inner, first and last line values are powers of two, so they combine bitwise.
 */
namespace MarketManager.Ui.Matrix
{
    internal enum SingleBorderType
    {
        None = 0,
        InnerLines = 1,
        FirstLine = 2,
        LastLine = 4
    }
}
