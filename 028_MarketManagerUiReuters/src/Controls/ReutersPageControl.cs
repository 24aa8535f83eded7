/*
 * Shows the page field of one RIC as a grid of fixed-width character cells and lets the user
 * select, copy and follow links on it. A page string from the field cache is parsed into lines of
 * fragments, and the control sizes itself to the widest line and the line count. Painting lays out
 * each fragment at character width times its length, and records link hit rectangles on the first
 * paint after they are cleared. A left-drag draws a dashed XOR frame and, on release, snaps to a
 * cell-aligned Selection; dragging from inside an existing selection starts a copy drag-drop of
 * one field per selected line. OnPaint sets charWidth and lineHeight, and the mouse handlers reuse
 * them, so the parent ReutersControl must be assigned before the control paints or resizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;
using Raldator.Gdi.Text;

using MarketManager.Data.DataExchange;
using MarketManager.Data.Fields;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Reuters.Appearance;
using MarketManager.Ui.Reuters.Data;

namespace MarketManager.Ui.Reuters.Controls
{
    public class ReutersPageControl : FieldsControl, IReutersSubControl, IBufferedGraphicsControl
    {
        /// <summary>
        /// Assigned through IReutersSubControl.ReutersControl and supplies the ContentPainter,
        /// DataContext and navigation target; OnPaint and UpdateSize dereference it.
        /// </summary>
        private ReutersControl reutersControl;

        /// <summary>
        /// Point of the last left-button press, used as the anchor for drag thresholds, selection
        /// corners and the drag-drop hit test.
        /// </summary>
        private Point mouseDownLocation = Point.Empty;
        private bool useBufferedGraphicsControl = true;
        private string ric = string.Empty;
        private PageText pageText = null;
        /// <summary>
        /// UpdateSize compares the current page and font metrics with these two and resizes only
        /// when one of them has changed.
        /// </summary>
        private PageText lastPageText = null;
        private TextMetric lastTextMetric = new TextMetric();
        /// <summary>
        /// Cell size in pixels; -1 until a paint with page text sets it, and reset to -1 on every
        /// size change.
        /// </summary>
        private int lineHeight = -1;
        private int charWidth = -1;
        /// <summary>
        /// Null means the next paint rebuilds the link hit rectangles from the fragments it draws.
        /// </summary>
        private LinkRectangles linkRectangles = null;
        private bool isSelecting = false;
        /// <summary>
        /// Frame currently drawn on screen in XOR mode; it is kept so that drawing it a second time
        /// erases it.
        /// </summary>
        private Rectangle? selectionRectangle = null;
        /// <summary>
        /// Committed cell selection; painted as an outline and used for drag-drop and
        /// GetFieldLists.
        /// </summary>
        private Selection selection = null;
        private IContainer components = null;
        private static TextOptions textOptions = TextOptions.NearNear;
        private static PainterOptions optionsTextDefault = new PainterOptions(PainterFont.Normal, PainterColors.ContentBackground);
        private static PainterOptions optionsLink = new PainterOptions(PainterFont.Normal, PainterColors.Link);

        public ReutersPageControl()
        {
            this.InitializeComponent();
            this.UseFieldChanged = false;
        }

        public string Ric
        {
            get { return ric; }
            set
            {
            	// Only the page field of the RIC's instrument is registered; the page text itself
            	// arrives later through OnFieldCacheChanged or OnRecapReceived.
            	ric = value;
                Fields.Clear();
                Fields.SuspendAddRemove();
                Fields.Add(FieldServer.GetInstrumentFromRic(ric), FieldServer.ReutersPageFieldId);
                Fields.ResumeAddRemove();
            }
        }

        #region Paint

        /// <summary>
        /// OnPaint fills the whole client area with the content background, so it covers the
        /// surface that the base background fill would have painted.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // NO BACKGROUND
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With no RIC, nothing is drawn at all.
            if (!string.IsNullOrEmpty(ric))
            {
                GdiGraphicsHelper helper = null;
                GdiGraphics gfx = null;
                GdiFont font = null;
                GdiBrush brush = null;

                try
                {
                    helper = new GdiGraphicsHelper(this, e, new GdiGraphics(CreateGraphics(), true, ClientSize));
					gfx = helper.Graphics;

                    ContentPainter painter = reutersControl.ContentPainter;
                    painter.FillRectangle(gfx, ClientRectangle, PainterColors.ContentBackground);

                    if (pageText != null)
                    {
                        // Link rectangles are collected only on a paint that finds the cache
                        // empty, so hit-testing uses the layout of the first paint after each
                        // reset.
                        bool linkRectanglesNeedsBuilding = false;
                        if (linkRectangles == null)
                        {
                            linkRectangles = new LinkRectangles();
                            linkRectanglesNeedsBuilding = true;
                        }

                        TextMetric metric = painter.GetTextMetric(gfx, PainterFont.Normal);
                        // The one-pixel gap matches UpdateSize, which also uses Height + 1, so the
                        // control's height fits the painted lines exactly.
                        lineHeight = metric.Height + 1;
                        charWidth = metric.AveCharWidth;

                        int y = 0;
                        foreach (PageLine pageLine in pageText)
                        {
                            int x = 0;
                            foreach (PageLineFragment fragment in pageLine)
                            {
                                string text = fragment.Text;
                                // Width is character count times average width, so each fragment
                                // stays on the cell grid; a 10-character fragment at AveCharWidth
                                // 7 spans 70 pixels.
                                int width = charWidth * fragment.Text.Length;
                                if (fragment.IsLink && linkRectanglesNeedsBuilding)
                                {
                                    // The stored link target drops the first and last character of
                                    // the fragment text.
                                    string content = text.Substring(1, text.Length - 2);
                                    linkRectangles.Add(new Rectangle(x, y, width, lineHeight), content);
                                }

                                PainterOptions options = fragment.IsLink ? optionsLink : optionsTextDefault;
                                painter.PaintDefault(gfx, text, Field.DataQuality.Valid, new Rectangle(x, y, width, lineHeight), 0, 0, textOptions, options);
                                x += width;
                            }

                            y += lineHeight;
                        }

                        gfx.Font = null;
                    }

                    if (selection != null)
                    {
                        // The selection outline is drawn after the text so that it sits on top.
                        painter.DrawRectangle(gfx, selection.GetRectangle(charWidth, lineHeight), PainterColors.Selected);
                    }

					gfx.Flush();
                }
                finally
                {
					if (helper != null) helper.Dispose();
					if (font != null) font.Dispose();
					if (brush != null) brush.Dispose();
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Cached positions and metrics are dropped; the next paint recomputes them.
            linkRectangles = null;
            lineHeight = -1;
            charWidth = -1;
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

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (isSelecting)
                {
                    isSelecting = false;

                    // Drawing the same frame again restores the screen, which removes the rubber
                    // band before the control repaints.
                    if (selectionRectangle.HasValue)
                    {
                        DrawReversibleSelectionRectangle(selectionRectangle.Value);
                        selectionRectangle = null;
                    }

                    // A drag counts only when either axis moved more than 3 pixels; a press at
                    // (10,10) and release at (12,13) clears the selection instead.
                    if (Math.Abs(mouseDownLocation.X - e.Location.X) > 3 || Math.Abs(mouseDownLocation.Y - e.Location.Y) > 3)
                    {
                        selection = new Selection(pageText, mouseDownLocation, e.Location, charWidth, lineHeight);
                    }
                    else
                    {
                        selection = null;
                    }

                    Invalidate();
                }
                else
                {
                    // A plain click with no drag clears any selection and repaints only if there
                    // was one to remove.
                    bool invalidate = selection != null;
                    selection = null;
                    if (invalidate) Invalidate();
                }
            }

            base.OnMouseUp(e);
        }

        private void DrawReversibleSelectionRectangle(Rectangle rectangle)
        {
            // DrawReversibleFrame works in screen coordinates, so the client rectangle is shifted
            // by a screen point that is computed from the ReutersControl location.
            rectangle.Offset(PointToScreen(((IReutersSubControl)this).ReutersControl.Location));
            ControlPaint.DrawReversibleFrame(rectangle, reutersControl.BackColor, FrameStyle.Dashed);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The cursor is reset on every move and switches to a hand only while over a recorded
            // link rectangle.
            Cursor = Cursors.Default;

            if (linkRectangles != null && linkRectangles.Contains(e.Location))
            {
                Cursor = Cursors.Hand;
            }

            // This start threshold sums both axes, whereas OnMouseUp tests each axis alone; moving
            // (2,2) starts the rubber band, but the release then clears the selection.
            if (e.Button == MouseButtons.Left && Math.Abs(e.Location.X - mouseDownLocation.X) + Math.Abs(e.Location.Y - mouseDownLocation.Y) > 3)
            {
                // Pressing inside an existing selection and dragging exports it instead of
                // starting a new one; DoDragDrop returns only when the drag ends.
                if (selection != null && selection.Contains(mouseDownLocation, charWidth, lineHeight))
                {
                    object[,] objects;
                    FieldLists fieldLists;

                    GetSelectedData(out objects, out fieldLists);

                    DataObject dataObject = new DataObject();
                    dataObject.SetFieldLists(fieldLists);

                    DataExchangeUtil.FillDataObject(dataObject, objects, "ARENA");
                    DoDragDrop(dataObject, DragDropEffects.Copy);
                }
                else
                {
                    isSelecting = true;
                }
            }

            if (isSelecting)
            {
				// The previous frame is erased before the new one is drawn, so only one frame is
				// on screen at a time.
				if (selectionRectangle.HasValue)
				{
					DrawReversibleSelectionRectangle(selectionRectangle.Value);
				}

                // Snapped to whole cells through a Selection without page text, so this preview is
                // not clamped to the page size.
                selectionRectangle = Selection.GetRectangle(mouseDownLocation, e.Location, charWidth, lineHeight);
                DrawReversibleSelectionRectangle(selectionRectangle.Value);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if (e.Button == MouseButtons.Left)
            {
                if (linkRectangles != null)
                {
                    // Hit-testing and navigation are left to the link rectangles, with the parent
                    // control as the navigation target.
                    linkRectangles.HandleNavigation(e.Location, reutersControl);
                }
            }
        }

        /// <summary>
        /// Resizes the control to the text extent; for example, 24 lines at Height 13 and a widest
        /// line of 80 characters at width 7 give 560 by 336 pixels.
        /// </summary>
        private void UpdateSize()
        {
            if (pageText != null)
            {
                bool pageTextChanged = !ReferenceEquals(pageText, lastPageText);

                // A temporary graphics is created and disposed here because this runs outside a
                // paint event.
                Graphics graphics = CreateGraphics();
                GdiGraphics gfx = new GdiGraphics(graphics, true);
                TextMetric textMetric = reutersControl.ContentPainter.GetTextMetric(gfx, PainterFont.Normal);
                gfx.Dispose();
                graphics.Dispose();
                if (!pageTextChanged)
                {
                    pageTextChanged = textMetric.Height != lastTextMetric.Height || textMetric.AveCharWidth != lastTextMetric.AveCharWidth;
                }

                if (pageTextChanged)
                {
                    lastPageText = pageText;
                    lastTextMetric = textMetric;

                    int width = 0;
                    int height = lastTextMetric.Height + 1;
                    // This local shadows the field; UpdateSize leaves the charWidth field used by
                    // painting and selection unchanged.
                    int charWidth = lastTextMetric.AveCharWidth;

                    foreach (PageLine pageLine in pageText)
                    {
                        int charCount = 0;
                        foreach (PageLineFragment fragment in pageLine)
                        {
                            charCount += fragment.Text.Length;
                        }

                        int pageLineWidth = charCount * charWidth;
                        if (pageLineWidth > width) width = pageLineWidth;
                    }

                    int lines = pageText.Count;

                    int newHeight = lines * height;

                    Size = new Size(width, newHeight);
                }
            }
        }

        private void SetPageText(string pageText)
        {
            // Parsing always yields a new object, so the ReferenceEquals test in UpdateSize treats
            // every update as changed and recomputes the size.
            this.pageText = PageParser.ParsePageText(pageText);
            linkRectangles = null;
            UpdateSize();
            Invalidate();
        }

        protected override void OnFieldCacheChanged(object sender, FieldCache.FieldCacheChangedEventArgs e)
        {
            base.OnFieldCacheChanged(sender, e);

            foreach (KeyValuePair<string, FieldList> kvp in e.Fields)
            {
                // Only cache entries for the current RIC's instrument that carry the page field
                // update the text.
                if (kvp.Key == FieldServer.GetInstrumentFromRic(ric))
                {
                    Field field = kvp.Value.Find(FieldServer.ReutersPageFieldId);
                    if (field != null)
                    {
                        SetPageText(field.StringValue);
                    }
                }
            }
        }

        protected override void OnRecapReceived()
        {
            base.OnRecapReceived();
            // After a recap, the page is read straight from the cache instead of waiting for a
            // change event.
            SetPageText(FieldServer.FieldCache[FieldServer.GetInstrumentFromRic(ric), FieldServer.ReutersPageFieldId].StringValue);
        }

        private void helper_StyleChanged(object sender, EventArgs e)
        {
            linkRectangles = null;
            UpdateSize();
            // Refresh repaints at once, whereas the other paths only Invalidate.
            Refresh();
        }
        #endregion

        #region FieldControl

        protected override FieldLists GetFieldLists()
        {
            // Modifier keys are read when this is called, so the drag or copy reflects the keys
            // held at that moment; Shift and Ctrl can combine.
            if (selection != null)
            {
                ReutersPageFragmentModification modification = ReutersPageFragmentModification.None;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    modification = modification | ReutersPageFragmentModification.KeepDefaultColumnWidth;
                }

                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    modification = modification | ReutersPageFragmentModification.RemoveHyperlink;
                }

                FieldLists result = new FieldLists();
                // A single field list holding one field per selected line.
                result.Add(selection.GetFields(FieldServer, FieldServer.GetInstrumentFromRic(Ric), modification));
                return result;
            }
            else return base.GetFieldLists();
        }

        /// <summary>
        /// Returns one row per field in a count-by-1 array, or an empty 0-by-0 array when there are
        /// no fields.
        /// </summary>
        protected override void GetSelectedData(out object[,] objects, out FieldLists fieldLists)
        {
            fieldLists = GetFieldLists();

            Field[] allFields = fieldLists.AllFields;
            int count = allFields.Length;

            if (count > 0)
            {
                objects = new object[count, 1];

                for (int i = 0; i < count; i++)
                {
                    objects[i, 0] = allFields[i];
                }
            }
            else
            {
                objects = new object[0, 0];
            }
        }

        #endregion

        #region IReutersSubControl Members

        ReutersControl IReutersSubControl.ReutersControl
        {
            get
            {
                return reutersControl;
            }
            set
            {
                reutersControl = value;
                // The parent's DataContext is copied once, when the parent is assigned.
                DataContext = reutersControl.DataContext;
            }
        }

        public string ClipBoardText
        {
            get
            {
                if (pageText != null)
                {
                    return pageText.ToString();
                }

                return string.Empty;
            }
        }

        public void AppearanceChanged(IContentAppearance appearance)
        {
            // The cast throws InvalidCastException for any other appearance type.
            BackColor = ((ReutersPageContentAppearance)appearance).DefaultBackground;
            UpdateSize();
            Invalidate();
        }

        IReportObject IReutersSubControl.GetReportObject()
        {
            // The report holds an image of the rendered control rather than the page text.
            return new ReportImage(ReportHelper.PaintControl(this, true));
        }

        public bool UseBufferedGdiGraphics
        {
            get
            {
                return useBufferedGraphicsControl;
            }
            set
            {
                useBufferedGraphicsControl = value;
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion

        #region Selection Class

        /// <summary>
        /// A rectangle of whole character cells spanning two points in any order; when page text is
        /// given, the rectangle is clamped to the page's line count and widest line.
        /// </summary>
        private class Selection
        {
            private readonly PageText pageText;

            public readonly int CharIndex;
            public readonly int CharCount;

            public readonly int LineIndex;
            public readonly int LineCount;

            public Selection(PageText pageText, Point location1, Point location2, int charWidth, int lineHeight)
            {
                this.pageText = pageText;

                int x1 = location1.X;
                int x2 = location2.X;

                if (location1.X > location2.X)
                {
                    x1 = location2.X;
                    x2 = location1.X;
                }

                // The start floors and the end ceils, so partly covered cells are included; for x
                // from 15 to 40 at width 7, charIndex is 2 and charCount is 6 - 2 = 4.
                int charIndex = (int)Math.Floor((double)x1 / charWidth);
                int charCount = (int)Math.Ceiling((double)x2 / charWidth) - charIndex;

                int y1 = location1.Y;
                int y2 = location2.Y;

                if (location1.Y > location2.Y)
                {
                    y1 = location2.Y;
                    y2 = location1.Y;
                }

                int lineIndex = (int)Math.Floor((double)y1 / lineHeight);
                int lineCount = (int)Math.Ceiling((double)y2 / lineHeight) - lineIndex;

                if (this.pageText != null)
                {
                    // If lineIndex is negative caused by scroll (line becomes smaller)
                    if (lineIndex < 0)
                    {
                        lineCount += lineIndex;
                        lineIndex = 0;
                    }

                    // If charIndex is negative caused by scroll (char becomes smaller)
                    if (charIndex < 0)
                    {
                        charCount += charIndex;
                        charIndex = 0;
                    }

                    // The end is clamped to the widest line and the last line, so a drag past the
                    // text keeps only existing cells.
                    if (this.pageText.MaxCharCount < (charIndex + charCount))
                        charCount = this.pageText.MaxCharCount - charIndex;

                    if (this.pageText.Count < (lineIndex + lineCount))
                        lineCount = this.pageText.Count - lineIndex;
                }

                LineIndex = lineIndex;
                LineCount = lineCount;
                CharIndex = charIndex;
                CharCount = charCount;
            }

            public static Rectangle GetRectangle(Point location1, Point location2, int charWidth, int lineHeight)
            {
                return new Selection(null, location1, location2, charWidth, lineHeight).GetRectangle(charWidth, lineHeight);
            }

            public Rectangle GetRectangle(int charWidth, int lineHeight)
            {
                // Each size is one pixel less than the cell span.
                return new Rectangle(CharIndex * charWidth, LineIndex * lineHeight, CharCount * charWidth - 1, LineCount * lineHeight - 1);
            }

            public GdiRectangle GetGdiRectangle(int charWidth, int lineHeight)
            {
                return (GdiRectangle)GetRectangle(charWidth, lineHeight);
            }

            /// <summary>
            /// The hit test uses pixel cells at the given metrics, so it depends on the same
            /// charWidth and lineHeight that painting set.
            /// </summary>
            public bool Contains(Point location, int charWidth, int lineHeight)
            {
                return GetRectangle(charWidth, lineHeight).Contains(location);
            }

            public Field[] GetFields(FieldServer fieldServer, string instrument, ReutersPageFragmentModification modification)
            {
                List<Field> fields = new List<Field>();

                // Each line in the selection yields a fragment over the inclusive columns
                // CharIndex to CharIndex + CharCount - 1, looked up in the cache for the
                // instrument.
                int maxLine = LineIndex + LineCount - 1;
                for (int line = LineIndex; line <= maxLine; line++)
                {
                    FieldMetaData fmd = fieldServer.GetReutersPageFragment(line, CharIndex, CharIndex + CharCount - 1, modification);
                    fields.Add(fieldServer.FieldCache[instrument, fmd]);
                }

                return fields.ToArray();
            }
        }

        #endregion
    }
}
