/*
 * Hosts each matrix window in a shown form and checks what its grid displays once the shared data
 * core has delivered the data. Show sets up the static host and the data core's thread, builds the
 * window, runs the test's checks on it and afterwards undoes both statics. Until pumps the message
 * loop so the data core's updates reach the window while the test waits. The tests cover cross
 * rates of three currencies, correlations computed from closes the test writes as files, the list
 * of every field of one instrument, the field map navigator's groups and the settlement window's
 * combo. Cell values are read as Field objects, and a cell not yet filled reads as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.CorrelationMatrix;
using MarketManager.Ui.Matrix.CrossRateMatrix;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.Matrix
{
    /// <summary>
    /// The matrix windows as the terminal shows them: in a form, with MainUi.Instance as their
    /// host, fed by the market-server stand-in.
    /// </summary>
    [Collection("DataCore")]
    public class MatrixWindowTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public MatrixWindowTests(DataCoreSession session)
        {
            f = session;
        }

        /// <summary>Shows the window in a form, as the worksheet does, and hands it to the test.</summary>
        private void Show<T>(Func<T> create, Action<T> test) where T : Control
        {
            using (Form form = new Form())
            {
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), f.DataCore);
                // As the program does from its window's thread: the data core's events come to it.
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    // create runs only after MainUi.Instance is set, so the window's constructor
                    // already finds the host.
                    T window = create();
                    window.Dock = DockStyle.Fill;
                    form.Controls.Add(window);
                    form.Show();
                    // If the test throws, the window stays among the form's controls and is
                    // disposed together with the form when the using block ends.
                    test(window);
                    window.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                    // The other tests take the data core's events on the server's threads.
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }

        /// <summary>Pumps the form's messages until the probe holds, at most 30 seconds.</summary>
        private static bool Until(Func<bool> probe)
        {
            // Returns false on timeout instead of throwing, so every caller wraps it in
            // Assert.True.
            for (int i = 0; i < 300; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                if (probe())
                    return true;
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void TheCrossRateMatrixShowsTheRatesBetweenThreeCurrencies()
        {
            // The headers show the currencies' codes.
            CrossRateMatrixProperties properties = new CrossRateMatrixProperties { Symmetric = true, FlagsVisible = false };
            // Only the row header is filled; with Symmetric set the columns carry the same three
            // currencies, which the first assert checks.
            properties.RowHeader.AddRange(new[] { "EUR", "USD", "GBP" });
            Show(() => new CrossRateMatrixControl(properties), window =>
            {
                CrossRateMatrix matrix = window.Controls.OfType<CrossRateMatrix>().Single();
                // Gives null while a cell holds no Field yet, which the wait below treats as not
                // ready.
                Func<int, int, Field> rate = (row, column) => matrix.Rows[row].Cells[matrix.Columns[column]].Value as Field;
                Assert.Equal(new[] { "EUR", "USD", "GBP" }, Enumerable.Range(0, 3).Select(i => matrix.Columns[i].Instrument));
                // Waits only for the six cells off the diagonal; the diagonal cells are never
                // checked.
                Assert.True(Until(() => new[] { rate(0, 1), rate(0, 2), rate(1, 0), rate(1, 2), rate(2, 0), rate(2, 1) }.All(r => r != null && r.HasValidValue)));
                // A euro costs 1.0851 dollars or 0.8551 pounds: a dollar 0.8551 / 1.0851 pounds.
                Assert.Equal(1.0851, rate(0, 1).DoubleValue, 4);
                Assert.Equal(0.788038, rate(1, 2).DoubleValue, 6);
                // The other way round, a pound costs 1.0851 / 0.8551 = 1.268974 dollars, the
                // inverse of the rate above.
                Assert.Equal(1.268974, rate(2, 1).DoubleValue, 6);
            });
        }

        [Fact]
        public void TheCorrelationMatrixCorrelatesTheClosesOfThreeInstruments()
        {
            // Four daily closes each. SAP 10 11 12 13 and BMW 20 21 23 22 deviate from their means
            // by (-1.5 -0.5 0.5 1.5) and (-1.5 -0.5 1.5 0.5), the bond's 5 3 4 2 by
            // (1.5 -0.5 0.5 -1.5); each sums to 5 squared. Covariances: SAP/BMW 4, SAP/bond -4,
            // BMW/bond -2, so the correlations are 0.8, -0.8 and -0.4.
            string[] symbols = { "SAP.ETR", "BMW.ETR", "BOND.ETR" };
            // Closes per instrument, in the order of symbols; these are the series the comment
            // above works through.
            decimal[][] closes = { new[] { 10m, 11m, 12m, 13m }, new[] { 20m, 21m, 23m, 22m }, new[] { 5m, 3m, 4m, 2m } };
            // The files go into a timeseries folder under the session's data folder, one file per
            // symbol, named after the symbol with a .csv extension.
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(f.Data, "timeseries"));
            // Each line holds a timestamp on days 4 to 7 of the month, all inside the parameters'
            // start and end, then the close repeated in four price fields, then 1000;
            // InvariantCulture keeps the decimal point whatever the current culture is.
            for (int i = 0; i < 3; i++)
                System.IO.File.WriteAllLines(System.IO.Path.Combine(f.Data, "timeseries", symbols[i] + ".csv"), Enumerable.Range(0, 4).Select(day =>
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "2024-03-{0:00}T17:30:00;{1};{1};{1};{1};1000", 4 + day, closes[i][day])));
            // Symmetric is off and both headers are given, so every cell is computed on its own,
            // and both (1,2) and (2,1) are asserted.
            CorrelationMatrixProperties properties = new CorrelationMatrixProperties { Symmetric = false };
            properties.Parameters = new MarketManager.Data.Fields.PerformanceParameter { DateStart = new DateTime(2024, 3, 1), DateEnd = new DateTime(2024, 3, 8) };
            properties.RowHeader.AddRange(symbols);
            properties.ColumnHeader.AddRange(symbols);
            Show(() => new CorrelationMatrixControl(properties), window =>
            {
                CorrelationMatrix matrix = window.Controls.OfType<CorrelationMatrix>().Single();
                Func<int, int, Field> value = (row, column) => matrix.Rows[row].Cells[matrix.Columns[column]].Value as Field;
                Assert.True(Until(() => Enumerable.Range(0, 3).All(row => Enumerable.Range(0, 3).All(column => value(row, column) != null && value(row, column).HasValidValue))));
                // A series against itself divides its sum of squared deviations by itself, 5 / 5 =
                // 1.
                Assert.Equal(1.0, value(0, 0).DoubleValue, 6);
                Assert.Equal(0.8, value(0, 1).DoubleValue, 6);
                Assert.Equal(-0.8, value(0, 2).DoubleValue, 6);
                Assert.Equal(-0.4, value(1, 2).DoubleValue, 6);
                Assert.Equal(-0.4, value(2, 1).DoubleValue, 6);
            });
        }

        [Fact]
        public void TheAllFieldsWindowListsEveryFieldOfAnInstrumentWithItsValue()
        {
            // SAP's fields: those the stand-in sends (symbol, name, volume, last) and those the data
            // core works out, all with a value, by field id.
            Show(() => new MarketManager.Ui.AllFields.AllFieldsWindow(new MarketManager.Ui.AllFields.Serialize.AllFieldsElement { Key = "SAP.ETR" }), window =>
            {
                // The window holds exactly one MatrixControl of TableLayoutGrid; its Grid keeps
                // one element per field, looked up by field id.
                TableLayoutGrid table = Descendants<MatrixControl<TableLayoutGrid>>(window).Single().Grid;
                // Waits until at least three elements are in and one of them has id 53.
                Assert.True(Until(() => table.Elements.Count >= 3 && table.Elements.Any(e => e.Id == "53")));
                string[] ids = table.Elements.Select(e => e.Id).ToArray();
                // The ids must include 49, 53 and 80; further ids may be present.
                Assert.Subset(new HashSet<string>(ids), new HashSet<string> { "49", "53", "80" });
                // Numeric order, not string order: an id such as 122 must follow 80, which an
                // ordinal string sort would reverse.
                Assert.Equal(ids.OrderBy(id => long.Parse(id)), ids);
                Assert.All(table.Elements, e => Assert.True(((Field)e.ValueCell.Value).HasValidValue));
                Assert.Equal("SAP SE", ((Field)table.Elements["49"].ValueCell.Value).ToString());
                Assert.Equal(101.5, ((Field)table.Elements["80"].ValueCell.Value).DoubleValue);
                Assert.Equal(120345, ((Field)table.Elements["53"].ValueCell.Value).IntegerValue);
            });
        }

        [Fact]
        public void TheFieldMapNavigatorShowsAllFieldsAndTheFieldsOfEachSecurityType()
        {
            // The program's field map and its fields by security type (SecTypeInfos.xml).
            Show(() => new MarketManager.Ui.Navigator.FieldmapNavigator(), navigator =>
            {
                // The groups are read right after this call, so the test relies on it filling them
                // before it returns.
                navigator.LoadFields(null, null);
                Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar bar = Descendants<Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar>(navigator).Single();
                // Each group's container carries a FieldmapNavigatorHelper in its Tag, and its
                // Fields is that group's list of ids.
                Func<int, List<string>> fields = group => ((MarketManager.Ui.Navigator.FieldmapNavigatorHelper)bar.Groups[group].Container.Tag).Fields;
                // Group 0 holds every field the data core knows; both sides are sorted, so only
                // the set of ids counts and not its order.
                Assert.Equal(f.DataCore.GetFieldMetaData().Select(m => m.Id).OrderBy(id => id), fields(0).OrderBy(id => id));
                // The groups after the first are keyed by security type, in this order.
                Assert.Equal(new[] { "4", "5", "11" }, Enumerable.Range(1, bar.Groups.Count - 1).Select(i => bar.Groups[i].Key));
                // The per-type lists are compared in their own order, so the order they are read
                // in matters.
                Assert.Equal(new[] { "49", "80", "30", "28", "53", "25", "26" }, fields(1));
                Assert.Equal(new[] { "49", "122", "80", "25" }, fields(2));
            });
        }

        [Fact]
        public void TheSettlementWindowsComboShowsTheChosenDefinitionWithItsDate()
        {
            // The shipped definition DAX, chosen first; its settlement is today's (a Day period).
            FieldInfo read = typeof(MarketManager.Data.DataLinking.Settlement.Settlement).GetField("definitions", BindingFlags.NonPublic | BindingFlags.Static);
            read.SetValue(null, null);
            Show(() => new MarketManager.Ui.Matrix.Octopus.SettlementControl(), window =>
            {
                MarketManager.Ui.Look.Controls.ThemeCombo combo = Descendants<MarketManager.Ui.Look.Controls.ThemeCombo>(window).Single();
                // Today's date in the short date pattern "d" of the program's DateTimeFormatInfo,
                // the form the combo's text is expected to have.
                string text = "DAX (" + DateTime.Today.ToString("d", MarketManager.Core.AppUtils.Settings.DateTimeFormatInfo) + ")";
                Assert.Equal(text, combo.Text);
                Assert.Equal(text, combo.SelectedItem.Text);
            });
            read.SetValue(null, null);
        }

        /// <summary>
        /// Depth first: a control's own children are searched right after it and before its next
        /// sibling, and matches nested inside matches are yielded as well.
        /// </summary>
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
