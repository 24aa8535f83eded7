using System.Drawing;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using GalsatoTheme = MarketManager.Ui.Galsato.Look.Themes.GALSATO;
using Xunit;

namespace MarketManager.Tests.Ui
{
    public class ThemeTests
    {
        [Fact]
        public void ThemesFillTheirElementsFromTheirValueSets()
        {
            var galsato = new GalsatoTheme();
            var dark = new GALSATO_Dark();

            // The value set's colours reach the elements its ThemeValuesSource attributes name.
            Assert.Equal(Color.FromArgb(0, 50, 100).ToArgb(), galsato.Config.DefaultForeground.ToArgb());
            Assert.Equal(Color.FromArgb(176, 200, 222).ToArgb(), galsato.Content.Table.HeaderBackground.ToArgb());
            Assert.Equal(new FontInfo("Tahoma", 8, FontStyle.Bold), galsato.Config.Table.HeaderFont);
            // A source named for the element's parent wins: tool bar buttons are pressed in the alternate colour.
            Assert.Equal(Color.FromArgb(216, 218, 218).ToArgb(), galsato.Application.ToolBar.ToolBarButton.PressedBackground.ToArgb());
            Assert.Equal(Color.FromArgb(255, 255, 255).ToArgb(), galsato.Config.Button.PressedBackground.ToArgb());
            Assert.NotEqual(galsato.Config.DefaultBackground.ToArgb(), dark.Config.DefaultBackground.ToArgb());
            // The image set is read from the theme assembly's resources (the 10x10 placeholder stands for a missing one).
            Assert.Equal(new Size(16, 16), galsato.GetImage(ImageId.Command_Configure).Size);
        }
    }
}
