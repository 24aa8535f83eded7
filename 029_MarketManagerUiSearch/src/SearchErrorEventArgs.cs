using System;

namespace MarketManager.Ui.Search
{
	/// <summary>
	/// Event data for an error that occurred during a search.
	/// </summary>
	public class SearchErrorEventArgs : EventArgs

	{
        /// <summary>
        /// Keeps the Error produced in the search
        /// </summary>
		private Error error;

        /// <summary>
        /// Constructor: Creates SearchErrorEventArgs.
        /// </summary>
        /// <param name="error">The error produced in the search.</param>
        public SearchErrorEventArgs(Error error)
		{
			// The error is kept as given and can be null.
			this.error = error;
		}

        /// <summary>
        /// Error-Property For Readonly usage.
        /// </summary>
		public Error Error
		{
			get { return error; }
		}
	}
}
