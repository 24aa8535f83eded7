using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Fields;
using MarketManager.Tests.App;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CorrelationMatrix;
using MarketManager.Ui.Matrix.CrossRateMatrix;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Matrix
{
    /// <summary>
    /// The correlation and cross-rate matrices as the main window opens them from their tools:
    /// filled through their header cells, and the context menu of each part of the matrix (values,
    /// row and column headers, corner), which the matrix opens by name from the main window's tools
    /// (Config/Tools.xml).
    /// </summary>
    [Collection("DataCore")]
    public class MatrixMenuTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The user types SAP and BMW into the column and row headers (Enter takes each); the
        /// matrix correlates their closes of the last month and names them in its headers. A right
        /// click on each part opens its menu with the window's tools; the column header menu's CONFIGURATION opens the settings, where four decimal
        /// places make the correlations show four.
        /// </summary>
        [Fact]
        public void TheCorrelationMatrixFilledThroughItsHeadersOpensTheMenuOfEachPart()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                // Four closes of last week each; their deviations (-1.5 -0.5 0.5 1.5) and
                // (-1.5 -0.5 1.5 0.5) correlate 4 / 5 = 0.8 (a new window's period: a month to today).
                decimal[][] closes = { new[] { 10m, 11m, 12m, 13m }, new[] { 20m, 21m, 23m, 22m } };
                string[] symbols = { "SAP.ETR", "BMW.ETR" };
                for (int i = 0; i < 2; i++)
                    CoreFolders.Write(f.Data, "timeseries/" + symbols[i] + ".csv", string.Join("\n", Enumerable.Range(0, 4).Select(day =>
                        string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd}T17:30:00;{1};{1};{1};{1};1000", DateTime.Today.AddDays(day - 10), closes[i][day]))) + "\n");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    CorrelationMatrixControl window = Open<CorrelationMatrixControl>(form, "TB_CORRELATION_MATRIX");
                    CorrelationMatrix matrix = window.Controls.OfType<CorrelationMatrix>().Single();
                    MatrixControl<TableGrid> container = Descendants<MatrixControl<TableGrid>>(matrix).Single();
                    TableGrid table = matrix.Table;
                    for (int i = 0; i < 2; i++)
                    {
                        TypeInto(container, table.HeaderRows[0].Cells[table.Columns[i]], symbols[i].ToLowerInvariant());
                        TypeInto(container, table.Rows[i].Cells[table.HeaderColumns[0]], symbols[i]);
                    }
                    Assert.Equal(symbols, new[] { table.Columns[0].Instrument, table.Columns[1].Instrument });
                    Assert.Equal(symbols, new[] { table.Rows[0].Instrument, table.Rows[1].Instrument });
                    Func<int, int, Field> value = (row, column) => table.Rows[row].Cells[table.Columns[column]].Value as Field;
                    // Without a ticker (78) or market symbol (96) in the data, the headers name the instruments
                    // (after two answers: 78 empty, then 96 empty).
                    Func<string> header = () => table.HeaderRows[0].Cells[table.Columns[1]].GetCellText();
                    MainFormTests.Pump(() => value(0, 1) != null && value(0, 1).HasValidValue && value(1, 0) != null && value(1, 0).HasValidValue && header() == "BMW.ETR");
                    Assert.Equal(0.8, value(0, 1).DoubleValue, 6);
                    Assert.Equal(0.8, value(1, 0).DoubleValue, 6);
                    Assert.Equal("BMW.ETR", header());

                    string[] tools = { "CONFIGURATION", "AUTOSIZE_COLUMNS", "DEFINE_AS_BOOKMARK", "PRINT" };
                    AssertMenu(container, table.Rows[0].Cells[table.Columns[1]], "PM_CORRELATION_MATRIX", tools);
                    AssertMenu(container, table.Rows[1].Cells[table.HeaderColumns[0]], "PM_ROW_CORRELATION_MATRIX", tools);
                    AssertMenu(container, table.CornerCell, "PM_CORRELATION_MATRIX_HEADER", tools);
                    ContextMenuStrip menu = AssertMenu(container, table.HeaderRows[0].Cells[table.Columns[1]], "PM_COLUMN_CORRELATION_MATRIX", tools);
                    // The settings, where the user takes four decimal places and OK.
                    Answer(dialog => ((ThemeNumericEditor)dialog.Controls.Find("DecimalPlaces", true).Single()).Value = 4, () => Item(menu, "CONFIGURATION").PerformClick());
                    Assert.Equal(4, window.SerializableProperties.DecimalPlaces);
                    MainFormTests.Pump(() => value(0, 1) != null && value(0, 1).HasValidValue);
                    Assert.Equal(0.8.ToString("N4"), table.Rows[0].Cells[table.Columns[1]].GetCellText());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A click on a column header opens its editor with the caret in its text: the editor's
        /// text box holds the focus, so the keys the user types go into it.
        /// </summary>
        [Fact]
        public void AClickOnAHeaderOfTheCorrelationMatrixGivesItsEditorsTextTheFocus()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    CorrelationMatrix matrix = Open<CorrelationMatrixControl>(form, "TB_CORRELATION_MATRIX").Controls.OfType<CorrelationMatrix>().Single();
                    MatrixControl<TableGrid> container = Descendants<MatrixControl<TableGrid>>(matrix).Single();
                    Click(container, matrix.Table.HeaderRows[0].Cells[matrix.Table.Columns[0]], MouseButtons.Left);
                    UltraTextEditor editor = container.Controls.OfType<UltraTextEditor>().Single();
                    Assert.True(Descendants<TextBox>(editor).Single().Focused);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// The user picks euro and dollar in the column and row headers' lists (a new window shows
        /// the currencies' flags beside their codes); the matrix shows the cross rates. A right
        /// click on each part opens its menu; the column header menu's AUTOSIZE_COLUMNS fits the
        /// column the user had widened by its edge.
        /// </summary>
        [Fact]
        public void TheCrossRateMatrixFilledThroughItsHeadersOpensTheMenuOfEachPart()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    CrossRateMatrixControl window = Open<CrossRateMatrixControl>(form, "TB_CROSSRATE_MATRIX");
                    CrossRateMatrix matrix = window.Controls.OfType<CrossRateMatrix>().Single();
                    MatrixControl<TableGrid> container = Descendants<MatrixControl<TableGrid>>(matrix).Single();
                    TableGrid table = matrix.Table;
                    string[] currencies = { "EUR", "USD" };
                    for (int i = 0; i < 2; i++)
                    {
                        Pick(container, table.HeaderRows[0].Cells[table.Columns[i]], currencies[i]);
                        Pick(container, table.Rows[i].Cells[table.HeaderColumns[0]], currencies[i]);
                    }
                    Assert.Equal(currencies, new[] { table.Columns[0].Instrument, table.Columns[1].Instrument });
                    Assert.Equal(currencies, new[] { table.Rows[0].Instrument, table.Rows[1].Instrument });
                    ValueCell euroInDollars = table.Rows[0].Cells[table.Columns[1]];
                    MainFormTests.Pump(() => euroInDollars.Value is Field && ((Field)euroInDollars.Value).HasValidValue);
                    Assert.Equal(1.0851, ((Field)euroInDollars.Value).DoubleValue, 4);
                    // The headers painted with the currencies' flags beside their codes.
                    table.PaintWholeControl();

                    string[] tools = { "CONFIGURATION", "AUTOSIZE_COLUMNS", "PRINT" };
                    AssertMenu(container, euroInDollars, "PM_CROSSRATE_MATRIX", tools);
                    AssertMenu(container, table.Rows[0].Cells[table.HeaderColumns[0]], "PM_ROW_CROSSRATE_MATRIX", tools);
                    AssertMenu(container, table.CornerCell, "PM_CROSSRATE_MATRIX_HEADER", tools);
                    // The user drags the dollar column's right edge 40 pixels to the right.
                    Column dollars = table.Columns[1];
                    int fitted = dollars.Width;
                    MatrixCell header = table.HeaderRows[0].Cells[dollars];
                    Mouse(container, "OnMouseMove", MouseButtons.None, header.Left + header.Width - 1, header.Top + 2);
                    Mouse(container, "OnMouseDown", MouseButtons.Left, header.Left + header.Width - 1, header.Top + 2);
                    Mouse(container, "OnMouseUp", MouseButtons.Left, header.Left + header.Width + 39, header.Top + 2);
                    Assert.Equal(fitted + 40, dollars.Width);
                    ContextMenuStrip menu = AssertMenu(container, header, "PM_COLUMN_CROSSRATE_MATRIX", tools);
                    Item(menu, "AUTOSIZE_COLUMNS").PerformClick();
                    Assert.Equal(fitted, dollars.Width);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A currency code typed into a cross-rate header's list selects its entry as the keys are
        /// typed, and Enter names the column by it (the header stayed empty unless the entry was
        /// clicked in the opened list).
        /// </summary>
        [Fact]
        public void ACodeTypedIntoTheCrossRateHeadersListAndEnteredNamesTheColumn()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    CrossRateMatrix matrix = Open<CrossRateMatrixControl>(form, "TB_CROSSRATE_MATRIX").Controls.OfType<CrossRateMatrix>().Single();
                    MatrixControl<TableGrid> container = Descendants<MatrixControl<TableGrid>>(matrix).Single();
                    Click(container, matrix.Table.HeaderRows[0].Cells[matrix.Table.Columns[0]], MouseButtons.Left);
                    Control box = container.Controls.OfType<ThemeCombo>().Single().Textbox;
                    // The keys as the display gives them to the focused list (WM_CHAR).
                    foreach (char key in "EUR")
                        typeof(Control).GetMethod("WndProc", Any).Invoke(box, new object[] { Message.Create(box.Handle, 0x0102, (IntPtr)key, IntPtr.Zero) });
                    Assert.Equal("EUR", box.Text);
                    typeof(Control).GetMethod("OnKeyUp", Any).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
                    Assert.Equal("EUR", matrix.Table.Columns[0].Instrument);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>The window of the given type that the main window's tool opens in the worksheet.</summary>
        private static T Open<T>(MainForm form, string tool) where T : Control
        {
            UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
            form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools[tool], null), new DataObject()), new DataObject());
            Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => Descendants<T>(p.Control)).Single();
        }

        /// <summary>The mouse moved to the middle of the cell, its button pressed and released there.</summary>
        private static void Click(Control container, MatrixCell cell, MouseButtons button)
        {
            Mouse(container, "OnMouseMove", MouseButtons.None, cell.Left + cell.Width / 2, cell.Top + cell.Height / 2);
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                Mouse(container, handler, button, cell.Left + cell.Width / 2, cell.Top + cell.Height / 2);
            Application.DoEvents();
        }

        /// <summary>
        /// One mouse event at the point of the table (no messages between a press and its release:
        /// the display's own pointer would move the pressed cell into a drag).
        /// </summary>
        private static void Mouse(Control container, string handler, MouseButtons button, int x, int y)
        {
            typeof(Control).GetMethod(handler, Any).Invoke(container, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        /// <summary>While the action runs, the dialog it shows is answered by the user's input and OK.</summary>
        private static void Answer(Action<ThemeDialog> input, Action action)
        {
            EventHandler answer = null;
            answer = (s, e) =>
            {
                ThemeDialog dialog = Application.OpenForms.OfType<ThemeDialog>().FirstOrDefault(d => d.Visible);
                if (dialog == null)
                    return;
                Application.Idle -= answer;
                input(dialog);
                Descendants<Infragistics.Win.Misc.UltraButton>(dialog).Single(b => b.Tag is CustomButtonDefinition && ((CustomButtonDefinition)b.Tag).Result == DialogResult.OK).PerformClick();
            };
            Application.Idle += answer;
            try
            {
                action();
            }
            finally
            {
                Application.Idle -= answer;
            }
        }

        /// <summary>A click into the cell, the text typed into the editor that opens, and Enter.</summary>
        private static void TypeInto(Control container, MatrixCell cell, string text)
        {
            Click(container, cell, MouseButtons.Left);
            UltraTextEditor editor = container.Controls.OfType<UltraTextEditor>().Single();
            TextBox box = Descendants<TextBox>(editor).Single();
            box.Text = text;
            typeof(Control).GetMethod("OnKeyUp", Any).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
            Assert.Empty(container.Controls.OfType<UltraTextEditor>());
        }

        /// <summary>A click into the cell, the entry picked in the list that opens (holding the focus), and Enter.</summary>
        private static void Pick(Control container, MatrixCell cell, string entry)
        {
            Click(container, cell, MouseButtons.Left);
            ThemeCombo combo = container.Controls.OfType<ThemeCombo>().Single();
            Assert.True(combo.Textbox.Focused);
            combo.SelectedRow = combo.Rows.Cast<Infragistics.Win.UltraWinGrid.UltraGridRow>().Single(r => entry.Equals(r.Cells[0].Value));
            typeof(Control).GetMethod("OnKeyUp", Any).Invoke(combo.Textbox, new object[] { new KeyEventArgs(Keys.Return) });
            Assert.Empty(container.Controls.OfType<ThemeCombo>());
        }

        /// <summary>
        /// A right click on the cell: the menu of the given name opens with the given tools. The
        /// menu is left open for the caller to click one of them; closed before the next one opens.
        /// </summary>
        private static ContextMenuStrip AssertMenu(Control container, MatrixCell cell, string name, string[] tools)
        {
            foreach (ContextMenuStrip open in OpenMenus())
                open.Close();
            Click(container, cell, MouseButtons.Right);
            ContextMenuStrip menu = OpenMenus().Single();
            ToolBase[] items = menu.Items.Cast<ToolStripItem>().Select(i => (ToolBase)i.Tag).ToArray();
            Assert.Equal(name, ((PopupMenuTool)items[0].ParentCollection.Owner).Key);
            Assert.Equal(tools, items.Select(t => t.Key));
            return menu;
        }

        private static IEnumerable<ContextMenuStrip> OpenMenus()
        {
            List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return strips.Select(r => r.Target).OfType<ContextMenuStrip>().Where(m => m.Visible).ToArray();
        }

        private static ToolStripItem Item(ContextMenuStrip menu, string tool)
        {
            return menu.Items.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == tool);
        }

        private static IEnumerable<T> Descendants<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T t in Descendants<T>(child))
                    yield return t;
            }
        }
    }
}
