/*
 * Holds the fixed description of one market: an id, two display texts, a security type and an
 * array of block trade classes. All are readonly fields set once by the constructor, and Text
 * joins the two display texts into one label.
 */
using MarketManager.Data.Common;
using MarketManager.Data.DataLinking.BlockTrades;

namespace MarketManager.Ui.Matrix.Octopus
{
    internal class MarketInfo
    {
        public readonly string Id;
        public readonly string MarketText;
        public readonly string SecTypeText;
        public readonly SecType SecType;
        public readonly BlockTradeClass[] ClassInfos;

        public MarketInfo(string id, string marketText, string secTypeText, SecType secType, BlockTradeClass[] classInfos)
        {
            this.Id = id;
            this.MarketText = marketText;
            this.SecTypeText = secTypeText;
            this.SecType = secType;
            this.ClassInfos = classInfos;
        }

        /// <summary>
        /// Built on each read from the two stored texts; for example MarketText "Alpha" and
        /// SecTypeText "Bond" give "Alpha (Bond)".
        /// </summary>
        public string Text
        {
            get
            {
                return MarketText + " (" + SecTypeText + ")";
            }
        }
    }
}
