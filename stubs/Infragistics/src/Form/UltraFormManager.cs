// Stand-in for the form styling of Infragistics.Win.UltraWinForm.
namespace Infragistics.Win.UltraWinForm
{
    public class UltraFormManager : UltraComponentControlManagerBase
    {
    }

    public class UltraFormDockArea : System.Windows.Forms.Control
    {
    }
}
