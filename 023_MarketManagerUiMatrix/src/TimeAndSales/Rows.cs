/*
 * Keeps an ordered list of rows. After each change it recomputes the rows' vertical positions and
 * alternate-colour flags from the changed index onward, then raises ElementInserted or
 * ElementDeleted. Positions stack from YOffset, with each row starting where the previous one
 * ends, and Height is the bottom edge of the last row. Clear and RemoveRange dispose the rows they
 * drop, but RemoveAt does not.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class Rows : IDisposable, ICloneable
    {
        public event EventHandler ElementInserted;
        public event EventHandler ElementDeleted;
        
        /// <summary>
        /// Setting this moves every row, because positions are rebuilt from index 0.
        /// </summary>
        public int YOffset
        {
            get { return yOffset; }
            set 
            { 
                yOffset = value;
                InitYLocations(0);
            }
        }
        public int Height
        {
            get { return rowsHeight; }
        }

        /// <summary>
        /// Only grows: inserts can raise it, and removals never lower it.
        /// </summary>
        public int MaxRowHeight
        {
            get { return maxRowHeight; }
        }

        public int MinRowHeight
        {
            get { return minRowHeight; }
        }


        public int Count
        {
            get { return rowList.Count; }
        }

        public Row this[int indexer]
        {
            get { return rowList[indexer]; }
        }

        public bool AlternateRowsColored
        {
            get { return alternateRowsColored; }
            set
            {
                if (alternateRowsColored != value)
                {
                    alternateRowsColored = value; 
                    SetAlternateRows(0);
                }
            }
        }

        public void AppendRow(Row row)
        {
            rowList.Add(row);
            if (row.Height > maxRowHeight)
            {
                maxRowHeight = row.Height;
            }
            InitYLocations(this.Count-1);
            SetAlternateRows(this.Count - 1);
            OnElementInserted();
        }

        public void InsertRow(int index, Row row)
        {
            rowList.Insert(index, row);
            if (row.Height > maxRowHeight)
            {
                maxRowHeight = row.Height;
            }
            InitYLocations(index);
            SetAlternateRows(index);
            OnElementInserted();
        }

        /// <summary>
        /// Unlike RemoveRange, this does not dispose the removed row.
        /// </summary>
        public void RemoveAt(int rowIndex)
        {
            rowList.RemoveAt(rowIndex);
            SetAlternateRows(rowIndex);
            InitYLocations(rowIndex);
            OnElementDeleted();
        }

        /// <summary>
        /// Positions rows from rownr onward. Row 0 sits at yOffset, and each later row at the
        /// previous row's Y plus its height. For example, yOffset 20 with heights 16 and 18 gives Y
        /// values 20 and 36 and a Height of 54. An empty list leaves Height equal to yOffset.
        /// </summary>
        private void InitYLocations(int rownr)
        {
            
            for (int i = rownr; i < Count; i++)
            {
                int y = i == 0 ? yOffset : rowList[i - 1].AbsoluteLocation.Y + rowList[i - 1].Height;
                rowList[i].AbsoluteLocation = new Point(0, y );
            }
            rowsHeight = Count > 0 ? rowList[Count - 1].AbsoluteLocation.Y + rowList[Count - 1].Height : yOffset ;
        }

        public void Add(Row row)
        {
            AppendRow(row);
        }

        public void Clear()
        {            
            foreach (Row row in rowList)
            {                
                row.Dispose();                
            }
            rowList.Clear();    
            InitYLocations(0);
            OnElementDeleted();
        }

        /// <summary>
        /// Continues the pattern from rowIndex to the end, starting with the opposite of the
        /// previous row's flag, or with false at index 0.
        /// </summary>
        internal void SetAlternateRows(int rowIndex)
        {
            SetAlternateRows(rowIndex, Count - 1, rowIndex > 0 ? !this[rowIndex - 1].IsAlternate : false);
        }

        /// <summary>
        /// Rows at even distances from the start get alternate, and rows at odd distances get its
        /// opposite; both are false when colouring is off. For example, starting at 3 with
        /// alternate true sets rows 3 and 5 to true and row 4 to false.
        /// </summary>
        internal void SetAlternateRows(int rowIndexBegin, int rowIndexEnd, bool alternate)
        {
            for(int i = rowIndexBegin; i <= rowIndexEnd; i++)
            {
                if ((i-rowIndexBegin) % 2 == 0)
                {
                    this[i].IsAlternate = alternate && alternateRowsColored;
                }
                else
                {
                    this[i].IsAlternate = !alternate && alternateRowsColored;
                }
            }
        }

        public System.Collections.Generic.IEnumerator<Row> GetEnumerator()
        {
            return rowList.GetEnumerator();
        }       

        public void AddRange(Row[] rows)
        {
            int oldCount = rowList.Count;
            rowList.AddRange(rows);
            foreach (Row row in rows)
            {
                if (row.Height > maxRowHeight)
                {
                    maxRowHeight = row.Height;
                }                
            }
            InitYLocations(oldCount);
            SetAlternateRows(oldCount);
            OnElementInserted();
        }

        public void InsertRange(int index,Row[] rows)
        {
            rowList.InsertRange(index, rows);
            foreach (Row row in rows)
            {
                if (row.Height > maxRowHeight)
                {
                    maxRowHeight = row.Height;
                }
            }
            InitYLocations(index);
            SetAlternateRows(index);
            OnElementInserted();
        }

        /// <summary>
        /// Disposes the rows before removing them, then rebuilds the flags and positions from
        /// index.
        /// </summary>
        public void RemoveRange(int index, int count)
        {
            for (int i = index; i < (index + count); i++)
            {
                this[i].Dispose();
            }
            rowList.RemoveRange(index, count);
            SetAlternateRows(index);
            InitYLocations(index);
            OnElementDeleted();
        }

        public Row[] ToArray()
        {
            return rowList.ToArray();
        }

        public void Dispose()
        {
            Clear();
        }

        public void DeleteRowsAt(int index, int count)
        {
            RemoveRange(index, count);
        }

        /// <summary>
        /// The copy lists the same Row objects and reapplies positions to them. Disposing either
        /// collection disposes rows the other still holds. The colouring flag is not copied and
        /// starts as true.
        /// </summary>
        public object Clone()
        {
            Rows result = new Rows();
            result.yOffset = yOffset;
            result.AddRange(rowList.ToArray());
            return result;
        }

        protected internal void OnElementInserted()
        {
            if (ElementInserted != null)
            {
                ElementInserted(this, EventArgs.Empty);
            }
        }

        protected internal void OnElementDeleted()
        {
            if (ElementDeleted != null)
            {
                ElementDeleted(this, EventArgs.Empty);
            }
        }

        private List<Row> rowList = new List<Row>();
        private int yOffset = 0;   
        private int rowsHeight = 0;    
        private int maxRowHeight = 0;
        private int minRowHeight = 0;
        private bool alternateRowsColored = true;

    }
}
