/*
 * Opens the editors of a complex cell's child cells in the same parent, and has no value of its
 * own to commit.
 */
using System.Windows.Forms;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellEditors
{
    public class ComplexCellEditor : CellEditor
    {
        public ComplexCellEditor()
        {
        }

        public override void ShowEditor(Control parentControl, MatrixCell cell)
        {
            ComplexCell cellComplex = cell as ComplexCell;
            //wenn komplexe Zelle
            if (cellComplex != null)
            {
                // Children without an editor are skipped; each child editor places and closes its
                // own control.
                foreach (MatrixCell cellChild in cellComplex.Cells)
                {
                    if (cellChild.CellEditor != null)
                    { 
                        cellChild.CellEditor.ShowEditor(parentControl, cellChild);
                    }
                }
            }
            else
            {
                base.ShowEditor(parentControl, cell);
            }
        }

        public override void CloseControl()
        {
            base.CloseControl();
        }

        protected override void SetValueToCell(Control control, MatrixCell cell)
        {
        }

        /// <summary>
        /// Always false, so value events come only when OnlyValueChange is false, and
        /// SetValueToCell is never reached.
        /// </summary>
        internal override bool HasValueChange(Control control, MatrixCell cell)
        {
            return false;
        }
    }
}
