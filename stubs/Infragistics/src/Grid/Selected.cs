// Stand-in for Infragistics UltraWinGrid's Selected: the selected rows of a grid (the rows whose
// Selected flag is set), as 027's report of a pageable grid reads and clears them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    public class Selected
    {
        private readonly UltraGridBase grid;

        internal Selected(UltraGridBase grid)
        {
            this.grid = grid;
        }

        public SelectedRowsCollection Rows
        {
            get { return new SelectedRowsCollection(grid); }
        }
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGridBase grid;

        internal SelectedRowsCollection(UltraGridBase grid)
        {
            this.grid = grid;
        }

        public void Clear()
        {
            foreach (UltraGridRow row in this.ToList()) row.Selected = false;
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return grid.Rows.Where(row => row.Selected).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
