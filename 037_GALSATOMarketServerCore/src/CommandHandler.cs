/*
 * Delegate type for a callback that takes an AdminCommand and returns a string.
 */
namespace GALSATO.MarketServer.Core
{
	public delegate string CommandHandler( AdminCommand cmd );
}
