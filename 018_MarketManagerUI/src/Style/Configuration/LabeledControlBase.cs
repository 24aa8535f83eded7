/*
 * A user control that docks an Infragistics label on its left and exposes the label's width,
 * visibility, text and alignment as designer-visible properties. Text is overridden so the
 * control's own caption is the label's text. The alignment properties convert between
 * System.Drawing StringAlignment and the Infragistics HAlign and VAlign enums through four static
 * mapping helpers, so callers only handle StringAlignment. The constructor must run
 * InitializeComponent before any property is used, because every property dereferences the label
 * it creates.
 */
using System.Windows.Forms;
using System.Drawing;

namespace MarketManager.Ui.Style.Configuration
{
	public class LabeledControlBase : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The left-docked label that every public property below reads or writes directly.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel ultraLabel;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LabeledControlBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		//---------------------------------------------------------------------
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible),
		]
		public int LabelWidth
		{
			get
			{
				return ultraLabel.Width;
			}
			set
			{
				// Clamps the width to 0..200, so 250 becomes 200 and -5 becomes 0; reading
				// LabelWidth back can therefore return a different value from the one set.
				if(value<0)
					ultraLabel.Width=0;
				else if(value>200)
					ultraLabel.Width=200;
				else
					ultraLabel.Width=value;
			}
		}

		//---------------------------------------------------------------------
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible),
		]
		public bool LabelVisible
		{
			get
			{
				return ultraLabel.Visible;
			}
			set
			{
				ultraLabel.Visible=value;
			}
		}

		//---------------------------------------------------------------------
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible),
		]
		public override string Text
		{
			get
			{
				// Setting Text on this control changes the visible label, not the UserControl's
				// own text.
				return ultraLabel.Text;
			}
			set
			{
				ultraLabel.Text=value;
			}
		}


		//---------------------------------------------------------------------
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible),
		]
		public StringAlignment TextHAlignment
		{
			get
			{
				// The value round-trips through the helpers: setting Far stores HAlign.Right,
				// which maps back to Far.
				return GetStringAlignment(ultraLabel.Appearance.TextHAlign);
			}
			set
			{
				ultraLabel.Appearance.TextHAlign=GetHAlign(value);
			}
		}

		//---------------------------------------------------------------------
		[System.ComponentModel.Browsable(true),
		System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible),
		]
		public StringAlignment TextVAlignment
		{
			get
			{
				return GetStringAlignment(ultraLabel.Appearance.TextVAlign);
			}
			set
			{
				ultraLabel.Appearance.TextVAlign=GetVAlign(value);
			}
		}

		//---------------------------------------------------------------------
		public static Infragistics.Win.HAlign GetHAlign(StringAlignment alignment)
		{
			switch(alignment)
			{
				case StringAlignment.Center:
					return Infragistics.Win.HAlign.Center;
				case StringAlignment.Far:
					return Infragistics.Win.HAlign.Right;
				case StringAlignment.Near:
					return Infragistics.Win.HAlign.Left;
			}
			// Reached only for values outside the three StringAlignment members, and falls back to
			// Left, the same as Near.
			return Infragistics.Win.HAlign.Left;

		}
		//---------------------------------------------------------------------
		public static StringAlignment GetStringAlignment(Infragistics.Win.HAlign alignment)
		{
			switch (alignment)
			{
				case Infragistics.Win.HAlign.Center:
					return StringAlignment.Center;
				case Infragistics.Win.HAlign.Left:
				// An unset Default alignment reads as Near, the same as Left.
				case Infragistics.Win.HAlign.Default:
					return StringAlignment.Near;
				case Infragistics.Win.HAlign.Right:
					return StringAlignment.Far;
			}
			return StringAlignment.Near;
		}
		//---------------------------------------------------------------------
		public static Infragistics.Win.VAlign GetVAlign(StringAlignment alignment)
		{
			switch(alignment)
			{
				case StringAlignment.Center:
					return Infragistics.Win.VAlign.Middle;
				case StringAlignment.Far:
					return Infragistics.Win.VAlign.Bottom;
				case StringAlignment.Near:
					return Infragistics.Win.VAlign.Top;
			}
			// Values outside the three members fall back to Top, the same as Near.
			return Infragistics.Win.VAlign.Top;
		}

		//---------------------------------------------------------------------
		public static StringAlignment GetStringAlignment(Infragistics.Win.VAlign alignment)
		{
			switch (alignment)
			{
				case Infragistics.Win.VAlign.Middle:
					return StringAlignment.Center;
				case Infragistics.Win.VAlign.Top:
				// Default reads as Near, but InitializeComponent sets the vertical alignment to
				// Middle, so TextVAlignment initially reads Center.
				case Infragistics.Win.VAlign.Default:
					return StringAlignment.Near;
				case Infragistics.Win.VAlign.Bottom:
					return StringAlignment.Far;
			}
			return StringAlignment.Near;
		}

		//---------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
					components = null;
				}
			}

			// Runs whether or not disposing is true, so the base control always gets to release
			// its own resources.
			base.Dispose( disposing );

		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.ultraLabel = new Infragistics.Win.Misc.UltraLabel();
			this.SuspendLayout();
			// 
			// ultraLabel
			// 
			appearance1.TextVAlignAsString = "Middle";
			this.ultraLabel.Appearance = appearance1;
			this.ultraLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.ultraLabel.Location = new System.Drawing.Point(0, 0);
			this.ultraLabel.Name = "ultraLabel";
			this.ultraLabel.Size = new System.Drawing.Size(200, 24);
			this.ultraLabel.TabIndex = 2;
			this.ultraLabel.Text = "Label";
			// 
			// LabeledControlBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ultraLabel);
			this.MinimumSize = new System.Drawing.Size(200, 24);
			this.Name = "LabeledControl";
			this.Size = new System.Drawing.Size(400, 24);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
