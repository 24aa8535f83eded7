/*
 * Checks how ThemeManager picks its active and print themes, and how a themed window follows a
 * theme change. Each test first initializes the core folders, then builds a ThemeManager from a
 * theme list plus two startup themes. The first test also installs a TestMainUi as MainUi.Instance
 * so that the helper can reach the theme manager. It clears the instance in finally, so later
 * tests in the shared collection never see it.
 */
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Tests.Core;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;
using Xunit;
using GalsatoTheme = MarketManager.Ui.Galsato.Look.Themes.GALSATO;

namespace MarketManager.Tests.Ui
{
    [Collection("AppUtils")]
    public class ThemeManagerTests
    {
        [Fact]
        public void SwitchingTheThemeChangesTheAppearanceAppliedToAThemedWindow()
        {
            new CoreFolders().Initialize();
            var galsato = new GalsatoTheme();
            // Both startup arguments name the light theme, yet MMF3 is expected to be active below
            // because a theme for the old styles is in the list.
            var themeManager = new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { new MMF3Theme(), galsato, new GALSATO_Dark() }, galsato, galsato));
            using (var form = new Form())
            using (var label = new Label())
            {
                form.Controls.Add(label);
                MainUi.Instance = new TestMainUi(form, themeManager, null);
                try
                {
                    // As a window joins the theme: a helper whose callback applies the frame
                    // appearance, first at once and then on every theme change.
                    var helper = new ThemeManagerHelper(h => AppearanceUtil.ApplyAppearance(form, h.AppearanceManager.GetAppearance<ConfigFormFrameAppearance>(), true));
                    // Without a saved choice the theme that supports the old styles is shown.
                    Assert.Equal("MMF3", themeManager.ActiveTheme.Name);
                    Color before = label.ForeColor;

                    Theme dark;
                    Assert.True(themeManager.TryGet("GALSATO_Dark", out dark));
                    themeManager.ActiveTheme = dark;

                    // The label takes its fore color from the form, so the frame appearance
                    // applied to the form shows on the label. Comparing ARGB values avoids Color
                    // equality, which also compares color names.
                    Assert.Equal(dark.Config.DefaultForeground.ToArgb(), label.ForeColor.ToArgb());
                    Assert.NotEqual(before.ToArgb(), label.ForeColor.ToArgb());
                    // Disposed inside try, so the helper is released while MainUi.Instance still
                    // points at this host.
                    helper.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                }
            }
        }

        [Fact]
        public void WithoutASavedChoiceAndNoThemeForTheOldStylesTheStartupThemesAreUsed()
        {
            new CoreFolders().Initialize();
            var galsato = new GalsatoTheme();
            var dark = new GALSATO_Dark();
            // MMF3 is missing from this list, so the active theme comes from the second Themes
            // argument and the print theme from the third, as the assertions check by reference.
            var themeManager = new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { galsato, dark }, dark, galsato));

            Assert.Same(dark, themeManager.ActiveTheme);
            Assert.Same(galsato, themeManager.PrintTheme);
        }
    }
}
