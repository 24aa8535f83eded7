using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Controls;
using InMemoryExcel;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace MarketManager.Tests.Xl
{
    [Collection("DataCore")]
    public class IndexCompositionPanelTests : IClassFixture<XlStandIn>
    {
        private readonly XlStandIn xl;

        public IndexCompositionPanelTests(XlStandIn xl)
        {
            this.xl = xl;
        }

        /// <summary>
        /// The index-composition panel: an index typed in, Apply writes the index-composition
        /// formula into the active cell, its output named one row below.
        /// </summary>
        [Fact]
        public void IndexCompositionPanelWritesItsFormulaIntoTheActiveCell()
        {
            ExcelApplication excel = new ExcelApplication();
            Worksheet sheet = (Worksheet)excel.Workbooks.Add().Worksheets[1];
            sheet.Range["D7"].Activate();
            ExcelAddin.Instance = new AddinInTest(excel, xl.Core.DataCore);
            try
            {
                using (IndexCompositionPanel panel = new IndexCompositionPanel())
                {
                    panel.Controls.Find("TB_INSTRUMENT", true)[0].Text = "DAX.ETR";
                    Assert.Empty(panel.ValidateInput());
                    panel.ApplyChanges();
                }
            }
            finally
            {
                ExcelAddin.Instance = null;
            }

            // No function text: instrument and output cell alone, and the closing parenthesis.
            Assert.Equal("=galsatoIndexComposition(\"DAX.ETR\",\"D8\")", sheet.Range["D7"].Formula);
        }
    }
}
