/*
 * Text alignment flags with overlapping values: the zero members alias each other, and Center and
 * Baseline contain the Right and Bottom bits.
 */
namespace Raldator.Gdi
{
    // ReSharper disable once InconsistentNaming
    internal enum AlignMode : uint
    {
        NoUpdateCP = 0x00,
        UpdateCP = 0x01,

        Left = 0x00,
        Right = 0x02,
        Center = 0x06,

        Top = 0x00,
        Bottom = 0x08,
        Baseline = 0x18,

        RTLReading = 0x0100,

        Mask = Left | Right | Center | Top | Bottom | Baseline | NoUpdateCP | UpdateCP | RTLReading
    }
}
