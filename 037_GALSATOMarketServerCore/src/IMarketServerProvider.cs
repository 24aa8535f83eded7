using System.Xml;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Business component loaded by the core; Start receives its configuration element and the
	/// container it reports back to.
	/// </summary>
	public interface IMarketServerProvider
	{
		// Start a business component ...
		bool Start( 
			string strUniqueName, 
			MarketServerCredentials msCredentials, 
			System.Xml.XmlElement msProviderConfig, 
			IMarketServerProviderContainer iWrp );

		bool Stop();

		bool CreateProviderService(
			string strProviderServiceName,
			uint uServiceID,
			enumServiceType svcType,
			MarketServerParameterSet msp );

		// Interface with DataSubscriber ...
		bool Request( MarketTalk mt );
		bool Release( MarketTalk mt );
		bool Contribute( MarketTalk mt );

		// Interface for the System Admin 
		bool AdminSetupCommands( string strSuperComponent );
		string AdminGenStatus(	 );

		// Get last error message
		string GetLastError();

		// Called by Core ...
		bool OnMarketServerInitialised();
	};
}
