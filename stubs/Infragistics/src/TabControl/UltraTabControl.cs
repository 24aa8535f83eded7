// Stand-in for the tab control of Infragistics.Win.UltraWinTabControl.
namespace Infragistics.Win.UltraWinTabControl
{
    public class UltraTabControlBase : UltraControlBase
    {
    }

    public class UltraTabControl : UltraTabControlBase
    {
    }

    public class UltraTab
    {
    }

    public class UltraTabPageControl : System.Windows.Forms.Panel
    {
    }

    public class UltraTabSharedControlsPage : UltraTabPageControl
    {
    }
}
