/*
 * Identifies a grid cell by its row and column with value equality, so two instances with the same
 * indices compare equal and hash alike. The hash is cached from the text "row|column" and
 * recomputed by the constructor and both setters.
 */
namespace MarketManager.Ui.Matrix
{
	public class CellIndex
	{
		private int rowIndex;
		private int columnIndex;
		private int hashCode;

		public int RowIndex
		{
			get { return rowIndex; }
			set
			{
				rowIndex = value;
				// The separator keeps swapped digits apart: row 1, column 23 hashes "1|23", while
				// row 12, column 3 hashes "12|3".
				hashCode = (rowIndex + "|" + columnIndex).GetHashCode();
			}
		}

		public int ColumnIndex
		{
			get { return columnIndex; }
			set
			{
				columnIndex = value;
				hashCode = (rowIndex + "|" + columnIndex).GetHashCode();
			}
		}

		public CellIndex(int rowIndex, int columnIndex)
		{
			this.rowIndex = rowIndex;
			this.columnIndex = columnIndex;
			hashCode = (this.rowIndex + "|" + this.columnIndex).GetHashCode();
		}

		public override int GetHashCode()
		{
			return hashCode;
		}

		public override bool Equals(object obj)
		{
			if (obj is CellIndex)
			{
				return rowIndex == ((CellIndex)obj).RowIndex && columnIndex == ((CellIndex)obj).ColumnIndex;
			}
			else
				return false;
		}

		public bool Equals(CellIndex obj)
		{
			return rowIndex == obj.RowIndex && columnIndex == obj.ColumnIndex;
		}

		public static bool operator ==(CellIndex lhs, CellIndex rhs)
		{
			if (!ReferenceEquals(lhs, null) && !ReferenceEquals(rhs, null))
			{  
				return lhs.ColumnIndex == rhs.ColumnIndex && lhs.RowIndex == rhs.RowIndex; 
			}

			// Reached only when at least one side is null: exactly one null gives false, both null
			// gives true.
			if (!ReferenceEquals(lhs, null) || !ReferenceEquals(rhs, null))
			{
				return false;
			}
			return true;
		}

		public static bool operator !=(CellIndex lhs, CellIndex rhs)
		{
			return !(lhs == rhs);
		}
	}
}
