using System;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Callbacks the core gives a provider to publish data and status, and to register admin
	/// commands.
	/// </summary>
	public interface IMarketServerProviderContainer 
	{
		// Set an provider online / offline
		bool SetProviderOnline(string strMessage );
		bool SetProviderOffline(string strMessage );

		// Set the status of a market service
		bool SetProviderServiceStatus(uint usServiceID, string strMessage, bool fAvailable);

		// Publish a MarketTalk Object ... 
		bool PublishData(MarketTalk mt);

		// Publish a status
		bool PublishStatus(MarketTalk mt);

		// Release
		bool Release();

		// Register admin commands
		bool RegisterAdminCommand(AdminCommandDefinition acd);

		// Get a market service object ...
		MarketService GetMarketServiceByName(string strMarketServiceName);

		// Permission system, permissiong happens against datasource that belongs to the provider
		galsatoPermissioningSystem GetPermissioningSystem();
	}
}
