/*
 * Orders AllValue or AllValueExtended items by their time field, choosing the cast from x's
 * runtime type; any other type compares as equal.
 */
using System;
using System.Collections.Generic;

namespace Galsato.DataAnalyticsXL.Data.Web.Helper
{
	internal class TradeValuesComparer<T> : IComparer<T>
	{
		public int Compare(T x, T y)
		{
			// x must be non-null, and y must be the same type as x.
			Type type = x.GetType();
			if (type.Equals(typeof(AllValue)))
			{
				AllValue allValue = (AllValue)Convert.ChangeType(x, typeof(AllValue));
				return allValue.time.CompareTo(((AllValue)Convert.ChangeType(y, typeof(AllValue))).time);
			}
			if (type.Equals(typeof(AllValueExtended)))
			{
				AllValueExtended allValueExtended = (AllValueExtended)Convert.ChangeType(x, typeof(AllValueExtended));
				return allValueExtended.time.CompareTo(((AllValueExtended)Convert.ChangeType(y, typeof(AllValueExtended))).time);
			}
			return 0;
		}
	}
}
