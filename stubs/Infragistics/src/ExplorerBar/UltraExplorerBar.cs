// Stand-in for the explorer bar of Infragistics.Win.UltraWinExplorerBar.
namespace Infragistics.Win.UltraWinExplorerBar
{
    public class UltraExplorerBar : UltraControlBase
    {
    }

    public class UltraExplorerBarGroup
    {
    }
}
