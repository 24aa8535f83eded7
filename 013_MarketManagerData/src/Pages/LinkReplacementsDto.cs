/*
 * Carries one page's old link together with its replacement link.
 */
namespace MarketManager.Data.Pages
{
    public class LinkReplacementsDto
    {
        public string Page { get; set; }
        public string OldLink { get; set; }
        public string NewLink { get; set; }
    }
}
