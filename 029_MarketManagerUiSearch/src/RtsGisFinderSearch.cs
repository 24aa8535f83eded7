using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

using MarketManager.Data.Metadata;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Control for the GIS finder search
    /// </summary>
    internal class RtsGisFinderSearch : RtsBaseSearchSubControl
    {
        #region Member variables

        /// <summary>
        /// Holds designer-created components. It can be null when Dispose runs, so Dispose checks
        /// for null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the GIS FINDER - SEARCH control
        /// </summary>
        /// <param name="ownerControl">The parent <see cref="RtsMainSearchControlEx"/>.</param>
        /// <param name="searchParameters">The initial search instance parameters.</param>
        /// <param name="searchConfigAppearance">The initial config appearance of the search description 
        /// panel including tabs, appearance and tooltips.</param>
        /// <param name="searchContentAppearance">The initial content appearance of the search description 
        /// panel including tabs, appearance and tooltips.</param>
        public RtsGisFinderSearch(RtsMainSearchControlEx ownerControl,
                              SearchParameters searchParameters,
                              SearchConfigAppearance searchConfigAppearance,
                              SearchContentAppearance searchContentAppearance)
            : base(ownerControl,
                   searchParameters,
                   searchConfigAppearance,
                   searchContentAppearance)
        {
            InitializeComponents();
        }

        #endregion

        /// <summary>
        /// Returns the name of the user settings file of this control
        /// </summary>
        protected override string UserSettingsFileName
        {
            get
            {
                // Each search control needs its own file name. If two controls shared one, their
                // saved user settings would overwrite each other.
                return "gisfindersearch_user_settings.xml";
            }
        }

        /// <summary>
        /// This search adds no terms of its own. It returns an empty read-only collection instead
        /// of null, so callers can enumerate the result without a null check.
        /// </summary>
        protected override ReadOnlyCollection<LinkedTerms> GetControlSpecificTerms()
        {
            LinkedTermsCollection linkedTerms = new LinkedTermsCollection();
            return new ReadOnlyCollection<LinkedTerms>(linkedTerms);
        }

        /// <summary>
        /// Returns the serch sec type (current <see cref="MetadataConsumer"/>)
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            get
            {
                // Paired with ControlType below. Together they identify this control as the GIS
                // finder search.
                return MetadataConsumer.RTS_GISFINDER;
            }
        }

        /// <summary>
        /// Returns the control's type (<see cref="ControlType.GisFinderSearch"/>)
        /// </summary>
        public override ControlType ControlType
        {
            get
            {
                return ControlType.GisFinderSearch;
            }
        }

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
