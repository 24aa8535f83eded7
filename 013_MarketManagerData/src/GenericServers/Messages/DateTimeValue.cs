/*
 * DateTime with a validity flag; default(DateTimeValue) is invalid.
 */
using System;

namespace MarketManager.Data.GenericServers.Messages
{
    public struct DateTimeValue
    {
        public DateTime Value;

        public Boolean IsValid;
    }
}
