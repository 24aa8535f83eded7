/*
 * Builds a two-tab settings panel: the first tab stacks a title editor above a dynamic option
 * list, and the second holds a performance input. The constructor creates these child controls and
 * adds them to the tab pages built in InitializeComponent, so that call must come first. Callers
 * fill the option list through AddConfigurationsProperties and then call InitLocations, which
 * sizes the whole panel from the children's measured sizes. InitLocations relies on the option
 * list's grid, and that grid exists only after elements have been added, so calling InitLocations
 * earlier throws a NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.DynamicDialogs;
using MarketManager.Ui.Performance;
using Raldator.Gdi;

namespace MarketManager.Ui.Matrix.CorrelationMatrix
{
	public class ConfigurationDialog : UserControl, IConfigDialogControl
	{
		private DynamicDialogControl dynamicDialogControl;
		private PerformanceInput performanceInput;
		private TitleConfigControl titleConfigControl;
		private ThemeTabControl themeTabControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private System.ComponentModel.IContainer components = null;

		public ConfigurationDialog()
		{
			InitializeComponent();
			Translator.TranslateComponent(this);

			performanceInput = new PerformanceInput();
			performanceInput.Dock = DockStyle.None;
			// The second tab page takes the performance input's own size, and InitLocations later
			// derives the panel width from that same control.
			ultraTabPageControl2.Size = performanceInput.Size;
			ultraTabPageControl2.Controls.Add(performanceInput);

			titleConfigControl = new TitleConfigControl();
			// The title control sits at the top-left corner, and InitLocations places the option
			// list below it.
			titleConfigControl.Location = new System.Drawing.Point(0, 0);
			titleConfigControl.Dock = DockStyle.None;
			ultraTabPageControl1.Controls.Add(titleConfigControl);

			dynamicDialogControl = new DynamicDialogControl();
			dynamicDialogControl.Dock = DockStyle.None;
			ultraTabPageControl1.Controls.Add(dynamicDialogControl);
		}

		public int SelectedTabIndex
		{
			// The value indexes the Tabs collection in the order InitializeComponent adds the
			// tabs: 0 is the general tab and 1 is the performance tab.
			set { themeTabControl1.SelectedTab = themeTabControl1.Tabs[value]; }
		}

		internal PerformanceInput PerformanceInputControl
		{
			get { return performanceInput; }
		}

		internal DynamicDialogControl DynamicDialogControl
		{
			get { return dynamicDialogControl; }
		}

		public string TitleFieldId
		{
			get { return titleConfigControl.FieldId; }
			set { titleConfigControl.FieldId = value; }
		}

		public void AddConfigurationsProperties(params DynamicElement[] elements)
		{
			// Passing true makes the group box follow this control's width, and passing false
			// leaves the row heights unstretched.
			dynamicDialogControl.AddElements(elements, "UNIVERSAL.Optionen", true, false);
		}

		public void InitLocations()
		{
			// The option list starts 5 pixels above the title control's bottom edge, so the two
			// overlap slightly.
			dynamicDialogControl.Location = new System.Drawing.Point(0, titleConfigControl.Height - 5);

			dynamicDialogControl.Height = dynamicDialogControl.GetMinGroupBoxHeight();

			// The taller tab content plus 22 pixels sets the height; for example, a 300-pixel
			// performance input and an option list ending at 250 give 322.
			int neededHeight = Math.Max(performanceInput.Height + 22,
				dynamicDialogControl.Bottom + 22);

			this.Size = new System.Drawing.Size(performanceInput.Width + 4,
				neededHeight);

			// Both children are widened only after the panel is resized, so they match its final
			// width; the option list's OnSizeChanged then resizes its fixed group box.
			dynamicDialogControl.Width = this.Width;
			titleConfigControl.Width = this.Width;
		}

		#region IConfigDialogControl

		public void ButtonClicked(string buttonId)
		{
		}

		public ICollection<CustomButtonDefinition> ButtonCollection
		{
			get { return CustomButtonDefinition.Sets.OkCancel; }
		}

		public void CheckChanged(bool isChecked)
		{
		}
		#endregion

		/// <summary>
		/// The child controls are disposed even when disposing is false, and they are set to null
		/// so that a second call skips them.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (dynamicDialogControl != null)
			{
				dynamicDialogControl.Dispose();
				dynamicDialogControl = null;
			}
			if (performanceInput != null)
			{
				performanceInput.Dispose();
				performanceInput = null;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.themeTabControl1 = new ThemeTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			((System.ComponentModel.ISupportInitialize)(this.themeTabControl1)).BeginInit();
			this.themeTabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			this.ultraTabPageControl1.Size = new System.Drawing.Size(592, 182);
			// 
			// ultraTabPageControl2
			// 
			this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			this.ultraTabPageControl2.Size = new System.Drawing.Size(592, 182);
			// 
			// themeTabControl1
			// 
			this.themeTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
			this.themeTabControl1.Controls.Add(this.ultraTabPageControl1);
			this.themeTabControl1.Controls.Add(this.ultraTabPageControl2);
			this.themeTabControl1.Dock = DockStyle.Fill;
			this.themeTabControl1.Location = new System.Drawing.Point(0, 0);
			this.themeTabControl1.Name = "themeTabControl1";
			this.themeTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.themeTabControl1.ShowThemeTabListButton = false;
			this.themeTabControl1.Size = new System.Drawing.Size(596, 208);
			this.themeTabControl1.TabIndex = 0;
			ultraTab1.Key = "Allgemein";
			ultraTab1.TabPage = this.ultraTabPageControl1;
			ultraTab1.Text = "UNIVERSAL.Allgemein";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			ultraTab2.Text = "Performance";
			this.themeTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
			ultraTab1,
			ultraTab2});
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(592, 182);
			// 
			// ConfigurationDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.themeTabControl1);
			this.Name = "ConfigurationDialog";
			this.Size = new System.Drawing.Size(596, 208);
			((System.ComponentModel.ISupportInitialize)(this.themeTabControl1)).EndInit();
			this.themeTabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
