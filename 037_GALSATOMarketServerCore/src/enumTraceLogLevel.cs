/*
 * Trace levels 0 to 4; Verbose aliases Lowest and Functional aliases Medium.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumTraceLogLevel
	{
		Lowest = 0,
		Low = 1,
		Medium = 2,
		High = 3,
		Highest = 4,
        Verbose = Lowest, Functional = Medium
	}
}
