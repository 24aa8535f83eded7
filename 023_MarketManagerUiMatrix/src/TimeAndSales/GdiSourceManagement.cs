/*
 * Manages a cyclic set of row Y positions below a header band of columnRowHeight pixels, filled
 * bottom row first. A counter marks the most recently handed-out row, with -1 meaning none yet.
 * GetNextSourceYPosition advances the counter with wrap-around, and the height and rectangle
 * members split the rows into those used so far and those still left.
 */
using Raldator.Gdi;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class GdiSourceManagement : List<int>, IDisposable
    {
        public int DifferenceToBottom
        {
            get { return differenceToBottom; }
        }

        public int Counter
        {
            get { return counter; }
        }

        public int HeightTop
        {
            // Rows used so far times the row height: with counter 1 and rowHeight 15 this is 30,
            // and HeightBottom for five rows is 45.
            get { return (counter + 1) * rowHeight; }
        }

        public int HeightBottom
        {
            get { return (Count - counter - 1) * rowHeight; }
        }

        public GdiRectangle TopRectangle
        {
            get { return GetTopRectangle(width); }
        }

        public GdiRectangle BottomRectangle
        {
            get { return GetBottomRectangle(width); }
        }

        public Point TopSourcePoint
        {
            get { return new Point(0, columnRowHeight); }
        }

        public Point BottomSourcePoint
        {
            get
            {
                if (counter >= 0)
                {
                    return new Point(0, this[counter]);
                }
                else
                {
                    return new Point(0, columnRowHeight);
                }
            }
        }

        private int counter;
        private int columnRowHeight;
        private int rowHeight;
        private int height;
        private int width;
        private int differenceToBottom;

        public GdiSourceManagement(Size size, int columnRowHeight, int rowHeight)
        {
            Clear();
            height = size.Height;
            width = size.Width;
            this.columnRowHeight = columnRowHeight;
            this.rowHeight = rowHeight;

            // With height 100, columnRowHeight 20 and rowHeight 15, this gives 5 rows, 5 leftover
            // pixels, and the list [80, 65, 50, 35, 20], where index 0 is the lowest row.
            // rowHeight must not be 0.
            int numberOfRows = (height - columnRowHeight) / rowHeight;

            differenceToBottom = height - (((numberOfRows * rowHeight) + columnRowHeight));

            for (int i = numberOfRows - 1; i >= 0; i--)
            {
                int yPosition = (i * rowHeight) + columnRowHeight;

                Add(yPosition);
            }

            counter = -1;

            if (Count == 0)
            {
                Add(this.columnRowHeight);
            }
        }

        public int GetNextSourceYPosition()
        {
            // Wraps from the last index back to 0. From -1, the first call returns this[0], the
            // lowest row.
            if (counter == (Count - 1))
            {
                counter = 0;
            }
            else
            {
                counter += 1;
            }

            if (counter < Count)
            {
                return this[counter];
            }
            else
            {
                return columnRowHeight;
            }
        }

        public void SetCounterToEmpty()
        {
            counter = -1;
        }

        public int GetLastY()
        {
            // Bottom edge of the lowest row: 80 + 15 = 95 in the constructor example, which is the
            // height minus the 5 leftover pixels.
            return ((this[0]) + rowHeight);
        }

        public Rectangle GetCurrentRowRectangle(int width)
        {
            // Needs counter >= 0, which means a prior GetNextSourceYPosition call; at -1 the
            // indexer throws.
            return new Rectangle(0, this[counter], width, rowHeight);
        }

        public GdiRectangle GetTopRectangle(int width)
        {
            return new GdiRectangle(0, columnRowHeight, width, columnRowHeight + HeightTop);
        }

        public GdiRectangle GetBottomRectangle(int width)
        {
            return new GdiRectangle(0, columnRowHeight + HeightTop, width, GetLastY());
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
