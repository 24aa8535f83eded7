// Stand-in for the dock manager of Infragistics.Win.UltraWinDock.
namespace Infragistics.Win.UltraWinDock
{
    public class UltraDockManager : UltraComponentControlManagerBase
    {
    }

    public class DockableWindow : System.Windows.Forms.ContainerControl
    {
    }

    public class AutoHideControl : System.Windows.Forms.Control
    {
    }

    public class UnpinnedTabArea : System.Windows.Forms.Control
    {
    }
}
