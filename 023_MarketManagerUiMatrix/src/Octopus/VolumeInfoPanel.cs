/*
 * Paints a fixed grid of volume figures for one market. Initialize builds PaintInfo cells for
 * column heads, row titles and one cell per field found in the field cache, placing each on a
 * fixed pixel grid, and then hands those fields to the base class. OnPaint fills the client area
 * and draws every cell through the ContentPainter, so ApplyAppearance must run before the first
 * paint or OnPaint throws. OnFieldCacheChanged repaints only the cells of changed fields, and
 * FillDataObject turns the cell under a point into drag data for that cell's instrument.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using Raldator.Util;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.Octopus
{
    #region class VolumeInfoPanel

    public partial class VolumeInfoPanel
        :
            FieldsControl
    {
        #region constants

        private const string traceClassId = "VolumeInfoPanel";

        /// <summary>
        /// Field ids for the generation-0 values. A generation g row reads id + 10 * g, so the
        /// volume of generation 2 is 106325.
        /// </summary>
        private const int fieldIdCallOptions    = 106300;
        private const int fieldIdPutOptions     = 106301;
        private const int fieldIdOptionsRatio   = 106302;
        private const int fieldIdOptions        = 106303;
        private const int fieldIdFutures        = 106304;
        private const int fieldIdVolume         = 106305;
        private const int fieldIdDate           = 106306;

        /// <summary>
        /// Layout in pixels: a 25-pixel margin around the grid, rows 20 high, and columns 75 wide
        /// with the last 2 pixels of each column left unpainted.
        /// </summary>
        private const int margin = 25;
        private const int lineHeight = 20;
        private const int columnWidth = 75;
        private const int columnMargin = 2;

        #endregion

        #region static

        /// <summary>
        /// Shared text placement used by every PaintInfo when it draws its text.
        /// </summary>
        private static TextOptions textOptionsRight;

        static VolumeInfoPanel()
        {
            textOptionsRight = TextOptions.FarCenter;
        }
        #endregion

        #region instance

        #region construction / destruction

        public VolumeInfoPanel()
        {
            UseFieldChanged = false;

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Releases the painter created by ApplyAppearance together with the designer
                // components.
                DisposeHelper.Dispose(ref this.contentPainter);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region properties

        /// <summary>
        /// Title and column-head cells go here; value cells are keyed by their Field in
        /// fieldPaintInfos so cache updates can find them. Initialize rebuilds both.
        /// </summary>
        private List<PaintInfo> textPaintInfos = new List<PaintInfo>();
        private Dictionary<Field, PaintInfo> fieldPaintInfos = new Dictionary<Field, PaintInfo>();
        #endregion

        #region fields

        private ContentPainter contentPainter = null;
        #endregion

        #region variables

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region methods overridden

        /// <summary>
        /// Left empty because OnPaint fills the whole client rectangle itself before drawing the
        /// cells.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // don't call base class impementation.
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // ApplyAppearance must have been called before the first paint; otherwise the else
            // branch throws.
            if (this.contentPainter != null)
            {
                using (var graphics = new GdiGraphics(e.Graphics, false))
                {
                    this.contentPainter.FillRectangle(graphics, this.ClientRectangle, PainterColors.Default);

                    if (textPaintInfos != null)
                    {
                        // Text cells are drawn first, then value cells; the layout gives them
                        // separate rectangles.
                        foreach (var paintInfo in textPaintInfos)
                        {
                            paintInfo.Paint(graphics, contentPainter);
                        }
                    }

                    if (fieldPaintInfos != null)
                    {
                        foreach (var paintInfo in fieldPaintInfos.Values)
                        {
                            paintInfo.Paint(graphics, contentPainter);
                        }
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("contentPainter is null");
            }
        }

        protected override void OnFieldCacheChanged(object sender, MarketManager.Data.Fields.FieldCache.FieldCacheChangedEventArgs e)
        {
            // Changed fields are repainted at once on a Graphics created for the control, instead
            // of invalidating the whole control.
            using (var graphics = new GdiGraphics(this.CreateGraphics(), true))
            {
                foreach (var entry in e.Fields)
                {
                    foreach (Field field in entry.Value)
                    {
                        PaintInfo paintInfo;
                        // A field reported by the cache that has no cell is only logged, and the
                        // remaining fields are still painted.
                        if (this.fieldPaintInfos.TryGetValue(field, out paintInfo))
                        {
                            paintInfo.Paint(graphics, this.contentPainter);
                        }
                        else
                        {
                            AppUtils.Logger.Warn("Field ohne PaintInfo in OnFieldCacheChanged.");
                        }
                    }
                }
            }

            base.OnFieldCacheChanged(sender, e);
        }
        #endregion

        #region methods

        #region private

        private string TraceInstanceId
	    {
		    get { return GetHashCode().ToString(); }
	    }
        
        private void ClearPaintInfos()
        {
            if (this.textPaintInfos != null)
            {
                this.textPaintInfos.Clear();
            }
            if (fieldPaintInfos != null)
            {
                this.fieldPaintInfos.Clear();
            }
        }

        private static Rectangle GetRectangle(int line, int column)
        {
            return new Rectangle(margin + column * columnWidth, margin + line * lineHeight, columnWidth - columnMargin, lineHeight);
        }

        private void AddPaintInfo(string instrument, int fieldId, int generation, int line, int column, bool backGround, PaintInfo.BorderStyle borders)
        {
            // The cache key is the instrument plus the field id offset by 10 per generation, as a
            // string; fieldIdOptions in generation 1 gives "106313". A field that is not found
            // leaves its cell blank.
            var field = FieldServer.FieldCache[instrument, ( fieldId + (generation * 10) ).ToString()];
            if (field != null)
            {
                // Dictionary.Add throws if the same Field object is added twice, so each field may
                // back only one cell.
                fieldPaintInfos.Add(field, new PaintInfo(field, GetRectangle(line, column++), backGround, borders));
            }
        }

        private void AddPaintInfos(string instrument, int generation, int line, bool backGround, PaintInfo.BorderStyle borders)
        {
            // In generation rows column 0 holds the date; in generation-0 rows it is skipped and
            // holds the row title. The values therefore always start at column 1, in the same
            // order as the column heads.
            int column = 0;

            if (generation > 0)
            {
                this.AddPaintInfo(instrument, fieldIdDate, generation, line, column++, backGround, borders);
            }
            else
            {
                column++;
            }
            this.AddPaintInfo(instrument, fieldIdVolume, generation, line, column++, backGround, borders);            
            this.AddPaintInfo(instrument, fieldIdOptions, generation, line, column++, backGround, borders);
            this.AddPaintInfo(instrument, fieldIdCallOptions, generation, line, column++, backGround, borders);
            this.AddPaintInfo(instrument, fieldIdPutOptions, generation, line, column++, backGround, borders);
            this.AddPaintInfo(instrument, fieldIdOptionsRatio, generation, line, column++, backGround, borders);
            this.AddPaintInfo(instrument, fieldIdFutures, generation, line, column++, backGround, borders);
        }

        private void AddPaintInfosPush(string title, string marketId, string group, string type, int line, PaintInfo.BorderStyle borders, out string instrument)
        {
            var backGround = (line % 2) != 0;
            int column = 0;

            this.textPaintInfos.Add(new PaintInfo(title, GetRectangle(line, column++), backGround, borders));

            // The instrument found is returned to the caller. When none is found, the row shows
            // only its title and an error is logged.
            instrument = FieldServer.GetOctopusVolumeInfoInstrument(marketId, group, type);
            if (instrument != null)
            {
                AddPaintInfos(instrument, 0, line, backGround, borders);
            }
            else
            {
                AppUtils.Logger.Error("Kein Instrument gefunden für '" + marketId + "', '" + type + "'.");
            }
        }

        private void AddPaintInfoColumnHead(string text, int line, int column)
        {
            // Column heads are never shaded and always get a bottom border line.
            this.textPaintInfos.Add(new PaintInfo(text, GetRectangle(line, column), false, PaintInfo.BorderStyle.Bottom));
        }

        /// <summary>
        /// Returns the field of the first value cell containing the point. Title and head cells are
        /// not searched, so points over them, or outside any cell, return null.
        /// </summary>
        private Field GetField(Point location)
        {
            if (this.fieldPaintInfos != null)
            {
                foreach (var paintInfo in this.fieldPaintInfos.Values)
                {
                    if (paintInfo.Rectangle.Contains(location))
                    {
                        return paintInfo.Field;
                    }
                }
            }

            return null;
        }
        #endregion

        #region public

        internal static Size ContentSize
        {
            // Seven columns (title or date plus six values) and eleven lines: 75 * 7 + 50 = 575
            // wide and 20 * 11 + 50 = 270 high. The lines are the head, four summary rows, one gap
            // and five generation rows.
            get { return new Size(columnWidth * 7 + margin * 2, lineHeight * 11 + margin * 2); }
        }

        public void Initialize(string marketId, bool totalVolumes)
        {
            // Each call rebuilds everything from scratch: both cell collections and the base
            // Fields are emptied, and Invalidate schedules a full repaint.
            this.ClearPaintInfos();
            this.Fields.Clear();
            this.Invalidate();

            int line = 0;
            int column = 1;

            this.AddPaintInfoColumnHead("Volume", line, column++);
            this.AddPaintInfoColumnHead("Options", line, column++);
            this.AddPaintInfoColumnHead("Calls", line, column++);
            this.AddPaintInfoColumnHead("Puts", line, column++);
            this.AddPaintInfoColumnHead("Ratios", line, column++);
            this.AddPaintInfoColumnHead("Futures", line, column++);

            // The one-letter code is passed as the type to every instrument lookup below.
            var totalOrUnchecked = totalVolumes ? "T" : "U"; 

            line++;
            column = 0;

            string instrument;
            // Each call overwrites instrument, so only the Total row's instrument remains for the
            // generation rows.
            this.AddPaintInfosPush("Stock", marketId, "S", totalOrUnchecked, line++, PaintInfo.BorderStyle.None, out instrument);
            this.AddPaintInfosPush("Index", marketId, "I", totalOrUnchecked, line++, PaintInfo.BorderStyle.None, out instrument);
            this.AddPaintInfosPush("Currency", marketId, "C", totalOrUnchecked, line++, PaintInfo.BorderStyle.None, out instrument);
            this.AddPaintInfosPush("Total", marketId, "T", totalOrUnchecked, line++, PaintInfo.BorderStyle.Top, out instrument);

            line++;

            if (instrument != null)
            {
                for (int generation = 1; generation < 6; generation++)
                {
                    this.AddPaintInfos(instrument, generation, line, (line++ % 2) != 0, PaintInfo.BorderStyle.None);
                }
            }

            // Passes only the value-cell fields to the base Fields collection; title and head
            // cells have no field.
            this.Fields.Add(this.fieldPaintInfos.Keys);
        }

        public void FillDataObject(DataObject dataObject, Point location)
        {
            var field = this.GetField(location);
            if (field != null)
            {
                // The drag data carries the whole instrument of the cell under the point, not just
                // the single field.
                dataObject.SetFieldLists(new FieldLists(field.Instrument));
            }
            else
            {
                base.FillDataObject(dataObject);
            }
        }

        public void ApplyAppearance(IContentAppearance appearance)
        {
            // The first call creates the painter, which is what makes OnPaint usable; later calls
            // only swap its appearance.
            if (this.contentPainter == null)
            {
                this.contentPainter = new ContentPainter(appearance);
            }
            else
            {
                this.contentPainter.Appearance = appearance;
            }

            this.Invalidate();
        }
        #endregion

        #endregion

        #region designer

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "VolumeInfoPanel";
            this.Size = new Size(431, 281);
            this.ResumeLayout(false);
        }
        #endregion

        #region components

        private partial class PaintInfo
        {
            #region instance constructors

            /// <summary>
            /// Shared by the field and text constructors; each cell ends up with either a Field or
            /// a text, not both.
            /// </summary>
            private PaintInfo(Rectangle rectangle, bool backGround, BorderStyle borders)
            {
                this.Rectangle = rectangle;
                this.BackGround = backGround;
                this.Borders = borders;
            }
            public PaintInfo(Field field, Rectangle rectangle, bool backGround, BorderStyle borders)
                : this(rectangle, backGround, borders)
            {
                this.Field = field;
            }
            public PaintInfo(string text, Rectangle rectangle, bool backGround, BorderStyle borders)
                : this(rectangle, backGround, borders)
            {
                this.text = text;
            }
            #endregion

            #region properties

            public readonly Field Field = null;
            private readonly string text = null;
            /// <summary>
            /// A title or column head shows its own text, a value cell the field's current value.
            /// </summary>
            public string Text
            {
                get { return this.text ?? (this.Field != null ? this.Field.ToString() : null); }
            }
            public bool Bold
            {
                // Titles, column heads and date cells are drawn bold; other value cells use the
                // default font.
                get { return this.text != null || this.Field is DateTimeField; }
            }
            #endregion

            #region field
            public readonly Rectangle Rectangle;
            public readonly bool BackGround;
            public readonly BorderStyle Borders;
            #endregion

            #region methods

            public void Paint(GdiGraphics graphics, PainterBase painter)
            {
                // Clears the cell first, then draws the text with the alternate colour when the
                // row is shaded.
                painter.FillRectangle(graphics, this.Rectangle, PainterColors.Default);
                PainterOptions painterOptions = new PainterOptions(this.Bold ? PainterFont.Bold : PainterFont.Default, this.BackGround ? PainterColors.Alternate : PainterColors.Default);
                painter.PaintDefault(graphics, this.Text, Field.DataQuality.Normal, this.Rectangle, 1, 1, textOptionsRight, painterOptions);

                // Only the exact single values are matched, so a combined value such as Top |
                // Bottom draws no line.
                switch (this.Borders)
                {
                    case BorderStyle.Top:
                        // Right - 1 and Bottom - 1 are used because Rectangle's Right and Bottom
                        // lie just outside the cell.
                        painter.DrawLine(graphics, new Point(this.Rectangle.Left, this.Rectangle.Top), new Point(this.Rectangle.Right - 1, this.Rectangle.Top), PainterColors.Border);
                        break;
                    case BorderStyle.Bottom:
                        painter.DrawLine(graphics, new Point(this.Rectangle.Left, this.Rectangle.Bottom - 1), new Point(this.Rectangle.Right - 1, this.Rectangle.Bottom - 1), PainterColors.Border);
                        break;
                    case BorderStyle.Left:
                        painter.DrawLine(graphics, new Point(this.Rectangle.Left, this.Rectangle.Top), new Point(this.Rectangle.Left, this.Rectangle.Bottom - 1), PainterColors.Border);
                        break;
                    case BorderStyle.Right:
                        painter.DrawLine(graphics, new Point(this.Rectangle.Right - 1, this.Rectangle.Top), new Point(this.Rectangle.Right - 1, this.Rectangle.Bottom - 1), PainterColors.Border);
                        break;
                }
            }
            #endregion

            #region flags

            [Flags]
            public enum BorderStyle
            {
                None = 0x0000,
                Top = 0x0001,
                Bottom = 0x0002,
                Left = 0x0004,
                Right = 0x0008,
            }
            #endregion
        }
        #endregion

        #endregion
    }
    #endregion
}
