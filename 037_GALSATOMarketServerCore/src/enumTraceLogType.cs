/*
 * Trace entry types 0 to 10; err is 2 and wrn 3, and GeneralEvent and Exception alias inf and err.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumTraceLogType
	{
		dbg = 0,
		inf = 1,
		err = 2,
		wrn = 3,
		ftl = 4,
		aud = 5,
		cfg = 6,
		prm = 7,
		dat = 8,
		usr = 9,
		sys = 10,
        GeneralEvent = inf, Exception = err,
	}
}
