/*
 * Walks a NewsSearchParameter chain from its root through the Next links, yielding the root first
 * and reading each Next only when it is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MarketManager.Data.News
{
    public class NewsSearchParameterEnumerator : IEnumerator<NewsSearchParameter>
    {
        public NewsSearchParameter Current
        {
            get
            {
                if (this.invalid)
                {
                    throw new InvalidOperationException();
                }
                return this.current;
            }
        }

        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        internal NewsSearchParameterEnumerator(NewsSearchParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            this.root = parameter;
        }

        /// <summary>
        /// A fresh or reset enumerator yields the root first, which the constructor guarantees is
        /// non-null. After the last element it turns invalid, and MoveNext and Current throw until
        /// Reset; before the first MoveNext, Current returns null.
        /// </summary>
        public bool MoveNext()
        {
            if (this.invalid)
            {
                throw new InvalidOperationException();
            }
            if (this.current == null)
            {
                this.current = this.root;
                return true;
            }
            if (this.current.Next != null)
            {
                this.current = this.current.Next;
                return true;
            }
            this.invalid = true;
            return false;
        }

        public void Reset()
        {
            this.current = null;
            this.invalid = false;
        }

        NewsSearchParameter root;
        NewsSearchParameter current;
        bool invalid;
    }
}
