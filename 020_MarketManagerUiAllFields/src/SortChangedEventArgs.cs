/*
 * Read-only event data pairing the sort criterion with the sort direction, both fixed in the
 * constructor and exposed to handlers without setters.
 */
using System;

namespace MarketManager.Ui.AllFields
{
    public class SortChangedEventArgs : EventArgs
    {
        SortCriterionType sortCriterion;

        public SortCriterionType SortCriterion
        {
            get { return sortCriterion; }
        }

        SortDirectionType sortDirection;

        public SortDirectionType SortDirection
        {
            get { return sortDirection; }
        }

        /// <summary>
        /// Arguments come criterion first, then direction.
        /// </summary>
        public SortChangedEventArgs(SortCriterionType sortCriterion, SortDirectionType sortDirection)
        {
            this.sortCriterion = sortCriterion;
            this.sortDirection = sortDirection;
        }
    }
}
