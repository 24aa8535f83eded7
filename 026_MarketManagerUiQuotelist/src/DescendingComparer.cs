/*
 * Sorts in descending order by passing its arguments to Comparer.DefaultInvariant in swapped
 * order, so the comparison is culture-invariant and Compare(1, 2) returns a positive value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MarketManager.Core;

namespace MarketManager.Ui.Quotelist
{
    /// <summary>
    /// Vergleicht zwei Werte absteigend
    /// </summary>
    class DescendingComparer : IComparer
    {
        public DescendingComparer()
        {

        }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            int compareResult = 0;

            try
            {
                compareResult = Comparer.DefaultInvariant.Compare(y, x);
            }
            catch (Exception )
            {
                // Values that cannot be compared, such as two objects without IComparable, count
                // as equal instead of throwing.
                compareResult = 0;
            }

            return compareResult;
        }

        #endregion
    }
}
