/*
 * Plain text editor: it opens on the text that the cell's viewer displays for the cell, and
 * committing stores the edited string as the cell's Value.
 */
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Matrix.BaseComponents;
using System;
using System.Windows.Forms;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using Infragistics.Win.UltraWinGrid;

namespace MarketManager.Ui.Matrix.CellEditors
{
    public class TextCellEditor: CellEditor
    {
        public TextCellEditor() : base()
        { }

        public UltraTextEditor EditorControl
        {
            get { return Control as UltraTextEditor; }
        }

        public override void ShowEditor(Control parentControl, MatrixCell cell)
        {
            UltraTextEditor uiEditor = new UltraTextEditor();
            uiEditor.Text = cell.CellViewer.GetCellText(cell);
            uiEditor.AutoSize = false;
            AppearanceUtil.ApplyAppearance(uiEditor, cell.GetAppearance());
            ActivateControlCore(parentControl, uiEditor, cell);
        }

        protected override void SetValueToCell(Control control, MatrixCell cell)
        {
            cell.Value = (control as UltraTextEditor).Text;
        }
        /// <summary>
        /// Both null means unchanged and exactly one null means changed; otherwise the string is
        /// compared with Equals, so a non-string cell value such as the int 5 against the text "5"
        /// counts as changed.
        /// </summary>
        internal override bool HasValueChange(Control control, MatrixCell cell)
        {
            if (EditorControl.Text == null && cell.Value == null)
                return false;
            else if (EditorControl.Text == null || cell.Value == null)
                return true;
            return !EditorControl.Text.Equals(cell.Value);
        }
    }
}
