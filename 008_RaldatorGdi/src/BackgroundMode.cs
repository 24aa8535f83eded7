/*
 * Background modes are numbered from one, so zero matches neither.
 */
using System;

namespace Raldator.Gdi
{
    [Serializable]
    internal enum BackgroundMode
    {
        Transparent = 1,
        Opaque = 2
    }
}
