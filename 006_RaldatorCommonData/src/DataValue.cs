namespace Raldator.Common.Data
{
	/// <summary>
	/// Specifies the known values of a <see cref="IDataPoint"/>.
	/// </summary>
	/// <remarks>
	/// The values up to and including <see cref="DataValue.Volume"/> describe intrinsic
	/// values of a data point, while the values <see cref="DataValue.Indicator"/> and
	/// higher describe values constructed from analysis of one or more other <c>DataValues</c>.
	/// <para>
	/// The explicitly defined assignment of each value is mainly meant to be a hint of what
	/// the value will characterize. It does not have any technical function and can be altered at any time. Since
	/// the values are accessed by symbolic names anyway, is makes no difference for their
	/// usage.
	/// However, maintainers of a persistancy should take the most care in keeping the
	/// codes intact, since they are meant to describe the meaning of the single values and
	/// therefore a change would render the existing data collection unusable.</para>
	/// </remarks>
	public enum DataValue
	{
		/// <summary>
		/// Represents an unknown value.
		/// </summary>
		Unknown				= 0,
		/// <summary>
		/// Specifies the open value of the time interval specified by a data point.
		/// </summary>
		Open				= 1,
		/// <summary>
		/// Specifies the high value of the time interval specified by a data point.
		/// </summary>
		High				= 2,
		/// <summary>
		/// Specifies the low value of the time interval specified by a data point.
		/// </summary>
		Low					= 3,
		/// <summary>
		/// Specifies the close value of the time interval specified by a data point.
		/// </summary>
		Close				= 4,
		/// <summary>
		/// Specifies the last value of the time interval specified by a data point.
		/// </summary>
		/// <remarks>
		/// Typically specifies the same as <see cref="DataValue.Close"/>, but can
		/// also be used to denote a short, intraday interval.
		/// </remarks>
		Last				= 5,
		/// <summary>
		/// Specifies the count value of the time interval specified by a data point.
		/// </summary>
		/// <remarks>
		/// The count value typically specifies the number of bars in the time interval,
		/// e.g. how many ticks or bars are reflected by this bar.
		/// </remarks>
		Count				= 6,
		/// <summary>
		/// Specifies the volume value of the time interval specified by a data point.
		/// </summary>
		/// <remarks>
		/// The volume value typically specifies how many trades occurred in a
		/// specified time interval.
		/// </remarks>
		Volume				= 7,

		/// <summary>
		/// Specifies the settlement value of the time interval specified by a data point.
		/// </summary>
		/// <remarks>
		/// The settlement value specifies the exchange-defined price for settlement.
		/// </remarks>
		Settlement			= 8,

		/// <summary>
		/// Specifies the issue price value of the time interval specified by a data point.
		/// </summary>
		/// <remarks>
		/// The issue value specifies the initial exchange-defined issue price, for example of certificates, bonds or investment funds.
		/// </remarks>
		Issue				= 9,

		/// <summary>
		/// Specifies the redemption value of the time interval specified by a data point.
		/// </summary>
		/// <remarks>
		/// The redemption value specifies corrections of the initial exchange-defined issue price of certificates, bonds or investment funds due to withdrawals, capital increases, stock splits and reverse stock splits and similar corporate restructurings.
		/// </remarks>
		Redemption			= 10,

		/// <summary>
		/// Specifies the underlying trade identifier of the time interval specified by a data point.
		/// </summary>
		TradeIdentifier		= 11,



		/// <summary>
		/// Indicates that all values up to this point are intrinsic or raw data. Values beginning
		/// with this one are calculated indicators.
		/// </summary>
		Indicator			= 10000,
		/// <summary>
		/// Identifies the first value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		/// <remarks>
		/// As soon as Indicator01 is not enough to describe the data point, additional indicator
		/// values above the range of 10000 can be used. Thus, the <c>DataValue</c> enumeration
		/// provides indicator types 10000 up to 19999.
		/// <para>
		/// This value can also be used to define the value of an indicator series consisting of a single value. In such a case
		/// the value specifies that there is not further value and the indicator should be displayed
		/// in a single curve display.</para></remarks>
		Indicator01			= 10001,
		/// <summary>
		/// Identifies the second value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		Indicator02			= 10002,
		/// <summary>
		/// Identifies the third value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		Indicator03			= 10003,
		/// <summary>
		/// Identifies the fourth value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		Indicator04			= 10004,
		/// <summary>
		/// Identifies the fifth value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		Indicator05			= 10005,
		/// <summary>
		/// Identifies the sixth value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		Indicator06			= 10006,
		/// <summary>
		/// Identifies the seveth value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		Indicator07			= 10007,
		/// <summary>
		/// Identifies the eighth value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		Indicator08			= 10008,
		/// <summary>
		/// Identifies the ninth value of a indicator in a collection of multiple indicator values of a data point.
		/// </summary>
		Indicator09			= 10009,
		/// <summary>
		/// Specifies the value of an indicator signal.
		/// </summary>
		/// <remarks>
		/// Indicators signals are, for example, the result of the the buy and sell rules, show
		/// whether it is a buy or sell signal.
		/// </remarks>
		IndicatorSignal		= 10010,
		/// <summary>
		/// Identifies the open value of a candlestick indicator.
		/// </summary>
		IndicatorOpen		= 10011,
		/// <summary>
		/// Identifies the high value of a candlestick indicator.
		/// </summary>
		IndicatorHigh		= 10012,
		/// <summary>
		/// Identifies the low value of a candlestick indicator.
		/// </summary>
		IndicatorLow		= 10013,
		/// <summary>
		/// Identifies the close value of a candlestick indicator.
		/// </summary>
		IndicatorClose		= 10014,
		/// <summary>
		/// Identifies the value for a Renko brick.
		/// </summary>
		Renko				= 10015,
		/// <summary>
		/// Identifies the value for a kagi value.
		/// </summary>
		KagiValue			= 10016,
		/// <summary>
		/// Identifies the change value for a kagi value. The list of the kagi value line consists of tuples of kagi value and kagi chackge in this case.
		/// </summary>
		KagiChange			= 10017,
		/// <summary>
		/// Identifies the discrete spot values of a data point for a Point and figure indicator rendering.
		/// </summary>
		/// <remarks>
		/// This value can also be used to define the value of an indicator series consisting of a single value. In such a case
		/// the value specifies that there is not further value and the indicator should be displayed
		/// in a Point and figure indicator rendering.</remarks>
		PointAndFigure		= 10018,
		/// <summary>
		/// Identifies the discrete close values of a data point for a Three line break indicator rendering.
		/// </summary>
		/// <remarks>
		/// This value can also be used to define the value of an indicator series consisting of a single value. In such a case
		/// the value specifies that there is not further value and the indicator should be displayed
		/// in a Three line break indicator rendering.</remarks>
		ThreeLineBreak		= 10019,
		/// <summary>
		/// Identifies the value for a chrono bar.
		/// </summary>
		ChronoGraphics		= 10020,
	}
}
