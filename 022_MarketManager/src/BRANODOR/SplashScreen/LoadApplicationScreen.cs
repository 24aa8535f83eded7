/*
 * Shows a borderless loading screen with two labelled progress bars: an upper one for the
 * workspace and a lower one for worksheets. The caller sets each bar's maximum, then increments
 * progress and reports the current worksheet name as loading goes on. All bar texts come from
 * AppUtils.Translations. ShowConvertTexts chooses between the "loading" and "converting" wording,
 * and SetWorksheetName reads that same flag. ShowWorkspaceBar can hide the upper bar, and the
 * remaining bar is then re-centred vertically.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MarketManager.Core;

namespace BRANODOR.SplashScreen {
	public class LoadApplicationScreen : System.Windows.Forms.Form {
		private LabeledStatusbar labledStatusbarWorkspace;
		private LabeledStatusbar labledStatusbarWorksheet;
		private Color borderColor;
		private bool showConvertTexts=false;
		/// <summary>
		/// Shared by the ShowWorkspaceBar setter, CenterStatusBars and OnLoad; the default of true
		/// means both bars are laid out until a caller hides one.
		/// </summary>
		private bool showWorkspaceBar = true;

		public bool ShowWorkspaceBar {
			get {
				return showWorkspaceBar;
			}
			set {
				showWorkspaceBar = value;
				this.labledStatusbarWorkspace.Visible = value;
				// Re-centring is needed because the layout differs depending on whether one bar or
				// two are stacked.
				CenterStatusBars();
			}
		}
		public Color BorderColor {
			get {
				return borderColor;
			}
			set {
				borderColor = value;
			}
		}

		private System.ComponentModel.Container components = null;

		public LoadApplicationScreen() {
			InitializeComponent();
			// Runs after InitializeComponent because it reads the bar heights that the resources
			// set; the ShowConvertTexts call then fills both bars with the "loading" texts.
			CenterStatusBars();
			this.ShowConvertTexts = false;
		}

		public bool ShowConvertTexts {
			get {
				return showConvertTexts;
			}
			set {
				showConvertTexts = value;
				string workspaceTextCode, worksheetTextCode;
				if (showConvertTexts) {
					workspaceTextCode = "FRAME.LOADWORKSPACEDIALOG_ConvertingWorkspace";
					worksheetTextCode = "FRAME.LOADWORKSPACEDIALOG_ConvertingWorksheets";
				} else {
					workspaceTextCode = "FRAME.LOADWORKSPACEDIALOG_LoadingWorkspace";
					worksheetTextCode = "FRAME.LOADWORKSPACEDIALOG_LoadingWorksheets";
				}
				this.labledStatusbarWorkspace.Text = AppUtils.Translations[workspaceTextCode];
				this.labledStatusbarWorksheet.Text = AppUtils.Translations[worksheetTextCode];
			}
		}

		public void Reset() {
			this.labledStatusbarWorksheet.Reset();
			this.labledStatusbarWorkspace.Reset();
		}

		public void SetWorkspaceMaximum(int maximum) {
			this.labledStatusbarWorkspace.Maximum = maximum;
		}

		public void SetWorsheetMaximum(int maximum) {
			this.labledStatusbarWorksheet.Maximum = maximum;
		}

		public void IncrementWorkspaceProgress() {
			this.labledStatusbarWorkspace.IncrementProgress();
		}

		/// <summary>
		/// The "%1" placeholder in the translated text is replaced by the trimmed name, so
		/// worksheetText must not be null. Set ShowConvertTexts first, because it picks which text
		/// is used.
		/// </summary>
		public void SetWorksheetName(string worksheetText) {
			string textCode;
			if (showConvertTexts) {
				textCode = "FRAME.LOADWORKSPACEDIALOG_ConvertingWorksheet";
			} else {
				textCode = "FRAME.LOADWORKSPACEDIALOG_LoadingWorksheet";
			}
			this.labledStatusbarWorksheet.Text = AppUtils.Translations[textCode].Replace("%1", worksheetText.Trim());
		}

		public void ResetWorksheetProgress() {
			this.labledStatusbarWorksheet.Value = 0;
		}

		public void IncrementWorksheetProgress() {
			this.labledStatusbarWorksheet.IncrementProgress();
		}

		/// <summary>
		/// Centres the bars vertically with integer division. With a form height of 200 and two
		/// bars of 30 each, the workspace bar gets Top 100 - 30 = 70 and the worksheet bar sits
		/// directly below it at 100. If only the worksheet bar shows, its Top is 100 - 15 = 85.
		/// </summary>
		private void CenterStatusBars() {
			if (showWorkspaceBar) {
				labledStatusbarWorkspace.Top = this.Height / 2 - (labledStatusbarWorkspace.Height + labledStatusbarWorksheet.Height) / 2;
				labledStatusbarWorksheet.Top = labledStatusbarWorkspace.Bottom;
			} else {
				labledStatusbarWorksheet.Top = this.Height / 2 - labledStatusbarWorksheet.Height / 2;
			}
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			Rectangle rect = this.DisplayRectangle;
			// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking the rectangle by one
			// keeps the right and bottom edges inside the display area.
			rect.Width--;
			rect.Height--;
			using(Pen pen = new Pen(BorderColor, 5)) {
				e.Graphics.DrawRectangle(pen, rect);
			}
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// Applies the stored flag again when the form loads, so the bar's visibility matches
			// ShowWorkspaceBar at the moment the form is shown.
			this.labledStatusbarWorkspace.Visible = showWorkspaceBar;
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both bars start at Maximum 100 and Value 0, with their positions taken from resources.
		/// The form has no border or control box and does not show in the taskbar.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadApplicationScreen));
			this.labledStatusbarWorkspace = new LabeledStatusbar();
			this.labledStatusbarWorksheet = new LabeledStatusbar();
			this.SuspendLayout();
			// 
			// labledStatusbarWorkspace
			// 
			resources.ApplyResources(this.labledStatusbarWorkspace, "labledStatusbarWorkspace");
			this.labledStatusbarWorkspace.Maximum = 100;
			this.labledStatusbarWorkspace.Name = "labledStatusbarWorkspace";
			this.labledStatusbarWorkspace.Value = 0;
			// 
			// labledStatusbarWorksheet
			// 
			resources.ApplyResources(this.labledStatusbarWorksheet, "labledStatusbarWorksheet");
			this.labledStatusbarWorksheet.Maximum = 100;
			this.labledStatusbarWorksheet.Name = "labledStatusbarWorksheet";
			this.labledStatusbarWorksheet.Value = 0;
			// 
			// LoadApplicationScreen
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ControlBox = false;
			this.Controls.Add(this.labledStatusbarWorksheet);
			this.Controls.Add(this.labledStatusbarWorkspace);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "LoadApplicationScreen";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
	}
}
