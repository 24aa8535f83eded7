using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.CapitalMarketFavorites;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.MarketServer
{
    /// <summary>
    /// The sample data stubs/MarketServer ships for the README's run, served by the stand-in to
    /// the program's own windows.
    /// </summary>
    [Collection("DataCore")]
    public class SampleDataTests
    {
        private static string Shipped(string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data", file);
        }

        private class Host : TestMainUi, IMainUi
        {
            public Host(Form form, DataCore dataCore) : base(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), dataCore) { }
            void IMainUi.SetContainerProperties(Control control, ContainerProperties properties) { }
            ContainerProperties IMainUi.GetContainerProperties(Control control) { return null; }
        }

        [Fact]
        public void TheCapitalMarketFavouritesShowTheShippedOffersTheTopProductFirst()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            using (Form form = new Form())
            {
                File.Copy(Shipped("instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
                f.LogOn("alice", "secret");
                MarketManager.Data.Metadata.SearchParameterMetadata.Initialize(f.DataCore.WebRequestServer, f.DataCore);
                MainUi.Instance = new Host(form, f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    CapitalMarketFavoritesControl window = new CapitalMarketFavoritesControl();
                    form.Controls.Add(window);
                    form.Show();
                    QuotePanel panel = window.Controls.OfType<QuotePanel>().Single();
                    Func<string> rows = () => string.Join(", ", panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument));
                    for (int i = 0; i < 300 && rows() == ""; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    Assert.Equal("MBAA01.MBK, MBAA02.MBK, MBRE01.MBK, MBZE01.MBK", rows());
                    window.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                    // The standard headings are read once a process: the next test's folder reads its own.
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }
    }
}
