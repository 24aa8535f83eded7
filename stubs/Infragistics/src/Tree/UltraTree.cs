// Stand-in for the tree of Infragistics.Win.UltraWinTree.
namespace Infragistics.Win.UltraWinTree
{
    public class UltraTree : UltraControlBase
    {
    }

    public class UltraTreeNode
    {
    }
}
