namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Comparison used by a single search term.
	/// </summary>
	public enum enumSearchOperator
	{
		contains = 0,
		like,
		beginswith,
		near,
		equals,
		@greaterThan,
		@lessThan,
		greaterThanEq,
		lessThanEq,
		between,
		// names the callers use, joined by the wire token they send (MTProtocol/Utility)
		Contains = contains, CONTAINS = contains, Similar = like, Between = beginswith, Unequal = near,
		Equality = equals, Equals = equals, EQUAL = equals, Greater = greaterThan, Lower = lessThan,
		GreaterOrEqual = greaterThanEq, LowerOrEqual = lessThanEq, LikeLeftRightWildcard = contains, ContainsAllWords = contains
	}

}
