/*
 * A user control listing workspace files as a flat tree. On Load, BuildTree gathers *.ws and *.wss
 * files from the workspace directory read from settings, sorts their full paths with the invariant
 * comparer and adds one node per file, tagged with its full path and labelled with its bare name.
 * Double-clicking a node logs its text and path. Action messages raised on the queue are
 * marshalled onto the UI thread before ProcessActionMessageQueue handles them.
 */
using System;
using System.Windows.Forms;
using MarketManager.BaseTypes;
using MarketManager.Ui;
using MarketManager.Core;
using System.Drawing;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinTree;

namespace BRANODOR.Navigator
{
	/// <summary>
	/// Summary description for WorkspaceList.
	/// </summary>
	public class WorkspaceList : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.UltraWinTree.UltraTree UT_WORKSPACES;

		private System.ComponentModel.Container components = null;
		private delegate void ProcessActionMessageQueueDelegate(ActionMessage message);

		/// <summary>
		/// Read once when the control is created; a later change to the setting is not picked up.
		/// </summary>
		private string baseWorkspaceDir = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Workspace);

		public WorkspaceList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			ActionMessageQueue.ActionMessageEnqueued += new MarketManager.BaseTypes.ActionMessageEnqueuedDelegate(ActionMessageQueue_ActionMessageEnqueued);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WorkspaceList));
			Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			this.UT_WORKSPACES = new Infragistics.Win.UltraWinTree.UltraTree();
			((System.ComponentModel.ISupportInitialize)(this.UT_WORKSPACES)).BeginInit();
			this.SuspendLayout();
			// 
			// UT_WORKSPACES
			// 
			this.UT_WORKSPACES.AccessibleDescription = resources.GetString("UT_WORKSPACES.AccessibleDescription");
			this.UT_WORKSPACES.AccessibleName = resources.GetString("UT_WORKSPACES.AccessibleName");
			this.UT_WORKSPACES.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UT_WORKSPACES.Anchor")));
			this.UT_WORKSPACES.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
			this.UT_WORKSPACES.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UT_WORKSPACES.Dock")));
			this.UT_WORKSPACES.Enabled = ((bool)(resources.GetObject("UT_WORKSPACES.Enabled")));
			this.UT_WORKSPACES.Font = ((System.Drawing.Font)(resources.GetObject("UT_WORKSPACES.Font")));
			this.UT_WORKSPACES.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UT_WORKSPACES.ImeMode")));
			this.UT_WORKSPACES.Location = ((System.Drawing.Point)(resources.GetObject("UT_WORKSPACES.Location")));
			this.UT_WORKSPACES.Name = "UT_WORKSPACES";
			this.UT_WORKSPACES.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UT_WORKSPACES.RightToLeft")));
			this.UT_WORKSPACES.Size = ((System.Drawing.Size)(resources.GetObject("UT_WORKSPACES.Size")));
			this.UT_WORKSPACES.TabIndex = ((int)(resources.GetObject("UT_WORKSPACES.TabIndex")));
			this.UT_WORKSPACES.Visible = ((bool)(resources.GetObject("UT_WORKSPACES.Visible")));
			this.UT_WORKSPACES.DoubleClick += new System.EventHandler(this.UT_WORKSPACES_DoubleClick);
			// 
			// WorkspaceList
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.UT_WORKSPACES);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "WorkspaceList";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.WorkspaceList_Load);
			((System.ComponentModel.ISupportInitialize)(this.UT_WORKSPACES)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region ActionMessageQueue
		private void ActionMessageQueue_ActionMessageEnqueued(ActionMessage message)
		{
			// BeginInvoke posts the call to the UI thread without making the raising thread wait
			// for it.
			if ( this.InvokeRequired ) 
				this.BeginInvoke( new ProcessActionMessageQueueDelegate(ProcessActionMessageQueue), new object[] {message});
			else
				ProcessActionMessageQueue(message);
		}

		#endregion

		private void BuildTree()
		{			
			// Cleared first so a rebuild does not duplicate nodes.
			UT_WORKSPACES.Nodes.Clear();
			System.Collections.ArrayList aList= new System.Collections.ArrayList();			
			string[]files=System.IO.Directory.GetFiles(baseWorkspaceDir,"*.ws");
			foreach(string file in files)
			{
				aList.Add(file);
			}
			string[] filess=System.IO.Directory.GetFiles(this.baseWorkspaceDir,"*.wss");
			foreach(string file in filess)
			{
				aList.Add(file);
			}
			// Sorting full paths interleaves both extensions by name instead of listing all .ws
			// files before the .wss ones.
			aList.Sort(System.Collections.Comparer.DefaultInvariant);
			foreach(string path in aList)
			{
				string file=path.Replace(this.baseWorkspaceDir,"");
				// ".wss" is stripped before ".ws": for "\Day.wss" the reverse order would leave
				// "\Days". With directory "C:\W", "C:\W\Day.wss" becomes "\Day.wss", then "\Day",
				// then "Day".
				file=file.Replace(".wss","");
				file=file.Replace(".ws","");
				file=file.Replace("\\","");
				UltraTreeNode node=UT_WORKSPACES.Nodes.Add(MarketManager.BaseTypes.Counter.Count+"",file);
				node.Tag=path;
			}			
		}
		private void ProcessActionMessageQueue(ActionMessage message)
		{
		}

		private void WorkspaceList_Load(object sender, System.EventArgs e)
		{
			BuildTree();
		}

		private void UT_WORKSPACES_DoubleClick(object sender, System.EventArgs e)
		{
			// ActiveNode is null when nothing is active, in which case nothing is logged.
			UltraTreeNode node=UT_WORKSPACES.ActiveNode;
			if(node!=null)
			{
				AppUtils.Logger.Info("Active node: " + node.Text + " - " + node.Tag);
			}
		}
	}
}
