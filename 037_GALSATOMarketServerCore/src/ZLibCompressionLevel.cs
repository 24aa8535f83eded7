/*
 * zlib compression levels with zlib's numeric values; -1 selects the library default.
 */
namespace GALSATO.MarketServer.Core
{
	public enum ZLibCompressionLevel : int
	{
		Z_NO_COMPRESSION = 0,
		Z_BEST_SPEED = 1,
		Z_BEST_COMPRESSION = 9,
		Z_DEFAULT_COMPRESSION = (-1)
	}
}
