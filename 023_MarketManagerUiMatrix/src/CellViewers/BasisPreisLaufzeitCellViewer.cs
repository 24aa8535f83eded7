using System;

using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellViewers
{
    /// <summary>
    /// Ausgabe aller Werte für BasisPreisLaufzeitCellViewer
    /// </summary>
    public class BasisPreisLaufzeitCellViewer : CellViewer
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="painter">die PainterCollection</param>
        public BasisPreisLaufzeitCellViewer(Painters painter)
            : base(painter)
        { }

        /// <summary>
        /// Ausgabe des MatrixCell-Wertes als String
        /// </summary>
        /// <param name="cell">die MatrixCell</param>
        /// <returns>eben diesen Wert als string</returns>
        public override string GetCellText(MatrixCell cell)
        {
            string result = string.Empty;
            // Only ValueCells with a value produce text; all other cells produce an empty string.
            if ((cell is ValueCell) && (cell.Value != null))
            {
                // A NumericField without a valid value is not formatted by the base viewer and
                // falls through to ToString.
                if ((cell.Value is NumericField) && ((cell.Value as NumericField)).HasValidValue)
                    result = base.GetCellText(cell);
                else if (cell.Value is DateTime)
                {
                    var temp = Convert.ToDateTime(cell.Value);
                    result = temp.ToShortDateString();
                }
                else if (cell.Value is decimal)
                {
                    // The application number format is used when settings exist; otherwise "n"
                    // formats with the current culture.
                    if (AppUtils.Settings != null)
                        result = ((decimal)cell.Value).ToString("n", AppUtils.Settings.NumberFormatInfo);
                    else
                        result = ((decimal)cell.Value).ToString("n");
                }
                else
                    result = cell.Value.ToString();
            }
            return result;
        }

        /// <summary>
        /// Gets the PainterColors.
        /// </summary>
        /// <param name="cell">the MatrixCell</param>
        /// <returns>EnabledActiveColor if the row of the cell is selected, else EnabledBackgroundColor</returns>
        internal override PainterColors GetPainterColors(MatrixCell cell)
        {
            // Only ValueCells can take the selected-row colour; other cells always get the
            // background colour.
            if (((cell is ValueCell) && (((ValueCell)cell).Row.IsSelected)))
                return PainterColors.Selection;
            else
                return PainterColors.Default;
        }
    }
}
