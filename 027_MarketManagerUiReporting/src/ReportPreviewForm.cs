using System;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Control;
using MarketManager.Ui.Style;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// The print preview of ReportManager: the pages of the master report's printing system, with
	/// the commands to print and to export as an image, and the dialog that sets up the header,
	/// footer and logo of the reports (ReportCustomizingForm).
	/// </summary>
	public class ReportPreviewForm : Form
	{
		private PrintControl printControl;
		private ToolStrip toolStrip;
		private ToolStripButton printButton;
		private ToolStripButton exportGraphicButton;
		private ToolStripButton customizeButton;

		/// <summary>
		/// The kind of the window shown, UnKnown for several windows.
		/// </summary>
		private readonly ControlType controlType = ControlType.Unknown;

		/// <summary>
		/// Raised when the user has changed the header, footer or logo settings.
		/// </summary>
		public event EventHandler<ReportCustomizingInfosChangedEventArgs> ReportCustomizingInfosChanged;

		public ReportPreviewForm()
		{
			InitializeComponent();
		}

		public ReportPreviewForm(ControlType controlType) : this()
		{
			this.controlType = controlType;
		}

		public PrintingSystemBase PrintingSystemBase
		{
			get { return this.printControl.PrintingSystem; }
			set { this.printControl.PrintingSystem = value; }
		}

		/// <summary>
		/// The user's header, footer and logo settings (ReportSettings.xml, else the defaults of
		/// ReportDefaultSettings.xml).
		/// </summary>
		public ReportCustomizingInfos CustomizingInfos
		{
			get
			{
				using (var form = new ReportCustomizingForm())
				{
					// The form reads its current settings before it takes the loaded ones.
					((IStylable)form).Style = new ReportCustomizingInfos();
					form.Deserialize();
					return (ReportCustomizingInfos)((IStylable)form).Style;
				}
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.Text = Translator.Translation("REPORT_PREVIEW") + (this.controlType != ControlType.Unknown ? " - " + Translator.Translation(this.controlType.ToString()) : "");
			this.printButton.Visible = this.PrintingSystemBase.GetCommandVisibility(PrintingSystemCommand.Print) != CommandVisibility.None;
			this.exportGraphicButton.Visible = this.PrintingSystemBase.GetCommandVisibility(PrintingSystemCommand.ExportGraphic) != CommandVisibility.None;
		}

		private void printButton_Click(object sender, EventArgs e)
		{
			this.printControl.ExecCommand(PrintingSystemCommand.Print);
		}

		private void exportGraphicButton_Click(object sender, EventArgs e)
		{
			this.printControl.ExecCommand(PrintingSystemCommand.ExportGraphic);
		}

		/// <summary>
		/// Shows the settings dialog; on OK the settings are passed on, so the report is built anew.
		/// </summary>
		private void customizeButton_Click(object sender, EventArgs e)
		{
			using (var form = new ReportCustomizingForm())
			{
				((IStylable)form).Style = this.CustomizingInfos;
				form.InitControl();
				if (form.ShowDialog(this) == DialogResult.OK && this.ReportCustomizingInfosChanged != null)
				{
					this.ReportCustomizingInfosChanged(this, new ReportCustomizingInfosChangedEventArgs((ReportCustomizingInfos)((IStylable)form).Style));
				}
			}
		}

		private void InitializeComponent()
		{
			this.printControl = new PrintControl();
			this.toolStrip = new ToolStrip();
			this.printButton = new ToolStripButton();
			this.exportGraphicButton = new ToolStripButton();
			this.customizeButton = new ToolStripButton();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			this.printButton.Text = Translator.Translation("REPORT_PREVIEW_PRINT");
			this.printButton.Click += new EventHandler(this.printButton_Click);
			this.exportGraphicButton.Text = Translator.Translation("REPORT_PREVIEW_EXPORT_GRAPHIC");
			this.exportGraphicButton.Click += new EventHandler(this.exportGraphicButton_Click);
			this.customizeButton.Text = Translator.Translation("REPORT_PREVIEW_CUSTOMIZE");
			this.customizeButton.Click += new EventHandler(this.customizeButton_Click);
			this.toolStrip.Items.AddRange(new ToolStripItem[] { this.printButton, this.exportGraphicButton, this.customizeButton });
			this.printControl.Dock = DockStyle.Fill;
			this.ClientSize = new System.Drawing.Size(900, 700);
			this.Controls.Add(this.printControl);
			this.Controls.Add(this.toolStrip);
			this.Name = "ReportPreviewForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.toolStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
