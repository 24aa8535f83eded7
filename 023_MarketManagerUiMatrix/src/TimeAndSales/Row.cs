/*
 * Holds one row of the time-and-sales grid as a map from column header to value cell, filled on
 * demand by GetCellForColumn. It also carries the row's layout data (absolute and relative
 * position, height, alternate flag) and its own header cell. Dispose releases the header and every
 * stored cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MarketManager.Core;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class Row : Dictionary<ColumnHeader, ValueCell>, IDisposable
    {
        HeaderCell headerRow = new HeaderCell();

        private bool isAlternate;
        private Point location;
        private int height;
        private Point relativeLocation;

        public bool IsAlternate
        {
            get { return isAlternate; }
            set { isAlternate = value; }
        }

        public Point AbsoluteLocation
        {
            get { return location; }
            set { location = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public Point RelativeLocation
        {
            get { return relativeLocation; }
            set { relativeLocation = value; }
        }

        public HeaderCell Header
        {
            get { return this.headerRow; }
        }

        /// <summary>
        /// Converts the stored absolute Y into a view coordinate; for example, Y 100 with offsetY
        /// 30 gives 70.
        /// </summary>
        public int GetRelativeTop(int offsetY)
        {
            return AbsoluteLocation.Y - offsetY;
        }
        /// <summary>
        /// Adds the row height before subtracting the offset, so Y 100, height 20 and offsetY 30
        /// give 90.
        /// </summary>
        public int GetRelativeBottom(int offsetY)
        {
            return AbsoluteLocation.Y + height - offsetY;
        }

        /// <summary>
        /// On the first request for a column this creates and stores a cell showing "-/-", and
        /// later requests return that same cell. If any step throws, it logs and returns null, so
        /// callers must handle null.
        /// </summary>
        public ValueCell GetCellForColumn(ColumnHeader column)
            {
            try
                {
                ValueCell cell;
                if (this.TryGetValue(column, out cell))
                    return cell;

                cell = new ValueCell(this, column);
                cell.Text = "-/-";
                this.Add(column, cell);

                return cell;
                }
            catch (Exception ex)
                {
                AppUtils.Logger.Info("Fehler in TimeAndSales.Row: " + ex.ToString());
                AppUtils.Logger.Info("ColumnFieldId: " + column.ColumnProperty.FieldID);
                return null;
                }
        }
        public void Dispose()
        {
            this.headerRow.Dispose();
            foreach (ValueCell cell in this.Values)
                cell.Dispose();
            // Empties the map after disposal so later lookups create fresh cells instead of
            // returning disposed ones.
            this.Clear();
        }
    }
}
