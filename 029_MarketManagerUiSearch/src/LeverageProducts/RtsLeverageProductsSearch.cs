/*
 * Sets up the leverage products search sub-control on top of the shared base. Its constructor
 * creates the designer container and then runs the inherited component setup. Its overrides return
 * a settings file name, the LeverageProducts metadata consumer and the LeverageProductsSearch
 * control type. Dispose releases the container only on managed disposal, then calls the base.
 */
namespace MarketManager.Ui.Search.LeverageProducts
{
    using System.ComponentModel;
    using MarketManager.Data.Metadata;
    using MarketManager.Ui.Search.Look.Appearance;
    using MarketManager.Ui.Search.Wrapper;
    using Infragistics.Win.UltraWinEditors;

    internal class RtsLeverageProductsSearch : RtsBaseSearchSubControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RtsLeverageProductsSearch"/> class.
        /// </summary>
        /// <param name="ownerControl">The owner control.</param>
        /// <param name="searchParameters">The search parameters.</param>
        public RtsLeverageProductsSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance)
            : base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {
            // Assigns the components container before the inherited setup, so Dispose finds it
            // either set or still null.
            InitializeComponent();

            InitializeComponents();
        }
        #endregion


        #region Overrides of SearchControl


        protected override string UserSettingsFileName
        {
            get
            {
                // The file name is unique among the masks shown, so leverage product settings do
                // not mix with the other search controls.
                return "leverageproductssearch_user_settings.xml";
            }
        }

        /// <summary>
        /// Ruft den SearchSecType ab, welcher die Suchmaskenart bestimmt
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            get { return MetadataConsumer.LeverageProducts; }
        }

        /// <summary>
        /// Ruft den ControlType ab.
        /// </summary>
        public override ControlType ControlType
        {
            get { return ControlType.LeverageProductsSearch; }
        }

        #endregion
        
        protected override void Dispose(bool disposing)
        {
            // The null check keeps Dispose working even if construction stopped before the
            // container existed. When disposing is false, only the base cleanup runs.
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
