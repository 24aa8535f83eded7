// Stand-in for DevExpress XtraReports' XtraReport: a report of bands on pages of a paper size, with
// margins, that lays itself out into the pages of its printing system (CreateDocument), from where
// it is previewed, printed and exported. Written from the members the project's reporting code
// (027) calls or overrides.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum ReportUnit { HundredthsOfAnInch }

    public class XtraReport : XtraReportBase, ISupportInitialize
    {
        private readonly PrintingSystemBase printingSystem = new PrintingSystem();
        private Margins margins = new Margins(100, 100, 100, 100);
        private PaperKind paperKind = PaperKind.A4;
        private Size paperSize = new Size(827, 1169);

        public XtraReport()
        {
            Bands.Add(new TopMarginBand());
            Bands.Add(new BottomMarginBand());
            printingSystem.Report = this;
        }

        public override BandKind BandKind
        {
            get { return BandKind.Detail; }
        }

        public PrintingSystemBase PrintingSystem
        {
            get { return printingSystem; }
        }

        /// <summary>The pages CreateDocument laid out.</summary>
        public PageList Pages
        {
            get { return printingSystem.Pages; }
        }

        /// <summary>The report this one is printed in as a subreport, if any.</summary>
        public XtraReport MasterReport { get; set; }

        public Margins Margins
        {
            get { return margins; }
            set { margins = value ?? new Margins(0, 0, 0, 0); }
        }

        public bool Landscape { get; set; }
        public ReportUnit ReportUnit { get; set; }
        public string Version { get; set; }

        public PaperKind PaperKind
        {
            get { return paperKind; }
            set
            {
                paperKind = value;
                Size size;
                if (PaperSizes.TryGetValue(value, out size)) paperSize = size;
            }
        }

        private static readonly System.Collections.Generic.Dictionary<PaperKind, Size> PaperSizes = new System.Collections.Generic.Dictionary<PaperKind, Size>
        {
            { PaperKind.A3, new Size(1169, 1654) },
            { PaperKind.A4, new Size(827, 1169) },
            { PaperKind.A5, new Size(583, 827) },
            { PaperKind.Letter, new Size(850, 1100) },
            { PaperKind.Legal, new Size(850, 1400) },
            { PaperKind.Executive, new Size(725, 1050) },
        };

        /// <summary>Width of the paper as printed (landscape: its long side).</summary>
        public int PageWidth
        {
            get { return Landscape ? paperSize.Height : paperSize.Width; }
            set { paperSize = Landscape ? new Size(paperSize.Width, value) : new Size(value, paperSize.Height); }
        }

        public int PageHeight
        {
            get { return Landscape ? paperSize.Width : paperSize.Height; }
            set { paperSize = Landscape ? new Size(value, paperSize.Height) : new Size(paperSize.Width, value); }
        }

        /// <summary>Called before the report is laid out.</summary>
        protected virtual void OnBeforePrint(PrintEventArgs e)
        {
        }

        internal void RaiseBeforePrint()
        {
            OnBeforePrint(new PrintEventArgs());
        }

        /// <summary>Lays the report out into the pages of its printing system.</summary>
        public void CreateDocument()
        {
            RaiseBeforePrint();
            var pages = new ReportLayout(this, printingSystem.Document).Build();
            printingSystem.PageSettings.Assign(Margins, PaperKind, Landscape);
            printingSystem.SetPages(pages);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) printingSystem.Dispose();
            base.Dispose(disposing);
        }
    }
}
