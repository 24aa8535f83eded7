/*
 * Carries the new Mode to handlers of a view-mode change; the value is fixed at construction and
 * exposed read-only.
 */
using System;

namespace MarketManager.Ui.Quotelist.Options
{
    public class ViewModeChangedEventArgs : EventArgs
    {
        private Mode viewMode;

        public ViewModeChangedEventArgs(Mode viewMode)
        {
            this.viewMode = viewMode;
        }

        public Mode ViewMode
        {
            get
            {
                return viewMode;
            }
        }

    }
}
