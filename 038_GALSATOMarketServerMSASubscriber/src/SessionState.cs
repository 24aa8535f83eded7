/*
 * Three-valued session status; Unknown is the zero default.
 */
namespace GALSATO.MarketServer.MSASubscriber
{
  public enum SessionState
  {
    Unknown,
    Valid,
    Invalid
  }
}
