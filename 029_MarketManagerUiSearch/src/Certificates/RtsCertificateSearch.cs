/*
 * Sets up the certificate search sub-control and adds a private lookup that turns container names
 * into certificate dictionary keys. Construction builds the designer container, reads the
 * CERT_ISSUER search parameter and then runs the inherited component setup. The remaining
 * overrides return fixed values for the settings file, the Certificates metadata consumer and the
 * CertificateSearch control type. Dispose frees the container when disposing and then defers to
 * the base.
 */
namespace MarketManager.Ui.Search.Certificates
{
    using System.ComponentModel;
    using MarketManager.Data.Metadata;
    using MarketManager.Ui.Search.Look.Appearance;
    using MarketManager.Ui.Search.Wrapper;
    using Raldator.Gdi;

    using Raldator.Util;

    using Infragistics.Win.UltraWinEditors;

    internal class RtsCertificateSearch : RtsBaseSearchSubControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RtsCertificateSearch"/> class.
        /// </summary>
        /// <param name="ownerControl">The owner control.</param>
        /// <param name="searchParameters">The search parameters.</param>
        public RtsCertificateSearch(RtsMainSearchControlEx ownerControl, SearchParameters searchParameters, SearchConfigAppearance searchConfigAppearance, SearchContentAppearance searchContentAppearance)
            : base(ownerControl, searchParameters, searchConfigAppearance, searchContentAppearance)
        {
            // Creates the container first, so it is in place before the parameter lookup and the
            // inherited setup run.
            InitializeComponent();

            SearchParameterBase searchParameterBase = SearchParameters.GetSearchParamterByKey("CERT_ISSUER");

            InitializeComponents();
        }

        /// <summary>
        /// Maps a container name to its certificate key by exact, case-sensitive string match; for
        /// example, "RTS_INDIVIDUAL_DISCOUNT" gives "CERT_DISCOUNT". Any other name, including
        /// null, falls through to the default and yields string.Empty rather than throwing, so
        /// callers must check for an empty result.
        /// </summary>
        private string GetDictKeyFromName(string containerName)
        {
            switch (containerName)
            {
                case "RTS_INDIVIDUAL_BONUS":
                    return "CERT_BONUS";

                case "RTS_INDIVIDUAL_AKTIENANLEIHEN":
                    return "CERT_REVERSE_CONVERTIBLE";

                case "RTS_INDIVIDUAL_DISCOUNT":
                    return "CERT_DISCOUNT";

                case "RTS_INDIVIDUAL_INDEX":
                    return "CERT_INDEX";

                case "RTS_INDIVIDUAL_OUTPERFORMANCE":
                    return "CERT_OUTPERFORMANCE";

                case "RTS_INDIVIDUAL_SPRINT":
                    return "CERT_SPRINT";
                default:
                    return string.Empty;
            }
        }



        #endregion

        #region Overrides of SearchControl


        protected override string UserSettingsFileName
        {
            get
            {
                // The file name is distinct from the other masks' file names, so certificate
                // settings are stored on their own.
                return "certificatesearch_user_settings.xml";
            }
        }
        /// <summary>
        /// Ruft den SearchSecType ab, welcher die Suchmaskenart bestimmt
        /// </summary>
        public override MetadataConsumer SearchSecType
        {
            get { return MetadataConsumer.Certificates; }
        }

        /// <summary>
        /// Ruft den ControlType ab.
        /// </summary>
        public override ControlType ControlType
        {
            get { return ControlType.CertificateSearch; }
        }

        #endregion
        
        
        protected override void Dispose(bool disposing)
        {
            // Only managed cleanup touches the container, and only if InitializeComponent got as
            // far as creating it. base.Dispose runs in every case afterwards.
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
