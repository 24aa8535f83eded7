/*
 * Cloneable chain period: a full-chain flag, optional start and end timestamps, and a validity
 * check.
 */
using Raldator.Common.Data;
using System;

namespace MarketManager.Data.DataLinking.Chaining
{
    public interface IChainPeriod : ICloneable
    {
        Boolean FullChain { get; }

        DateTime? TimeStampStart { get; }

        DateTime? TimeStampEnd { get; }

        Boolean IsValid { get; }
    }
}
