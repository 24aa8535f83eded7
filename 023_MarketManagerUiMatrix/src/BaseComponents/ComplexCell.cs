/*
 * A composite cell that keeps an ordered list of child matrix cells, exposed by index and as the
 * list itself. It offers a hit test that finds the child under a point and a lookup of the first
 * child whose editor is showing.
 */
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;
using System.Collections.Generic;
using System.Drawing;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class ComplexCell : ValueCell
    {
        #region private variable
        private List<MatrixCell> cells = new List<MatrixCell>();
        #endregion private variable
        #region  constructor

        public ComplexCell(Row row, Column column)
            : base(row, column)
        {

        }
        #endregion  constructor

        #region interface
        public void AddCell(MatrixCell cell)
        {
            cells.Add(cell);
        }

        public MatrixCell this[int indexer]
        {
            get
            {
                return cells[indexer];
            }
        }
        public List<MatrixCell> Cells
        {
            get
            {
                return cells;
            }
        }

        public override Point RelativeLocation
        {
            get
            {
                return base.RelativeLocation;
            }
        }

        public MatrixCell GetChildCellForPoint(Point point)
        {
            foreach (MatrixCell cell in cells)
            {
                // The test includes the left and top edges but not the right and bottom: a child
                // at X 10 with width 20 covers X 10 to 29. The first matching child in list order
                // wins, and the method returns null when none match.
                if (cell.RelativeLocation.X <= point.X &&
                 cell.RelativeLocation.X + cell.Width > point.X &&
                 cell.RelativeLocation.Y <= point.Y &&
                 cell.RelativeLocation.Y + cell.Height > point.Y)
                {
                    return cell;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the list index of the first child with a visible editor, or -1 when there is
        /// none.
        /// </summary>
        public int ChildCellWithVisibleEditor()
        {
            int cellIndex = -1;
            foreach (MatrixCell cell in cells)
            {
                cellIndex++;
                if (cell.CellEditor != null && cell.CellEditor.EditorVisible)
                {
                    return cellIndex;
                }
            }

            return -1;
        }
        #endregion interface
         
        
    }

 
}
