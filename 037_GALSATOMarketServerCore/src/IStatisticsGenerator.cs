namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// A component that supplies statistics; the per-second values are computed from what was
	/// collected since the last reset.
	/// </summary>
	public interface IStatisticsGenerator
	{
		// Statistics admin commands
		bool SetupStatsticsAdminCommands(string strSuperComponent);

		// reset per-second-based statistics
		void ResetSecondBasedStatistics();
		// reset statistics
		void ResetStatistics();

		// calculate per second based statistics (calculate based on data obtain within the last reset and now
		void CalcSecondBasedStatistics();

		// Retrieve statistics XML data
		string xmlGetShortStatistics();
		string xmlGetLongStatistics();

		// Retrieve statistics plain text
		string GetShortStatistics();
		string GetLongStatistics();		
	}
}
