/*
 * Hosts an Infragistics calendar combo as the editor for one matrix cell and keeps the two values
 * in step. User edits reach the cell through ValueChanged and SetCellValue, and Paint pushes the
 * cell's value back into the combo and places it over the cell. Both paths paint the combo red
 * when there is no date and white when there is one.
 */
using Raldator.Gdi;
using Infragistics.Win.UltraWinSchedule;
using MarketManager.Ui.Matrix.BaseComponents;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.CellViewers
{
    public class CalendarBoxCellViewer : ControlCellViewer
	{
		public UltraCalendarCombo CalendarCombo { get { return calendarCombo; } }
		private UltraCalendarCombo calendarCombo = null;


		public CalendarBoxCellViewer(Painters painters, Control parentControl, MatrixCell cell) : base(painters, parentControl, cell)
		{
			calendarCombo = new UltraCalendarCombo();
			calendarCombo.NullDateLabel = "(none)";
			calendarCombo.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			calendarCombo.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
			calendarCombo.DropDownAppearance.BackColor = System.Drawing.Color.White;
			Control = calendarCombo;
			
			calendarCombo.ValueChanged += new System.EventHandler(this.calendarCombo_ValueChanged);
		}

		private void calendarCombo_ValueChanged(object sender, EventArgs e)
		{ SetCellValue(); }

		protected override void SetCellValue()
		{
            
			// Null and DBNull both count as "no date" and are stored in the cell as plain null,
			// which is the only empty case Paint checks for.
			if (calendarCombo.Value == null || calendarCombo.Value is DBNull)
			{
				Cell.Value = null;
                calendarCombo.Appearance.BackColor = Color.Red;
			}
			else
			{
				Cell.Value = calendarCombo.Value;
				calendarCombo.Appearance.BackColor = Color.White;
            }
		}

		protected internal override void Paint(MatrixCell cell, GdiGraphics graphics)
		{
            if(cell.Value != null)
            {
                // The cell value is cast straight to DateTime, so any non-null value put in this
                // cell must be a DateTime.
                calendarCombo.Value = (DateTime)cell.Value;
                calendarCombo.Appearance.BackColor = Color.White;
            }
            else
            {
                calendarCombo.Value = null;
                calendarCombo.Appearance.BackColor = Color.Red;
            }
            // Location is set after Bounds, so the size comes from RelativeRectangle and the final
            // position from RelativeLocation.
            calendarCombo.Bounds = (Rectangle)cell.RelativeRectangle;
			calendarCombo.Location = cell.RelativeLocation;
			calendarCombo.Visible = true;
		}

		#region Implements IDisposable

		public override void Dispose()
		{
			// Removing the handler with a new delegate works because delegates for the same method
			// and target compare equal.
			calendarCombo.ValueChanged -= new System.EventHandler(this.calendarCombo_ValueChanged);

			base.Dispose();
		}

		#endregion

		#region Implements ICloneable

		public override object Clone()
		{
			// The copy is built on the same painters, parent control and cell, and SetProperties
			// is then given it to carry over the remaining settings.
			CalendarBoxCellViewer cell  = new CalendarBoxCellViewer(PainterCollection, ParentControl, Cell);
			SetProperties(cell);
			return cell;
		}

		#endregion
	}
}
