/*
 * Sets up the bond variant of the search sub-control. It reuses the shared base construction and
 * only supplies values that identify it: a user settings file name, the Bond metadata consumer and
 * the BondSearch control type. The constructor first builds the designer container and then runs
 * the inherited component setup. Dispose releases that container before handing over to the base.
 */
namespace MarketManager.Ui.Search.Bonds
{
    using System.ComponentModel;
    using MarketManager.Data.Metadata;
    using MarketManager.Ui.Search.Look.Appearance;
    using MarketManager.Ui.Search.Wrapper;
    using Infragistics.Win.UltraWinEditors;

    internal class RtsBondSearch : RtsBaseSearchSubControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RtsBondSearch"/> class.
        /// </summary>
        /// <param name="ownerControl">The owner control.</param>
        /// <param name="searchParameters">The search parameters.</param>
        public RtsBondSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance)
            : base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {
            // Runs before the inherited setup, so the components container is either assigned here
            // or still null when Dispose checks it.
            InitializeComponent();

            InitializeComponents();
        }
        #endregion


        #region Overrides of SearchControl


        protected override string UserSettingsFileName
        {
            get
            {
                // The file name differs from those of the other search masks shown, so bond
                // settings are kept apart from theirs.
                return "bondsearch_user_settings.xml";
            }
        }

        /// <summary>
        /// Ruft den SearchSecType ab, welcher die Suchmaskenart bestimmt
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            get { return MetadataConsumer.Bond; }
        }

        /// <summary>
        /// Ruft den ControlType ab.
        /// </summary>
        public override ControlType ControlType
        {
            get { return ControlType.BondSearch; }
        }

        #endregion
        
        protected override void Dispose(bool disposing)
        {
            // The null check covers a control torn down before InitializeComponent assigned the
            // container. When disposing is false, as in a finalizer call, only the base cleanup
            // runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
}
