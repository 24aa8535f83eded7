using System.Windows.Forms;
using MarketManager.Data.Bankordner;
using MarketManager.Ui.Frame;

namespace MarketManager.Ui.Bankordner
{
    /// <summary>
    /// The admin bank folder: a window of its own showing the main window's bank folder in the
    /// admin mode, in which the bank's own entries are written too. Opening a bookmark from it is
    /// passed on to the main window.
    /// </summary>
    public class BankTreeForm : Form
    {
        public event BankTree.OpenControlRequestHandler OpenControlRequest;
        public event BankTree.OpenWorksheetRequestHandler OpenWorksheetRequest;

        private readonly BankTree tree;

        public BankTreeForm(MainForm mainForm)
        {
            BankTreeData data = mainForm.BankTreeData;
            this.Text = mainForm.Text;
            this.tree = new BankTree(data);
            this.tree.Dock = DockStyle.Fill;
            this.tree.OpenControlRequest += id => OpenControlRequest?.Invoke(id);
            this.tree.OpenWorksheetRequest += id => OpenWorksheetRequest?.Invoke(id);
            this.Controls.Add(this.tree);
            System.Exception exception;
            this.tree.UpdateDataSet(false, out exception);
        }
    }
}
