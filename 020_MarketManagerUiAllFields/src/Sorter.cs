/*
 * A header strip with a caption and two clickable labels, field number and field name, that
 * chooses the sort order and raises SortChanged. Each criterion keeps its own direction in
 * sortStatus, so switching back to a label restores the direction it had. Clicking the active
 * label flips its direction; clicking the other label only makes it active. The label rectangles
 * are measured when ConfigAppearance is set, which also creates the painter, and OnPaint draws
 * nothing before that. Drawing goes through a GDI wrapper created on first use from the window
 * handle, with CreateParams adjusted for a persistent device context.
 */
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.AllFields.Look;
using MarketManager.Ui.Look;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.AllFields
{
    public class Sorter : UserControl
    {
        /// <summary>
        /// Translated captions; they stay null when no translations are loaded.
        /// </summary>
        private string headerCaption;
        private string headerFieldId;
        private string headerFieldName;

        /// <summary>
        /// Laid out left to right from x = 0 in ConfigAppearance; until then they are empty, so no
        /// click or hover matches a label.
        /// </summary>
        private Rectangle TitleBounds;
        private Rectangle FieldIdBounds;
        private Rectangle FieldNameBounds;

        Raldator.Gdi.GdiGraphics graphics = null;

        private Dictionary<SortCriterionType, SortDirectionType> sortStatus;
        private SortCriterionType currentSortCriterion = SortCriterionType.FieldID;
        /// <summary>
        /// Width of the sort arrow image; ArrowRect places it twice this width left of the label's
        /// right edge.
        /// </summary>
        private const int imageWidth = 20;
        private const int titleSplit = 20;

        public event EventHandler<SortChangedEventArgs> SortChanged;
        private ConfigPainter painter = null;

        public Sorter()
        {
            InitializeComponent();
            // Both criteria start ascending, and field number is the active one.
            sortStatus = new Dictionary<SortCriterionType, SortDirectionType>();
            sortStatus.Add(SortCriterionType.FieldID, SortDirectionType.Ascending);
            sortStatus.Add(SortCriterionType.FieldName, SortDirectionType.Ascending);

            if (AppUtils.Translations != null)
            {
                this.headerCaption = Translator.Translation("ALL_FIELDS.Felder sortieren nach");
                this.headerFieldId = Translator.Translation("ALL_FIELDS.Feldnummer");
                this.headerFieldName = Translator.Translation("ALL_FIELDS.Feldname");
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
        }

        /// <summary>
        /// The arguments carry the active criterion and the direction stored for it.
        /// </summary>
        protected void OnSortChanged()
        {
            if (SortChanged != null)
            {
                SortChanged(this, new SortChangedEventArgs(currentSortCriterion, sortStatus[currentSortCriterion]));
            }
        }

        /// <summary>
        /// The painter is created or updated before the rectangles are measured, because
        /// GetRectangle measures text with it. Height is at least 18 pixels.
        /// </summary>
        internal AllFieldsConfigAppearance ConfigAppearance
        {
            set
            {
                AppearanceUtil.ApplyAppearance(this, value, false);
                if (painter == null)
                {
                    painter = new ConfigPainter(value);
                }
                else
                {
                    painter.Appearance = value;
                }
                // Each rectangle starts at the right edge of the previous one.
                TitleBounds = GetRectangle(0, this.headerCaption);
                FieldIdBounds = GetRectangle(TitleBounds.Right, this.headerFieldId);
                FieldNameBounds = GetRectangle(FieldIdBounds.Right, this.headerFieldName);
                this.Height = Math.Max(18, FieldNameBounds.Height);
                PaintHeader(this.Height);
            }
        }

        /// <summary>
        /// Created once from Handle, so the first access forces the window handle to exist.
        /// </summary>
        protected Raldator.Gdi.GdiGraphics Gdigraphics
        {
            get
            {
                if (graphics == null)
                {
                    graphics = new Raldator.Gdi.GdiGraphics(System.Drawing.Graphics.FromHwnd(Handle), true);
                }
                return graphics;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (painter != null)
            {
                PaintHeader(this.Height);
            }
        }

        /// <summary>
        /// Left empty so the background is not erased; PaintHeader fills the whole header width
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Order: fill the strip, draw the three labels, draw the arrow for the active criterion,
        /// then flush.
        /// </summary>
        private void PaintHeader(int HeaderHeight)
        {
            int HorizontalMargin = 2;
            int VerticalMargin = 2;
            painter.FillRectangle(Gdigraphics, new Rectangle(0, 0, this.ClientRectangle.Width, HeaderHeight), MarketManager.Ui.Look.PainterColors.TableHeader);

            painter.PaintDefault(Gdigraphics, this.headerCaption, MarketManager.Data.Fields.Field.DataQuality.Normal, TitleBounds, HorizontalMargin, VerticalMargin, textOptions, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
            painter.PaintDefault(Gdigraphics, this.headerFieldId, MarketManager.Data.Fields.Field.DataQuality.Normal, FieldIdBounds, HorizontalMargin, VerticalMargin, textOptions, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
            painter.PaintDefault(Gdigraphics, this.headerFieldName, MarketManager.Data.Fields.Field.DataQuality.Normal, FieldNameBounds, HorizontalMargin, VerticalMargin, textOptions, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));

            DrawArrow(Color.Orange);
            // The surface is buffered (Raldator.Gdi): its drawing reaches the window when flushed.
            Gdigraphics.Flush();
        }

        /// <summary>
        /// Width is the text width plus both margins plus 40 pixels that leave room for the arrow.
        /// Example: text 60 wide gives 60 + 4 + 40 = 104, and the arrow then spans 64 to 84 of that
        /// width.
        /// </summary>
        private Rectangle GetRectangle(int x, string text)
        {
            int marginVertical = 2;
            int marginHorizontal = 2;
            // Text is measured against the control's Bounds with the shared text options.
            Size sz = painter.MeasureString(Gdigraphics, text, Bounds, marginHorizontal, marginVertical, textOptions, PainterFont.Default);
            sz.Width += marginHorizontal * 2 + 20 + 20;
            sz.Height += marginVertical * 2;
            return new Rectangle(new Point(x, 0), sz);
        }

        private void DrawArrow(Color color)
        {
            var r = ArrowRect;
            // The ascending image is used when the active criterion's stored direction is
            // ascending, the descending image otherwise.
            bool arrowUp = sortStatus[currentSortCriterion] == SortDirectionType.Ascending;
            painter.PaintImageUnscaled(Gdigraphics, arrowUp ? MarketManager.Ui.Look.ImageId.Table_Ascending : MarketManager.Ui.Look.ImageId.Table_Descending, r);
        }

        private Rectangle ArrowRect
        {
            get
            {
                // The 20-pixel arrow starts 40 pixels left of the label's right edge, leaving 20
                // pixels after it.
                int image_x_shift = imageWidth * 2;
                if (currentSortCriterion == SortCriterionType.FieldID)
                {
                    return new Rectangle(FieldIdBounds.Right - image_x_shift, FieldIdBounds.Top, imageWidth, FieldIdBounds.Height);
                }
                else
                {
                    return new Rectangle(FieldNameBounds.Right - image_x_shift, FieldIdBounds.Top, imageWidth, FieldNameBounds.Height);
                }
            }
        }

        /// <summary>
        /// Only the left button acts. Example: field number ascending is active; a click on the
        /// name label makes name active with its stored ascending; a second click on it turns it
        /// descending.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Cursor = Cursors.Default;
            if (e.Button == MouseButtons.Left)
            {
                if (FieldIdBounds.Contains(e.Location))
                {
                    this.Cursor = Cursors.Hand;
                    if (currentSortCriterion == SortCriterionType.FieldName)
                    {
                        currentSortCriterion = SortCriterionType.FieldID;
                    }
                    else
                    {
                        if (sortStatus[SortCriterionType.FieldID] == SortDirectionType.Ascending)
                        {
                            sortStatus[SortCriterionType.FieldID] = SortDirectionType.Descending;
                        }
                        else
                        {
                            sortStatus[SortCriterionType.FieldID] = SortDirectionType.Ascending;
                        }
                    }
                    // The event is raised before Invalidate, so listeners get the new order before
                    // the arrow is repainted.
                    OnSortChanged();
                    Invalidate();
                }
                else if (FieldNameBounds.Contains(e.Location))
                {
                    this.Cursor = Cursors.Hand;
                    if (currentSortCriterion == SortCriterionType.FieldID)
                    {
                        currentSortCriterion = SortCriterionType.FieldName;
                    }
                    else
                    {
                        if (sortStatus[SortCriterionType.FieldName] == SortDirectionType.Ascending)
                        {
                            sortStatus[SortCriterionType.FieldName] = SortDirectionType.Descending;
                        }
                        else
                        {
                            sortStatus[SortCriterionType.FieldName] = SortDirectionType.Ascending;
                        }
                    }
                    OnSortChanged();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Shows the hand cursor while over either label and the default cursor elsewhere.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.Cursor = Cursors.Default;
            if (FieldIdBounds.Contains(e.Location))
            {
                this.Cursor = Cursors.Hand;
            }
            else if (FieldNameBounds.Contains(e.Location))
            {
                this.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Window creation is adjusted for the persistent device context that the GDI wrapper draws
        /// on.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                Raldator.Gdi.GdiGraphics.ModifyCreateParamsForPersistentGdiDc(cp);
                return cp;
            }
        }

        /// <summary>
        /// Static, so all Sorter instances share one set of text options.
        /// </summary>
        private static Raldator.Gdi.TextOptions textOptions = new Raldator.Gdi.TextOptions(Raldator.Gdi.TextAlignment.NearNear, true, false);

        protected override void Dispose(bool disposing)
        {
            // The painter is disposed on both the disposing and the finalizing path and nulled so
            // a repeated call skips it.
            if (painter != null)
            {
                painter.Dispose();
                painter = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
