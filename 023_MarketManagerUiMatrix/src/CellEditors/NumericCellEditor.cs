/*
 * Commits the value of an UltraNumericEditor to a cell and compares the two to detect edits. With
 * NumericType Double, only a non-NaN double is stored, and anything else, including NaN or null,
 * clears the cell to null; other numeric types store the editor value unchanged.
 */
using MarketManager.Ui.Matrix.BaseComponents;
using System;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look.Controls;


namespace MarketManager.Ui.Matrix.CellEditors
{
	public class NumericCellEditor : CellEditor
	{
        private string _maskInput = "";
        public string MaskInput
        {
            get { return _maskInput; }
            set { _maskInput = value; }
        }

        private NumericType _numericType = NumericType.Double;
        public NumericType NumericType
        {
            get { return _numericType; }
            set { _numericType = value; }
        }

        public UltraNumericEditor EditorControl
		{
			get	{ return Control as UltraNumericEditor; }
		}    
        
        // Methods
        public NumericCellEditor()
        {
        }

        protected override void SetValueToCell(Control control, MatrixCell cell)
        {
            object value = (control as UltraNumericEditor).Value;
            if (_numericType == NumericType.Double)
            {
                if (value is double && !double.IsNaN((double)value))
                {
                    cell.Value = (control as UltraNumericEditor).Value;
                }
                else
                {
                    cell.Value = null;
                }
            }
            else
            {
                cell.Value = value;
            }
        }

        /// <summary>
        /// Both null means unchanged and exactly one null means changed; otherwise Equals on the
        /// boxed values decides, so editor 2.5 against cell 2.5 gives false, while a double 2
        /// against an int 2 gives true.
        /// </summary>
        internal override bool HasValueChange(Control control, MatrixCell cell)
        {
            if (EditorControl.Value == null && cell.Value == null)
                return false;
            else if (EditorControl.Value == null || cell.Value == null)
                return true;
            return !EditorControl.Value.Equals(cell.Value);
        }

    }
}
