using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Fields;
using MarketManager.Tests.App;
using MarketManager.Tests.Data;
using MarketManager.Ui.AllFields;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Quotelist
{
    /// <summary>
    /// The watch list as the started terminal opens it from its tool, its menus opened as a right
    /// click opens them.
    /// </summary>
    [Collection("DataCore")]
    public class WatchListMenuTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>The window the tool adds to the selected worksheet.</summary>
        internal static T Open<T>(MainForm form, string tool) where T : Control
        {
            UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
            form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools[tool], null), new DataObject()), new DataObject());
            Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Select(p => p.Control).SelectMany(c => new[] { c }.Concat(MarketManager.Tests.Search.SearchWindowTests.Descendants<Control>(c))).OfType<T>().Last();
        }

        /// <summary>
        /// The all-fields window beside the watch list, whose floating window the user makes lower
        /// (opening the watch list resized it so when new windows docked in the sheet): its table
        /// lays its fields out anew in column pairs, and the pair that the fields don't fill gets
        /// empty cells (it threw a NullReferenceException for each resize, and the pair's fields
        /// were not shown).
        /// </summary>
        [Fact]
        public void TheAllFieldsTableMadeLowerShowsItsFieldsInAPairTheyDontFill()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    AllFieldsWindow window = Open<AllFieldsWindow>(form, "TB_ALL_FIELDS");
                    window.Instrument = "SAP.ETR";
                    MatrixControl<TableLayoutGrid> matrix = MarketManager.Tests.Search.SearchWindowTests.Descendants<MatrixControl<TableLayoutGrid>>(window).Single();
                    TableLayoutGrid table = matrix.Grid;
                    MainFormTests.Pump(() => table.Elements.Any(e => e.Id == "49" && ((Field)table.Elements["49"].ValueCell.Value).HasValidValue));
                    int count = table.Elements.Count;
                    Assert.True(count >= 3, count.ToString());
                    // Room for one row less than there are fields: a second pair holding the last field.
                    Form floating = window.FindForm();
                    floating.Height -= matrix.Height - table.Rows.MaxRowHeight * (count - 1) - table.Rows.MaxRowHeight / 2;
                    MainFormTests.Pump(() => false);
                    Assert.Equal(count - 1, table.Rows.Count);
                    Assert.Equal(4, table.Columns.Count);
                    Assert.Same(table.Columns[3], table.Elements[count - 1].ColumnValue);
                    // The pair shows its field through the table's value viewer.
                    Assert.Same(table.ValueCellViewer, table.Columns[3].CellViewer);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
