/*
 * A GridControl subclass that only adds a CanHighlight flag, defaulting to false; nothing shown
 * here reads the flag.
 */
using System.Windows.Forms;
using Xceed.Grid;

namespace MarketManager.Ui.Look.Controls

{
    public class ThemeXceedGrid : GridControl
    {
        private bool canHighlight = false;

        public bool CanHighlight 
        {
            get { return canHighlight; }
            set { canHighlight = value; }
            
        }
        public ThemeXceedGrid()
            : base()
        {
            
        }
    }
}
