using System;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Event arguments for a search request
    /// </summary>
    public class DoSearchEventArgs : EventArgs
    {
        /// <summary>
        /// Only the constructor sets this, so every handler sees the same term.
        /// </summary>
        private string term;
        /// <summary>
        /// Term being searched
        /// </summary>
        public string Term
        {
            get
            {
                return term;
            }
        }

        /// <summary>
        /// Stored as passed with no null or empty check, so handlers must cope with either.
        /// </summary>
        public DoSearchEventArgs(string term)
        {
            this.term = term;
        }

    }
}
