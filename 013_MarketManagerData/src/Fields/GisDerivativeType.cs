/*
 * Bit flags for derivative kinds; DzCertificate|DzWarrant = 0x6.
 */
using System;

namespace MarketManager.Data.Fields
{
    [Flags]
    public enum GisDerivativeType
    {
        None = 0x0,

        DzAny = 0x1,

        DzCertificate = 0x2,

        DzWarrant = 0x4,

        DzLeverageProduct = 0x8,
    }
}
