/*
 * Event data giving the tooltip cell that a tooltip was shown for, and a Handled flag that
 * handlers can change. The cell is fixed when the object is built.
 */
using System;


namespace MarketManager.Ui
{
    public class ToolTipShowedEventArgs : EventArgs
    {
        private bool handled = false;
        /// <summary>
        /// Set only by the constructor and exposed read-only through ToolTipCell.
        /// </summary>
        private ITooltipCell cell = null;

        public ToolTipShowedEventArgs(ITooltipCell cell, bool handled)
        {
            this.handled = handled;
            this.cell = cell;
        }

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public ITooltipCell ToolTipCell
        {
            get
            {
                return cell;
            }
        }
    }
}
