/*
 * Defines two search sub-controls, one for futures and one for options, built the same way. Each
 * constructor creates the designer container and then calls the inherited component setup, and
 * each Dispose frees that container before the base cleanup. Both controls identify themselves
 * through overrides: a settings file name, a metadata consumer (Future or Option) and a control
 * type. Only the futures control also overrides GetControlSpecificTerms, returning an empty
 * read-only list; the option control keeps what the base class provides. The two file names
 * differ, so each control's saved settings stay separate.
 */
namespace MarketManager.Ui.Search.Futures
{
    using MarketManager.Data.Metadata;
    using MarketManager.Ui.Search.Wrapper;
    using MarketManager.Ui.Search.Look.Appearance;
    using System.ComponentModel;
    using System.Collections.ObjectModel;


    internal class RtsFuturesSearch : RtsBaseSearchSubControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RtsFuturesSearch"/> class.
        /// </summary>
        public RtsFuturesSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance)
            : base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {
            // Creates the container that Dispose later frees, then hands over to the inherited
            // setup.
            InitializeComponent();
            InitializeComponents();
        }
        #endregion

        #region Overrides of RtsBaseSearchControl

        protected override string UserSettingsFileName
        {
            get
            {
                return "futuresearch_user_settings.xml";
            }
        }

        /// <summary>
        /// Builds a fresh LinkedTermsCollection with nothing added and wraps it read-only. Every
        /// call therefore returns a new, empty list, and callers cannot add futures-specific terms
        /// through it.
        /// </summary>
        protected override ReadOnlyCollection<LinkedTerms> GetControlSpecificTerms()
        {
            LinkedTermsCollection coll = new LinkedTermsCollection();

            return new ReadOnlyCollection<LinkedTerms>(coll);
        }

        /// <summary>
        /// Ruft den SearchSecType ab, welcher die Suchmaskenart bestimmt
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            get { return MetadataConsumer.Future; }
        }

        /// <summary>
        /// Ruft den ControlType ab.
        /// </summary>
        public override ControlType ControlType
        {
            get { return ControlType.FuturesSearch; }
        }
        #endregion

        
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, as in a finalizer call, the container is left alone and
            // only the base cleanup runs.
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
namespace MarketManager.Ui.Search.Futures
{

    using MarketManager.Data.Metadata;
    using MarketManager.Ui.Search.Look.Appearance;
    using System.ComponentModel;
    using System.Collections.ObjectModel;

    internal class RtsOptionSearch : RtsBaseSearchSubControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RtsOptionSearch"/> class.
        /// </summary>
        public RtsOptionSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance)
            : base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {


            // Same order as the futures control: the container is created first, then the
            // inherited setup runs.
            InitializeComponent();
            InitializeComponents();
        }
        #endregion

        #region Overrides of RtsBaseSearchControl

        protected override string UserSettingsFileName
        {
            get
            {
                // The name mentions futures, but it differs from the futures control's file, so
                // option settings persist separately.
                return "futures_and_optionsearch_user_settings.xml";
            }
        }

        /// <summary>
        /// Ruft den SearchSecType ab, welcher die Suchmaskenart bestimmt
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            get { return MetadataConsumer.Option; }
        }

        /// <summary>
        /// Ruft den ControlType ab.
        /// </summary>
        public override ControlType ControlType
        {
            get { return ControlType.OptionSearch; }
        }
        #endregion

        
        protected override void Dispose(bool disposing)
        {
            // Same guard as the futures control: the container is skipped if it was never created.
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
