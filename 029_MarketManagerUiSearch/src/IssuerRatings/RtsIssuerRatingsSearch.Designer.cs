using System.Collections.ObjectModel;
using System.Windows.Forms;

using MarketManager.Data;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search.IssuerRatings
{
    internal class RtsIssuerRatingsSearch : RtsBaseSearchSubControl
    {
        // the designer demands for a class member named "components"
        // if you need more than one container it always should be this one...
        private System.ComponentModel.IContainer components = null;

        #region construction

        public RtsIssuerRatingsSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters,
            SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance)
            : base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {
            this.InitializeComponent();
            this.InitializeComponents();
        }

        #endregion // construction

        #region methods

        protected override string UserSettingsFileName
        {
            get { return "issuerratingssearch_user_settings.xml"; }
        }

        protected override ReadOnlyCollection<LinkedTerms> GetControlSpecificTerms()
        {
            var result = new LinkedTermsCollection();
            return new ReadOnlyCollection<LinkedTerms>(result);
        }

        #endregion // methods

        #region properties

        public override MarketManager.Data.Metadata.MetadataConsumer SearchSecType
        {
            get { return MarketManager.Data.Metadata.MetadataConsumer.IssuerRatings; }
        }

        public override ControlType ControlType
        {
            get { return ControlType.IssuerRatings; }
        }

        #endregion

        #region control declaration used by container

        #region component designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion // component designer generated code

        #endregion // control declaration used by container
    }
}
