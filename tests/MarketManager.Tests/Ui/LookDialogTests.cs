/*
 * Tests the appearance dialog end to end. Window is a minimal serializable control whose
 * ThemeManagerHelper copies the content border colour into a field. The test switches theme, then
 * opens the modal appearance dialog. A WinForms timer answers it: it double-clicks the border
 * tile, picks red in the colour dialog and confirms both. The window should then show red. Find
 * and Raise reach controls by type name and call their protected mouse handlers.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Tests.Data;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.Ui
{
    [Collection("DataCore")]
    public class LookDialogTests : IClassFixture<DataCoreSession>
    {
        /// <summary>
        /// The session is shared by all tests in the class, created once by xUnit.
        /// </summary>
        private readonly DataCoreSession f;

        public LookDialogTests(DataCoreSession session)
        {
            f = session;
        }

        /// <summary>
        /// A window whose saved settings carry its own appearances; it joins the theme as the
        /// windows do and shows the border colour of its appearance.
        /// </summary>
        private class Window : ISerializableControl
        {
            /// <summary>
            /// The window's own properties, which the helper watches for its appearances.
            /// </summary>
            private readonly DevControlThemeSerializableProperties properties = new DevControlThemeSerializableProperties();
            public readonly ThemeManagerHelper Helper;
            public Color Border;

            public Window()
            {
                // The callback reads the content border from the window's own properties each time
                // the helper calls it, so Border follows theme changes.
                Helper = new ThemeManagerHelper(h => Border = properties.Appearances.Content.Border, properties);
            }

            public ISerializableProperties SerializableProperties
            {
                get { return properties; }
            }
        }

        private static Control Find(Control parent, string typeName)
        {
            // Matches on the short type name, so a control can be found without referring to its
            // type.
            if (parent.GetType().Name == typeName)
                return parent;
            // Searches depth-first and returns the first match, or null when none is found.
            return parent.Controls.Cast<Control>().Select(c => Find(c, typeName)).FirstOrDefault(c => c != null);
        }

        private static void Raise(Control control, string handler, MouseEventArgs e)
        {
            // The handler name must be a protected Control method taking a single event args
            // value, such as OnMouseMove.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        [Fact]
        public void AColourChosenInTheAppearanceDialogIsAppliedToTheWindowsOfItsKind()
        {
            var themeManager = new ThemeManager(new Defaults(), ThemeHelper.Themes);
            using (var form = new Form())
            {
                MainUi.Instance = new TestMainUi(form, themeManager, f.DataCore);
                try
                {
                    AppearanceManager appearances = themeManager.AppearanceManager;
                    var window = new Window();
                    // The test starts on the MMF3 theme, and the window's border there is kept for
                    // comparison.
                    Assert.Equal("MMF3", themeManager.ActiveTheme.Name);
                    Color mmf3Border = window.Border;
                    // The user picks the GALSATO theme of 033's list; the window follows it. MMF3
                    // sets its colours itself and has no values to edit.
                    themeManager.ActiveTheme = themeManager["GALSATO"];
                    // After the switch, the window's border equals the appearance manager's
                    // content border.
                    Assert.Equal(appearances.GetAppearance<DevControlThemeContentAppearance>().Border.ToArgb(), window.Border.ToArgb());
                    Assert.NotEqual(mmf3Border.ToArgb(), window.Border.ToArgb());
                    Assert.NotEqual(Color.Red.ToArgb(), window.Border.ToArgb());

                    // The user double-clicks the border tile of the appearance dialog, picks red in
                    // the colour dialog and confirms both dialogs.
                    bool edited = false;
                    // A WinForms timer ticks on the UI thread, so it keeps firing while the modal
                    // dialogs run their own message loops.
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += delegate
                    {
                        // Each tick looks at the visible dialogs and takes one step: it answers
                        // the colour dialog if open, otherwise does the double-click once,
                        // otherwise accepts the appearance dialog.
                        var dialogs = System.Windows.Forms.Application.OpenForms.OfType<ThemeDialog>().Where(d => d.Visible).ToList();
                        var colorDialog = dialogs.FirstOrDefault(d => d.ConfigurationControl is ColorSelector);
                        if (colorDialog != null)
                        {
                            ((ColorSelector)colorDialog.ConfigurationControl).Color = Color.Red;
                            colorDialog.AcceptButton.PerformClick();
                        }
                        else if (dialogs.Count > 0 && !edited)
                        {
                            // edited makes the double-click happen only once, so the tick after
                            // the colour dialog closes accepts the appearance dialog.
                            edited = true;
                            Control border = Find(dialogs[0], "BorderEditor");
                            // Left button, two clicks, at the centre of the tile.
                            var middle = new MouseEventArgs(MouseButtons.Left, 2, border.Width / 2, border.Height / 2, 0);
                            Raise(border, "OnMouseMove", middle);
                            // The double-click opens the colour dialog; it runs once this tick is over.
                            border.BeginInvoke(new MethodInvoker(() => Raise(border, "OnMouseDoubleClick", middle)));
                        }
                        else if (dialogs.Count > 0)
                            dialogs[0].AcceptButton.PerformClick();
                    };
                    timer.Start();
                    // This call blocks until the timer's last step accepts the appearance dialog.
                    AppearancesControl.ShowDialog(appearances, window);
                    timer.Stop();
                    timer.Dispose();

                    Assert.True(edited);
                    // The red chosen is stored in the appearance manager as well as on the window.
                    Assert.Equal(Color.Red.ToArgb(), appearances.GetAppearance<DevControlThemeContentAppearance>().Border.ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), window.Border.ToArgb());
                    // The helper is disposed so this window stops following the theme once the
                    // test ends.
                    window.Helper.Dispose();
                }
                finally
                {
                    // MainUi.Instance is static and is cleared even if an assertion fails.
                    MainUi.Instance = null;
                }
            }
        }
    }
}
