/*
 * Shows a color in a ColorViewer and lets the user pick a new one through ColorSelector, opened
 * from a button. With a PropertyData attached, the chosen color is written to it and the viewer
 * holds the binding. Without one, SelectedColor is set directly and SelectedColorChanged fires.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Style.Configuration
{
	/// <summary>Dient zur Eingabe von Farben.</summary>
	public class ColorEditor : LabeledControlBase, IPropertyData
	{
		/// <summary>Erstellt die Instanz.</summary>
		public ColorEditor()
		{
			InitializeComponent();
		}

		/// <summary>Wird ausgelöst, wenn sich die ausgewählte Farbe ändert.</summary>
		public event EventHandler SelectedColorChanged;

		/// <summary>Wird ausgelöst, wenn sich die ausgewählte Farbe ändert.</summary>
		private void OnSelectedColorChanged()
		{
			if (SelectedColorChanged != null)
			{
				SelectedColorChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>Setzt bzw. gibt die aktuell ausgewählte Farbe.</summary>
		public Color SelectedColor
		{
			// Fires SelectedColorChanged only when the color actually differs, so assigning the
			// current color raises nothing.
			set { if (value != colorViewer.Color) { colorViewer.Color = value; OnSelectedColorChanged(); } }
			get { return colorViewer.Color; }
		}

		private void ultraButtonEdit_Click(object sender, EventArgs e)
		{
			Color colorValue = SelectedColor;
		  // The dialog starts from the current color and hands the choice back through ref. A
		  // false result leaves everything unchanged.
		  if (ColorSelector.ShowDialog(ref colorValue, true))
			{
				if (PropertyData != null)
				{
					PropertyData.Value = colorValue;
				}
				else
				{
					SelectedColor = colorValue;
				}
			}
		}

		/// <summary>Setzt bzw. gibt die PropertyData.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public PropertyData PropertyData
		{
			set
			{
				colorViewer.PropertyData = value;
				// Fires on every rebind, even to null or to the same PropertyData, so listeners
				// read SelectedColor again.
				OnSelectedColorChanged();
			}
			get
			{
				return colorViewer.PropertyData;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.PropertyData = null;
				if (components != null)
				{
					components.Dispose();
					components = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ultraButtonEdit = new Infragistics.Win.Misc.UltraButton();
			this.colorViewer = new MarketManager.Ui.Style.Configuration.ColorViewer();
			this.SuspendLayout();
			// 
			// ultraButtonEdit
			// 
			this.ultraButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ultraButtonEdit.Location = new System.Drawing.Point(377, 1);
			this.ultraButtonEdit.MinimumSize = new System.Drawing.Size(20, 20);
			this.ultraButtonEdit.Name = "ultraButtonEdit";
			this.ultraButtonEdit.Size = new System.Drawing.Size(22, 22);
			this.ultraButtonEdit.TabIndex = 1;
			this.ultraButtonEdit.Text = "…";
			this.ultraButtonEdit.Click += new System.EventHandler(this.ultraButtonEdit_Click);
			// 
			// colorViewer
			// 
			this.colorViewer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.colorViewer.Color = System.Drawing.Color.White;
			this.colorViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.colorViewer.Location = new System.Drawing.Point(200, 0);
			this.colorViewer.MaximumColorCount = 10;
			this.colorViewer.Name = "colorViewer";
			this.colorViewer.Size = new System.Drawing.Size(200, 24);
			this.colorViewer.TabIndex = 0;
			// 
			// ColorEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ultraButtonEdit);
			this.Controls.Add(this.colorViewer);
			this.Name = "ColorEditor";
			this.Controls.SetChildIndex(this.colorViewer, 0);
			this.Controls.SetChildIndex(this.ultraButtonEdit, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private ColorViewer colorViewer;
		private Infragistics.Win.Misc.UltraButton ultraButtonEdit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	}
}
