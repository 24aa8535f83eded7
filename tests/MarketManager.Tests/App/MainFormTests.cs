using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using MarketManager.Core;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Frame.Controls;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Settings.Classes;
using DataObject = MarketManager.Ui.DataObject;
using MarketManager.Ui.Tools;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The terminal as Program.Main starts it, logged on to the market-server stand-in.
    /// </summary>
    [Collection("DataCore")]
    public class MainFormTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The program's folder with its settings and view files (from the test's output) beside
        /// the stand-in's configuration, the user's UiPerso as Program.Main copies it, the login
        /// kept in the settings; then the main window and the splash screen's first activation,
        /// which logs on. Waits until the window is shown or the login handler has run.
        /// </summary>
        internal static MainForm Start(DataCoreFixture f, string password, string user = "alice")
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string dir in new[] { "Config", "Manifest", "UiPerso", "Properties", "Translations" })
                Copy(Path.Combine(bin, dir), Path.Combine(f.Folders.App, dir));
            Copy(Path.Combine(bin, "UiPerso"), Path.Combine(f.Folders.User, "UiPerso"));
            // The fixture's culture is English: the workspace dialogs' filter in its texts.
            CoreFolders.Write(f.Folders.App, "Translations/Translations_en.xml", CoreFolders.Pairs("DateiFormat.wss Dateien", "Workspaces (*.wss)|*.wss"));
            AppUtils.Initialize(f.Folders.App, f.Folders.User);
            // The program's appSettings (its MarketManager.exe.config; the test runner has its own).
            foreach (System.Xml.Linq.XElement add in System.Xml.Linq.XDocument.Load(Path.Combine(bin, "MarketManager.exe.config")).Descendants("add"))
                AppUtils.ApplicationSettings[(string)add.Attribute("key")] = (string)add.Attribute("value");
            SettingsObject.Instance.Login.UserName = user;
            SettingsObject.Instance.Login.Password = password;
            SettingsObject.Instance.Login.ShowNextTime = false;
            typeof(GALSATO.MarketServer.Subscriber.MarketServerProvider).GetField("lastLogonEvent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue);

            MainForm form = new MainForm(false, SystemIcons.Application, new ControlCreator(), ThemeHelper.Themes);
            // The helpers Program.Main hands to the window.
            form.SearchMetaDataLoadHelper = (MarketManager.Ui.Controls.ISearchMetaDataLoadHelper)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("MarketManager.Ui.Frame.Controls.SearchMetaDataLoadHelper"), true);
            form.ContextMenuHelper = (MarketManager.Ui.Controls.IContextMenuHelper)Activator.CreateInstance(typeof(MainForm).Assembly.GetType("MarketManager.Ui.Frame.Controls.ContextMenuHelper"), true);
            Form splash = form.ApplicationContext.MainForm;
            splash.Show();
            typeof(Form).GetMethod("OnActivated", Any).Invoke(splash, new object[] { EventArgs.Empty });
            Pump(() => form.Visible || (int)typeof(MainForm).GetField("initializedByLoginCount", Any).GetValue(form) > 0);
            return form;
        }

        private static void Copy(string from, string to)
        {
            if (!Directory.Exists(from))
                return;
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, file.Substring(from.Length + 1));
                if (!File.Exists(target))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(file, target);
                }
            }
        }

        internal static void Pump(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        internal static T Call<T>(MainForm form, string method, params object[] args)
        {
            return (T)typeof(MainForm).GetMethods(Any).First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(form, args);
        }

        private static string[] Sheets(MainForm form)
        {
            return ((System.Collections.Generic.List<Worksheet>)typeof(MainForm).GetField("worksheets", Any).GetValue(form)).Select(w => w.Tab.Text).ToArray();
        }

        private static readonly System.Text.StringBuilder Texts = new System.Text.StringBuilder();

        /// <summary>
        /// Answers the next modal box the window shows with the given result, keeping its texts;
        /// with a password, a login dialog gets it typed in and its OK button pressed.
        /// </summary>
        internal static void Answer(DialogResult result, string password = null)
        {
            Texts.Clear();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(o => o.Modal).ToArray())
                {
                    timer.Stop();
                    Collect(open);
                    Control passwordBox = open.Controls.Find("txtPasswort", true).FirstOrDefault();
                    if (password != null && passwordBox != null)
                    {
                        passwordBox.Text = password;
                        open.AcceptButton.PerformClick();
                    }
                    else
                        open.DialogResult = result;
                }
            };
            timer.Start();
        }

        private static void Collect(Control control)
        {
            Texts.AppendLine(control.Text);
            foreach (Control child in control.Controls)
                Collect(child);
        }

        internal static void Close(MainForm form)
        {
            // The worksheets' windows, which the dock manager's panes hold.
            foreach (Worksheet sheet in (System.Collections.Generic.List<Worksheet>)typeof(MainForm).GetField("worksheets", Any).GetValue(form))
                foreach (Infragistics.Win.UltraWinDock.DockableControlPane pane in sheet.GroupForm.UDM.ControlPanes.Cast<Infragistics.Win.UltraWinDock.DockableControlPane>().ToArray())
                    pane.Control?.Dispose();
            // The menus' drop-downs, which Mono leaves when their strips are disposed: their text
            // boxes' finalizers would lay them out after the display is gone.
            if (!form.IsDisposed)
                foreach (ToolStrip strip in Descendants(form).OfType<ToolStrip>())
                    DisposeDropDowns(strip.Items);
            form.Dispose();
            form.ApplicationContext.MainForm?.Dispose();
            // The other tests take the data core's events on the server's threads.
            FieldInfo instance = typeof(MarketManager.Data.UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            ((Control)instance.GetValue(null))?.Dispose();
            instance.SetValue(null, null);
            // The quote-list headings the windows loaded from this test's folder.
            typeof(MarketManager.Ui.HeadingsManager.StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static void DisposeDropDowns(ToolStripItemCollection items)
        {
            foreach (ToolStripDropDownItem item in items.OfType<ToolStripDropDownItem>().ToArray())
            {
                DisposeDropDowns(item.DropDownItems);
                item.DropDown.Dispose();
            }
        }

        /// <summary>
        /// A click on the button of the given type in the window's caption.
        /// </summary>
        internal static void ClickCaption<T>(Infragistics.Win.UltraWinDock.DockableWindow window) where T : Infragistics.Win.UIElement
        {
            var caption = (Infragistics.Win.UIElement)window.GetType().GetMethod("CaptionElement", Any).Invoke(window, null);
            Rectangle button = caption.ChildElements.OfType<T>().Single().Rect;
            MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, button.X + 2, button.Y + 2, 0);
            foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(handler, Any).Invoke(window, new object[] { press });
        }

        [Fact]
        public void AWindowClosedByItsCaptionButtonTakesItsFloatingWindowAlong()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools["TB_ALL_FIELDS"], null), new DataObject()), new DataObject());
                    var panes = ((System.Collections.Generic.List<Worksheet>)typeof(MainForm).GetField("worksheets", Any).GetValue(form))[0].GroupForm.UDM.ControlPanes;
                    var window = (Infragistics.Win.UltraWinDock.DockableWindow)panes.Cast<Infragistics.Win.UltraWinDock.DockableControlPane>().Single().Control.Parent;
                    Form floating = window.FindForm();
                    Assert.True(floating.Visible);
                    ClickCaption<CustomCloseWindowUIElement>(window);
                    Assert.Equal(0, panes.Count);
                    Assert.False(floating.Visible);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void TheStartLogsOnAndShowsTheFirstWorksheet()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = Start(f, "secret");
                try
                {
                    Assert.True(form.Visible);
                    Assert.Equal(MarketManager.Data.DataCore.Login.LoginStatus.Accepted, form.DataCore.LoginStatus.Status);
                    Assert.Single(Sheets(form));
                    // The status bar is on the window.
                    Assert.Contains(form.Controls.Cast<Control>(), c => c.Name == "STATUSBAR");
                    // A new user's window fills the screen's working area (the status bar on the screen).
                    Assert.Equal(Screen.PrimaryScreen.WorkingArea, form.Bounds);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void TheNavigatorBarShowsOneGroupAtATimeAndTheFieldListHoldsTheFields()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = Start(f, "secret");
                try
                {
                    var bar = (Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar)typeof(MainForm).GetField("explorerBar", Any).GetValue(form);
                    Control bankFolder = bar.Groups[0].Container, fieldList = bar.Groups[1].Container;
                    // The selected group, the bank folder, fills the bar; the field list shows when its group is selected.
                    Assert.Equal(DockStyle.Fill, bankFolder.Dock);
                    Assert.DoesNotContain(fieldList, bar.Controls.Cast<Control>());
                    bar.SelectedGroup = bar.Groups[1];
                    Assert.Contains(fieldList, bar.Controls.Cast<Control>());
                    var fields = (Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar)fieldList.Controls[0].Controls.Cast<Control>().Single(c => c is Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar);
                    Assert.Equal(form.DataCore.GetFieldMetaData().Count, ((MarketManager.Ui.Navigator.FieldmapNavigatorHelper)fields.Groups[0].Container.Tag).Fields.Count);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        /// <summary>
        /// The program's message boxes (018's ThemeMessageBox) are captioned with its product name,
        /// Application.ProductName of MarketManager.exe; without it Mono names the last part of
        /// Main's namespace ("Frame").
        /// </summary>
        [Fact]
        public void TheProgramNamesItsProductForTheCaptionsOfItsMessageBoxes()
        {
            Assert.Equal("MarketManager", ((System.Reflection.AssemblyProductAttribute)Attribute.GetCustomAttribute(typeof(MainForm).Assembly, typeof(System.Reflection.AssemblyProductAttribute))).Product);
        }

        /// <summary>
        /// The main window's selected text takes the theme's selection foreground (the theme's
        /// Config.SelectionForeground), not the theme's border colour.
        /// </summary>
        [Fact]
        public void TheMainWindowsSelectionTextTakesTheThemesSelectionForeground()
        {
            new CoreFolders().Initialize();
            var galsato = new MarketManager.Ui.Galsato.Look.Themes.GALSATO();
            var themeManager = new MarketManager.Ui.Look.ThemeManager(new MarketManager.Ui.Serialization.Defaults(), new MarketManager.Ui.Look.ThemeManager.Themes(new MarketManager.Ui.Look.Theme[] { galsato }, galsato, galsato));
            var appearance = themeManager.AppearanceManager.GetAppearance<MarketManager.Ui.Frame.Appearance.ApplicationConfigAppearance>();
            Assert.Equal(galsato.Config.SelectionForeground.ToArgb(), appearance.SelectionForeground.ToArgb());
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithTheLoginMessage()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                Answer(DialogResult.OK);
                MainForm form = Start(f, "wrong");
                try
                {
                    Assert.Equal(MarketManager.Data.DataCore.Login.LoginStatus.WrongPass, form.DataCore.LoginStatus.Status);
                    Assert.Contains("FRAME.MAINFORM_LoginFailed_Text_WrongPass", Texts.ToString());
                }
                finally
                {
                    Close(form);
                }
            }
        }

        /// <summary>
        /// A refused password (kept in the user's login) is not tried again at the next start: the
        /// login dialog shows, and the password typed there logs on.
        /// </summary>
        [Fact]
        public void TheStartAfterARefusedPasswordShowsTheLoginDialog()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                Answer(DialogResult.OK);
                MainForm refused = Start(f, "wrong");
                // The refused program ends (its market server client with it); its login stays in
                // the user's Login.xml, as its dialog saved it.
                refused.DataCore.StopMarketServer();
                Close(refused);
                SettingsObject.Instance.Login.SaveSettings();
                Answer(DialogResult.OK, "secret");
                MainForm form = Start(f, "wrong");
                try
                {
                    Assert.Equal(MarketManager.Data.DataCore.Login.LoginStatus.Accepted, form.DataCore.LoginStatus.Status);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        /// <summary>
        /// In the program's own culture the refusal and the splash screen's version show the
        /// shipped German texts (011's Translations_de.xml), not their keys.
        /// </summary>
        [Fact]
        public void AWrongPasswordIsRefusedWithTheGermanText()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de"));
                Answer(DialogResult.OK);
                MainForm form = Start(f, "wrong");
                try
                {
                    Assert.Contains("Das Kennwort ist falsch.", Texts.ToString());
                    Assert.StartsWith("Version 1.0 (", ((MarketManager.Ui.Controls.SplashScreenBase)form.ApplicationContext.MainForm).Version);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        /// <summary>
        /// The workspace menu's exit stops the market server's client, whose worker threads would
        /// keep the process after the last window.
        /// </summary>
        [Fact]
        public void TheExitStopsTheMarketServerClient()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = Start(f, "secret");
                FieldInfo started = typeof(GALSATO.MarketServer.Core.MarketServerCore).GetField("m_fStarted", BindingFlags.NonPublic | BindingFlags.Static);
                try
                {
                    Assert.True((bool)started.GetValue(null));
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools["EXIT"], null), new DataObject()), new DataObject());
                    Assert.False((bool)started.GetValue(null));
                    Assert.True(form.IsDisposed);
                }
                finally
                {
                    Close(form);
                }
            }
        }

        [Fact]
        public void AWorksheetIsAddedRenamedGetsAWindowFromItsToolAndIsDeleted()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = Start(f, "secret");
                try
                {
                    Worksheet second = Call<Worksheet>(form, "AddWorksheet");
                    Assert.Equal(2, Sheets(form).Length);
                    // The worksheet menu's name box renames the selected (the new) sheet.
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    TextBoxTool name = (TextBoxTool)tools.Tools["NAME"];
                    // A typed name keeps its case (text boxes of the tools are upper case unless set).
                    Assert.Equal(CharacterCasing.Normal, name.CharacterCasing);
                    name.Text = "Bonds";
                    form.HandleToolValueChanged(new ToolEventArgs(name));
                    Assert.Equal(new[] { "FRAME.Worksheet1", "Bonds" }, Sheets(form));

                    // The all-fields tool of the toolbar opens its window on the selected sheet.
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools["TB_ALL_FIELDS"], null), new DataObject()), new DataObject());
                    Assert.NotNull(second.GroupForm.UDM.ControlPanes.Cast<Infragistics.Win.UltraWinDock.DockableControlPane>()
                        .SelectMany(p => p.Control.Controls.Cast<Control>()).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>().FirstOrDefault());

                    // The sheet with its window is changed: the question is answered yes.
                    Answer(DialogResult.Yes);
                    Call<object>(form, "RemoveWorkSheet", second.Tab);
                    Assert.Equal(new[] { "FRAME.Worksheet1" }, Sheets(form));
                    Assert.Contains("FRAME.MAINFORM_Worksheet_geändert_schliessen", Texts.ToString());
                }
                finally
                {
                    Close(form);
                }
            }
        }
    }
}
