using System;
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
                    T window = create();
                    window.Dock = DockStyle.Fill;
                    form.Controls.Add(window);
                    form.Show();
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
            // The headers show the currencies' codes (018 ships no country flags yet).
            CrossRateMatrixProperties properties = new CrossRateMatrixProperties { Symmetric = true, FlagsVisible = false };
            properties.RowHeader.AddRange(new[] { "EUR", "USD", "GBP" });
            Show(() => new CrossRateMatrixControl(properties), window =>
            {
                CrossRateMatrix matrix = window.Controls.OfType<CrossRateMatrix>().Single();
                Func<int, int, Field> rate = (row, column) => matrix.Rows[row].Cells[matrix.Columns[column]].Value as Field;
                Assert.Equal(new[] { "EUR", "USD", "GBP" }, Enumerable.Range(0, 3).Select(i => matrix.Columns[i].Instrument));
                Assert.True(Until(() => new[] { rate(0, 1), rate(0, 2), rate(1, 0), rate(1, 2), rate(2, 0), rate(2, 1) }.All(r => r != null && r.HasValidValue)));
                // A euro costs 1.0851 dollars or 0.8551 pounds: a dollar 0.8551 / 1.0851 pounds.
                Assert.Equal(1.0851, rate(0, 1).DoubleValue, 4);
                Assert.Equal(0.788038, rate(1, 2).DoubleValue, 6);
                Assert.Equal(1.268974, rate(2, 1).DoubleValue, 6);
            });
        }
    }
}
