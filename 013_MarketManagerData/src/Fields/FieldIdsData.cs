/*
 * An immutable set of price, date and time field ids plus a quality, built per configuration row
 * by the providers' FillListFieldIdData. Any id may be null.
 */
namespace MarketManager.Data.Fields
{
    class FieldIdsData
    {
        public readonly string PriceId;
        public readonly string DateId;
        public readonly string TimeId;
        public readonly LastPriceAndYieldQuality Quality;

        public FieldIdsData(string priceId, string dateId, string timeId, LastPriceAndYieldQuality quality)
        {
            this.PriceId = priceId;
            this.DateId = dateId;
            this.TimeId = timeId;
            this.Quality = quality;
        }
    }
}
