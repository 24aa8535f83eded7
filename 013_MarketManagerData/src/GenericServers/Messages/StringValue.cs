/*
 * String with a validity flag; the default is invalid.
 */
using System;

namespace MarketManager.Data.GenericServers.Messages
{
    public struct StringValue
    {
        public String Value;

        public Boolean IsValid;
    }
}
