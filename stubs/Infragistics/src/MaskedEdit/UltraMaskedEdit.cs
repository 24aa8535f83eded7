// Stand-in for Infragistics.Win.UltraWinMaskedEdit: UltraMaskedEdit, a text box with an input
// mask (the stand-in takes the text as typed).
using System.Drawing;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskMode { Raw, IncludeLiterals }

    public class UltraMaskedEdit : TextEditorControlBase
    {
        public Color SelectedTextBackColor { get; set; }

        public Color SelectedTextForeColor { get; set; }
    }
}
