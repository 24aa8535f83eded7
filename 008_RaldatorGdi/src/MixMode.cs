/*
 * Sixteen raster mix modes numbered 1 to 16 without gaps, so a zero value matches no member.
 */
using System;

namespace Raldator.Gdi
{
    [Serializable]
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once IdentifierTypo
    public enum MixMode
    {
        Black = 1,
        NotMergePen = 2,
        MaskNotOpen = 3,
        NotCopyPen = 4,
        MaskPenNot = 5,
        Not = 6,
        XORPen = 7,
        NotMaskPen = 8,
        MaskPen = 9,
        NotXORPen = 10,
        NOP = 11,
        MergeNotPen = 12,
        CopyPen = 13,
        MergePenNot = 14,
        MergePen = 15,
        White = 16
    }
}
