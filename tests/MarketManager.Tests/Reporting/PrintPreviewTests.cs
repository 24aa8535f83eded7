using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using MarketManager.Tests.Core;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Reporting;
using Xunit;

namespace MarketManager.Tests.Reporting
{
    [Collection("AppUtils")]
    public class PrintPreviewTests
    {
        /// <summary>
        /// A window as the report sees it: its settings, its title and its content as a table (a
        /// picture of a window is a metafile, which Mono's GDI+ does not record).
        /// </summary>
        private class ReportedWindow : UserControl, IReportControl, ISerializablePropertiesAccess
        {
            private readonly string[] content;

            public ReportedWindow(string title, params string[] content)
            {
                Text = title;
                this.content = content;
            }

            public ISerializableProperties SerializableProperties { get; } = new DevControlThemeSerializableProperties();

            public IReportObject[] GetReportObjects()
            {
                var grid = new ReportGrid();
                grid.AddColumn(new ReportGridColumn("", new CellAppearance(), 100));
                grid.AddColumn(new ReportGridColumn("", new CellAppearance(), 100));
                var row = new ReportGridRow();
                foreach (string cell in content) row.AddCell(cell, new CellAppearance());
                grid.Rows.Add(row);
                return new IReportObject[]
                {
                    ReportTable.CreateHeader(Text, "", 400, ReportControlInsertType.ToBottom, false),
                    new ReportTable(grid, ReportControlInsertType.ToBottom, false, 0, 0)
                };
            }
        }

        // MainForm hands the chosen windows to ReportManager.PrintControls, which shows them in
        // one preview; its pages hold each window's title and content.
        [Fact]
        public void PreviewOfTwoWindowsHoldsTheirTitlesAndContents()
        {
            new CoreFolders().Initialize();
            var theme = new MMF3Theme();
            var themeManager = new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme));
            using (var form = new Form())
            using (var quotes = new ReportedWindow("Quotes of the day", "SAP SE", "101.25"))
            using (var bonds = new ReportedWindow("Bond yields", "Bund 10Y", "2.31"))
            {
                form.Controls.Add(quotes);
                form.Controls.Add(bonds);
                MainUi.Instance = new TestMainUi(form, themeManager, null);
                List<string> texts = null;
                EventHandler look = null;
                look = (s, e) =>
                {
                    var preview = System.Windows.Forms.Application.OpenForms.OfType<ReportPreviewForm>().FirstOrDefault();
                    if (preview == null) return;
                    System.Windows.Forms.Application.Idle -= look;
                    PrintingSystemBase printing = preview.PrintingSystemBase;
                    texts = printing.Pages.SelectMany(p => p.Bricks).OfType<TextBrick>().Select(b => b.Text).ToList();
                    preview.Close();
                };
                try
                {
                    System.Windows.Forms.Application.Idle += look;
                    new ReportManager().PrintControls(new List<ReportInfo> { new ReportInfo(quotes), new ReportInfo(bonds) });
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= look;
                    MainUi.Instance = null;
                }

                // Each window's title, then its content, the second window after the first.
                var expected = new[] { "Quotes of the day", "SAP SE", "101.25", "Bond yields", "Bund 10Y", "2.31" };
                Assert.Equal(expected, texts.Where(t => expected.Contains(t)).ToArray());
            }
        }

        // MainForm hands a window that exports itself as an image (the chart window) to
        // ReportManager.ExportControlAsImage: the export dialog's size, then the file dialog's
        // name; the file opens as an image of that size. (A size other than the window's standard
        // one: the picture is then drawn into a bitmap; saving the metafile as it is needs a
        // metafile encoder, which Mono's GDI+ lacks.)
        [Fact]
        public void AWindowExportedAsAnImageFileHasTheSizeChosen()
        {
            new CoreFolders().Initialize();
            var theme = new MMF3Theme();
            var themeManager = new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme));
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var form = new Form())
            using (var chart = new ChartControl { Size = new System.Drawing.Size(600, 400) })
            {
                form.Controls.Add(chart);
                form.Show();
                MainUi.Instance = new TestMainUi(form, themeManager, null);
                EventHandler answer = (s, e) =>
                {
                    foreach (Form open in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                    {
                        var options = Descendants(open).OfType<ExportToGraphicPagelessForm>().FirstOrDefault();
                        if (options != null && open.Visible)
                        {
                            ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)options.Controls["numericUpDownImageWidth"]).Value = 300;
                            ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)options.Controls["numericUpDownImageHeight"]).Value = 200;
                            open.DialogResult = DialogResult.OK;
                        }
                        var save = Descendants(open).OfType<System.Windows.Forms.Button>().FirstOrDefault(b => b.Text == "Save");
                        if (save != null && open.Visible)
                        {
                            Descendants(open).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                            save.PerformClick();
                        }
                    }
                };
                try
                {
                    System.Windows.Forms.Application.Idle += answer;
                    new ReportManager().ExportControlAsImage(chart);
                }
                finally
                {
                    System.Windows.Forms.Application.Idle -= answer;
                    MainUi.Instance = null;
                }

                using (var image = new System.Drawing.Bitmap(file))
                {
                    Assert.Equal(new System.Drawing.Size(300, 200), image.Size);
                }
                System.IO.File.Delete(file);
            }
        }

        /// <summary>A report table as it is built, its cells' texts row by row.</summary>
        private class BuiltTable : ReportTable
        {
            public BuiltTable(ReportGrid grid) : base(grid) { }

            public string[] Texts
            {
                get { return reportControl.Rows.Cast<DevExpress.XtraReports.UI.XRTableRow>().SelectMany(r => r.Cells.Cast<DevExpress.XtraReports.UI.XRTableCell>()).Select(c => c.Text).ToArray(); }
            }
        }

        // A window's table with a price not known yet (a float NaN) in a column with a number
        // format: the table is built, the cell shows the price as unknown.
        [Fact]
        public void ATableWithAnUnknownPriceInAFormattedColumnIsBuilt()
        {
            var grid = new ReportGrid();
            grid.AddColumn(new ReportGridColumn("Name", new CellAppearance(), 100));
            grid.AddColumn(new ReportGridColumn("Last", new CellAppearance(), 100));
            var row = new ReportGridRow();
            row.AddCell("SAP SE", new CellAppearance());
            row.AddCell(float.NaN, new CellAppearance { CellFormat = "N2" });
            grid.Rows.Add(row);

            var table = new BuiltTable(grid);

            Assert.Equal(new[] { "SAP SE", float.NaN.ToString() }, table.Texts.Where(t => !string.IsNullOrEmpty(t)).ToArray());
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control descendant in Descendants(child)) yield return descendant;
            }
        }
    }
}
