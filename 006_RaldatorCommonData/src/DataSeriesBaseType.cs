namespace Raldator.Common.Data
{
	/// <summary>
	/// Specifies the type of the underlying time axis of the data series.
	/// </summary>
	public enum DataSeriesBaseType
	{
		/// <summary>
		/// Specifies that the time stamps of the data series are set at chronological intervals of the same time span.
		/// </summary>
		TimeSeries,
		/// <summary>
		/// Specifies that the time stamps of the data series are irregular.
		/// </summary>
		TimeStamps,
		/// <summary>
		/// Specifies that the time stamps of the data series represent named categories.
		/// </summary>
		CategoryValues
	}
}
