/*
 * Event data for a cell double-click that carries the clicked cell, the row's instrument and a
 * Handled flag that handlers can set to claim the click.
 */
using System;

namespace MarketManager.Ui.Quotelist.Cells
{
    public class CellClickedEventArgs : EventArgs
    {
        private object sender;
        bool handled = false;
        string instrument = string.Empty;

        public CellClickedEventArgs(object sender, string instrument, bool handled)
            
        {
            this.sender = sender;
            this.handled = handled;
            this.instrument = instrument;
        }

        /// <summary>
        /// The only writable property; a subscriber sets it to true so the raising code skips its
        /// default handling.
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        public string Instrument
        {
            get { return instrument; }
        }

        public object Sender
        {
            get { return sender; }
        }

    }
}
