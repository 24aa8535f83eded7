/*
 * Holds the display state of one time-and-sales cell: its text and raw value, a field-change
 * marker, absolute and relative positions, and the longest text length it has held. The helper
 * methods turn the absolute location into coordinates relative to a scroll offset. Dispose is an
 * empty virtual hook for derived cells to extend.
 */
using Raldator.Gdi;
using MarketManager.Data.Fields;
using MarketManager.Ui.Matrix.TimeAndSales.CellViewers;
using System;
using System.Drawing;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class Cell : IDisposable
    {
        public FieldChange Change
        {
            get { return change; }
            set { change = value; }
        }

        public Point RelativeLocation
        {
            get { return relativeLocation; }
            set { relativeLocation = value; }
        }

        public Point AbsoluteLocation
        {
            get { return location; }
            set { location = value; }
        }

        public string Text
        {
            get { return cellText; }
            set
            {
                cellText = value;

                // StringLength only grows: setting "ABCDE" after "AB" raises it from 2 to 5, and a
                // later "A" leaves it at 5. A null value throws here because Length is read.
                if (stringLength < cellText.Length)
                {
                    StringLength = cellText.Length;
                }
            }
        }

        public virtual int StringLength
        {
            get { return stringLength; }
            set { stringLength = value; }
        }

        public object CellValue
        {
            get { return cellValue; }
            set { cellValue = value; }
        }

        private Rectangle drawRectangle = Rectangle.Empty;
        private object cellValue = null;
        private string cellText = string.Empty;
        private FieldChange change = FieldChange.Undefined;
        private Point location;
        private Point relativeLocation;
        private int stringLength;

        public Cell()
        {
            Change = FieldChange.Undefined;
            cellText = string.Empty;
        }

        /// <summary>
        /// Subtracts the offset from the absolute X, so X 250 with offsetX 100 gives 100.
        /// </summary>
        public virtual int GetRelativLeft(int offsetX)
        {
            return AbsoluteLocation.X - offsetX;
        }

        public virtual int GetRelativTop(int offsetY)
        {
            return AbsoluteLocation.Y - offsetY;
        }

        protected virtual int GetRelativBottom(int offsetY, int height)
        {
            return AbsoluteLocation.Y - offsetY + height;
        }

        public virtual void Dispose()
        {

        }
    }
}
