// Stand-in for the status bar of Infragistics.Win.UltraWinStatusBar.
namespace Infragistics.Win.UltraWinStatusBar
{
    public class UltraStatusBar : UltraControlBase
    {
    }

    public class UltraStatusPanel
    {
    }
}
