// Stand-in for DevExpress XtraPrinting's printing system: the document of laid-out pages that a
// report creates, its page settings, commands and export options, printing through
// System.Drawing.Printing and image export through System.Drawing. Written from the calls of the
// project's reporting code (027).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraPrinting
{
    /// <summary>A control that shows a printing system's pages; command handlers receive it.</summary>
    public interface IPrintControl
    {
        PrintingSystemBase PrintingSystem { get; set; }
    }

    /// <summary>Takes over commands of the preview; the project adds its own.</summary>
    public interface ICommandHandler
    {
        bool CanHandleCommand(PrintingSystemCommand command, IPrintControl printControl);
        void HandleCommand(PrintingSystemCommand command, object[] args, IPrintControl printControl, ref bool handled);
    }

    /// <summary>Paper, orientation and margins of the document, in hundredths of an inch.</summary>
    public class XtraPageSettings
    {
        private readonly PrintingSystemBase owner;
        private Margins margins = new Margins(100, 100, 100, 100);
        private PaperKind paperKind = PaperKind.A4;
        private bool landscape;

        internal XtraPageSettings(PrintingSystemBase owner)
        {
            this.owner = owner;
        }

        public Margins Margins
        {
            get { return margins; }
            set
            {
                margins = value;
                owner.OnAfterMarginsChange(new MarginsChangeEventArgs(value));
            }
        }

        public PaperKind PaperKind
        {
            get { return paperKind; }
            set
            {
                paperKind = value;
                owner.OnPageSettingsChanged();
            }
        }

        public bool Landscape
        {
            get { return landscape; }
            set
            {
                landscape = value;
                owner.OnPageSettingsChanged();
            }
        }

        internal void Assign(Margins newMargins, PaperKind newPaperKind, bool newLandscape)
        {
            margins = newMargins;
            paperKind = newPaperKind;
            landscape = newLandscape;
        }
    }

    /// <summary>The laid-out document: its zoom on paper.</summary>
    public class PrintingDocument
    {
        private readonly PrintingSystemBase owner;
        private float scaleFactor = 1f;
        private int autoFitToPagesWidth;

        internal PrintingDocument(PrintingSystemBase owner)
        {
            this.owner = owner;
        }

        /// <summary>Zoom of the content on the pages; a change lays the document out again.</summary>
        public float ScaleFactor
        {
            get { return scaleFactor; }
            set
            {
                if (value <= 0 || scaleFactor == value) return;
                scaleFactor = value;
                autoFitToPagesWidth = 0;
                owner.Relayout();
            }
        }

        /// <summary>Number of pages the content's width is fitted to (0: off).</summary>
        public int AutoFitToPagesWidth
        {
            get { return autoFitToPagesWidth; }
            set
            {
                autoFitToPagesWidth = value;
                owner.Relayout();
            }
        }
    }

    public class PdfExportOptions
    {
        public bool Compressed { get; set; }
        public PdfJpegImageQuality ImageQuality { get; set; }
    }

    /// <summary>Export settings, and which of them the export dialogs show.</summary>
    public class ExportOptions
    {
        private readonly PdfExportOptions pdf = new PdfExportOptions();
        private readonly Dictionary<ExportOptionKind, bool> visibility = new Dictionary<ExportOptionKind, bool>();

        public PdfExportOptions Pdf
        {
            get { return pdf; }
        }

        public void SetOptionVisibility(ExportOptionKind kind, bool visible)
        {
            // This stub only stores the visibility and never reads it back, since it shows no
            // export dialogs; in DevExpress the setting hides or shows the option in those
            // dialogs.
            visibility[kind] = visible;
        }
    }

    public class ImageExportOptions
    {
        public ImageExportOptions()
        {
            Resolution = 96;
            Format = ImageFormat.Png;
            ExportMode = ImageExportMode.SingleFile;
        }

        public int Resolution { get; set; }
        public ImageFormat Format { get; set; }
        public ImageExportMode ExportMode { get; set; }
    }

    /// <summary>The pages of a document.</summary>
    public class PageList : List<Page>
    {
    }

    /// <summary>
    /// Holds the pages a report creates, prints them through System.Drawing.Printing and exports
    /// them as images.
    /// </summary>
    public class PrintingSystemBase : IDisposable
    {
        private readonly XtraPageSettings pageSettings;
        private readonly PrintingDocument document;
        private readonly ExportOptions exportOptions = new ExportOptions();
        private readonly PageList pages = new PageList();
        private readonly Dictionary<PrintingSystemCommand, CommandVisibility> commandVisibility = new Dictionary<PrintingSystemCommand, CommandVisibility>();
        private readonly List<ICommandHandler> commandHandlers = new List<ICommandHandler>();
        private int buildLevel;

        public PrintingSystemBase()
        {
            pageSettings = new XtraPageSettings(this);
            document = new PrintingDocument(this);
        }

        public XtraPageSettings PageSettings
        {
            get { return pageSettings; }
        }

        public PrintingDocument Document
        {
            get { return document; }
        }

        public ExportOptions ExportOptions
        {
            get { return exportOptions; }
        }

        public PageList Pages
        {
            get { return pages; }
        }

        /// <summary>With true, pages number on across the reports they came from.</summary>
        public bool ContinuousPageNumbering { get; set; }

        /// <summary>The report whose document this is; it lays out again on a zoom change.</summary>
        internal XtraReport Report { get; set; }

        public event EventHandler PageSettingsChanged;
        public event MarginsChangeEventHandler AfterMarginsChange;
        internal event EventHandler DocumentChanged;

        internal void OnPageSettingsChanged()
        {
            if (PageSettingsChanged != null) PageSettingsChanged(this, EventArgs.Empty);
        }

        internal void OnAfterMarginsChange(MarginsChangeEventArgs e)
        {
            if (AfterMarginsChange != null) AfterMarginsChange(this, e);
        }

        /// <summary>Starts building the document; End shows it.</summary>
        public void Begin()
        {
            buildLevel++;
        }

        public void End()
        {
            if (buildLevel > 0) buildLevel--;
            if (buildLevel == 0) OnDocumentChanged();
        }

        internal void OnDocumentChanged()
        {
            if (buildLevel == 0 && DocumentChanged != null) DocumentChanged(this, EventArgs.Empty);
        }

        internal void Relayout()
        {
            if (Report != null && pages.Count > 0 && pages.TrueForAll(p => p.Source == this))
            {
                Report.CreateDocument();
            }
            else
            {
                OnDocumentChanged();
            }
        }

        internal void SetPages(List<Page> newPages)
        {
            pages.Clear();
            pages.AddRange(newPages);
            OnDocumentChanged();
        }

        #region Commands

        public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility visibility)
        {
            commandVisibility[command] = visibility;
        }

        public CommandVisibility GetCommandVisibility(PrintingSystemCommand command)
        {
            CommandVisibility visibility;
            return commandVisibility.TryGetValue(command, out visibility) ? visibility : CommandVisibility.All;
        }

        public void AddCommandHandler(ICommandHandler handler)
        {
            commandHandlers.RemoveAll(h => h.GetType() == handler.GetType());
            commandHandlers.Add(handler);
        }

        /// <summary>Runs a command: the handlers first, then the printing system's own action.</summary>
        public void ExecCommand(PrintingSystemCommand command, object[] args, IPrintControl printControl)
        {
            if (GetCommandVisibility(command) == CommandVisibility.None) return;
            bool handled = false;
            foreach (var handler in commandHandlers.ToArray())
            {
                if (handler.CanHandleCommand(command, printControl))
                {
                    handler.HandleCommand(command, args, printControl, ref handled);
                    if (handled) return;
                }
            }
            // Only Print and PrintDirect have an action of their own in this stub, so any other
            // command that no handler takes does nothing, unlike DevExpress, whose printing system
            // also runs its export, zoom and navigation commands itself.
            switch (command)
            {
                case PrintingSystemCommand.Print:
                    PrintDlg();
                    break;
                case PrintingSystemCommand.PrintDirect:
                    Print();
                    break;
            }
        }

        #endregion

        #region Page numbers and drawing

        internal int GetPageNumber(Page page)
        {
            return ContinuousPageNumbering || page.Source == this ? pages.IndexOf(page) + 1 : page.OwnNumber;
        }

        internal int GetPageCount(Page page)
        {
            return ContinuousPageNumbering || page.Source == this ? pages.Count : page.OwnCount;
        }

        /// <summary>Draws a page in hundredths of an inch from the graphics' origin.</summary>
        internal void DrawPage(Graphics graphics, Page page)
        {
            page.Draw(graphics, GetPageNumber(page), GetPageCount(page));
        }

        /// <summary>Makes one unit of the graphics a hundredth of an inch, times the zoom.</summary>
        internal static void UseHundredthsOfAnInch(Graphics graphics, float zoom)
        {
            graphics.PageUnit = GraphicsUnit.Pixel;
            float dpiX = graphics.DpiX > 0 ? graphics.DpiX : 96f, dpiY = graphics.DpiY > 0 ? graphics.DpiY : 96f;
            graphics.ScaleTransform(dpiX / 100f * zoom, dpiY / 100f * zoom);
        }

        #endregion

        #region Printing

        /// <summary>Prints every page on the default printer.</summary>
        public void Print()
        {
            using (var printDocument = CreatePrintDocument())
            {
                printDocument.Print();
            }
        }

        /// <summary>Asks for a printer, then prints.</summary>
        public void PrintDlg()
        {
            using (var printDocument = CreatePrintDocument())
            using (var dialog = new PrintDialog { Document = printDocument, UseEXDialog = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK) printDocument.Print();
            }
        }

        private PrintDocument CreatePrintDocument()
        {
            var printDocument = new PrintDocument();
            int index = 0;
            printDocument.QueryPageSettings += (s, e) =>
            {
                if (index < pages.Count)
                {
                    e.PageSettings.Landscape = pages[index].Landscape;
                    e.PageSettings.Margins = new Margins(0, 0, 0, 0);
                }
            };
            printDocument.PrintPage += (s, e) =>
            {
                if (index < pages.Count)
                {
                    UseHundredthsOfAnInch(e.Graphics, 1f);
                    e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY);
                    DrawPage(e.Graphics, pages[index]);
                }
                index++;
                e.HasMorePages = index < pages.Count;
            };
            return printDocument;
        }

        #endregion

        #region Export

        /// <summary>Writes every page, one under the other, as one image file of the format.</summary>
        public void ExportToImage(string filePath, ImageFormat format)
        {
            if (format.Equals(ImageFormat.Emf) || format.Equals(ImageFormat.Wmf))
            {
                using (var metafile = CreateMetafile(filePath))
                {
                }
                return;
            }
            using (var stream = new FileStream(filePath, FileMode.Create))
            {
                ExportToImage(stream, new ImageExportOptions { Format = format });
            }
        }

        /// <summary>
        /// Writes the pages as one image to the stream, at the options' resolution: whole pages one
        /// under the other (SingleFilePageByPage), or their content without margins as one
        /// continuous page (SingleFile).
        /// </summary>
        public void ExportToImage(Stream stream, ImageExportOptions options)
        {
            using (var bitmap = RenderPages(options.Resolution, options.ExportMode == ImageExportMode.SingleFile))
            {
                bitmap.Save(stream, options.Format ?? ImageFormat.Png);
            }
        }

        /// <summary>All pages (or their content areas) one under the other on one bitmap at the resolution.</summary>
        internal Bitmap RenderPages(int dpi, bool contentOnly)
        {
            float scale = Math.Max(1, dpi) / 100f;
            int width = 1, height = 0;
            foreach (var page in pages)
            {
                var area = contentOnly ? page.ContentArea : new RectangleF(PointF.Empty, page.Size);
                width = Math.Max(width, (int)Math.Ceiling(area.Width * scale));
                height += (int)Math.Ceiling(area.Height * scale);
            }
            var bitmap = new Bitmap(width, Math.Max(1, height));
            bitmap.SetResolution(Math.Max(1, dpi), Math.Max(1, dpi));
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                UseHundredthsOfAnInch(graphics, 1f);
                float y = 0;
                foreach (var page in pages)
                {
                    var area = contentOnly ? page.ContentArea : new RectangleF(PointF.Empty, page.Size);
                    var state = graphics.Save();
                    graphics.TranslateTransform(-area.X, y - area.Y);
                    graphics.IntersectClip(area);
                    DrawPage(graphics, page);
                    graphics.Restore(state);
                    y += (int)Math.Ceiling(area.Height * scale) / scale;
                }
            }
            return bitmap;
        }

        private Metafile CreateMetafile(string filePath)
        {
            float height = 0, width = 1;
            foreach (var page in pages)
            {
                width = Math.Max(width, page.Size.Width);
                height += page.Size.Height;
            }
            using (var reference = new Bitmap(1, 1))
            using (var referenceGraphics = Graphics.FromImage(reference))
            {
                IntPtr hdc = referenceGraphics.GetHdc();
                Metafile metafile;
                try
                {
                    metafile = new Metafile(filePath, hdc, new RectangleF(0, 0, width, Math.Max(1, height)), MetafileFrameUnit.Document, EmfType.EmfPlusDual);
                }
                finally
                {
                    referenceGraphics.ReleaseHdc(hdc);
                }
                using (var graphics = Graphics.FromImage(metafile))
                {
                    UseHundredthsOfAnInch(graphics, 1f);
                    float y = 0;
                    foreach (var page in pages)
                    {
                        var state = graphics.Save();
                        graphics.TranslateTransform(0, y);
                        graphics.FillRectangle(Brushes.White, new RectangleF(PointF.Empty, page.Size));
                        DrawPage(graphics, page);
                        graphics.Restore(state);
                        y += page.Size.Height;
                    }
                }
                return metafile;
            }
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This stub releases nothing here, unlike the DevExpress printing system, whose disposal
        /// also frees the document it built.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class PrintingSystem : PrintingSystemBase
    {
    }

    /// <summary>One laid-out page: its size in hundredths of an inch and what is drawn on it.</summary>
    public class Page
    {
        private readonly List<Brick> bricks = new List<Brick>();

        internal Page(PrintingSystemBase source, SizeF size, bool landscape)
        {
            Source = source;
            Size = size;
            Landscape = landscape;
        }

        internal PrintingSystemBase Source { get; private set; }
        internal int OwnNumber { get; set; }
        internal int OwnCount { get; set; }
        internal List<Brick> Bricks
        {
            get { return bricks; }
        }

        internal SizeF Size { get; private set; }
        internal bool Landscape { get; private set; }

        /// <summary>The page less its margins.</summary>
        internal RectangleF ContentArea { get; set; }

        /// <summary>Where the content starts on the page, and its zoom.</summary>
        internal PointF ContentOrigin { get; set; }
        internal float ContentScale { get; set; } = 1f;

        internal void Draw(Graphics graphics, int pageNumber, int pageCount)
        {
            var state = graphics.Save();
            graphics.TranslateTransform(ContentOrigin.X, ContentOrigin.Y);
            graphics.ScaleTransform(ContentScale, ContentScale);
            foreach (var brick in bricks)
            {
                brick.Draw(graphics, pageNumber, pageCount);
            }
            graphics.Restore(state);
        }
    }
}
