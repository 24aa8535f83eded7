// Stand-in for Infragistics.Win.UltraWinTree: UltraTree with its nodes, shown in a WinForms
// TreeView. Each node owns the WinForms TreeNode that shows it, so a branch can be built before
// it is added to the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinTree
{
    public enum TipStyleNode { Default, Show, Hide }

    public enum SelectType { Default, Single, Extended }

    public class UltraTree : UltraControlBase
    {
        private readonly TreeView treeView = new TreeView();
        private readonly TreeNodesCollection nodes;

        public UltraTree()
        {
            nodes = new TreeNodesCollection(null, treeView.Nodes, this);
            treeView.HideSelection = false;
            treeView.AfterSelect += delegate
            {
                if (AfterSelect != null)
                {
                    AfterSelect(this, new SelectEventArgs(SelectedNodes));
                }
            };
            treeView.BeforeExpand += delegate(object sender, TreeViewCancelEventArgs e)
            {
                if (BeforeExpand != null)
                {
                    CancelableNodeEventArgs args = new CancelableNodeEventArgs((UltraTreeNode)e.Node.Tag);
                    BeforeExpand(this, args);
                    e.Cancel = args.Cancel;
                }
            };
            treeView.ItemDrag += delegate
            {
                if (SelectionDragStart != null)
                {
                    SelectionDragStart(this, EventArgs.Empty);
                }
            };
            HostInner(treeView);
        }

        public event AfterNodeSelectEventHandler AfterSelect;

        /// <summary>Raised when the user starts dragging the selected nodes.</summary>
        public event EventHandler SelectionDragStart;

        public event BeforeNodeChangedEventHandler BeforeExpand;

        public Appearance Appearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle { get; set; }

        public Color NodeConnectorColor
        {
            get { return treeView.LineColor; }
            set { treeView.LineColor = value; }
        }

        public Override Override { get; set; } = new Override();

        public ColumnSettings ColumnSettings { get; set; } = new ColumnSettings();

        public bool HideSelection
        {
            get { return treeView.HideSelection; }
            set { treeView.HideSelection = value; }
        }

        /// <summary>The node with the focus (the selected node).</summary>
        public UltraTreeNode ActiveNode
        {
            // Here the active node and the selected node are one and the same, the TreeView's
            // SelectedNode; in UltraTree they are kept apart, the active node being the one with
            // the focus while the selection may hold other nodes.
            get { return treeView.SelectedNode == null ? null : (UltraTreeNode)treeView.SelectedNode.Tag; }
            set { treeView.SelectedNode = value == null ? null : value.TreeNode; }
        }

        /// <summary>An element covering the tree whose hit test finds the node text under a point.</summary>
        public UIElement UIElement
        {
            get
            {
                TreeElement element = new TreeElement(this);
                element.Rect = ClientRectangle;
                return element;
            }
        }

        public ScrollBarLook ScrollBarLook { get; set; } = new ScrollBarLook();

        public TreeNodesCollection Nodes
        {
            get { return nodes; }
        }

        public SelectedNodesCollection SelectedNodes
        {
            // This collection holds at most one node, the TreeView's selected node, even when
            // Override.SelectionType is Extended; UltraTree honours that type and then lets
            // several nodes be selected at once.
            get
            {
                SelectedNodesCollection selected = new SelectedNodesCollection();
                if (treeView.SelectedNode != null)
                {
                    selected.Add((UltraTreeNode)treeView.SelectedNode.Tag);
                }
                return selected;
            }
        }

        public void BeginUpdate()
        {
            treeView.BeginUpdate();
        }

        public void EndUpdate()
        {
            treeView.EndUpdate();
        }

        public void ExpandAll()
        {
            treeView.ExpandAll();
        }

        /// <summary>The node shown at a point of the control, or null.</summary>
        public UltraTreeNode GetNodeFromPoint(System.Drawing.Point point)
        {
            TreeNode node = treeView.GetNodeAt(point);
            return node == null ? null : (UltraTreeNode)node.Tag;
        }

        internal TreeView Inner
        {
            get { return treeView; }
        }
    }

    public class UltraTreeNode
    {
        private readonly TreeNode treeNode = new TreeNode();
        private readonly TreeNodesCollection nodes;
        private bool visible = true;

        public UltraTreeNode()
            : this(null, null)
        {
        }

        public UltraTreeNode(string key)
            : this(key, key)
        {
        }

        public UltraTreeNode(string key, string text)
        {
            treeNode.Tag = this;
            Key = key;
            treeNode.Text = text;
            nodes = new TreeNodesCollection(this, treeNode.Nodes, null);
        }

        public string Key { get; set; }

        public string Text
        {
            get { return treeNode.Text; }
            set { treeNode.Text = value; }
        }

        public object Tag { get; set; }

        public TreeNodesCollection Nodes
        {
            get { return nodes; }
        }

        public UltraTreeNode Parent { get; internal set; }

        internal TreeNodesCollection ParentCollection { get; set; }

        public int Index
        {
            get { return ParentCollection == null ? -1 : ParentCollection.IndexOf(this); }
        }

        public bool Expanded
        {
            get { return treeNode.IsExpanded; }
            set
            {
                if (value)
                {
                    treeNode.Expand();
                }
                else
                {
                    treeNode.Collapse();
                }
            }
        }

        public bool Selected
        {
            get { return treeNode.IsSelected; }
            set
            {
                // Setting false is ignored here, and so is true while the node is in no tree; in
                // UltraTree, setting false takes the node out of the selection.
                if (value && treeNode.TreeView != null)
                {
                    treeNode.TreeView.SelectedNode = treeNode;
                }
            }
        }

        /// <summary>A hidden node stays in its collection but is taken out of the shown tree.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                {
                    return;
                }
                visible = value;
                if (ParentCollection != null)
                {
                    ParentCollection.Show(this, value);
                }
            }
        }

        /// <summary>An element giving the bounds at which the node shows.</summary>
        public UIElement UIElement
        {
            get
            {
                NodeTextUIElement element = new NodeTextUIElement(null);
                element.Rect = treeNode.Bounds;
                return element;
            }
        }

        internal TreeNode TreeNode
        {
            get { return treeNode; }
        }
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly UltraTreeNode parent;
        private readonly TreeNodeCollection inner;
        private readonly List<UltraTreeNode> list = new List<UltraTreeNode>();

        internal TreeNodesCollection(UltraTreeNode parent, TreeNodeCollection inner, UltraTree tree)
        {
            this.parent = parent;
            this.inner = inner;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public UltraTreeNode this[int index]
        {
            get { return list[index]; }
        }

        public UltraTreeNode this[string key]
        {
            get { return list.Find(n => n.Key == key); }
        }

        public UltraTreeNode Add(string key)
        {
            return Add(key, key);
        }

        public UltraTreeNode Add(string key, string text)
        {
            UltraTreeNode node = new UltraTreeNode(key, text);
            Add(node);
            return node;
        }

        public void Add(UltraTreeNode node)
        {
            node.Parent = parent;
            node.ParentCollection = this;
            list.Add(node);
            if (node.Visible)
            {
                inner.Add(node.TreeNode);
            }
        }

        public void AddRange(UltraTreeNode[] nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                Add(node);
            }
        }

        public void Clear()
        {
            list.Clear();
            inner.Clear();
        }

        public int IndexOf(UltraTreeNode node)
        {
            return list.IndexOf(node);
        }

        /// <summary>Puts a node back into the shown tree at its place among the visible nodes, or takes it out.</summary>
        internal void Show(UltraTreeNode node, bool visible)
        {
            if (!visible)
            {
                inner.Remove(node.TreeNode);
                return;
            }
            int position = 0;
            foreach (UltraTreeNode other in list)
            {
                if (other == node)
                {
                    break;
                }
                if (other.Visible)
                {
                    position++;
                }
            }
            inner.Insert(position, node.TreeNode);
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            return ((IEnumerable<UltraTreeNode>)list.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The element that shows a node's text.</summary>
    public class NodeTextUIElement : UIElement
    {
        public NodeTextUIElement(UIElement parent)
            : base(parent)
        {
        }
    }

    public class SelectedNodesCollection : List<UltraTreeNode>
    {
    }

    /// <summary>The tree's element: a point on a node's text gives that node's text element.</summary>
    internal sealed class TreeElement : UIElement
    {
        private readonly UltraTree tree;

        public TreeElement(UltraTree tree)
            : base(null)
        {
            this.tree = tree;
        }

        public override Control Control
        {
            get { return tree; }
        }

        internal override UIElement HitTest(Point point)
        {
            TreeNode node = tree.Inner.GetNodeAt(point);
            if (node == null || !node.Bounds.Contains(point))
            {
                return this;
            }
            NodeTextUIElement text = new NodeTextUIElement(this);
            text.Rect = node.Bounds;
            text.Tag = node.Tag;
            return text;
        }
    }

    public class ColumnSettings
    {
        public UltraTreeColumnSet RootColumnSet { get; set; }
    }

    public class UltraTreeColumnSet
    {
    }

    public class Override
    {
        public SelectType SelectionType { get; set; }

        public TipStyleNode TipStyleNode { get; set; }

        public Appearance LabelEditAppearance { get; set; } = new Appearance();

        public Appearance SelectedNodeAppearance { get; set; } = new Appearance();

        public DefaultableBoolean UseEditor { get; set; }
    }

    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; private set; }
    }

    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);

    public class CancelableNodeEventArgs : System.ComponentModel.CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }
}
