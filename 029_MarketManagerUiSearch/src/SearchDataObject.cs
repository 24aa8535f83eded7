using MarketManager.Data.Metadata;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Ui.Search {
    #region SearchDataObject

    /// <summary>
    /// SearchDataObject is required to be an single object
    /// which is transfered by a drag and drop operation from one control to another 
    /// (fe SearchGroupBox and ParameterGroupBox).
    /// </summary>

    public class SearchDataObject : DataObject {
        #region Fields

        private SearchSerializableProperties searchProperties = null;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A parameterless instance carries no properties, so HasValidCreateControlValue is false
        /// until Properties is set.
        /// </summary>
        public SearchDataObject() {
            searchProperties = null;
        }

        public SearchDataObject(SearchSerializableProperties searchProperties) {
            this.Properties = searchProperties;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Only properties with a control type other than None can create a control. Missing
        /// properties also give false.
        /// </summary>
        public override bool HasValidCreateControlValue {
            get {
                if (Properties == null || Properties.ControlType == ControlType.None)
                    return false;
                else
                    return true;
            }
        }

        public SearchSerializableProperties Properties {
            get { return searchProperties; }
            set { searchProperties = value; }
        }

        #endregion Properties
    }

    #endregion SearchDataObject
}
