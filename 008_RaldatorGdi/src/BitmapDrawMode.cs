/*
 * Three bitmap drawing modes, numbered from zero with Direct.
 */
using System;

namespace Raldator.Gdi
{
    [Serializable]
    public enum BitmapDrawMode
    {
        Direct = 0,

        Stretch = 1,

        AlphaBlend = 2
    }
}
