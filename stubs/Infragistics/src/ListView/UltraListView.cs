// Stand-in for the list view of Infragistics.Win.UltraWinListView.
namespace Infragistics.Win.UltraWinListView
{
    public class UltraListView : UltraControlBase
    {
    }

    public class UltraListViewItem
    {
    }

    public class UltraListViewSubItem
    {
    }

    public enum UltraListViewStyle { List, SingleColumn }

    public class ItemSelectionChangedEventArgs : System.EventArgs
    {
    }

    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class ItemActivatedEventArgs : System.EventArgs
    {
    }
}
