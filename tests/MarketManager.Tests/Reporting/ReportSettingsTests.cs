/*
 * Saves report customizing to disk and reads it back. A ReportCustomizingForm is given header text
 * and a small bitmap logo and serializes them. A new ReportPreviewForm must then load the same
 * text, the logo size and one marked pixel. The AppUtils collection runs this test one at a time
 * with the other tests in that collection.
 */
using System.Drawing;
using System.IO;
using MarketManager.Tests.Core;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Style;
using Xunit;

namespace MarketManager.Tests.Reporting
{
    [Collection("AppUtils")]
    public class ReportSettingsTests
    {
        // The customizing dialog saves the header text and logo to the user's
        // Report/ReportSettings.xml; the next preview reads them from there for its report.
        [Fact]
        public void HeaderTextAndLogoSavedAreReadByTheNextPreview()
        {
            // Initialize provides the User folder under which the settings file is expected after
            // Serialize.
            var folders = new CoreFolders().Initialize();
            var infos = new ReportCustomizingInfos();
            infos.ReportHeaderInfo.Text = "Quarterly review";
            using (var logo = new Bitmap(30, 12))
            {
                // A single red pixel at (3,4) on an otherwise empty bitmap shows that the pixel
                // data survived the file, not only the size.
                logo.SetPixel(3, 4, Color.Red);
                infos.HeaderReportLogo = logo;
            }
            using (var form = new ReportCustomizingForm())
            {
                ((IStylable)form).Style = infos;
                form.Serialize();
            }
            Assert.True(File.Exists(Path.Combine(folders.User, "Report", "ReportSettings.xml")));

            using (var preview = new ReportPreviewForm())
            {
                ReportCustomizingInfos read = preview.CustomizingInfos;
                Assert.Equal("Quarterly review", read.ReportHeaderInfo.Text);
                var readLogo = (Bitmap)read.HeaderReportLogo;
                Assert.Equal(new Size(30, 12), readLogo.Size);
                // Colours are compared as ARGB integers, so the check ignores how each Color value
                // was created and compares only the channels.
                Assert.Equal(Color.Red.ToArgb(), readLogo.GetPixel(3, 4).ToArgb());
            }
        }
    }
}
