using System;
using System.Collections;
using System.Collections.Generic;
using Raldator.Common.Data.Util;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Represents a set of named categories.
	/// </summary>
	public interface ICategoryValues : IOneOnOneLookup<string, DateTime>, IEnumerable<KeyValuePair<DateTime, string>>
	{
		/// <summary>
		/// Gets a collection containing the category values in the data series.
		/// </summary>
		ICollection<string> StringValues { get; }
		
		/// <summary>
		/// Gets a collection containing the time stamps in the data series.
		/// </summary>
		ICollection<DateTime> DateTimeValues { get; }
		
		/// <summary>
		/// Gets the time stamp associated with the specified category value.
		/// </summary>
		/// <param name="stringKey">The category value to look up.</param>
		DateTime this[string stringKey] { get; }
		
		/// <summary>
		/// Gets the category value associated with the specified time stamp.
		/// </summary>
		/// <param name="dateTimeKey">The time stamp to look up.</param>
		string this[DateTime dateTimeKey] { get; }

		/// <summary>
		/// Adds a new category with the specified category value and time stamp to the data series.
		/// </summary>
		/// <param name="stringValue">The category value of the category to add.</param>
		/// <param name="dateTimeValue">The time stamp of the category to add.</param>
		/// <remarks>
		/// Either the category value or the dateTimeStamp must not already exist for another category.
		/// </remarks>
		void Add(string stringValue, DateTime dateTimeValue);

		/// <summary>
		/// Adds the specified category to the data series.
		/// </summary>
		/// <param name="item">A <see cref="KeyValuePair{String, DateTime}">category pair</see> item representing the category to add.</param>
		/// <remarks>
		/// Either the category value or the dateTimeStamp must not already exist for another category.
		/// </remarks>
		void Add(KeyValuePair<string, DateTime> item);

		/// <summary>
		/// Adds a new category with the specified category value and time stamp to the data series.
		/// </summary>
		/// <param name="stringValue">The category value of the category to add.</param>
		/// <param name="dateTimeValue">The time stamp of the category to add.</param>
		/// <remarks>
		/// Either the category value or the dateTimeStamp must not already exist for another category.
		/// </remarks>
		void Add(DateTime dateTimeValue, string stringValue);

		/// <summary>
		/// Adds the specified category to the data series.
		/// </summary>
		/// <param name="item">A <see cref="KeyValuePair{DateTime, String}">category pair</see> item representing the category to add.</param>
		/// <remarks>
		/// Either the category value or the dateTimeStamp must not already exist for another category.
		/// </remarks>
		void Add(KeyValuePair<DateTime, string> item);

		/// <summary>
		/// Determines whether the data series contains a category with the specified category value.
		/// </summary>
		/// <param name="stringValue">The category value to locate in the data series.</param>
		bool Contains(string stringValue);

		/// <summary>
		/// Determines whether the data series contains the specified element.
		/// </summary>
		/// <param name="item">A <see cref="KeyValuePair{String, DateTime}">category pair</see> item representing the category to locate in the data series.</param>
		bool Contains(KeyValuePair<string, DateTime> item);

		/// <summary>
		/// Determines whether the data series contains a category with the specified time stamp.
		/// </summary>
		/// <param name="dateTimeValue">The time stamp to locate in the data series.</param>
		bool Contains(DateTime dateTimeValue);

		/// <summary>
		/// Determines whether the data series contains the specified element.
		/// </summary>
		/// <param name="item">A <see cref="KeyValuePair{DateTime, String}">category pair</see> item representing the category to locate in the data series.</param>
		bool Contains(KeyValuePair<DateTime, string> item);

		/// <summary>
		/// Removes the category with the specified category value from the data series.
		/// </summary>
		/// <param name="stringValue">The category value of the category.</param>
		bool Remove(string stringValue);

		/// <summary>
		/// Removes the specified category from the data series.
		/// </summary>
		/// <param name="item">A <see cref="KeyValuePair{String, DateTime}">category pair</see> item representing the category to remove.</param>
		bool Remove(KeyValuePair<string, DateTime> item);

		/// <summary>
		/// Removes the category with the specified time stamp from the data series.
		/// </summary>
		/// <param name="dateTimeValue">The time stamp of the category.</param>
		bool Remove(DateTime dateTimeValue);

		/// <summary>
		/// Removes the specified category from the data series.
		/// </summary>
		/// <param name="item">A <see cref="KeyValuePair{DateTime, String}">category pair</see> item representing the category to remove.</param>
		bool Remove(KeyValuePair<DateTime, string> item);

		/// <summary>
		/// Gets the time stamp associated with the specified category value.
		/// </summary>
		/// <param name="stringKey">The category value whose time stamp value to look up.</param>
		/// <param name="dateTimeValue">When this method returns, contains the time stamp associated with the specified category value, if the category value is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
		bool TryGetValue(string stringKey, out DateTime dateTimeValue);

		/// <summary>
		/// Gets the category value associated with the specified time stamp.
		/// </summary>
		/// <param name="dateTimeKey">The time stamp whose category value value to look up.</param>
		/// <param name="stringValue">When this method returns, contains the category value associated with the specified time stamp, if the time stamp is found; otherwise, the default value for the type of the value parameter. This parameter is passed uninitialized.</param>
		bool TryGetValue(DateTime dateTimeKey, out string stringValue);
	}
}
