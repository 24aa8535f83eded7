using MarketManager.Data.Bankordner;
using MarketManager.Data.MasterDataUser;
using MarketManager.Tests.Data;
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
                string id = tree.CreateWorksheetOrWorkspaceBookMark("0002", "Sheet", "Worksheet", "Sheet 1", "<Worksheet />");
                Assert.Equal(BankTree.UpdateBookMarkResultEnum.Updated, tree.RenameBookMark(id, "Bonds").State);

                BankTreeData again;
                BankTree next = Tree(f, "alice", out again);
                Assert.Equal("Bonds", next.GetNodeFromID(id).Text);
                Assert.Equal("alice", next.GetNodeFromID(id).Parent.Key);
                Assert.Equal("<Worksheet />", again.GetControlData(id));
                Assert.Equal("Bonds", again.GetRowFromID(id).NAME);
                Assert.False(again.IsGlobalEntry(id));

                // Another user of the bank sees his own folder only: alice's entry is not there.
                BankTreeData bobs;
                BankTree bob = Tree(f, "bob", out bobs);
                Assert.Null(bob.GetNodeFromID(id));
                Assert.NotNull(bob.GetNodeFromID("bob"));
                Assert.Equal(BankTree.UpdateBookMarkResultEnum.NotFound, bob.RenameBookMark(id, "Mine").State);
            }
        }
    }
}
