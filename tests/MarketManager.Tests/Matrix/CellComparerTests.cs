/*
 * Checks how CellComparer orders a column's values for ArrayList.Sort. Both directions put empty
 * cells last, SortDirection.None treats any two values as equal, and a cleared date field sorts
 * before a field that holds a date. Sorted copies the values into an ArrayList and sorts them with
 * the comparer; the tests compare the resulting order.
 */
using System;
using System.Collections;
using System.Reflection;
using MarketManager.Data.Fields;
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
            // ArrayList.Sort calls the comparer on the boxed values as they are, so cells of any
            // type reach CellComparer unchanged.
            list.Sort(new CellComparer(direction));
            return list.ToArray();
        }

        [Fact]
        public void ChangesSortDescendingAndAscendingWithEmptyCellsLastBothWays()
        {
            Assert.Equal(new object[] { 3.25, 1.5, -2.0, null }, Sorted(SortDirection.Descending, 1.5, null, -2.0, 3.25));
            Assert.Equal(new object[] { -2.0, 1.5, 3.25, null }, Sorted(SortDirection.Ascending, 1.5, null, -2.0, 3.25));
            // With no direction, Compare returns 0 even for different values, so the sort keeps no
            // particular order.
            Assert.Equal(0, new CellComparer(SortDirection.None).Compare(1.5, 3.25));
        }

        [Fact]
        public void DateFieldsSortAfterEmptyOnesWhicheverComesFirst()
        {
            FieldMetaData metaData = new FieldMetaData("D", "P", "D", "D", "", FieldDataType.Date);
            // DateTimeField's constructor is not public, so it is invoked through reflection with
            // the metadata and the instrument name.
            Func<string, Field> field = instrument => (Field)Activator.CreateInstance(typeof(DateTimeField), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { metaData, instrument }, null);
            Field date = field("A"), empty = field("B");
            date.Value = new DateTime(2026, 12, 1);
            // A date the feed has cleared.
            empty.Value = null;
            Assert.Same(empty, Sorted(SortDirection.Ascending, date, empty)[0]);
            // Sorting both input orders shows that the cleared field comes first whichever one the
            // list starts with.
            Assert.Same(empty, Sorted(SortDirection.Ascending, empty, date)[0]);
        }
    }
}
