namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// What a data request asks for: a recap, updates, both, or an execution.
	/// </summary>
	public enum enumDataRequestType
	{
		NotDefined = 0,
		RecapAndUpdates = 1,
		Recap = 2,
		Updates = 3,
		Execute = 4
	}
}
