using System;

namespace Raldator.Common.Data
{
	/// <summary>
	/// Defines a list of time stamps.
	/// </summary>
	public interface ITimeStampList
	{
		#region Properties

		/// <summary>
		/// Gets an object for synchronizing access to the time stamp list.
		/// </summary>
		/// <returns>The object used for synchronizing access to the time stamp list.</returns>
		object SyncRoot
		{
			// Lock this across reading Count and calling GetTimeStamp so the index stays valid
			// while the list changes.
			get;
		}

		/// <summary>
		/// Gets the number of time stamps in the list.
		/// </summary>
		int Count
		{
			// GetTimeStamp accepts indexes from 0 to Count - 1.
			get;
		}

		#endregion

		#region Method

		/// <summary>
		/// Gets the time stamp for the specified index.
		/// </summary>
		DateTime GetTimeStamp(int index);

		#endregion
	}
}
