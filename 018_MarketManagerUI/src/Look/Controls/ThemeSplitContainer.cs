/*
 * A two-pane container split by a splitter. By default panel1 fills the top while the splitter and
 * panel2 dock to the bottom. Passing false docks panel1 and the splitter to the left and lets
 * panel2 fill. The isHorizontal flag is fixed in the constructor and decides whether the splitter
 * size and distance properties read widths or heights.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
	public class ThemeSplitContainer : System.Windows.Forms.UserControl
	{
		public ThemeSplitContainer() : this(true) { }

		private bool isHorizontal = true;
		public ThemeSplitContainer(bool isHorizontal)
		{
			InitializeComponent();
			if (!isHorizontal)
			{
				this.isHorizontal = false;
				this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
				this.ultraSplitter1.Dock = System.Windows.Forms.DockStyle.Left;
				this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			}
		}

		public System.Windows.Forms.Panel Panel1
		{
			get { return panel1; }

		}

		public System.Windows.Forms.Panel Panel2
		{
			get { return panel2; }

		}

		public Infragistics.Win.Misc.UltraSplitter UltraSplitter
		{
			get { return this.ultraSplitter1; }
		}

		public int SplitterWidth
		{
			get
			{
				// The splitter's thickness is its width in the side-by-side layout and its height
				// when stacked.
				if (!isHorizontal)
				{
					return ultraSplitter1.Width;
				}
				else
				{
					return ultraSplitter1.Height;
				}
			}
			set
			{
				if (!isHorizontal)
				{
					ultraSplitter1.Width = value;
				}
				else
				{
					ultraSplitter1.Height = value;
				}
			}
		}

		public int SplitterDistance
		{
			get
			{
				if (!isHorizontal)
				{
					return panel1.Width;
				}
				else
				{
					return panel1.Height;
				}
			}
			set
			{
				if (!isHorizontal)
				{
					panel1.Width = value;
				}
				else
				{
					// In the stacked layout panel1 fills the remaining space, so the distance is
					// set by sizing panel2. With a height of 600, a splitter of 5 and a distance
					// of 248, panel2 becomes 347.
					panel2.Height = this.Height - SplitterWidth - value;
				}
			}
		}

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel panel1;
		private Infragistics.Win.Misc.UltraSplitter ultraSplitter1;
		private System.Windows.Forms.Panel panel2;

		/// <summary> 
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.panel1 = new System.Windows.Forms.Panel();
			this.ultraSplitter1 = new Infragistics.Win.Misc.UltraSplitter();
			this.panel2 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(600, 248);
			this.panel1.TabIndex = 0;
			// 
			// ultraSplitter1
			// 
			this.ultraSplitter1.BackColor = System.Drawing.SystemColors.Control;
			this.ultraSplitter1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.ultraSplitter1.CollapseUIType = Infragistics.Win.Misc.CollapseUIType.None;
			this.ultraSplitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ultraSplitter1.Location = new System.Drawing.Point(0, 248);
			this.ultraSplitter1.Name = "ultraSplitter1";
			this.ultraSplitter1.RestoreExtent = 254;
			this.ultraSplitter1.Size = new System.Drawing.Size(600, 5);
			this.ultraSplitter1.TabIndex = 4;
			this.ultraSplitter1.UseAppStyling = false;
			this.ultraSplitter1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.ultraSplitter1.MinExtra = 0;
			// 
			// panel2
			// 
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 253);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(600, 347);
			this.panel2.TabIndex = 5;
			// 
			// ThemeSplitContainer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.ultraSplitter1);
			this.Controls.Add(this.panel2);
			this.Name = "ThemeSplitContainer";
			this.Size = new System.Drawing.Size(600, 600);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
