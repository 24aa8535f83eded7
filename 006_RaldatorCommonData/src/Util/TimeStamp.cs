using System;

namespace Raldator.Common.Data.Util
{
	/// <summary>
	/// Represents a class with utility methods to deal with <see cref="DateTime"/> values.
	/// </summary>
	public class TimeStamp
	{
		private TimeStamp()
		{ }

		/// <summary>
		/// Performs a binary search on the specified <see cref="ITimeStampList"/> for the given time stamp value to find the appropriate match type.
		/// </summary>
		/// <param name="list">The <see cref="ITimeStampList"/> to search.</param>
		/// <param name="timeStamp">The time stamp to search for.</param>
		/// <param name="matchType">The match type to find.</param>
		/// <param name="exactMatch">When this method returns, determines if an exact match was found.</param>
		/// <returns>System.Int32.</returns>
		public static int Find(ITimeStampList list, DateTime timeStamp, TimeStampMatchType matchType, out bool exactMatch)
		{
			// Searches the whole list; an empty list returns -1.
			return Find(list, timeStamp, matchType, out exactMatch, 0, list.Count - 1);
		}

		/// <summary>
		/// Performs a binary search on a specified range of items of a <see cref="ITimeStampList"/> for a given time stamp value to find the appropriate match type.
		/// </summary>
		/// <param name="list">The <see cref="ITimeStampList"/> to search.</param>
		/// <param name="timeStamp">The time stamp to search for.</param>
		/// <param name="matchType">The match type to find.</param>
		/// <param name="exactMatch">When this method returns, determines if an exact match was found.</param>
		/// <param name="firstIndex">The starting index of the range to search.</param>
		/// <param name="lastIndex">The ending index of the range to search.</param>
		/// <returns>System.Int32.</returns>
		public static int Find(ITimeStampList list, DateTime timeStamp, TimeStampMatchType matchType, out bool exactMatch, int firstIndex, int lastIndex)
		{
			// Returns -1 when the list is empty or the range falls outside the list. Requires
			// timestamps sorted ascending.
			exactMatch = false;

			if (list.Count == 0 || firstIndex < 0 || lastIndex > list.Count - 1)
			{
				return -1;
			}

			int low = firstIndex;
			int high = lastIndex;
			int mid = -1;
			DateTime lowValue = list.GetTimeStamp(low);
			DateTime highValue = list.GetTimeStamp(high);

			// The range ends are checked first. -1 in low or high means there is no neighbour on
			// that side.
			if (timeStamp == highValue)
			{
				exactMatch = true;
				mid = high;
				high = -1;
				low = mid - 1;
				if (low < 0)
				{
					low = -1;
				}
			}
			else if (timeStamp == lowValue)
			{
				exactMatch = true;
				mid = low;
				low = -1;
				high = mid + 1;
				// The upper neighbour is checked against Count, not Count - 1, so mid + 1 can
				// equal Count when lowValue matches at the last index.
				if (high > list.Count)
				{
					high = -1;
				}
			}
			else if (timeStamp > highValue)
			{
				mid = -1;
				low = high;
				high = -1;
			}
			else if (timeStamp < lowValue)
			{
				mid = -1;
				high = low;
				low = -1;
			}
			else
			{
				while (low < high)
				{
					// Midpoint written this way so low + high cannot overflow int.
					mid = low + ((high - low) / 2);
					DateTime midValue = list.GetTimeStamp(mid);

					if (midValue > timeStamp)
					{
						// If the bounds stop moving, no exact match exists; low and high are then
						// the neighbours that bracket the stamp.
						if (high == mid)
						{
							mid = -1;
							break;
						}
						high = mid;
					}
					else if (midValue < timeStamp)
					{
						if (low == mid)
						{
							mid = -1;
							break;
						}
						low = mid;
					}
					else
					{
						exactMatch = true;

						low = mid - 1;
						high = mid + 1;
						if (high >= list.Count)
						{
							high = -1;
						}
						break;
					}
				}
			}

			switch (matchType)
			{
				case TimeStampMatchType.Default:
					if (mid >= 0)
					{
						return mid;
					}
					else
					{
						if (low == -1)
						{
							return high;
						}
						else if (high == -1)
						{
							return low;
						}
						else
						{
							// Both differences are distances to the target; the nearer neighbour
							// is returned, and low on a tie.
							long lowDiff = timeStamp.Ticks - list.GetTimeStamp(low).Ticks;
							long highDiff = list.GetTimeStamp(high).Ticks - timeStamp.Ticks;
							return lowDiff <= highDiff ? low : high;
						}
					}
				case TimeStampMatchType.Exact: return mid;
				case TimeStampMatchType.Earlier: return low;
				case TimeStampMatchType.Later: return high;
				case TimeStampMatchType.ExactOrEarlier: return mid > -1 ? mid : low;
				case TimeStampMatchType.ExactOrLater: return mid > -1 ? mid : high;
				// Any other enum value throws rather than returning an index.
				default: throw new ApplicationException("Invalid case in TimeStamp.Find().");
			}
		}
	}
}
