// Stand-in for the tool tips of Infragistics.Win.UltraWinToolTip.
namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipManager : System.ComponentModel.Component
    {
    }

    public class UltraToolTipInfo
    {
    }
}
