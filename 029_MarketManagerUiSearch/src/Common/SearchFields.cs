using System.Windows.Forms;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.Common
{
    /// <summary>
    /// struct for Dropdownlist item properties
    /// </summary>
    public struct DropDownValueListItem
    {
        private object dataValue;
        private string displayText;

        /// <summary>
        /// Property names for binding a list of these items as display and value members; they must
        /// match the property names below.
        /// </summary>
        public const string DisplayMemberString = "DisplayText";
        public const string ValueMemberString = "DataValue";

        /// <summary>
        /// Value type: changing a copy taken from a list does not change the item in that list.
        /// </summary>
        public DropDownValueListItem(object dataValue, string displayText)
        {
            this.dataValue = dataValue;
            this.displayText = displayText;
        }

        public object DataValue
        {
            get { return dataValue; }
            set { dataValue = value; }
        }

        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }
    }

    /// <summary>
    /// Common search pages fields: to parmeters
    /// </summary>
    public class CommonSearchField
    {
        /// <summary>
        /// Holds only parameter field-name constants.
        /// </summary>
        public CommonSearchField()
        {
        }

        /// <summary>
        /// field name for search string
        /// </summary>
        public const string SearchString = "searchstring";

        /// <summary>
        /// field name for market place
        /// </summary>
        public const string MarketPlace = "market";

        /// <summary>
        /// field name for currency
        /// </summary>
        public const string Currency = "currency";

    }
}
