/*
 * One piece of a page line: its raw text and whether it is a link.
 */
namespace MarketManager.Ui.Reuters.Data
{
    struct PageLineFragment
    {
        public readonly string Text;
        public readonly bool IsLink;

        public PageLineFragment(string text, bool isLink)
        {
            Text = text;
            IsLink = isLink;
        }
    }
}
