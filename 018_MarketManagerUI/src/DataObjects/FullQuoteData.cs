
/*
 * Holds one tab page id that the constructor sets once and that can only be read afterwards.
 */
namespace MarketManager.Ui.DataObjects
{
    public class FullQuoteData
    {
        private readonly int tabPageId;

        public FullQuoteData(int tabPageId)
        {
            this.tabPageId = tabPageId;
        }

        public int TabPageId
        {
            get { return this.tabPageId; }
        }
    }
}
