/*
 * Processing stages with values 0 to 5; undefined, 0, is the default.
 */
namespace GALSATO.MarketServer.Core
{
	public enum enumProcessingStatus
	{
		undefined = 0,
			free = 1, 
			preprocess = 2, 
			inprogress = 3, 
			update = 4, 
			finished = 5
	}
}
