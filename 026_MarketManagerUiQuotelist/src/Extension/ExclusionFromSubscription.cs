/*
 * A string-keyed map of string lists whose Empty property returns a new, unshared instance on
 * every read.
 */
using System.Collections.Generic;

namespace MarketManager.Ui.Quotelist.Extension
{
    public class ExclusionFromSubscription : Dictionary<string, List<string>>
    {
        public static ExclusionFromSubscription Empty
        {
            get
            {
                return new ExclusionFromSubscription();
            }
        }
    }
}
