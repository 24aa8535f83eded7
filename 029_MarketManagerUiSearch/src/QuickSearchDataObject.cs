/*
 * Wraps a SearchInstrumentObject in a data object, and counts it as valid for creating a control
 * whenever data of that type is present.
 */
namespace MarketManager.Ui.Search
{
    public class QuickSearchDataObject : DataObject
    {
        public QuickSearchDataObject(SearchInstrumentObject instrumentObject)
        {
            SetData(instrumentObject);
        }

        public override bool HasValidCreateControlValue
        {
            get
            {
                // If a SearchInstrumentObject is present, that alone makes the value valid.
                // Otherwise the base class decides.
                if (GetDataPresent(typeof(SearchInstrumentObject)))
                    return true;

                return base.HasValidCreateControlValue;
            }
        }
    }
}
