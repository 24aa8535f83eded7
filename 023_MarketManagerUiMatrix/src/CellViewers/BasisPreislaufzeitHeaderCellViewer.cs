using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// Anzeige der Überschriften für den cyber-empfehlungen-viewer
    /// Alle Methoden werden von StandardHeaderCellViewer geerbt.
    /// </summary>
    public class BasisPreislaufzeitHeaderCellViewer : StandardHeaderCellViewer
    {

        /// <summary>
        /// Creates a new BasisPreislaufzeitHeaderCellViewer instance.
        /// </summary>
        public BasisPreislaufzeitHeaderCellViewer(Painters painter)
			:base(painter)
		{
		}

		/// <summary>
		/// Returns the text of cell.Value as string.
		/// </summary>
		/// <param name="cell"></param>
		/// <returns></returns>
		public override string GetCellText(MatrixCell cell)
		{
            if (cell.Value != null)
            {
                var temp = cell.Value.ToString();
                // The two-character sequence backslash-n in the header text becomes a real line
                // break, so headers can span several lines.
                return temp.Replace(@"\n", "\n");
            }
            else return "";
		}
   }
}
