/*
 * Static helper that configures an UltraNumericEditor in one call. It sets the numeric type, an
 * input mask displayed with literals, whether the value may be null, a blank prompt character, and
 * spin buttons shown always or never. It can also set a translated null text.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Infragistics Min/Max Value Input Wrapper Class
    /// </summary>
    public class UltraNumericEditorWrapper
    {


        /// <summary>
        /// Masks for doubles with up to 10 integer and 2 fraction digits, the second with a leading
        /// minus; both are public mutable statics, so reassigning one changes later callers.
        /// </summary>
        public static string DOUBLE_POSITIVE_MASKINPUT = "{double:10.2}";
        public static string DOUBLE_NEGATIVE_MASKINPUT = "-{double:10.2}";

        public static void WrapControl(UltraNumericEditor ultranumericEditor
                                     ,NumericType numericType
                                     ,string maskInput
                                     , bool nullable          // nullable
                                     , bool allowSpinButtons  // Spin-Buttons hinzu
                                     , bool useDefaultNullText  // nullText fuellen
                                      )
        {            
            ultranumericEditor.NumericType = numericType;

            ultranumericEditor.MaskInput = maskInput;
            ultranumericEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            ultranumericEditor.Nullable = nullable;

            ultranumericEditor.PromptChar = ' ';                      
            


          if (allowSpinButtons)
          {
              ultranumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
          }
          else
          {
              ultranumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
          }

          if (useDefaultNullText)
          {
              // If no translations are loaded, NullText is left unchanged even when
              // useDefaultNullText is true.
              if (AppUtils.Translations != null)
              {
                  ultranumericEditor.NullText = AppUtils.Translations["RTS."+"Keine Angabe"];
              }
          }
        }
    }

}
