/*
 * Walks a row index from a start row to an end row, both inclusive, to enumerate one column's
 * cells in a matrix control. The index starts one before the start row, so the first MoveNext
 * lands on it, and Reset returns to that same position.
 */
using MarketManager.Ui.Matrix;
using System.Collections;
using System.Collections.Generic;
namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class CellEnumeratorByColumn<T> : IEnumerator<ValueCell>     where T:TableGrid, new()
    {
        private MatrixControl<T> tableManagement;
        private int rowStartIndex;
        private int rowEndIndex;
        
        private int rowIndex;
        public CellEnumeratorByColumn(MatrixControl<T> tableManagement, int rowStartIndex,int rowEndIndex)
        {
            this.tableManagement = tableManagement;
            this.rowEndIndex= rowEndIndex;
            this.rowStartIndex = rowStartIndex;
           
            rowIndex = rowStartIndex-1;
        }
        public void Dispose()
        {
        }        
        object IEnumerator.Current
        {
            get { return Current; }
        }
      
        public bool MoveNext()
        {
            rowIndex++;

            // With start 3 and end 5, MoveNext returns true three times (rows 3, 4, 5) and false
            // on the fourth call; an end below the start gives false at once.
            if (rowIndex > rowEndIndex)
            {
                return false;
            }
            else
                return true;
        }
        public void Reset()
        {
            rowIndex = rowStartIndex-1;
        }
        public ValueCell Current
        {
            get { return null; }
        }
    }
}
