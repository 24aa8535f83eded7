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
		Execute = 4,
		// names the callers use for the same request types, and two more
		Normal = RecapAndUpdates, Continuous = RecapAndUpdates, CONTINUOUS = RecapAndUpdates,
		Snapshot = Recap, RECAP = Recap, ONETIME = Recap, ONESHOTRID = Recap,
		Update = Updates, UPDATE = Updates,
		REQUEST_DEFAULT_OPTIONS = NotDefined,
		MetaData = 5,
		Map = 6,
		Contribution = 7
	}
}
