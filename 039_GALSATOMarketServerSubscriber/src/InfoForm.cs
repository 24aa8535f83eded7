/*
 * Displays an XmlDocument as a fully expanded tree in a top-most window. SetXMLContent sets the
 * window title, clears the tree, adds a root node and hands it to the recursive AddNode. The Hide
 * button closes the form, and errors are shown in a message box instead of being thrown.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

namespace GALSATO.MarketServer.Subscriber
{
	public class InfoForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonHide;
		private System.Windows.Forms.TreeView treeView1;
		private System.ComponentModel.Container components = null;

		public InfoForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public void SetXMLContent(string strStatus, XmlDocument dom)
		{
			this.Text = strStatus;
	
			try
			{
				treeView1.Nodes.Clear();
				// The root starts with the element name; AddNode then replaces it with the
				// name-and-attributes label.
				treeView1.Nodes.Add(new TreeNode(dom.DocumentElement.Name));
				TreeNode tNode = new TreeNode();
				tNode = treeView1.Nodes[0];
				AddNode(dom.DocumentElement, tNode);
				treeView1.ExpandAll();
			}
			catch(XmlException exm)
			{
				// XmlException is caught before Exception because it derives from it; a null
				// DocumentElement ends in the general handler.
				MessageBox.Show(exm.Message);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void AddNode(XmlNode inXmlNode, TreeNode inTreeNode)
		{
			XmlNode xNode;
			TreeNode tNode;
			XmlNodeList nodeList;
			int i;
			// Attributes is null for non-element nodes such as text. An element gets "name[a=v,]"
			// with a trailing comma, for example <quote sym="X"> shows "quote[sym=X,]", and an
			// element without attributes shows "name[]".
			if (inXmlNode.Attributes != null)
			{
				string textStr = inXmlNode.Name.Trim() + "[";
				foreach (XmlAttribute a in inXmlNode.Attributes)
				{
					textStr =  textStr + a.Name + "=" + a.InnerText + ",";
				}
				textStr = textStr + "]";
				inTreeNode.Text = textStr;
			}

			if (inXmlNode.HasChildNodes)
			{	
				nodeList = inXmlNode.ChildNodes;
				for(i = 0; i <= nodeList.Count - 1; i++)
				{
					xNode = inXmlNode.ChildNodes[i];
					inTreeNode.Nodes.Add(new TreeNode(xNode.Name));
					// Index i matches the child just added, because inTreeNode had no children
					// before this loop.
					tNode = inTreeNode.Nodes[i];
					AddNode(xNode, tNode);
				}
			}
			else
			{
				// A leaf replaces any attribute label with its raw markup, so a text node shows
				// its text and <a x="1"/> shows that markup.
				string text_str = inXmlNode.OuterXml.Trim();
				inTreeNode.Text = text_str;
			}
		}

		private void InitializeComponent()
		{
			this.buttonHide = new System.Windows.Forms.Button();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			this.buttonHide.Location = new System.Drawing.Point(192, 392);
			this.buttonHide.Name = "buttonHide";
			this.buttonHide.Size = new System.Drawing.Size(112, 23);
			this.buttonHide.TabIndex = 0;
			this.buttonHide.Text = "Hide";
			this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(8, 16);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.Size = new System.Drawing.Size(472, 376);
			this.treeView1.TabIndex = 1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(488, 422);
			this.ControlBox = false;
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.buttonHide);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InfoForm";
			this.ShowInTaskbar = false;
			this.Text = "InfoForm";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		private void buttonHide_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
