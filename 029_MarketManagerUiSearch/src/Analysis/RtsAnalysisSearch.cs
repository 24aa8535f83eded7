using System.Windows.Forms;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Controls;
using MarketManager.Ui.Search.Look.Appearance;
using System.ComponentModel;

namespace MarketManager.Ui.Search.Analysis
{
    /// <summary>
    /// Search sub-control for Analysis.
    /// </summary>
    internal class RtsAnalysisSearch : RtsBaseSearchSubControl
    {
        /// <summary>
        /// Designer.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Instantiates.
        /// </summary>
        public RtsAnalysisSearch(RtsMainSearchControlEx ownerControl,
                SearchParameters searchParameters,
                SearchConfigAppearance searchConfigAppearance,
                SearchContentAppearance searchContentAppearance)
                : base(ownerControl,
                        searchParameters,
                        searchConfigAppearance,
                        searchContentAppearance)
        {
            // Designer.
            InitializeComponent();

            // Initialize components.
            InitializeComponents();
            // Sorted by date. The second argument is the negated permission, so users without it
            // get newest first and users with it get the other order. It is read only once here,
            // so a permission change applies only to a newly created control.
            sortInfo = new Sort("AnalysisSearch_date", !MainUi.Instance.DataCore.SearchServer.IsUserForAnalysisWebSimPermis);
        }

        /// <summary>
        /// File name of the user settings (ex : searchgrid_user_settings.xml).
        /// </summary>
        protected override string UserSettingsFileName
        {
            get
            {
                // A file of its own, so this panel's settings stay apart from those of other
                // searches. Renaming it leaves settings saved under the old name unread.
                return "analysissearch_user_settings.xml";
            }
        }

        /// <summary>
        /// Gets the sec type.
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            // Fixed to ANALYSIS; it selects the metadata used for this search's fields.
            get { return MetadataConsumer.ANALYSIS; }
        }

        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        public override ControlType ControlType
        {
            // Identifies this sub-control as the analysis search.
            get { return ControlType.RTS_ANALYSISSEARCH; }
        }

        /// <summary>
        /// Releases used resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are managed objects, so they are released only on an explicit
            // Dispose, not from the finalizer path.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Always called, so the base class releases its own resources either way.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
