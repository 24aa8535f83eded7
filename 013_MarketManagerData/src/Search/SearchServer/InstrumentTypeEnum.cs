using System;

namespace MarketManager.Data.Search.SearchServer
{
    [Flags]
    public enum InstrumentTypeEnum
    {
        // Enum value           Translated value
        Unspecified = 0x0,
        BND = 0x1, // ANLEIHEN
        CER = 0x2, // Zertifikat
        CUR = 0x4, // WÄHRUNG
        FND = 0x8, // FONDS
        FUT = 0x10, // FUTURE
        GNS = 0x20, // INVESTMENT06
        IND = 0x40, // INDEX
        MER = 0x80, // MERKUR
        MK = 0x100, // MÄRKTE
        NON = 0x200, // KEINE
        OPT = 0x400, // OPTIONEN
        STK = 0x800, // AKTIEN
        UND = 0x1000, // STRATEGIEN
        WEA = 0x2000, // WETTBEWERB
        WNT = 0x4000, // HEBELPRODUKTE
        ZNS = 0x8000, // INVESTMENT09
        /// <summary>
        /// Members from MSC onward have no translated value in the table above.
        /// </summary>
        MSC = 0x10000,
        DZ_RESEARCH = 0x20000,
        GARVELIA_RESEARCH = 0x40000,
        MSC_Chain = 0x80000,
        /// <summary>
        /// The search window's names (029): the kinds of underlying its base-value dialog searches
        /// among, what it searches by, and a filter's unknown type; values of their own, since
        /// the codes above are sent by name.
        /// </summary>
        NONE = 0x100000, STOCK = 0x200000, INDEX = 0x400000, BOND = 0x800000, FUNDS = 0x1000000, ETF = 0x2000000,
        FUTURE = 0x4000000, OPTION = 0x8000000, DERIVATIVE = 0x10000000, CURRENCY = 0x20000000, WKN = 0x40000000, Unknown = -1,
    }
}
