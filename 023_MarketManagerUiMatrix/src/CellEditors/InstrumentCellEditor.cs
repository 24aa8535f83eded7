/*
 * Text editor for a cell's instrument code: input is shown in upper case, the initial text falls
 * back to the row's instrument for a ValueCell when the cell has none, and committing writes the
 * upper-cased text to cell.Instrument instead of cell.Value.
 */
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Look;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.CellEditors
{
    public class InstrumentCellEditor : TextCellEditor
    {
        public InstrumentCellEditor()
            : base()
        { }

        public override void ShowEditor(Control parentControl, MatrixCell cell)
        {
            UltraTextEditor uiEditor = new UltraTextEditor();
            uiEditor.CharacterCasing = CharacterCasing.Upper;
            uiEditor.Text = string.IsNullOrEmpty(cell.Instrument) ?
                (cell is ValueCell) ? ((ValueCell)cell).Row.Instrument : "" : cell.Instrument;
            uiEditor.AutoSize = false;
            AppearanceUtil.ApplyAppearance(uiEditor, cell.GetAppearance());
            ActivateControlCore(parentControl, uiEditor, cell);
        }

        protected override void SetValueToCell(Control control, MatrixCell cell)
        {
            cell.Instrument = (control as UltraTextEditor).Text.ToUpper();
        }
    }
}
