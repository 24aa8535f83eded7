/*
 * Event data with one read-only flag, set only through the constructor, telling handlers whether
 * search is now enabled.
 */
using System;

namespace MarketManager.Ui.Search
{
    public class SearchEnabledChangedEventArgs : EventArgs
    {
        private bool searchEnabled;

        public SearchEnabledChangedEventArgs(bool searchEnabled)
        {
            this.searchEnabled = searchEnabled;
        }

        public bool SearchEnabled
        {
            get { return searchEnabled; }
        }
    }
}
