using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDock;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Common;

namespace MarketManager.Ui.Controls
{
    /// <summary>
    /// Enhances the infragistics grid with the additional header.
    /// </summary>
    public class AdditionalGrid : UltraGrid
    {
        /// <summary>
        /// The grid does nothing with these cells itself. Callers fill and read this list directly,
        /// and the getter always returns the same instance.
        /// </summary>
        List<UltraGridCell> additionalHeader = new List<UltraGridCell>();

        public AdditionalGrid()
            :base()
        {

        }
        /// <summary>
        /// Gets the additional headers
        /// </summary>
        public List<UltraGridCell> AdditionalHeader
        {
            get { return additionalHeader; }
        }
    }
}
