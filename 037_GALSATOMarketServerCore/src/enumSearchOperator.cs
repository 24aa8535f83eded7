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
		between
	}

}
