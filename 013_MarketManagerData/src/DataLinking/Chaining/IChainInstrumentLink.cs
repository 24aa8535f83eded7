/*
 * Chain link that exposes the instrument it refers to.
 */
using Raldator.Common.Data;
using System;

namespace MarketManager.Data.DataLinking.Chaining
{
    public interface IChainInstrumentLink
    {
        String Instrument { get; }
    }
}
