/*
 * Exposes a matched record's headline and text with query terms marked.
 */
namespace GALSATO.MarketServer.MSASubscriber.News
{
  public interface IQueryTermHighlighter
  {
    string HighlightedText { get; }
    string HighlightedHeadline { get; }
  }
}
