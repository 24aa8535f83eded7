/*
 * Lists the input widgets a search parameter can use.
 */
namespace MarketManager.Ui.Search
{
    internal enum SearchParameterInputType
    {
        /// <summary>
        /// Numbering starts at 1, so 0, the default value, matches no member.
        /// </summary>
        CheckBox = 1,
        CheckBoxes,
        TextBox,
        DropDown,
        DropDownRange,
        NumericRange,
        NumericRangeMultipleFields,
        DateTimeRange,
        Button,
        MultiTextBox,
        LabelWithPageLink
    }
}
