/*
 * Pairs a page number with a callback that takes a Page and a page number. Both are fixed at
 * construction and can only be read afterwards.
 */
namespace MarketManager.Data.Pages
{
    public class PageSearchContainer
    {
        public delegate void PageSearchReceiveDelegate(Page page, string pageNumber);

        private PageSearchReceiveDelegate pageSearchReceiveDelegate;

        private string pageNumber;     

        /// <summary>
        /// Keeping the parameterless constructor private means callers must pass a number and a
        /// callback, though neither is checked for null.
        /// </summary>
        private PageSearchContainer()
        {
        }

        public PageSearchContainer(string pageNumber, PageSearchReceiveDelegate pageSearchReceive)
        {
            this.pageNumber = pageNumber;

            this.pageSearchReceiveDelegate = pageSearchReceive;
        }

        public PageSearchReceiveDelegate PageSearchReceiveDele
        {
            get { return this.pageSearchReceiveDelegate; }
        }

        public string PageNumber
        {
            get { return this.pageNumber; }
        }
    }
}
