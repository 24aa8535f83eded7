/*
 * Two modes, Client 0 and Server 1; Legacy aliases Client.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumPermissioningMode
	{
		PermissioningMode_Client,
		PermissioningMode_Server,
		Legacy = PermissioningMode_Client
	}
}
