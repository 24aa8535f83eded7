using System;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Defines how to access data series items by comparing a DateTime value.
	/// </summary>
	public enum TimeStampMatchType
	{
		/// <summary>
		/// Default behavior.
		/// </summary>
		Default = 0,

		/// <summary>
		/// Find only exactly matched values.
		/// </summary>
		Exact = 1,

		/// <summary>
		/// <para>Find exactly matched or the last closest time stamps.</para>
		/// <para>Throws an exception when the search time stamp value is less than the first stored item in the list (<b>ArgumentOutOfRangeException</b>).</para>
		/// </summary>
		Earlier = 2,

		/// <summary>
		/// <para>Find exactly matched or the next closest time stamps.</para>
		/// <para>Throws an exception when the search time stamp value is greater than the last stored item in the list (<b>ArgumentOutOfRangeException</b>).</para>
		/// </summary>
		Later = 4,

		/// <summary>
		/// <para>Find exactly matched or the last closest time stamps.</para>
		/// <para>Throws no exception</para>
		/// </summary>
		ExactOrEarlier = 3,

		/// <summary>
		/// <para>Find exactly matched or the next closest time stamps.</para>
		/// <para>Throws no exception</para>
		/// </summary>
		ExactOrLater = 5,
	}
}
