/*
 * Int64 with a validity flag; the default is invalid.
 */
using System;

namespace MarketManager.Data.GenericServers.Messages
{
    public struct LongValue
    {
        public Int64 Value;

        public Boolean IsValid;
    }
}
