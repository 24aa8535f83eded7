// Stand-in for the colour picker of Infragistics.Win.UltraWinEditors.
namespace Infragistics.Win.UltraWinEditors
{
    public class UltraColorPicker : UltraControlBase
    {
    }
}
