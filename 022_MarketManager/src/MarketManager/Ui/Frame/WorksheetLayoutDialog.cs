/*
 * Hosts a WorksheetLayoutsControl inside a configuration dialog and supplies the dialog's delete,
 * load and cancel buttons. The host reports button clicks through ButtonClicked. Delete removes
 * the selected layout from the shared WorksheetLayouts, while load and cancel close the dialog
 * through their DialogResult values. Double-clicking a preview also closes it with OK, after which
 * the caller reads SelectedLayout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Frame
{
	/// <summary>
	/// Beschreibung der Arbeitsmappenlayoutkonfiguration.
	/// </summary>
	public class WorksheetLayoutDialog : System.Windows.Forms.UserControl, IConfigDialogControl
	{
		#region Private Felder

		private const string ButtonIdLoad = "load";
		private const string ButtonIdDelete = "delete";
		
		/// <summary>
		/// Kept so ButtonClicked can update the Enabled state of the load button most recently
		/// handed out by ButtonCollection.
		/// </summary>
		private ModifiableCustomButtonDefinition loadButton;
			 
		WorksheetLayoutsControl layoutsControl;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Konstruktion, Initialisierung und Disposition

		/// <summary>
		/// Neue Instanz der WorksheetLayoutDialog-Klasse. 
		/// </summary>
		public WorksheetLayoutDialog ()
		{
			// InitializeComponent must run first because it creates layoutsControl, which the
			// translation and the appearance assignment below rely on.
			this.InitializeComponent ();
			Translator.TranslateComponent (this);
			
			layoutsControl.Appearance = ThemeDialog.ConfigAppearance;
		}

		#endregion

		#region Öffentliche Eigenschaften

		internal WorksheetLayouts Layouts
		{
			get
			{
				return layoutsControl.Layouts;
			}
			set
			{
				layoutsControl.Layouts = value;
			}
		}

		/// <summary>
		/// Das ausgewählte Arbeitsmappenlayout.
		/// </summary>
		public WorksheetLayout SelectedLayout
		{
			get
			{
				return layoutsControl.SelectedLayout;
			}
		}

		#endregion

		#region Auf Ereignisse reagieren

		#region LayoutsControl

		private void layoutsControl_PreviewDoubleClick(object sender, System.EventArgs e)
		{
			// Setting the parent form's DialogResult closes a modal dialog with OK, the same
			// outcome as pressing the load button.
			this.ParentForm.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	
		#endregion

		#endregion

		#region IConfigDialog Member

		public void ButtonClicked(string buttonId)
		{
			// Only the delete id is handled; load and cancel act solely through the DialogResult
			// values given to their buttons.
			if (ButtonIdDelete == buttonId)
			{
				Layouts.Delete (this.SelectedLayout);
				// A successful delete raises Changed, and layoutsControl then rebuilds its
				// previews and selects the first remaining one. SelectedLayout is therefore that
				// layout, or null once none are left, and the load button is enabled to match.
				this.loadButton.Enabled = (this.SelectedLayout != null);
			}
		}

		public ICollection<CustomButtonDefinition> ButtonCollection
		{
			get
			{
				// Each read builds new definitions and replaces loadButton, so only the load
				// button from the latest read follows later selection changes. The returned order
				// is delete, load, cancel.
				this.loadButton = new ModifiableCustomButtonDefinition (ButtonIdLoad, Translator.Translation("UNIVERSAL.Laden"), DialogResult.OK, DefaultAction.Ok);
				CustomButtonDefinition deleteButton = new CustomButtonDefinition (ButtonIdDelete, Translator.Translation("UNIVERSAL.Löschen"), DialogResult.None);

				// With no layouts loaded there is no selection, and the dialog opens with load
				// disabled.
				this.loadButton.Enabled = (this.SelectedLayout != null);
				return new CustomButtonDefinition[] { deleteButton, loadButton, CustomButtonDefinition.Cancel};
			}
		}

		#endregion

		#region IConfigDialogControl Member


		public void CheckChanged(bool isChecked)
		{
		}

		#region Disposition
		/// <summary>
		/// Gibt ggf. verwendete Ressourcen wieder frei.
		/// </summary>
		/// <param name="disposing"><see langword="true"/>, wenn verwaltete Ressourcen freigegeben werden sollen; andernfalls <see langword="false"/>.</param>
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generierter Code 

		/// <summary>
		/// Die Objekterzeugung unterstützende Methode. Der Inhalt der Methode wird
		/// vom Code-Editor generiert. Gegebenenfalls wird diese Methode von Hand geändert.
		/// </summary>
		private void InitializeComponent ()
		{
			this.layoutsControl = new WorksheetLayoutsControl ();
			this.SuspendLayout ();
			// 
			// layoutsControl
			// 
			this.layoutsControl.BackColor = System.Drawing.SystemColors.Control;
			this.layoutsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutsControl.Layouts = null;
			this.layoutsControl.Location = new System.Drawing.Point (0, 0);
			this.layoutsControl.Name = "layoutsControl";
			this.layoutsControl.TabIndex = 0;
			this.layoutsControl.PreviewDoubleClick += new System.EventHandler(this.layoutsControl_PreviewDoubleClick);
			// 
			// WorksheetLayoutDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.layoutsControl);
			this.Name = "WorksheetLayoutDialog";
			this.Size = new System.Drawing.Size(1000, 565);			
			this.ResumeLayout (false);

		}

		#endregion

		#endregion
	}
}
