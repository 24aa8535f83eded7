namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Values are numbered explicitly; keep them fixed so sender and receiver agree.
	/// </summary>
	public enum enumCompressionAlgorithm
	{
		None	= 0,	// not compressed
		Xceed	= 1,	// Xceed compression
		ZLib	= 2,	// ZLib compression
		Lzo1x_1	= ZLib	// the provider's name for the compression it asks for at logon ('Z': zlib)
	}
}
