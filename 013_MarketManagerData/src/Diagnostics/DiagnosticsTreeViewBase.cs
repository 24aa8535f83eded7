/*
 * Base tree view whose F5 key clears the nodes and rebuilds them on a background thread.
 * Subclasses override UpdateNodes, which runs inside the BackgroundWorker's DoWork. They must
 * create or rename nodes through the marshalled helpers, which move onto the UI thread with Invoke
 * when called from another thread.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace MarketManager.Data.Diagnostics
{
    public class DiagnosticsTreeViewBase : TreeView
    {
        private IContainer components;
        private readonly BackgroundWorker worker = new BackgroundWorker();

        public DiagnosticsTreeViewBase()
        {
            InitializeComponent();
            worker.DoWork += Worker_DoWork;
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateNodes();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                // While a refresh is still running, further F5 presses do nothing, so two workers
                // never fill the tree at once.
                if (!worker.IsBusy)
                {
                    Nodes.Clear();
                    worker.RunWorkerAsync();
                }
            }
            base.OnKeyUp(e);
        }

        protected virtual void UpdateNodes() { }

        protected TreeNode AddNodeMarshalled(TreeNodeCollection nodeCollection, string name)
        {
            // Invoke blocks the worker until the UI thread has added the node, so the returned
            // TreeNode can serve as a parent in later calls.
            if (InvokeRequired)
                return (TreeNode)Invoke(new Func<string, TreeNode>(nodeCollection.Add), name);
            else
                return nodeCollection.Add(name);
        }

        protected void SetNodeTextMarshalled(TreeNode node, string text)
        {
            if (InvokeRequired)
                Invoke(new Action(() => { node.Text = text; }));
            else
                node.Text = text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (worker != null)
                {
                    worker.DoWork -= Worker_DoWork;
                    worker.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
