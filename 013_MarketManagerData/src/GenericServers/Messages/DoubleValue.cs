/*
 * Double with a validity flag; the default is invalid.
 */
using System;

namespace MarketManager.Data.GenericServers.Messages
{
    public struct DoubleValue
    {
        public Double Value;

        public Boolean IsValid;
    }
}
