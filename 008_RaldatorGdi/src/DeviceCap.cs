/*
 * Device capability indexes. The numbers are sparse, so only the listed values are named members.
 */
using System;

namespace Raldator.Gdi
{
    [Serializable]
    // ReSharper disable once InconsistentNaming
    internal enum DeviceCap
    {
        HorzRes = 8,
        VertRes = 10,
        BitsPerPixel = 12,
        Planes = 14,
        RasterCaps = 38,
        LogPixelsX = 88,
        LogPixelsY = 90,
        SizePalette = 104
    }
}
