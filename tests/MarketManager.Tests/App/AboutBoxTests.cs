using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using BRANODOR.Workspace;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The about box of the main window's menu and the themed message box: their labels that size
    /// themselves to their text (AutoSize).
    /// </summary>
    [Collection("DataCore")]
    public class AboutBoxTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static void Click(MainForm form, string tool)
        {
            UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
            form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools[tool], null), new DataObject()), new DataObject());
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control descendant in Descendants(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// Hands the first modal window that opens during the action to the answer.
        /// </summary>
        private static void WithDialog(Action action, Action<Form> answer)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Visible && o.Modal);
                if (open != null)
                {
                    timer.Stop();
                    answer(open);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// The label's text, and whether its size holds the text as one line in the font of its
        /// appearance (the theme's), in which it draws it.
        /// </summary>
        private static string Fits(Form open, string name, Size least, out bool fits)
        {
            UltraLabel label = Descendants(open).OfType<UltraLabel>().Single(l => l.Name == name);
            Infragistics.Win.FontData font = label.Appearance.FontData;
            Size text;
            using (Font drawn = new Font(font.Name ?? label.Font.Name, font.SizeInPoints > 0 ? font.SizeInPoints : label.Font.SizeInPoints,
                font.Bold == Infragistics.Win.DefaultableBoolean.True ? FontStyle.Bold : FontStyle.Regular))
            {
                text = TextRenderer.MeasureText(label.Text, drawn);
            }
            fits = label.Width >= Math.Max(least.Width, text.Width) && label.Height >= Math.Max(least.Height, text.Height);
            return label.Text + " " + label.Size + " for " + text;
        }

        /// <summary>
        /// The about box's values (designed 0 x 0, AutoSize) are as large as their text; the
        /// message box's text (AutoSize, the box sized to the label's preferred size) keeps its
        /// least size and holds its line.
        /// </summary>
        [Fact]
        public void TheAboutBoxValuesAndTheMessageBoxTextAreAsLargeAsTheirText()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    string version = null, user = null;
                    bool versionFits = false, userFits = false;
                    WithDialog(() => Click(form, "ABOUT"), open =>
                    {
                        version = Fits(open, "ulVersion", Size.Empty, out versionFits);
                        user = Fits(open, "ulUser", Size.Empty, out userFits);
                        open.DialogResult = DialogResult.Cancel;
                    });
                    Assert.StartsWith("UNIVERSAL.Version 1.0", version);
                    Assert.True(versionFits, version);
                    Assert.True(userFits, user);

                    // The question when a changed worksheet is closed.
                    Worksheet second = MainFormTests.Call<Worksheet>(form, "AddWorksheet");
                    Click(form, "TB_ALL_FIELDS");
                    string question = null;
                    bool questionFits = false;
                    WithDialog(() => MainFormTests.Call<object>(form, "RemoveWorkSheet", second.Tab), open =>
                    {
                        question = Fits(open, "messageLabel", new Size(200, 75), out questionFits);
                        open.DialogResult = DialogResult.No;
                    });
                    Assert.StartsWith("FRAME.MAINFORM_Worksheet_geändert_schliessen", question);
                    Assert.True(questionFits, question);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
