using System.Collections;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.Comparer;
using Xunit;

namespace MarketManager.Tests.Matrix
{
    // The order a matrix sorts a column's cell values in (TableGrid.SortGrid), as the top
    // instruments list is sorted by change.
    public class CellComparerTests
    {
        static object[] Sorted(SortDirection direction, params object[] values)
        {
            ArrayList list = new ArrayList(values);
            list.Sort(new CellComparer(direction));
            return list.ToArray();
        }

        [Fact]
        public void ChangesSortDescendingAndAscendingWithEmptyCellsLastBothWays()
        {
            Assert.Equal(new object[] { 3.25, 1.5, -2.0, null }, Sorted(SortDirection.Descending, 1.5, null, -2.0, 3.25));
            Assert.Equal(new object[] { -2.0, 1.5, 3.25, null }, Sorted(SortDirection.Ascending, 1.5, null, -2.0, 3.25));
            Assert.Equal(0, new CellComparer(SortDirection.None).Compare(1.5, 3.25));
        }
    }
}
