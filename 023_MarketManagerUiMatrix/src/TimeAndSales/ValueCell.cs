/*
 * A data cell of the time-and-sales table, placed where a Row and a ColumnHeader cross; its
 * absolute and relative position and size come from those two. Each typed setter stores the raw
 * value in CellValue and builds Text from the column's Format, or from a fixed display style when
 * Format is empty. SetChangeType compares a new value with the old one and records up, down or
 * neutral, which the viewer uses to choose the field-change painter. Setting StringLength can also
 * raise the column's StringLength, so the column follows its longest cell.
 */
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;
using System;
using System.Drawing;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class ValueCell : Cell
    {
        #region Members

        private Row row = null;
        private ColumnHeader column = null;

        #endregion Members

        #region Public Properties

        public int AbsoluteBottom
        {
            // The bottom edge is the row's top plus its height: a row at Y 40 with a height of 18
            // gives 58.
            get { return this.row.AbsoluteLocation.Y + this.row.Height; }
        }

        public int AbsoluteRight
        {
            get { return this.column.AbsoluteLocation.X + this.column.Width; }
        }

        public int AbsoluteTop
        {
            get { return this.row.AbsoluteLocation.Y; }
        }

        public int AbsoluteLeft
        {
            get { return this.column.AbsoluteLocation.X; }
        }

        public Rectangle RelativeRectangle
        {
            // The whole cell area in relative coordinates: x comes from the column, y from the
            // row, and the size is the column width by the row height.
            get { return new Rectangle(this.RelativLeft, this.RelativeTop, this.column.Width, this.row.Height); }
        }

        public Rectangle RelativeDrawRectangle
        {
            // Insets 2 pixels on each side: x moves right by 2 and the width shrinks by 4. For
            // example, a 60-wide column at x 100 gives x 102 and width 56; a column narrower than
            // 4 gives a negative width.
            get { return new Rectangle(this.RelativLeft + 2, this.RelativeTop, this.column.Width - 4, this.row.Height); }
        }

        public int RelativeBottom
        {
            get { return this.row.RelativeLocation.Y + this.row.Height; }
        }

        public int RelativeRight
        {
            get { return this.column.RelativeLocation.X + this.column.Width; }
        }

        public int RelativeTop
        {
            get { return this.row.RelativeLocation.Y; }
        }

        public int RelativLeft
        {
            get { return this.column.RelativeLocation.X; }
        }

        public Row Row
        {
            get { return this.row; }
        }

        public ColumnHeader Column
        {
            get { return this.column; }
        }

        /// <summary>
        /// <para>Used to define the length of a string(text).</para>
        /// </summary>
        public override int StringLength
        {
            get
            {
                return base.StringLength;
            }
            set
            {
                base.StringLength = value;
                // This only raises the column's length and never lowers it: a cell length of 12
                // against a column length of 8 sets the column to 12, while 5 leaves it at 8.
                if (this.column.StringLength < base.StringLength)
                {
                    this.column.StringLength = this.StringLength;
                }
            }
        }

        #endregion Public Properties

        #region Constructors

        public ValueCell(Row row, ColumnHeader column)
        {
            this.row = row;
            this.column = column;
        }

        #endregion Constructors

        public void SetCellDateValue(DateTime date)
        {
            // The raw value is stored first, so the viewer can later reformat it from CellValue.
            this.CellValue = date;
            if (!string.IsNullOrEmpty(this.column.ColumnProperty.Format))
            {
                Text = DateTimeField.GetString(date, this.column.ColumnProperty.Format, false);
            }
            else
            {
                // Without a column format, the date, date-time and time setters differ only in the
                // display type they pass here.
                Text = DateTimeField.GetString(date, DateTimeField.DateTimeDisplayType.Date);
            }
        }

        public void SetCellDateTimeValue(DateTime dateTime)
        {
            this.CellValue = dateTime;
            if (!string.IsNullOrEmpty(this.column.ColumnProperty.Format))
            {
                Text = DateTimeField.GetString(dateTime, this.column.ColumnProperty.Format, false);
            }
            else
            {
                Text = DateTimeField.GetString(dateTime, DateTimeField.DateTimeDisplayType.DateTime);
            }
        }

        public void SetCellTimeValue(DateTime time)
        {
            this.CellValue = time;
            if (!string.IsNullOrEmpty(this.column.ColumnProperty.Format))
            {
                Text = DateTimeField.GetString(time, this.column.ColumnProperty.Format, false);
            }
            else
            {
                Text = DateTimeField.GetString(time, DateTimeField.DateTimeDisplayType.Time);
            }
        }

        public void SetCellDoubleValue(double value)
        {
            this.CellValue = value;
            if (!string.IsNullOrEmpty(this.column.ColumnProperty.Format))
            {
                Text = DoubleField.GetString(value, this.column.ColumnProperty.Format, false, false);
            }
            else
            {
                // The fallback uses double.ToString, which follows the current culture.
                Text = value.ToString();
            }
        }

        public void SetCellIntegerValue(long intValue)
        {
            this.CellValue = intValue;
            if (!string.IsNullOrEmpty(this.column.ColumnProperty.Format))
            {
                Text = IntegerField.GetString(intValue, this.column.ColumnProperty.Format, false);
            }
            else
            {
                Text = IntegerField.GetString(intValue);
            }
        }

        public void SetChangeType(double value, double oldValue)
        {
            // If either value is NaN, all three comparisons are false and Change ends as
            // Undefined, so the viewer paints the cell with the default painter.
            if (oldValue < value)
            {
                this.Change = FieldChange.Up;
                return;
            }
            if (oldValue > value)
            {
                this.Change = FieldChange.Down;
                return;
            }
            if (oldValue == value)
            {
                this.Change = FieldChange.Neutral;
                return;
            }

            this.Change = FieldChange.Undefined;
        }

        public void SetChangeType(long value, long oldValue)
        {
            // For longs exactly one of the three comparisons always holds, so the final Undefined
            // assignment is never reached.
            if (oldValue < value)
            {
                this.Change = FieldChange.Up;
                return;
            }
            if (oldValue > value)
            {
                this.Change = FieldChange.Down;
                return;
            }
            if (oldValue == value)
            {
                this.Change = FieldChange.Neutral;
                return;
            }

            this.Change = FieldChange.Undefined;
        }

        public override void Dispose()
        {
            // Drops the row and column references before the base clean-up; the position
            // properties dereference these fields, so they must not be read after Dispose.
            this.row = null;
            this.column = null;
            base.Dispose();
        }
    }
}
