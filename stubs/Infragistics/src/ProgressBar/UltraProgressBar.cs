// Stand-in for the progress bar of Infragistics.Win.UltraWinProgressBar.
namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : UltraControlBase
    {
    }
}
