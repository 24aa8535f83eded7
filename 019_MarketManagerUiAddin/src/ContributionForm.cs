using System.Windows.Forms;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Ui.Addin.Controls.Contribution;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// The contribution monitor's window: the contribution control (settings and state of the
    /// records sent) over the add-in's contribution store.
    /// </summary>
    public class ContributionForm : Form
    {
        private readonly ContributionControl contributionControl = new ContributionControl();

        public ContributionForm()
        {
            Text = "Contribution";
            contributionControl.Dock = DockStyle.Fill;
            Controls.Add(contributionControl);
        }

        public IContributionStore Store
        {
            get { return contributionControl.Store; }
            set { contributionControl.Store = value; }
        }
    }
}
