/*
 * Links an UltraCalendarCombo editor to a matrix cell. On close, the base CellEditor calls
 * HasValueChange to decide whether to write back. SetValueToCell then copies a picked DateTime
 * into the cell, or clears the cell when the combo holds some other value.
 */
using System;
using Infragistics.Win.UltraWinSchedule;
using System.Windows.Forms;
using MarketManager.Ui.Matrix.BaseComponents;

namespace MarketManager.Ui.Matrix.CellEditors
{
    public class CalendarCellEditor : CellEditor
    {
        /// <summary>
        /// The hosted control cast to the calendar combo. It is null while no editor is open or
        /// when the hosted control is of another type.
        /// </summary>
        public UltraCalendarCombo EditorControl
        {
            get
            {
                return this.Control as UltraCalendarCombo;
            }
        }

        private DateTime minDateTime = DateTime.MinValue;
        private DateTime maxDateTime = DateTime.MaxValue;
        private string nonValueText = "";
        private UltraCalendarInfo calendarInfo = null;

        public UltraCalendarInfo CalendarInfo
        {
            get { return calendarInfo; }
            set { calendarInfo = value; }
        }
        public CalendarCellEditor()
        {
        }

        protected override void SetValueToCell(Control control, MatrixCell cell)
        {
            UltraCalendarCombo cc = control as UltraCalendarCombo;
            // A null combo value leaves the cell untouched; any non-DateTime value clears it and
            // shows nonValueText instead.
            if (cc != null && cc.Value != null)
            {
                if (cc.Value is System.DateTime)
                {
                    cell.Value = (System.DateTime)cc.Value;
                }
                else
                {
                    cell.Value = null;
                    cell.Text = this.nonValueText;
                }
            }
        }

        /// <summary>
        /// Compares the open combo (read through EditorControl, not the control argument) with the
        /// cell. Two nulls mean no change, exactly one null means a change, and otherwise Equals
        /// decides; the same date on both sides gives false.
        /// </summary>
        internal override bool HasValueChange(Control control, MatrixCell cell)
        {
            if (EditorControl.Value == null && cell.Value == null)
            {
                return false;
            }
            else if (EditorControl.Value == null || cell.Value == null)
            {
                return true;
            }
            else
            {
                return !EditorControl.Value.Equals(cell.Value);
            }
        }

    }
}
