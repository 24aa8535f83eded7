using DevExpress.XtraReports.UI;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Erforderliche Informationen zur Anpassung der BlankReportVorlage vor 
	/// Ausführung des Reports
	/// </summary>
	internal interface ICustomizingInfoReport
	{
		/// <summary>
		/// Die Caption des Reports.
		/// </summary>
		XRLabel ReportCaptionText { get; }
		/// <summary>
		/// Die Line unter der Caption 
		/// </summary>
		XRLine ReportHeaderLine { get; }
		/// <summary>
		/// Der Text in der Kopfzeile
		/// </summary>
		XRLabel PageHeaderText { get; }

		/// <summary>
		/// Zeichnet die Linie unter der Überschrift 
		/// </summary>
		XRLine PageHeaderLine { get; }

		/// <summary>
		/// Legt den zusätzlichen Text in der Fußzeile links fest
		/// </summary>
		XRLabel PageFooterText { get; }

		/// <summary>
		/// Zeichnet die Linie ueber der Fußzeile
		/// </summary>
		XRLine PageFooterLine { get; }

		/// <summary>
		/// Das BoxControl in dem das Projektlogo angezeigt wird.
		/// </summary>
		XRPictureBox reportHeaderPictureBox { get; set; }

		/// <summary>
		/// Die Bands des Reports.
		/// </summary>
		BandCollection Bands { get; }

		/// <summary>
		/// Der Text des Seitenzählers
		/// </summary>
		XRPageInfo PageInfo { get; }

		/// <summary>
		/// Der Text des Datumscounters
		/// </summary>
		XRLabel DateTimeInfo { get; }

		/// <summary>
		/// Das Logobild
		/// </summary>
		XRPictureBox LogoPicture { get; }
	}
}
