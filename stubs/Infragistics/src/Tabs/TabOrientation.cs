// Stand-in for the tab enumerations of Infragistics.Win.UltraWinTabs.
namespace Infragistics.Win.UltraWinTabs
{
    public enum TabOrientation { Default, Top, TopLeft }

    [System.Flags]
    public enum TabState { None = 0 }
}

namespace Infragistics.Win.UltraWinTabs
{
    /// <summary>Keeps which tab item of a tab row is selected.</summary>
    public class TabManager
    {
        public object SelectedTabItem { get; set; }

        public object LastVisibleTabItem { get; set; }
    }
}

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabStyle { Default, VisualStudio2005, Mmf3Default }
}
