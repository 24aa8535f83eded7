/*
 * Serializable layout state for a search window: the splitter distance, whether the header is
 * maximized and the selected inner tab index. A new instance starts with distance 0, the header
 * maximized and tab index -1.
 */
namespace MarketManager.Ui.Search
{
    [System.Serializable]
    public class SearchWindowProperties
    {
        private int splitterDistance;

        private bool isHeaderMaximized = true;

        private int selectedInnerTabIndex = -1;

        public SearchWindowProperties()
        {
            this.isHeaderMaximized = true;
        }

        public bool IsHeaderMaximized
        {
            get { return this.isHeaderMaximized; }
            set { this.isHeaderMaximized = value; }
        }

        public int SplitterDistance
        {
            get { return this.splitterDistance; }
            set { this.splitterDistance = value; }
        }

        public int SelectedInnerTabIndex
        {
            get { return this.selectedInnerTabIndex; }
            set { this.selectedInnerTabIndex = value; }
        }
    }
}
