// Stand-in for Infragistics.Win.UIElementViewer.UIElementViewerForm, a developer window that lists
// the element trees of the open controls. The stand-in builds no element trees, so the window
// lists the controls of the open forms.
using System.Windows.Forms;

namespace Infragistics.Win.UIElementViewer
{
    public class UIElementViewerForm : Form
    {
        public UIElementViewerForm()
        {
            Text = "UI Element Viewer";
            TreeView tree = new TreeView();
            tree.Dock = DockStyle.Fill;
            foreach (Form form in Application.OpenForms)
            {
                tree.Nodes.Add(Describe(form));
            }
            Controls.Add(tree);
        }

        private static TreeNode Describe(Control control)
        {
            TreeNode node = new TreeNode(control.GetType().Name + " " + control.Name + " " + control.Bounds);
            foreach (Control child in control.Controls)
            {
                node.Nodes.Add(Describe(child));
            }
            return node;
        }
    }
}
