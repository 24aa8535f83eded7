/*
 * Codes for the parts of a currency-option request.
 */
using System;

namespace MarketManager.Data.Fields
{
    [Flags]
    public enum CurrencyOptionMode
    {
        Default = 0,

        DepositRateFromCur = 1,

        DepositRateToCur = 2,

        /// <summary>
        /// Although the enum is marked [Flags], its values are consecutive codes rather than bits:
        /// DepositRateFromCur|DepositRateToCur = 3 = VolaBid. Combining two values with | therefore
        /// yields a different member, so only equality tells them apart.
        /// </summary>
        VolaBid = 3,

        VolaAsk = 4,

        SpotPrice = 5,

        Strike = 7,

        PipsBidBase = 11,

        PipsAskBase = 12,

        PercentBidBase = 13,

        PercentAskBase = 14,

        PremiumBidBaseBase = 15,

        PremiumAskBaseBase = 16,

        PremiumBidBaseForeign = 17,

        PremiumAskBaseForeign = 18,

        PipsBidForeign = 19,

        PipsAskForeign = 20,

        PercentBidForeign = 21,

        PercentAskForeign = 22,

        PremiumBidForeignBase = 23,

        PremiumAskForeignBase = 24,

        PremiumBidForeignForeign = 25,

        PremiumAskForeignForeign = 26,

        Message = 27,

        MaturityDate = 141,

        Valuta = 105007,

        Days = 105011,

        CalculationDate = 105012
    }
}
