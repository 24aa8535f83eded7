namespace Raldator.Common.Data
{
	/// <summary>
	/// Specifies the access mode of a <see cref="IDataSeries">data series</see>.
	/// </summary>
	public enum DataSeriesAccessMode
	{
		/// <summary>
		/// Requests a 'raw', unmodified <see cref="DataSeries"/>.
		/// </summary>
		Raw,
		/// <summary>
		/// Requests a modified <see cref="DataSeries"/>.
		/// </summary>
		Modified
	}
}
