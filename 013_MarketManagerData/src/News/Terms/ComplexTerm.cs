/*
 * Groups sub-terms under one Operator and keeps them in insertion order. Add appends a term and
 * Replace overwrites one slot; both throw on null. Enumeration walks the same list in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MarketManager.Data.News.Terms
{
    internal class ComplexTerm : ITerm, IEnumerable<ITerm>
    {
        private readonly Operator @operator;
        private readonly List<ITerm> subTerms = new List<ITerm>();

        internal ComplexTerm(Operator @operator)
        {
            this.@operator = @operator;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException outside the range 0 to Count-1.
        /// </summary>
        public ITerm this[int index]
        {
            get {
                return subTerms[index];
            }
        }

        public Operator Operator
        {
            get { return @operator; }
        }

        public int Count
        {
            get { return subTerms.Count; }
        }

        internal void Add(ITerm term)
        {
            if (term == null)
                throw new ArgumentNullException("term");

            subTerms.Add(term);
        }

        /// <summary>
        /// Only overwrites an existing position and never appends, so index must already be below
        /// Count.
        /// </summary>
        internal void Replace(int index, ITerm term)
        {
            if (term == null)
                throw new ArgumentNullException("term");

            subTerms[index] = term;
        }

        #region Implementation of IEnumerable<ITerm>

        public IEnumerator<ITerm> GetEnumerator()
        {
            return subTerms.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
