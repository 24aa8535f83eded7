/*
 * Wraps a single flag telling whether an input came from the toolbar, and the flag stays writable
 * after construction.
 */
using Infragistics.Win;

namespace MarketManager.Ui.DataObjects
{
    public class InputFromToolbar
    {
        private bool inputFromToolbar = false;

        public InputFromToolbar(bool inputFromToolbar)
        {
            this.inputFromToolbar = inputFromToolbar;
        }

        public bool InputIsFromToolbar
        {
            get { return inputFromToolbar; }
            set { this.inputFromToolbar = value; }
        }
    }
}
