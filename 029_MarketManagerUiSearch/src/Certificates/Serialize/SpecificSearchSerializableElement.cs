using System;
using System.Collections.Generic;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search.Certificates.Serialize
{
    /// <summary>
    /// Reflects a specific search element (field in profile xml file).
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot("SpecificSearchElement")]
    public class SpecificSearchSerializableElement
    {
        #region private fields
        string nodeTag = string.Empty;
        /// <summary>
        /// Initialized in the constructor, so it is non-null unless the setter assigns null.
        /// </summary>
        List<LinkedTerms> linkedTerms = null;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new <see cref="SpecificSearchSerializableElement"/> object.
        /// </summary>
        public SpecificSearchSerializableElement()
        {
            // Created here so that callers can add terms without checking for null.
            this.linkedTerms = new List<LinkedTerms>();
        }
        #endregion

        #region public properties
        /// <summary>
        /// Gets or sets the tag to write to the profile xml file.
        /// </summary>
        public string Tag
        {
            get { return nodeTag; }
            set { nodeTag = value; }
        }

        /// <summary>
        /// Gets or sets the linked terms.
        /// </summary>
        public List<LinkedTerms> LinkedTerms
        {
            get { return linkedTerms; }
            set { linkedTerms = value; }
        }
        #endregion
    }
}
