/*
 * Sets up a plain table grid with table-wide column widths, positions starting at zero, and no
 * auto-sizing, selection, sorting or border. Columns and rows are added by string id. Each add
 * suspends painting and the collection's add/remove handling, creates the element, assigns its id
 * and size, then resumes both. It also resizes the control to end exactly at the last column's
 * right edge and the last row's bottom.
 */
using System.Drawing;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;

namespace MarketManager.Ui.Matrix
{
    public class FreeTableGrid : MarketManager.Ui.Matrix.TableGrid
	{
		public FreeTableGrid()
		{
			ColumnWidthType = MarketManager.Ui.Matrix.ColumnWidthType.Table;

			Columns.BeginAbsolutePosition = 0;
			Rows.BeginAbsolutePosition = 0;

			CanAutoSizeColumns = false;
			CanAutoSizeRows = false;

			SelectedType = MarketManager.Ui.Matrix.SelectedType.None;

			CanSortColumns = false;

			BorderType = BorderType.None;
		}

		public Column AddColumn(string id, int width)
		{
			// Appends at the end with no cell viewer.
			return AddColumn(Columns.Count, id, null, width);
		}

		public Column AddColumn(string id, CellViewer cellViewer, int width)
		{
			return AddColumn(Columns.Count, id, cellViewer, width);
		}

		public Column AddColumn(int index, string id, CellViewer cellViewer, int width)
		{
            SuspendPaint();
            Columns.SuspendAddRemove();

			Column col = AddColumn(index, width);
			Columns.AddIdToElement(col, id);
			col.CellViewer = cellViewer;

			if (Columns.Count == 1)
			{
				Columns.BeginAbsolutePosition = 0;
			}

			// Same sizing as SetMinSize. For example, if the last column's AbsoluteRight is 130
			// and there are no rows, Size becomes 130 by 0.
			Size = new Size(Columns.LastColumn != null ? Columns.LastColumn.AbsoluteRight : 0, Rows.LastRow != null ? Rows.LastRow.AbsoluteBottom : 0);

            Columns.ResumeAddRemove(index);
			ResumePaint();

			return col;
		}

        public Row AddRow(string id, int height, bool paint)
        {
            return AddRow(Rows.Count, id, height, paint);
        }

        public Row AddRow(int index, string id, int height, bool paint)
        {
            SuspendPaint();
            Rows.SuspendAddRemove();

            // The paint flag is forwarded to both AddValueRow and ResumePaint. The row must exist
            // at index before its id and height can be set.
            AddValueRow(index, paint);
            Rows.AddIdToRow(Rows[index], id);
            Rows[index].Height = height;

            Rows.ResumeAddRemove(index);
            SetMinSize();
            ResumePaint(paint);
            return Rows[index];
        }

        public void SetMinSize()
        {
            Size = new Size(Columns.LastColumn != null ? Columns.LastColumn.AbsoluteRight : 0, Rows.LastRow != null ? Rows.LastRow.AbsoluteBottom : 0);
        }
    }
}
