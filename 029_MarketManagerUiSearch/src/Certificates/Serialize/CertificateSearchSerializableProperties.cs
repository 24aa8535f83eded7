using System;
using System.Collections.Generic;
using MC = MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Wrapper;


namespace MarketManager.Ui.Search.Certificates.Serialize
{
    /// <summary>
    /// Used for serializing of <see cref="CertificateSearchSerializableProperties"/>.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("CertificateSearchElement")]
    public class CertificateSearchSerializableProperties
    {
        #region private fields
        /// <summary>
        /// Key of the certificate search that was selected when the settings were saved.
        /// </summary>
        private string selectedCertificateSearchKey;
        private List<SpecificSearchSerializableElement> specificSearchProperties = null;
        #endregion
        #region constructor
        /// <summary>
        /// Initializes a new <see cref="CertificateSearchSerializableProperties"/> object.
        /// </summary> 
        public CertificateSearchSerializableProperties()
        {
            // Starts with an empty list, so a freshly created or deserialized instance is never
            // null before the setter runs.
            this.specificSearchProperties = new List<SpecificSearchSerializableElement>();
        }
        #endregion
        #region public properties
        /// <summary>
        /// Gets or sets the key of the selected certificate search.
        /// </summary>
        public string SelectedCertificateSearchKey
        {
            get { return selectedCertificateSearchKey; }
            set { selectedCertificateSearchKey = value; }
        }

        /// <summary>
        /// Gets the empty instance.
        /// </summary>
        public static CertificateSearchSerializableProperties Empty
        {
            get
            {
                // Returns a new object on every call, so callers may modify it freely. The key is
                // set to empty rather than left null.
                CertificateSearchSerializableProperties ret = new CertificateSearchSerializableProperties();
                ret.SelectedCertificateSearchKey = string.Empty;
                return ret;
            }
        }
        /// <summary>
        /// Gets or sets the list of specific search properties.
        /// </summary>
        public List<SpecificSearchSerializableElement> SpecificSearchProperties
        {
            get { return specificSearchProperties; }
            set { specificSearchProperties = value; }
        }
        #endregion
    } 
}
