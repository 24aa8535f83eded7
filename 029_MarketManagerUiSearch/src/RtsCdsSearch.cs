using System.ComponentModel;

using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Control for Credit Default Swaps
    /// </summary>
    internal class RtsCdsSearch : RtsBaseSearchSubControl
    {
        #region Member variables

        /// <summary>
        /// Holds designer-created components. It stays null until InitializeComponent runs, and
        /// Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the CREDIT DEFAULT SWAP - SEARCH control
        /// </summary>
        /// <param name="ownerControl">The parent <see cref="RtsMainSearchControlEx"/>.</param>
        /// <param name="searchParameters">The initial search instance parameters.</param>
        /// <param name="searchConfigAppearance">The initial config appearance of the search description 
        /// panel including tabs, appearance and tooltips.</param>
        /// <param name="searchContentAppearance">The initial content appearance of the search description 
        /// panel including tabs, appearance and tooltips.</param>
        public RtsCdsSearch(RtsMainSearchControlEx ownerControl,
                            SearchParameters searchParameters,
                            SearchConfigAppearance searchConfigAppearance,
                            SearchContentAppearance searchContentAppearance)
            : base(ownerControl,
                   searchParameters,
                   searchConfigAppearance,
                   searchContentAppearance)
        {
            // The component container is created before the shared setup in InitializeComponents
            // runs.
            InitializeComponent();

            InitializeComponents();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the name of the user settings file of this control
        /// </summary>
        protected override string UserSettingsFileName
        {
            get
            {
                // Each search control needs its own file name. If two controls shared one, their
                // saved user settings would overwrite each other.
                return "cdssearch_user_settings.xml";
            }
        }

        /// <summary>
        /// Returns the serch sec type (current <see cref="MetadataConsumer"/>)
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            get
            {
                // Paired with ControlType below. Together they identify this control as the CDS
                // search.
                return MetadataConsumer.RTS_CDS;
            }
        }

        /// <summary>
        /// Returns the control's type (<see cref="ControlType.CDSSearch"/>)
        /// </summary>
        public override ControlType ControlType
        {
            get
            {
                return ControlType.CDSSearch;
            }
        }
        #endregion

        #region Private methods

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose call and only if the container
            // was created. The base class is disposed in every case.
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

        #endregion
    }
}
