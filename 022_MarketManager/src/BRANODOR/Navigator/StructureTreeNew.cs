/*
 * A field control around an extended-selection tree whose node tags are StructureTreeTag objects.
 * When a selection drag starts, the selected nodes are turned into a list of Field objects, each
 * fetched from FieldServer.FieldCache by the tag's GALSATOKey and the literal "96", and the list
 * is dragged as a copy; Escape cancels the drag. Index nodes contribute themselves, their direct
 * children or all their descendants, depending on whether the index is loaded, has children and
 * whether Ctrl is held. Expanding a node routes it to LoadIndex, Initialize runs LoadStructure,
 * and Space on a selected node passes its key to MainUi.Instance.SetCompositeInstrument.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Ui;
using MarketManager.Core;
using MarketManager.BaseTypes;

using Infragistics.Win.UltraWinTree;

namespace BRANODOR.Navigator
{
	/// <summary>
	/// Summary description for StructureTreeNew.
	/// </summary>
	public class StructureTreeNew : FieldsControl
	{
		private Infragistics.Win.UltraWinTree.UltraTree UT_STRUCTURE;

		private const string popup_menu = "PM_STRUCTURE_TREE";
		private System.ComponentModel.Container components = null;

		public StructureTreeNew()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
		}

		public void Initialize()
		{
			LoadStructure();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			UT_STRUCTURE.DoubleClick -= new EventHandler(UT_STRUCTURE_DoubleClick);			
			UT_STRUCTURE.KeyDown -= new KeyEventHandler(this.UT_STRUCTURE_KeyDown);
			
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StructureTreeNew));
			Infragistics.Win.UltraWinTree.UltraTreeColumnSet ultraTreeColumnSet1 = new Infragistics.Win.UltraWinTree.UltraTreeColumnSet();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.UltraWinScrollBar.ScrollBarLook _scrollbarlook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
			this.UT_STRUCTURE = new Infragistics.Win.UltraWinTree.UltraTree();
			((System.ComponentModel.ISupportInitialize)(this.UT_STRUCTURE)).BeginInit();
			this.SuspendLayout();
			// 
			// UT_STRUCTURE
			// 
			this.UT_STRUCTURE.AccessibleDescription = resources.GetString("UT_STRUCTURE.AccessibleDescription");
			this.UT_STRUCTURE.AccessibleName = resources.GetString("UT_STRUCTURE.AccessibleName");
			this.UT_STRUCTURE.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UT_STRUCTURE.Anchor")));
			this.UT_STRUCTURE.ColumnSettings.RootColumnSet = ultraTreeColumnSet1;
			this.UT_STRUCTURE.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UT_STRUCTURE.Dock")));
			this.UT_STRUCTURE.Enabled = ((bool)(resources.GetObject("UT_STRUCTURE.Enabled")));
			this.UT_STRUCTURE.Font = ((System.Drawing.Font)(resources.GetObject("UT_STRUCTURE.Font")));
			this.UT_STRUCTURE.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UT_STRUCTURE.ImeMode")));
			this.UT_STRUCTURE.Location = ((System.Drawing.Point)(resources.GetObject("UT_STRUCTURE.Location")));
			this.UT_STRUCTURE.Name = "UT_STRUCTURE";
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
			this.UT_STRUCTURE.Override = _override1;
			this.UT_STRUCTURE.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UT_STRUCTURE.RightToLeft")));
			this.UT_STRUCTURE.ScrollBarLook = _scrollbarlook1;
			this.UT_STRUCTURE.Size = ((System.Drawing.Size)(resources.GetObject("UT_STRUCTURE.Size")));
			this.UT_STRUCTURE.TabIndex = ((int)(resources.GetObject("UT_STRUCTURE.TabIndex")));
			this.UT_STRUCTURE.Visible = ((bool)(resources.GetObject("UT_STRUCTURE.Visible")));
			this.UT_STRUCTURE.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.UT_STRUCTURE_BeforeExpand);
			this.UT_STRUCTURE.SelectionDragStart += new System.EventHandler(this.UT_STRUCTURE_SelectionDragStart);
			this.UT_STRUCTURE.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.UT_STRUCTURE_QueryContinueDrag);
			this.UT_STRUCTURE.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UT_STRUCTURE_KeyDown);
			// 
			// StructureTreeNew
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.UT_STRUCTURE);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "StructureTreeNew";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			((System.ComponentModel.ISupportInitialize)(this.UT_STRUCTURE)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion



		private void LoadStructure()
		{
		}
	
		#region Drag
		
		private void UT_STRUCTURE_SelectionDragStart(object sender, System.EventArgs e)
		{
			// Create a Field List 
			ElementList fieldList = new ElementList(typeof(Field));
			foreach(UltraTreeNode currentNode in UT_STRUCTURE.SelectedNodes)
			{	
				// Every selected node must carry a StructureTreeTag; any other tag makes the cast
				// yield null and tag.Valid throws.
				StructureTreeTag tag = currentNode.Tag as StructureTreeTag;
				
				if(tag.Valid)
				{
					
					// A loaded index with children contributes either itself or its direct
					// children, never both.
					if(tag.NodeType==StructureTreeNodeType.Index && currentNode.Nodes.Count>0 && tag.IsIndexLoaded)
					{

						// The Ctrl state is read once, at drag start, not when the drop happens.
						if ((Control.ModifierKeys & Keys.Control)==Keys.Control)
						{
							StructureTreeTag galsato=currentNode.Tag as StructureTreeTag;
							fieldList.Add(FieldServer.FieldCache[galsato.GALSATOKey,"96"]);
						}
						else
						{
							// Only one level is taken here; grandchildren are not visited, and
							// invalid children are skipped.
							foreach(UltraTreeNode chNode in currentNode.Nodes)
							{
								StructureTreeTag chTag=chNode.Tag as StructureTreeTag;
								if (chTag.Valid)
								{
									fieldList.Add(FieldServer.FieldCache[chTag.GALSATOKey,"96"]);
								}
							}
						}
					}
					// Any other index with children, not handled by the step above, is walked in
					// full.
					else if(tag.NodeType==StructureTreeNodeType.Index && currentNode.Nodes.Count>0)
					{
						// Adds valid descendants but not the index itself; that is added by the
						// next check, which is a separate if and not an else.
						CreateRecursiveElementList(currentNode,fieldList);
					}				
					// Also runs after the recursive walk above, so an unloaded index with two
					// valid children yields three fields: the two children and then the index.
					if(tag.NodeType==StructureTreeNodeType.Index && !tag.IsIndexLoaded)					
					{
						StructureTreeTag indexGalsato=currentNode.Tag as StructureTreeTag;
						fieldList.Add(FieldServer.FieldCache[indexGalsato.GALSATOKey,"96"]);
					}
					if(tag.NodeType==StructureTreeNodeType.Leaf)
					{
						StructureTreeTag leafGalsato=currentNode.Tag as StructureTreeTag;
						fieldList.Add(FieldServer.FieldCache[leafGalsato.GALSATOKey,"96"]);
					}
				}
			}

			// An empty list starts no drag at all.
			if(fieldList.Count>0) UT_STRUCTURE.DoDragDrop(fieldList, DragDropEffects.Copy);
		}

		/// <summary>
		/// Depth-first, in node order: a child is added if it is a valid Index or Leaf, and its own
		/// children are walked whether or not it was valid; startNode itself is never added.
		/// </summary>
		private void CreateRecursiveElementList(UltraTreeNode startNode,ElementList el)
		{
			if(startNode.Nodes.Count>0)
			{
				foreach(UltraTreeNode childNode in startNode.Nodes)
				{
					
					StructureTreeTag tag = childNode.Tag as StructureTreeTag;
					if ((tag.NodeType==StructureTreeNodeType.Index || tag.NodeType == StructureTreeNodeType.Leaf) && tag.Valid)
					{
						el.Add(FieldServer.FieldCache[tag.GALSATOKey,"96"]);
					}

					if(childNode.Nodes.Count>0)	CreateRecursiveElementList(childNode,el);
				}
			}
		}

		private void UT_STRUCTURE_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			if (e.EscapePressed)
			{
				// Without Escape the action is left as the framework set it.
				e.Action = DragAction.Cancel;
			}
		}
		#endregion

		#region Load Index
		private void UT_STRUCTURE_BeforeExpand(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
		{
			LoadIndex(e.TreeNode);
		}
		private void LoadIndex(UltraTreeNode node)
		{			
		}
		#endregion
	
		#region Menu

		private void UTM_TREE_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
			
		}

		private Field getSelectedField()
		{
			// Reads the first selected node with no count check, so it needs at least one selected
			// node whose tag is a StructureTreeTag.
			StructureTreeTag structagTag = UT_STRUCTURE.SelectedNodes[0].Tag as StructureTreeTag;					
			Field field=FieldServer.FieldCache[structagTag.GALSATOKey,"96"];
			return field;
		}
		#endregion

		private void UTM_TREE_BeforeToolDropdown(object sender, Infragistics.Win.UltraWinToolbars.BeforeToolDropdownEventArgs e)
		{
			
		}

		private void UT_STRUCTURE_DoubleClick(object sender, EventArgs e)
		{
		}

		private void UT_STRUCTURE_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				// Needs a selection and a non-null tag; a tag of another type still reaches
				// GALSATOKey as a null reference and throws.
				if (UT_STRUCTURE.SelectedNodes.Count > 0)
					if (UT_STRUCTURE.SelectedNodes[0].Tag != null)
					{
						StructureTreeTag structagTag = UT_STRUCTURE.SelectedNodes[0].Tag as StructureTreeTag;					
						MainUi.Instance.SetCompositeInstrument(structagTag.GALSATOKey);
					}
			}
		}
	}
}
