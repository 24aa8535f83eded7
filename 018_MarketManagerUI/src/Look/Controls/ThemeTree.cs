using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTree;

namespace MarketManager.Ui.Look.Controls
{
    public class ThemeTree : UltraTree , IToolTipManaged
    {
        UltraToolTipManager toolTipManager;
        public UltraToolTipManager Manager
        {
            get { return toolTipManager; }
        }
        public ThemeTree()
        {
            toolTipManager = new UltraToolTipManager();
            toolTipManager.ContainingControl = this;
           // The tree's own node tips are hidden so only the tooltip manager's tip appears.
           Override.TipStyleNode = Infragistics.Win.UltraWinTree.TipStyleNode.Hide;
        }
        protected override void OnMouseEnterElement(Infragistics.Win.UIElementEventArgs e)
        {
            NodeTextUIElement nodeElement = e.Element as NodeTextUIElement;
            if(nodeElement!=null)
            {
                // The node is looked up from the text element's top-left corner.
                System.Drawing.Point point = new System.Drawing.Point(e.Element.Rect.X, e.Element.Rect.Y);
                UltraTreeNode uTR = GetNodeFromPoint(point);
                // A tip is shown only when the node's text is cut off. A fully visible node shows
                // nothing, and the last tip stays until a non-text element is entered.
                if(uTR!=null&&!uTR.UIElement.IsFullyVisible)
                {
                    UltraToolTipInfo info = new UltraToolTipInfo(uTR.Text, Infragistics.Win.ToolTipImage.Default, "", Infragistics.Win.DefaultableBoolean.True);
                    toolTipManager.SetUltraToolTip(this, info);
                    toolTipManager.ShowToolTip(this);
                    toolTipManager.GetUltraToolTip(this);
                }
            }else
            {
                // Entering any element that is not node text hides the tip.
                toolTipManager.HideToolTip();
            }
        }
    }
}
