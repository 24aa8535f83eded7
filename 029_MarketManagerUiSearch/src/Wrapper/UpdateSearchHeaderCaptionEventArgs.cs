/*
 * Event data carrying the text for a search header caption, fixed at construction and read through
 * HeaderText.
 */
using System;

namespace MarketManager.Ui.Search.Wrapper
{
    public class UpdateSearchHeaderCaptionEventArgs : EventArgs
    {
        private String headerText = null;

        public UpdateSearchHeaderCaptionEventArgs(String headerText)
        {
            this.headerText = headerText;
        }

        public String HeaderText
        {
            get { return this.headerText; }
        }
    }
}
