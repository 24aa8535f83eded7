/*
 * A CellEditor that does nothing: it shows no control, writes nothing back to the cell and always
 * reports that the value is unchanged.
 */
using System.Windows.Forms;
using MarketManager.Ui.Matrix.BaseComponents;
namespace MarketManager.Ui.Matrix.CellEditors
{
    public class DummyCellEditor : CellEditor
    {
        public DummyCellEditor()
        {
        }

        public override void ShowEditor(Control parentControl, MatrixCell cell)
        {

        }
        public override void CloseControl()
        {
        }

        protected override void SetValueToCell(Control control, MatrixCell cell)
        {
        }

        internal override bool HasValueChange(Control parentControl, MatrixCell cell)
        {
            return false;
        }
    }
}
