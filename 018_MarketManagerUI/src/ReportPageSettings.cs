/*
 * Holds the page layout for printing a report: orientation, paper size, margins, scale factor,
 * horizontal fit and how many pages wide an auto-fitted table spreads. A new instance starts in
 * portrait on A4, with margins of one inch (100 hundredths) on each side, a scale of 1.0, no
 * page-width fit and FitX false.
 */
using System;
using System.Drawing.Printing;

namespace MarketManager.Ui {
	public class ReportPageSettings {
		private bool landscape;
		private PaperKind paperKind;
		private Margins margins;
		private double scaleFactor;
		private bool fitX;

		// Anzahl Seiten, über die die Tabelle gestreckt werden soll, wenn AutoFit gesetzt wurde.
		private int autoFitToPagesWidth;

		public bool Landscape {
			get { return this.landscape; }
			set { this.landscape = value; }
		}

		public PaperKind PaperKind {
			get { return this.paperKind; }
			set { this.paperKind = value; }
		}

		public Margins Margins {
			get { return this.margins; }
			set { this.margins = value; }
		}

		public double ScaleFactor {
			get { return this.scaleFactor; }
			set { this.scaleFactor = value; }
		}

		public bool FitX {
			get { return this.fitX; }
			set { this.fitX = value; }
		}

		public int AutoFitToPagesWidth {
			get { return this.autoFitToPagesWidth; }
			set { this.autoFitToPagesWidth = value; }
		}

		public ReportPageSettings() {
			this.landscape = false;
			this.paperKind = PaperKind.A4;
			this.margins = new Margins(100, 100, 100, 100);
			this.scaleFactor = 1.0;
			this.autoFitToPagesWidth = 0;
		}

		/// <summary>
		/// Two settings are equal only when all six values match. Margins compare by their four
		/// edge values through the Margins equality operator. Null, or any object that is not a
		/// ReportPageSettings, gives false.
		/// </summary>
		public override bool Equals(object obj) {
			ReportPageSettings reportPageSettings = obj as ReportPageSettings;
			if (reportPageSettings == null)
				return false;
			return this.landscape.Equals(reportPageSettings.Landscape)
					 & this.paperKind.Equals(reportPageSettings.PaperKind)
					 & this.margins == reportPageSettings.Margins
					 & this.scaleFactor == reportPageSettings.ScaleFactor
					 & this.autoFitToPagesWidth == reportPageSettings.AutoFitToPagesWidth
					 & this.fitX == reportPageSettings.FitX;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

}
