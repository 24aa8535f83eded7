using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Ui.Matrix.CellViewers;
using MarketManager.Ui.Look;
using MarketManager.Data.Fields;
using Raldator.Gdi;

namespace MarketManager.Ui.Matrix.BaseComponents
{
	/// <summary>
	/// This is a base class for all value cells which want to handle a combo dropdown
	/// </summary>
	public class DropDownComboCell : ValueCell
	{
		#region member variables
		/// <summary>
		/// Referenz to an instance of a cell editor for the combobox dropdown
		/// </summary>
		protected UltraComboCellViewer comboCellViewer = null;
		/// <summary>
		/// our static instance of the comboBox warning image
		/// </summary>
		protected static Image comboBoxWarnImage;
		#endregion

		#region constructor & disposal
		/// <summary>
		/// default constructor
		/// </summary>
		public DropDownComboCell(){}

		/// <summary>
		/// Disposes the underlying cell viewers
		/// </summary>
		public override void Dispose()
		{
			// The viewer is disposed and the reference cleared before the base dispose, so a
			// repeated Dispose skips it.
			if( comboCellViewer != null )
			{
				comboCellViewer.Dispose();
				comboCellViewer = null;
			}
			base.Dispose ();  
		}
		#endregion

		#region public accessable methods
		#region User interface methods
		/// <summary>
		/// Does NOTHING. Should be overridden in derived classes
		/// </summary>
		/// <returns></returns>
		public override bool ToggleCellViewerAtCursor()
		{			
			// Only defers to the base; derived cells override this to open the combo viewer.
			return base.ToggleCellViewerAtCursor();
		}
		#endregion
		#endregion
	}
}
