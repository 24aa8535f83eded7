using System;
using System.Collections.Generic;
using Galsato.DataAnalyticsXL.Data.Web.Data;

namespace Galsato.DataAnalyticsXL.Data.Web.Events
{
	/// <summary>
	/// Event args for <see cref="IDataFacade.IntradayAggregatedCompleted"/>.
	/// </summary>
	public class IntradayAggregatedCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// The list is stored as passed, without a copy, and may be null. Any change a handler
		/// makes shows in every other handler.
		/// </summary>
		private List<IntradayAggregatedData> values;
		/// <summary>
		/// Lets the caller match this completion to the request that started it. Handlers may
		/// replace it through the setter.
		/// </summary>
		private object userObject;

		/// <summary>
		/// Gets the success results.
		/// </summary>
		public List<IntradayAggregatedData> Values
		{
			get { return values; }
		}

		/// <summary>
		/// Gets/sets the user-defined object that qualifies or contains information about this asynchronous operation.
		/// </summary>
		public object UserObject
		{
			get { return userObject; }
			set { userObject = value; }
		}

		/// <summary>
		/// Constructor of <see cref="IntradayAggregatedCompletedEventArgs"/>.
		/// </summary>
		/// <param name="values">Result value.</param>
		/// <param name="userObject">User object.</param>
		public IntradayAggregatedCompletedEventArgs(List<IntradayAggregatedData> values,
																object userObject)
		{
			this.values = values;
			this.userObject = userObject;
		}
	}
}
