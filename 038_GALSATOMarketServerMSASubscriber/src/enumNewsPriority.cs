/*
 * News priority levels from Alert down to Low, plus UserDefined.
 */
namespace GALSATO.MarketServer.MSASubscriber
{
  public enum enumNewsPriority
  {
    Alert,
    High,
    Normal,
    Low,
    UserDefined
  }
}
