// ReSharper disable InconsistentNaming

using System.Windows.Forms;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search.Funds
{
    /// <summary>
    /// Funds search sub-control that plugs into the shared base search control by supplying the
    /// funds metadata consumer, its own control type and its own settings file, and that also owns
    /// a fund-specific search client.
    /// </summary>
    internal class RtsFundSearch : RtsBaseSearchSubControl
    {
        private FundSearchWrapper searchClient;
        internal FundSearchWrapper SearchClient
            {
            get { return searchClient; }
            set { searchClient = value; }
        }

        private System.ComponentModel.IContainer components = null;
        public RtsFundSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, Look.Appearance.SearchConfigAppearance searchConfigAppearance, Look.Appearance.SearchContentAppearance searchContentAppearance)
            : base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {
            InitializeComponent();
            // The client is built from the base class's DataCore, with null for its second
            // argument, and is assigned before InitializeComponents runs, so SearchClient is
            // already set during that call.
            searchClient = new FundSearchWrapper(DataCore, null);
            InitializeComponents();
                    }

        /// <summary>
        /// Gives the funds search a settings file separate from the warrant search's file.
        /// </summary>
        protected override string UserSettingsFileName => "fondsearch_user_settings.xml";

       public override MarketManager.Data.Metadata.MetadataConsumer SearchSecType
        {
            get { return Data.Metadata.MetadataConsumer.Funds; }
        }
        
        public override ControlType ControlType
        {
            get { return ControlType.RtsctFunds; }
        }
        
        /// <summary>
        /// The designer container is released only when disposing is true; base cleanup runs in
        /// both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose later releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            }
        }
    }
