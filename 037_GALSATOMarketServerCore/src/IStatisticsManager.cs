/*
 * Contract to start and stop, register or remove IStatisticsGenerator components, and publish one
 * StatisticsType value.
 */
using System;

namespace GALSATO.MarketServer.Core
{
	public interface IStatisticsManager
	{
		bool Start();
		bool Stop();
		bool RegisterComponent(IStatisticsGenerator component);
		bool RemoveComponent(IStatisticsGenerator component);

		void PublishStatisticsData(StatisticsType dataType, UInt64 value);
	}
}
