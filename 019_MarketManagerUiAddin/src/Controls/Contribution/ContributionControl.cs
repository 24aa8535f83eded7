/*
 * Fills three of the designer-built tab pages (settings, state, quotes) with panels docked to fill
 * them, then hands one contribution store to all three. Setting Store keeps the value for the
 * getter and pushes it to each panel through its IContributionControl interface, so every tab
 * works on the same store.
 */
namespace MarketManager.Ui.Addin.Controls.Contribution
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using MarketManager.Data.Contribution.Interfaces;
    using MarketManager.Data.Contribution.Controls;
    using MarketManager.Data.Contribution.Controls.Interfaces;

    [ComVisible(false)]
    public partial class ContributionControl : UserControl, IContributionControl
    {
        public ContributionControl()
        {
            // Must run first: it creates the TB_SETTINGS, TB_STATE and TB_QUOTES pages whose Size
            // and Controls are used below.
            InitializeComponent();

            m_settingsPanel = new MarketManager.Data.Contribution.Controls.ContributionConfigurationsPanel();
            this.m_settingsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_settingsPanel.Location = new System.Drawing.Point(0, 0);
            // Copying the page size only sets the start size; Dock Fill keeps the panel matching
            // the page afterwards.
            this.m_settingsPanel.Size = this.TB_SETTINGS.Size;
            this.TB_SETTINGS.Controls.Add(this.m_settingsPanel);

            m_statePanel = new ContributionStatePanel();
            this.m_statePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_statePanel.Location = new System.Drawing.Point(0, 0);
            this.m_statePanel.Size = this.TB_STATE.Size;
            this.TB_STATE.Controls.Add(this.m_statePanel);

            m_quoteStatePanel = new QuoteStatePanel();
            this.m_quoteStatePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_quoteStatePanel.Location = new System.Drawing.Point(0, 0);
            this.m_quoteStatePanel.Size = this.TB_QUOTES.Size;
            this.TB_QUOTES.Controls.Add(this.m_quoteStatePanel);
        }

        public IContributionStore Store
        {
            get
            {
                return this.m_contributionStore;
            }
            set
            {
                // The value is stored before forwarding, so the getter returns it even for panels
                // that are null.
                this.m_contributionStore = value;
                if (this.m_settingsPanel != null)
                    ((IContributionControl)this.m_settingsPanel).Store = value;
                if (this.m_statePanel != null)
                    ((IContributionControl)this.m_statePanel).Store = value;
                if (this.m_quoteStatePanel != null)
                    ((IContributionControl)this.m_quoteStatePanel).Store = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here; the base call handles the
            // control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Created in the constructor and owned through the tab pages' Controls collections.
        /// </summary>
        private ContributionConfigurationsPanel m_settingsPanel;
        private ContributionStatePanel m_statePanel;
        private QuoteStatePanel m_quoteStatePanel;
        private IContributionStore m_contributionStore;
    }
}
