/*
 * Lists a chain of RICs, one per line and each wrapped in angle brackets, painted through the
 * content painter of the owning ReutersControl. Setting Rics clears the cached link rectangles,
 * sizes the control to fit the widest entry and all lines, and requests a repaint. The next paint
 * that finds the cache empty rebuilds it from the rectangles it draws. Mouse moves use that cache
 * to show a hand cursor, and double-clicks use it for navigation. The ReutersControl must be
 * assigned through IReutersSubControl before Rics is set or the control paints, because sizing and
 * painting both read its ContentPainter.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Ui.Look;
using Raldator.Gdi.Text;
using Raldator.Gdi;
using MarketManager.Data;
using MarketManager.Ui.Reporting;
using System.Drawing;
using MarketManager.Ui.Controls;

namespace MarketManager.Ui.Reuters.Controls
{
    /// <summary>
    /// This represents the lower part of the eikon page.
    /// </summary>
    public class ReutersChainControl : UserControl, IReutersSubControl, IBufferedGraphicsControl
    {
        /// <summary>
        /// Set only through the explicit IReutersSubControl property and used for painting, text
        /// metrics and navigation.
        /// </summary>
        ReutersControl reutersControl;

        Point mouseDownLocation = Point.Empty;
        static TextOptions textOptions = TextOptions.NearNear;
        static PainterOptions optionsTextDefault = new PainterOptions(PainterFont.Content, PainterColors.Text);

        private bool bufferedGraphicsControl = true;
        /// <summary>
        /// Cache of hit rectangles paired with RICs; null means it is stale and the next OnPaint
        /// rebuilds it.
        /// </summary>
        private LinkRectangles linkRectangles = null;
        private string[] rics = null;
        private System.ComponentModel.IContainer components = null;

        public ReutersChainControl()
        {
            InitializeComponent();
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // The GDI library adjusts the window creation parameters before the handle exists,
                // so a persistent device context can be used with the GdiGraphics wrappers.
                Raldator.Gdi.GdiGraphics.ModifyCreateParamsForPersistentGdiDc(createParams);
                return createParams;
            }
        }

        public string[] Rics
        {
            get { return rics; }
            set
            {
                // Clearing the cache and resizing before Invalidate means the repaint rebuilds the
                // link rectangles at the new layout.
                rics = value;
                linkRectangles = null;
                UpdateSize();
                Invalidate();
            }
        }

        private static string GetDisplayText(string ric)
        {
            return "<" + ric + ">";
        }

        /// <summary>
        /// Sizes the control from the average character width rather than measured text. For
        /// example, with AveCharWidth 7 and Height 13, a four-character RIC shows as six characters
        /// and is 42 wide, and three RICs give a height of 3 × 14 = 42. A null list leaves the size
        /// unchanged.
        /// </summary>
        private void UpdateSize()
        {
            if (rics == null)
            {
                return;
            }
            int maxWidth = 0;
            Graphics graphics = CreateGraphics();
            // The temporary Graphics and GdiGraphics exist only to read font metrics, and both are
            // disposed before the loop.
            GdiGraphics gfx = new GdiGraphics(graphics, true);
            TextMetric tm = reutersControl.ContentPainter.GetTextMetric(gfx, PainterFont.Content);
            gfx.Dispose();
            graphics.Dispose();
            // The one extra pixel of line spacing must match OnPaint, or the painted lines would
            // overflow the computed height.
            int lineHeight = tm.Height + 1;
            int charWidth = tm.AveCharWidth;
            foreach (string ric in rics)
            {
                int width = GetDisplayText(ric).Length * charWidth;
                if (width > maxWidth)
                {
                    maxWidth = width;
                }
            }
            int height = rics.Length * lineHeight;
            Size = new Size(maxWidth, height);
        }

        /// <summary>
        /// Leaving this empty means that when Rics is null nothing is drawn at all, since OnPaint
        /// fills the background only when there are entries.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Prevent background painting as OnPaint will do it all - avoids need for transparency key
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (rics != null)
            {
                using (GdiGraphicsHelper helper = new GdiGraphicsHelper(this, e, new GdiGraphics(CreateGraphics(), true, ClientSize)))
                {
                    GdiGraphics gdi = helper.Graphics;
                    reutersControl.ContentPainter.FillRectangle(gdi, ClientRectangle, PainterColors.Background);

                    // Links are recorded only during a paint that found the cache empty, so later
                    // paints reuse the existing rectangles instead of adding duplicates.
                    bool navigableLinks = false;
                    if (linkRectangles == null)
                    {
                        linkRectangles = new LinkRectangles();
                        navigableLinks = true;
                    }
                    TextMetric tm = reutersControl.ContentPainter.GetTextMetric(gdi, PainterFont.Content);
                    int lineHeight = tm.Height + 1;
                    int charWidth = tm.AveCharWidth;
                    int y = 0;
                    foreach (string ric in rics)
                    {
                        string display = GetDisplayText(ric);
                        // The same width formula as UpdateSize keeps each drawn and clickable
                        // rectangle within the control's computed size.
                        int width = charWidth * display.Length;
                        reutersControl.ContentPainter.PaintDefault(gdi, display, MarketManager.Data.Fields.Field.DataQuality.Normal, new Rectangle(0, y, width, lineHeight), 0, 0, textOptions, optionsTextDefault);
                        if (navigableLinks)
                        {
                            // If navigable links have not yet been calculated
                            linkRectangles.Add(new Rectangle(0, y, width, lineHeight), ric);
                        }
                        y += lineHeight;
                    }
                    // Pushes the drawing done through the GDI wrapper out before the helper is
                    // disposed.
                    gdi.Flush();
                }
            }
        }

        /// <summary>
        /// A size change can move the layout, so the cache is dropped and rebuilt on the repaint
        /// requested here.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            Invalidate();
            linkRectangles = null;
            base.OnSizeChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                mouseDownLocation = e.Location;
            }
        }

        private string GetRic(Point location)
        {
            return "";
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks > 1)
            {
                // This shouldn't be needed as all users of this channel should be updating the ric textbox
                // In case they do not, this will set the ric which will raise the needed event
                // This does require that the text box update the ric (with setting by parentclassname)
                reutersControl.Ric = GetRic(e.Location);
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The cursor is reset on every move, so the hand appears only while the pointer is
            // inside a recorded link rectangle.
            Cursor = Cursors.Default;
            if (linkRectangles != null && linkRectangles.Contains(e.Location))
            {
                // Only bother showing hand cursor in case of navigable links
                Cursor = Cursors.Hand;
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Nothing happens until at least one paint has rebuilt the cache, since the cache
            // stays null until then.
            if (e.Button == MouseButtons.Left && linkRectangles != null)
            {
                linkRectangles.HandleNavigation(e.Location, reutersControl);
            }
        }

        /// <summary>
        /// Refresh repaints immediately rather than queuing an invalidation, so the cache is
        /// rebuilt with the new metrics before further mouse input.
        /// </summary>
        private void helper_StyleChanged(object sender, EventArgs e)
        {
            // Font metrics may have changed
            linkRectangles = null;
            Refresh();
        }
        #region IReutersSubControl

        ReutersControl IReutersSubControl.ReutersControl
        {
            get
            {
                return reutersControl;
            }
            set
            {
                reutersControl = value;
            }
        }
        /// <summary>
        /// Joins the RICs without the angle brackets, one per line.
        /// </summary>
        public string ClipBoardText
        {
            get
            {
                return string.Join(Environment.NewLine,rics);
            }
        }
        /// <summary>
        /// Expects a ReutersPageContentAppearance; any other IContentAppearance makes the cast
        /// throw. It resizes because a font change alters the character metrics.
        /// </summary>
        public void AppearanceChanged(MarketManager.Ui.Look.IContentAppearance contentAppearance)
        {
            BackColor = ((MarketManager.Ui.Reuters.Appearance.ReutersPageContentAppearance)contentAppearance).DefaultBackground;
            UpdateSize();
        }

        IReportObject IReutersSubControl.GetReportObject()
        {
            // Captures the control's painted image for a report through ReportHelper.
            return new ReportImage(ReportHelper.PaintControl(this, true), ReportControlInsertType.Image, false, false);
        }

        #endregion

        #region IBufferedGraphicsControl Members

        /// <summary>
        /// The flag starts as true and is only stored here.
        /// </summary>
        public bool UseBufferedGdiGraphics
        {
            get { return bufferedGraphicsControl; }
            set { bufferedGraphicsControl = value; }
        }

        #endregion
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed container is disposed, and only when called from Dispose rather
            // than a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }

}
