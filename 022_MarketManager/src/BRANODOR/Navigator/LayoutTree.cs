/*
 * A user control hosting a single-selection tree that starts with one node defined in resources,
 * whose text is swapped for its translation at construction. The mouse handlers share one stored
 * press point: a left press on a node records it, a release clears it, and a move with the left
 * button held is only examined once the pointer is more than 3 pixels from that point on either
 * axis. Hit testing for both press and move goes through GetTreeNodeFromPoint, which maps control
 * coordinates to the tree node under them.
 */
using System;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MarketManager.BaseTypes;
using MarketManager.Data.Fields;
using MarketManager.Ui;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinTree;
using MarketManager.Ui.Style;

namespace BRANODOR.Navigator
{
	/// <summary>
	/// Summary description for LayoutTree.
	/// </summary>
	public class LayoutTree : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.UltraWinTree.UltraTree UT_DIRECTORIES;

		private BRANODOR.Workspace.Worksheet selectedWorksheet;
		public BRANODOR.Workspace.Worksheet SelectedWorksheet
		{
			get
			{
				return selectedWorksheet;
			}
			set
			{
				selectedWorksheet=value;
			}
		}
		

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Point.Empty means there is no press to track; a press exactly at (0,0) equals
		/// Point.Empty and so also reads as no press.
		/// </summary>
		private System.Drawing.Point m_mouseLocation = Point.Empty;

		#region Konstruktor
		public LayoutTree()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			if(UT_DIRECTORIES.Nodes.Count>0)
			{
				// The resource text of the first node serves as the lookup key into the
				// translation table, and the result replaces it; the count check skips this when
				// the resources define no node.
				UT_DIRECTORIES.Nodes[0].Text=MarketManager.Core.AppUtils.Translations[UT_DIRECTORIES.Nodes[0].Text];
			}
		}
		#endregion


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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutTree));
			Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			this.UT_DIRECTORIES = new Infragistics.Win.UltraWinTree.UltraTree();
			((System.ComponentModel.ISupportInitialize)(this.UT_DIRECTORIES)).BeginInit();
			this.SuspendLayout();
			// 
			// UT_DIRECTORIES
			// 
			this.UT_DIRECTORIES.BorderStyle = Infragistics.Win.UIElementBorderStyle.FixedSingle;
			resources.ApplyResources(this.UT_DIRECTORIES, "UT_DIRECTORIES");
			this.UT_DIRECTORIES.HideSelection = false;
			this.UT_DIRECTORIES.Name = "UT_DIRECTORIES";
			resources.ApplyResources(ultraTreeNode1, "ultraTreeNode1");
			this.UT_DIRECTORIES.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
																									 ultraTreeNode1});
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
			this.UT_DIRECTORIES.Override = _override1;
			this.UT_DIRECTORIES.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UT_DIRECTORIES_MouseMove);
			this.UT_DIRECTORIES.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UT_DIRECTORIES_MouseDown);
			this.UT_DIRECTORIES.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UT_DIRECTORIES_MouseUp);
			// 
			// LayoutTree
			// 
			this.Controls.Add(this.UT_DIRECTORIES);
			this.Name = "LayoutTree";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.UT_DIRECTORIES)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void InitLayoutTree()
		{
			
		}

	

		#region event handling

		private void UT_DIRECTORIES_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only proceeds after MouseDown has recorded a left press that landed on a node.
			if(m_mouseLocation!=System.Drawing.Point.Empty)
			{
				if(e.Button==MouseButtons.Left)
				{
					// Pressed at (10,10): moving to (14,11) gives 4 > 3 and passes, while (12,12)
					// gives 2 and 2 and is ignored.
					if(System.Math.Abs(m_mouseLocation.X-e.X)>3 || System.Math.Abs(m_mouseLocation.Y-e.Y)>3)
					{
						// The hit test uses the current pointer position, so the node found can
						// differ from the one under the original press.
						Infragistics.Win.UltraWinTree.UltraTreeNode node=GetTreeNodeFromPoint(e.X,e.Y);
						if (node!=null)
						{
							if(node.Tag is MarketManager.Ui.Style.LayoutElement)
							{
								object obj = node.Tag;
								if ( obj == null )
									return;
								LayoutElement element=(LayoutElement)node.Tag;
							}
						}
					}
					
				}
			}
		}

		private void UT_DIRECTORIES_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_mouseLocation=System.Drawing.Point.Empty;
		}
		private void UT_DIRECTORIES_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Other buttons leave the stored point as it was.
			if(e.Button==MouseButtons.Left)
			{
				Infragistics.Win.UltraWinTree.UltraTreeNode node=GetTreeNodeFromPoint(e.X,e.Y);
				if (node != null)
				{
					m_mouseLocation = new System.Drawing.Point(e.X,e.Y);
				}
				else
				{
					// A left press on empty space clears any earlier point, so the following moves
					// are ignored.
					m_mouseLocation=System.Drawing.Point.Empty;
				}
			}
			
		}
		#endregion

		#region Drag/Drop

		/// <summary>
		/// Takes the deepest UI element at the point and asks it for an UltraTreeNode context;
		/// returns null when there is no element or the element belongs to no node.
		/// </summary>
		private UltraTreeNode GetTreeNodeFromPoint(int x, int y)
		{
			UltraTreeNode treeNode = null;
			Infragistics.Win.UIElement tempElement = UT_DIRECTORIES.UIElement.ElementFromPoint(new System.Drawing.Point(x,y));
			if(tempElement != null)
			{
				// Look for a tree node
				//
				UltraTreeNode tNode = tempElement.GetContext(typeof(UltraTreeNode)) as UltraTreeNode;
                if(tNode != null) treeNode = tNode;
			}

			return treeNode;
		}
		
		#endregion
				

		

	}
}
