/*
 * Statistic kinds; AvgProcessingTime, value 0, is the only one.
 */
namespace GALSATO.MarketServer.Core
{
	public enum StatisticsType
	{
		AvgProcessingTime = 0,
	}
}
