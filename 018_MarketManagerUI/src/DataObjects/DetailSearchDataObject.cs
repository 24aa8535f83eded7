/*
 * Data object for a detail search that stores SearchProperties under their own type and counts as
 * usable for creating a control when search properties or field lists are present.
 */
using MarketManager.Ui.Serialization;
using System;

namespace MarketManager.Ui.DataObjects
{
    public class DetailSearchDataObject : DataObject
    {
        public override bool HasValidCreateControlValue
        {
            get
            {
                if (ContainsSearchProperties() == true || ContainsFieldLists() == true)
                {
                    return true;
                }
                return false;
            }
        }

        public bool ContainsSearchProperties()
        {
            return GetDataPresent(typeof(SearchProperties));
        }

        public void SetSearchProperties(SearchProperties searchProperties)
        {
            // Null is rejected before SetData stores the value.
            if (searchProperties == null) throw new ArgumentNullException("searchProperties");

            SetData(searchProperties);
        }

        public SearchProperties GetSearchProperties()
        {
            // The as cast yields null instead of throwing when the stored value is not a
            // SearchProperties.
            return GetData(typeof(SearchProperties)) as SearchProperties;
        }
    }
}
