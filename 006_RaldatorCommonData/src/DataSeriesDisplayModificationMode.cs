namespace Raldator.Common.Data
{
	/// <summary>
	/// Specifies if and how a value of a modified <see cref="DataPoint"/> should be displayed.
	/// </summary>
	public enum DataSeriesDisplayModificationMode
	{
		/// <summary>
		/// The modified value should not be displayed.
		/// </summary>
		None,
		/// <summary>
		/// The original is not overdrawn, but rather the new value is drawn over it. A bar with a height of 20, for example, re-drawing with a modified height of 19, still has a height of 20 and the new height is drawn upon it.
		/// </summary>
		Paint,
		/// <summary>
		/// The original is overdrawn with new value so that values can become smaller.
		/// </summary>
		Display
	}
}
