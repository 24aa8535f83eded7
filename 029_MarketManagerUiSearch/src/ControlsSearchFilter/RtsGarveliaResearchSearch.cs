/*
 * Search sub-control that adds only identity to the shared base search control. It names its user
 * settings file, reports the GarveliaResearchSearch metadata consumer and the GarveliaResearch
 * control type, and owns a designer container that it disposes.
 */
using System.ComponentModel;

using MarketManager.Data;

using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search.ControlsSearchFilter
{
    internal class RtsGarveliaResearchSearch : RtsBaseSearchSubControl
    {
        // the designer demands for a class member named "components"
        // if you need more than one container it always should be this one...
        private System.ComponentModel.IContainer components = null;

        #region construction

        /// <summary>
        /// InitializeComponent runs first to create the container and set font auto-scaling, then
        /// the base's InitializeComponents runs.
        /// </summary>
        public RtsGarveliaResearchSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters,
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
            get { return "lbbwresearchsearch_user_settings.xml"; }
        }

        #endregion // methods

        #region properties

        /// <summary>
        /// Fixed per subclass; each property returns a constant with no state.
        /// </summary>
        public override MarketManager.Data.Metadata.MetadataConsumer SearchSecType
        {
            get { return MarketManager.Data.Metadata.MetadataConsumer.GarveliaResearchSearch; }
        }

        public override ControlType ControlType
        {
            get { return ControlType.GarveliaResearch; }
        }

        #endregion

        #region control declaration used by container

        #region component designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on managed disposal, while base disposal always runs.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up only the container and the auto-scale mode; this control adds no child controls
        /// of its own.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion // component designer generated code

        #endregion // control declaration used by container
    }
}
