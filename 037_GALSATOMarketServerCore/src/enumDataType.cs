/*
 * Payload kinds with explicit values 0 to 9; NotDefined, 0, is the default.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumDataType 
	{
		NotDefined = 0,
		Field = 1,
		Binary = 2,
		XML = 3,
		HTTP = 4,
		HTML = 5,
		Permission = 6,
		Session = 7,
		Table = 8,
		TimeSeries = 9
	}
}
