using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Controls;
using InMemoryExcel;
using Xunit;

namespace MarketManager.Tests.Xl
{
    [Collection("DataCore")]
    public class PanelLayoutTests : IClassFixture<XlStandIn>
    {
        private readonly XlStandIn xl;

        public PanelLayoutTests(XlStandIn xl)
        {
            this.xl = xl;
        }

        /// <summary>
        /// The history wizard as its view resources lay it out: the instrument, the two dates, the
        /// aggregation, a field and the function text are shown at a usable size, apart from each
        /// other and inside the size the wizard asks its window for.
        /// </summary>
        [Fact]
        public void HistoryWizardShowsItsInputsApartInsideItsSize()
        {
            ExcelApplication excel = new ExcelApplication();
            excel.Workbooks.Add();
            ExcelAddin.Instance = new AddinInTest(excel, xl.Core.DataCore);
            try
            {
                using (Form form = new Form())
                {
                    // As the functions-input window does: the panel joins the window once it is shown.
                    form.Show();
                    HistoryWizard wizard = new HistoryWizard();
                    form.Controls.Add(wizard);
                    Application.DoEvents();
                    Rectangle size = new Rectangle(0, 0, wizard.VisibilityWidth, wizard.VisibilityHeight);
                    Rectangle[] boxes = new[] { "TB_INSTRUMENT", "DTP_FROM", "DTP_TO", "comboAggregation", "UCE_ADDITIONAL_DAY_FILTERS", "CB_FILL", "TB_FUNCTIONTEXT", "CB_NON_FONDS_OUTPUT_CLOSE" }
                        .Select(name => Bounds(wizard, wizard.Controls.Find(name, true)[0])).ToArray();
                    for (int i = 0; i < boxes.Length; i++)
                    {
                        Assert.True(boxes[i].Width >= 100 && boxes[i].Height >= 18, boxes[i].ToString());
                        Assert.True(size.Contains(boxes[i]), boxes[i] + " outside " + size);
                        for (int j = 0; j < i; j++)
                        {
                            Assert.False(boxes[i].IntersectsWith(boxes[j]), boxes[i] + " over " + boxes[j]);
                        }
                    }
                }
            }
            finally
            {
                ExcelAddin.Instance = null;
            }
        }

        /// <summary>The control's bounds in the wizard, or empty when it is hidden or a parent cuts it.</summary>
        private static Rectangle Bounds(Control wizard, Control control)
        {
            Rectangle bounds = control.Bounds;
            for (Control parent = control.Parent; parent != wizard; parent = parent.Parent)
            {
                if (!control.Visible || !parent.ClientRectangle.Contains(bounds))
                {
                    return Rectangle.Empty;
                }
                bounds.Offset(parent.Location);
            }
            return bounds;
        }
    }
}
