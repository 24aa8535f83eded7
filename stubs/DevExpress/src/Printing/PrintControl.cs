// Stand-in for DevExpress XtraPrinting's PrintControl: a WinForms control that shows the pages of a
// printing system one under the other, and runs the printing system's commands for the preview.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Control
{
    public class PrintControl : ScrollableControl, IPrintControl
    {
        private const int Gap = 10;
        private PrintingSystemBase printingSystem;
        /// <summary>
        /// Zoom is fixed at 1 in this stub, whereas DevExpress's PrintControl lets code and the
        /// user change its Zoom.
        /// </summary>
        private readonly float zoom = 1f;
        private int shownPageCount;

        public PrintControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = SystemColors.AppWorkspace;
            AutoScroll = true;
        }

        public PrintingSystemBase PrintingSystem
        {
            get { return printingSystem; }
            set
            {
                if (printingSystem != null) printingSystem.DocumentChanged -= PrintingSystem_DocumentChanged;
                printingSystem = value;
                if (printingSystem != null) printingSystem.DocumentChanged += PrintingSystem_DocumentChanged;
                UpdateScrollSize();
            }
        }

        /// <summary>Runs a command of the preview on this control's printing system.</summary>
        public void ExecCommand(PrintingSystemCommand command)
        {
            if (printingSystem != null) printingSystem.ExecCommand(command, new object[0], this);
        }

        private void PrintingSystem_DocumentChanged(object sender, EventArgs e)
        {
            UpdateScrollSize();
        }

        private float PixelsPerUnit
        {
            get
            {
                using (var graphics = CreateGraphics()) return graphics.DpiX / 100f * zoom;
            }
        }

        private void UpdateScrollSize()
        {
            if (printingSystem == null)
            {
                AutoScrollMinSize = Size.Empty;
                Invalidate();
                return;
            }
            float ppu = PixelsPerUnit;
            shownPageCount = printingSystem.Pages.Count;
            int width = 0, height = Gap;
            foreach (Page page in printingSystem.Pages)
            {
                width = Math.Max(width, (int)(page.Size.Width * ppu) + 2 * Gap);
                height += (int)(page.Size.Height * ppu) + Gap;
            }
            AutoScrollMinSize = new Size(width, height);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (printingSystem == null) return;
            if (shownPageCount != printingSystem.Pages.Count) UpdateScrollSize();
            float ppu = PixelsPerUnit;
            int y = Gap + AutoScrollPosition.Y;
            foreach (Page page in printingSystem.Pages)
            {
                int width = (int)(page.Size.Width * ppu), height = (int)(page.Size.Height * ppu);
                int x = Math.Max(Gap, (ClientSize.Width - width) / 2) + AutoScrollPosition.X;
                var pageRect = new Rectangle(x, y, width, height);
                if (pageRect.IntersectsWith(e.ClipRectangle))
                {
                    e.Graphics.FillRectangle(Brushes.White, pageRect);
                    e.Graphics.DrawRectangle(Pens.Black, pageRect);
                    var state = e.Graphics.Save();
                    e.Graphics.SetClip(pageRect);
                    e.Graphics.TranslateTransform(x, y);
                    PrintingSystemBase.UseHundredthsOfAnInch(e.Graphics, zoom);
                    printingSystem.DrawPage(e.Graphics, page);
                    e.Graphics.Restore(state);
                }
                y += height + Gap;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && printingSystem != null) printingSystem.DocumentChanged -= PrintingSystem_DocumentChanged;
            base.Dispose(disposing);
        }
    }
}
