/*
 * Configures an existing Infragistics numeric editor in place as a nullable, integer-only month
 * field whose input mask ends in a translated label in parentheses; the two flags switch the spin
 * buttons and the default null text.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using MarketManager.Ui.Search.Futures;

namespace MarketManager.Ui.Search
{
    #region Month Editor
    
    internal class MonthEditorWrapper
    {
        public static void WrapControl(UltraNumericEditor ultranumericEditor,bool allowspinButtons,bool useDefaultNullText)
        {
            // Clearing the data filter removes any value conversion that was attached to this
            // editor earlier.
            ultranumericEditor.DataFilter = null;
            ultranumericEditor.MaskInput = string.Format("nn ({0})", AppUtils.Translations["Mo"]);
            ultranumericEditor.Nullable = true;
            if(useDefaultNullText)
            ultranumericEditor.NullText = AppUtils.Translations["RTS.Keine Angabe"];
            ultranumericEditor.NumericType = NumericType.Integer;
            // A space as the prompt character keeps unfilled digit positions blank.
            ultranumericEditor.PromptChar = ' ';
            if(allowspinButtons)
            {
                ultranumericEditor.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
            }
            else
            {
                ultranumericEditor.SpinButtonDisplayStyle = ButtonDisplayStyle.Never;
            }
        }
    }
    #endregion

}
