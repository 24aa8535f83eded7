/*
 * Exercises the navigator's bank folder, BankTree, over BankTreeData, which stores entries through
 * the middleware of DataCoreFixture's web request server. One test files a worksheet bookmark in a
 * user's folder, renames it, then rebuilds tree and data from scratch to show the change was
 * stored. It also checks that a second user of the same bank neither sees nor renames that entry.
 * The other test starts the whole main form for a numeric user, files an all-fields window as a
 * bookmark from its caption and reopens it by double click. Private fields and protected methods
 * are reached by reflection, so renaming them breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using MarketManager.Data.Bankordner;
using MarketManager.Data.MasterDataUser;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.AllFields;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Tools;
using DataObject = MarketManager.Ui.DataObject;
using MarketManager.Ui.Bankordner;
using Xunit;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The navigator's bank folder over the middleware's bank-folder service of the stand-in.
    /// </summary>
    [Collection("DataCore")]
    public class BankTreeTests
    {
        /// <summary>
        /// Builds data for bank id 1234 and the given user, makes sure the user's own node exists,
        /// and loads the tree. Called again for the same user, it gives a second, independent tree
        /// over the same stored state, which is how the tests see what a later start would.
        /// </summary>
        private static BankTree Tree(DataCoreFixture f, string user, out BankTreeData data)
        {
            data = new BankTreeData(f.DataCore.WebRequestServer, "1234", user, new GalsatoMasterData());
            data.CreateUserNodeIfNotExists(user, user + " (user)");
            BankTree tree = new BankTree(data);
            tree.LoadData(true);
            return tree;
        }

        [Fact]
        public void AWorksheetFiledInTheUsersFolderIsRenamedAndReadBackByTheNextStart()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                BankTreeData data;
                BankTree tree = Tree(f, "alice", out data);
                // Nothing is filed while no folder is active.
                Assert.Null(tree.CreateWorksheetOrWorkspaceBookMark("0002", "Sheet", "Worksheet", "Sheet 1", "<Worksheet />"));
                Assert.True(tree.TryActivateNode(tree.GetNodeFromID("alice")));
                // Filed under the activated folder. The returned id is the new node's key, used
                // below to find the entry again.
                string id = tree.CreateWorksheetOrWorkspaceBookMark("0002", "Sheet", "Worksheet", "Sheet 1", "<Worksheet />");
                Assert.Equal(BankTree.UpdateBookMarkResultEnum.Updated, tree.RenameBookMark(id, "Bonds").State);

                BankTreeData again;
                // A new data object and tree over the same fixture stand for the next start: only
                // what the middleware stored survives.
                BankTree next = Tree(f, "alice", out again);
                Assert.Equal("Bonds", next.GetNodeFromID(id).Text);
                Assert.Equal("alice", next.GetNodeFromID(id).Parent.Key);
                // The XML passed when filing comes back as the entry's control data. The rename
                // reached the stored row's NAME too, not just the node text.
                Assert.Equal("<Worksheet />", again.GetControlData(id));
                Assert.Equal("Bonds", again.GetRowFromID(id).NAME);
                Assert.False(again.IsGlobalEntry(id));

                // Another user of the bank sees his own folder only: alice's entry is not there.
                BankTreeData bobs;
                BankTree bob = Tree(f, "bob", out bobs);
                Assert.Null(bob.GetNodeFromID(id));
                Assert.NotNull(bob.GetNodeFromID("bob"));
                // Renaming through bob's tree reports NotFound instead of changing alice's entry.
                Assert.Equal(BankTree.UpdateBookMarkResultEnum.NotFound, bob.RenameBookMark(id, "Mine").State);
            }
        }

        /// <summary>
        /// A window of the worksheet filed as a bookmark in the user's folder of the navigator's
        /// bank folder, then opened from it by a double click. The user logs on with his numeric
        /// id, for which the stand-in's middleware gives his master data (his bank: the folder's
        /// bank id).
        /// </summary>
        [Fact]
        public void AWindowFiledAsABookmarkInTheBankFolderOpensFromIt()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                string config = Path.Combine(f.Folders.App, "Config");
                // User 4711 gets the same password as alice and a copy of her permissions file
                // with the name replaced, so he can log on with her rights.
                CoreFolders.Write(f.Data, "users.txt", "alice secret\n4711 secret\n");
                CoreFolders.Write(config, "perm_4711.xml", File.ReadAllText(Path.Combine(config, "perm_alice.xml")).Replace("alice", "4711"));
                // The *Specified flag is set so XmlSerializer writes the customer id. That id,
                // 1234, is the bank the folder belongs to, and Vorname and Name make up the node
                // text Max Muster checked below.
                galsatoUsers master = new galsatoUsers { galsatoUser = new[] { new galsatoUsersGalsatoUser { Name = "Muster", Vorname = "Max", Kunde = new galsatoUsersGalsatoUserKunde { Value = "Musterbank", id = 1234, idSpecified = true } } } };
                Directory.CreateDirectory(Path.Combine(f.Data, "users", "4711"));
                using (FileStream stream = File.Create(Path.Combine(f.Data, "users", "4711", "permissions.xml")))
                    new XmlSerializer(typeof(galsatoUsers)).Serialize(stream, master);

                MainForm form = MainFormTests.Start(f, "secret", "4711");
                try
                {
                    // The form keeps the tree in a private field, read here by reflection.
                    BankTree tree = (BankTree)typeof(MainForm).GetField("bankOrdnerTree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    Assert.Equal("Max Muster", tree.GetNodeFromID("4711").Text);
                    // Clicking the TB_ALL_FIELDS tool through the form's handler opens an
                    // all-fields window in the first worksheet.
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new ToolClickEventArgs(((UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Tools["TB_ALL_FIELDS"], null), new DataObject()), new DataObject());
                    Worksheet sheet = ((List<Worksheet>)typeof(MainForm).GetField("worksheets", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form))[0];
                    // This is a function so that it is evaluated afresh each time, because the
                    // double click below adds a second pane.
                    Func<QuickAccessPanel[]> panels = () => sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Select(p => p.Control).OfType<QuickAccessPanel>().ToArray();
                    AllFieldsWindow window = panels()[0].Controls.OfType<AllFieldsWindow>().Single();

                    // Filed under the active folder, the user's; the window's panel is bound to it.
                    Assert.True(tree.TryActivateNode(tree.GetNodeFromID("4711")));
                    // The bookmark button of the window's caption, clicked.
                    MainFormTests.ClickCaption<CustomCaptionBookMarkElement>((DockableWindow)panels()[0].Parent);
                    // The bookmark is the first child of the user's node, because his folder was
                    // empty before.
                    UltraTreeNode bookmark = tree.GetNodeFromID("4711").Nodes[0];
                    Assert.Equal(bookmark.Key, panels()[0].BankOrdnerId);

                    Assert.True(tree.TryActivateNode(bookmark));
                    // OnDoubleClick is protected on Control, so it is invoked by reflection to
                    // raise the tree's double click on the active node.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { EventArgs.Empty });
                    // Opening from the bookmark adds a new window instead of reusing the first
                    // one, and the new window is bound to the same bookmark key.
                    Assert.Equal(2, panels().Length);
                    Assert.Single(panels()[1].Controls.OfType<AllFieldsWindow>());
                    Assert.Equal(bookmark.Key, panels()[1].BankOrdnerId);
                }
                finally
                {
                    // Closing in finally means a failed assertion does not leave the form open for
                    // the other tests of the DataCore collection.
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
