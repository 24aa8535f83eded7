namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Kind of data a response carries.
	/// </summary>
	public enum enumDataResponseType
	{
		NotDefined = 0,

		// single valued/uneditable 
		Recap = 1,
		Update = 2,
	
		// multiple valued / editable
		PartialRecap = 3,

		// .. explicit functionality
		Correction = 4,
		Snapshot = Recap, DATA = Recap, UPDATE = Update,
		ContributionFast = 5
	}
}
