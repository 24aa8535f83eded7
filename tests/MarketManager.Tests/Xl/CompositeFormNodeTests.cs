/*
 * Opens the functions-input window with an in-memory Excel and the shared data core installed as
 * the add-in, then checks that selecting a top-level node swaps the single control in the window's
 * panel. ExcelAddin.Instance is set before the form is built and cleared in finally, so other
 * tests in the collection start without it.
 */
using System.Linq;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Forms;
using InMemoryExcel;
using Xunit;

namespace MarketManager.Tests.Xl
{
    [Collection("DataCore")]
    public class CompositeFormNodeTests : IClassFixture<XlStandIn>
    {
        private readonly XlStandIn xl;

        public CompositeFormNodeTests(XlStandIn xl)
        {
            this.xl = xl;
        }

        /// <summary>
        /// The add-in's field-map button opens the functions-input window at its top-level FIELDMAP
        /// node (SelectNode("FIELDMAP")): the field map takes the place of the search panel.
        /// </summary>
        [Fact]
        public void SelectNodeOfATopLevelKeyShowsItsPanel()
        {
            ExcelAddin.Instance = new AddinInTest(new ExcelApplication(), xl.Core.DataCore);
            try
            {
                using (CompositeForm form = new CompositeForm(xl.Core.DataCore.DataContext))
                {
                    // After Initialize and Show, the panel holds the search control, which is the
                    // starting state that the node switch replaces.
                    form.Initialize(false, false, false);
                    form.Show();
                    Assert.IsType<Galsato.DataAnalyticsXL.UI.Controls.SearchAllFieldsControl>(Panel(form));

                    form.SelectNode("FIELDMAP");

                    Assert.IsType<Galsato.DataAnalyticsXL.UI.Controls.Fieldmap>(Panel(form));
                }
            }
            finally
            {
                ExcelAddin.Instance = null;
            }
        }

        /// <summary>
        /// Finds the panel named controlPanel anywhere in the form and returns its one client
        /// control. Find indexing throws when no panel has that name, and Single throws when the
        /// panel holds no control or several, so a leftover control also fails the test.
        /// </summary>
        private static Control Panel(CompositeForm form)
        {
            return ((Infragistics.Win.Misc.UltraPanel)form.Controls.Find("controlPanel", true)[0]).ClientArea.Controls.Cast<Control>().Single();
        }
    }
}
