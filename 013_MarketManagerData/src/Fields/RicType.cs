namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Unknown is first, so an unset RicType reads as Unknown.
    /// </summary>
    public enum RicType
    {
        /// <summary>
        /// Not none of the below
        /// </summary>
        Unknown,

        /// <summary>
        /// Contains the RICs of constituents of an index.
        /// </summary>
        Chain,

        /// <summary>
        /// Chain RIC designed to supply a reference data points of a single
        /// index constituent
        /// </summary>
        ChainContent,

        /// <summary>
        /// RIC designed to display a page
        /// </summary>
        Page,

        /// <summary>
        /// Adding new types after Unavailable keeps existing values; inserting one before
        /// Unavailable shifts its number.
        /// </summary>
        Quote,

        /// <summary>
        /// The name the Reuters window (028) gives Quote.
        /// </summary>
        QuoteItem = Quote,

        /// <summary>
        /// RIC which is not available anymore, but sucessfully validated at least once
        /// </summary>
        Unavailable
    }
}
