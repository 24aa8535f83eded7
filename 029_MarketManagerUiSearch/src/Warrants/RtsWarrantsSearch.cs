// ReSharper disable InconsistentNaming

using System.Windows.Forms;
using System.Collections.ObjectModel;

namespace MarketManager.Ui.Search.Warrants
{
    /// <summary>
    /// Warrant search sub-control for the shared base search control. It supplies the warrants
    /// metadata consumer, its own control type and its own settings file. It also returns an empty
    /// set of control-specific linked terms.
    /// </summary>
    internal class RtsWarrantsSearch : RtsBaseSearchSubControl
    {
        private System.ComponentModel.IContainer components = null;

        public RtsWarrantsSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, Look.Appearance.SearchConfigAppearance searchConfigAppearance, Look.Appearance.SearchContentAppearance searchContentAppearance)
            : base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {
            // The designer container exists before the base class's InitializeComponents runs.
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>
        /// Separate from the funds search settings file, so the two controls keep their saved
        /// settings apart.
        /// </summary>
        protected override string UserSettingsFileName => "warrantsearch_user_settings.xml";

        #region Override base class structures

        /// <summary>
        /// Wraps a new, empty collection, so warrants add no linked terms of their own. The
        /// read-only wrapper prevents callers from adding to the result.
        /// </summary>
        protected override ReadOnlyCollection<Wrapper.LinkedTerms> GetControlSpecificTerms()
        {
            Wrapper.LinkedTermsCollection ltc = new Wrapper.LinkedTermsCollection();

            return new ReadOnlyCollection<Wrapper.LinkedTerms>(ltc);
        }
        #endregion

        public override MarketManager.Data.Metadata.MetadataConsumer SearchSecType
        {
            get { return Data.Metadata.MetadataConsumer.Warrants; }
        }

        public override ControlType ControlType
        {
            get { return ControlType.RtsctWarrants; }
        }

        /// <summary>
        /// The designer container is released only when disposing is true; base cleanup always
        /// runs.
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
