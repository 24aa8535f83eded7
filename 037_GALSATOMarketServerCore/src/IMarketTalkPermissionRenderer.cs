/*
 * Contract for writing a header and body into a caller-supplied byte array, plus a
 * protocol-version setter.
 */
namespace GALSATO.MarketServer.Core
{
	public interface IMarketTalkPermissionRenderer
	{
		int RenderTo( 
			MarketTalkHeader mtHeader, 
			MarketTalkBody mtBody, 
			ref byte [] abDest, 
			int nStartIdx, 
			int nDestLength );

		bool SetProtocolVersion( int nVersion );
	}
}
