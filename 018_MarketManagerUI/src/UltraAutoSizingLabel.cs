/*
 * A wrapping Infragistics label that, while auto-sizing is on, sets its height to fit its text at
 * its current width. It can also draw a one-pixel border line down its left edge with a themed
 * painter. Text changes and resizes both call SetSize, which measures with GetTextSize, caches the
 * size and line count, and sets Height to the measured height plus 4. SetPainterAppearance creates
 * the painter from a config or content appearance. The label owns the painter and disposes it when
 * it is replaced and in Dispose. Until a painter is set, no border is drawn even when ShowBorder
 * is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.Misc;
using MarketManager.Core;
using MarketManager.Ui.Look;

namespace MarketManager.Ui
{
    public class UltraAutoSizingLabel : UltraLabel, IBufferedGraphicsControl
    {
        private PainterBase painter;
        private string m_base64ImageData;

        //-----private-----//
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Last measured text size and line count, written by SetSize. They stay empty and 0 until
        /// the first measurement and are not refreshed while AutoSizingMode is off.
        /// </summary>
        private Size textSize = Size.Empty;
        private bool showBorder = true;
        private bool autoSizingMode = true;
        private int lines = 0;

        #region Public Properties

        public bool AutoSizingMode
        {
            get { return this.autoSizingMode; }
            set { this.autoSizingMode = value; }
        }

        public Size TextSize
        {
            get { return this.textSize; }
        }

        public bool ShowBorder
        {
            get { return this.showBorder; }
            set { this.showBorder = value; }
        }
        public int Lines
        {
            get { return this.lines; }
        }

        #endregion

        #region Constructors

        public UltraAutoSizingLabel(IContainer container) : base()
        {
            // Adding the label to the designer container means the container disposes it along
            // with its other components.
            container.Add(this);
            this.InitializeComponent();
            this.SetProperties();
        }

        public UltraAutoSizingLabel() : base()
        {
            this.InitializeComponent();
            this.SetProperties();
        }

        private void SetProperties()
        {
            // Wrapping is needed because GetTextSize measures with a fixed width and unbounded
            // height, which assumes the text flows onto further lines.
            this.WrapText = true;
            // Repaints on every resize so the left border line is redrawn at the new height.
            this.ResizeRedraw = true;
            this.BackColor = Color.White;
            this.Appearance.BackColor = Color.White;
            this.Appearance.ForeColor = Color.Black;

            // Show three dots if text does not fit in control
            this.Appearance.TextTrimming = TextTrimming.EllipsisWord;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (painter != null)
	            {
                    painter.Dispose();
                    // The painter field is cleared so that no later code reaches a disposed
                    // painter.
                    painter = null;
	            }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.Padding = new System.Drawing.Size(2, 2);
        }
        #endregion

        #region OnResize

        protected override void OnResize(EventArgs e)
        {
            // A width change moves the wrap points, so the text is measured again. If the height
            // changes, setting it inside SetSize raises OnResize again, but with the width
            // unchanged that pass measures the same height and stops there.
            if (this.autoSizingMode == true)
                this.SetSize(this, this.Text);
            base.OnResize(e);
        }

        #endregion

        #region Text

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Resizes on every text change while AutoSizingMode is true.
                if (this.autoSizingMode == true)
                    this.SetSize(this, value);
            }
        }
        #endregion

        #region Get controls height

        private void SetSize(Control control, string value)
        {
            this.textSize = GetTextSize(this, value, out this.lines);
            // For example, two 15-pixel lines measure 30 pixels high, which gives a Height of 34.
            this.Height = this.textSize.Height + 4;
        }

        #endregion

        #region IImageData Properties

        public string Base64ImageData
        {
            get
            {
                return this.m_base64ImageData;
            }
            set
            {
                this.m_base64ImageData = value;
            }
        }

        /// <summary>
        /// Chooses between the GdiGraphics wrapper and plain GDI+ pen drawing in OnPaint, and
        /// defaults to true.
        /// </summary>
        public bool UseBufferedGdiGraphics
        {
            get;
            set;
        } = true;

        #endregion

        #region OnPaint

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base label paints first so the border line is drawn over it.
            base.OnPaint(e);

            if (this.showBorder && this.painter != null)
            {
                if (UseBufferedGdiGraphics)
                {
                    // Both branches draw the same vertical line at x = 0, from the top to the full
                    // height, in the painter's Border color. This branch draws through a wrapper
                    // around e.Graphics that is disposed after the line.
                    using (var graphics = new GdiGraphics(e.Graphics, false))
                    {
                        painter.DrawLine(graphics, new Point(0, 0), new Point(0, this.Height), PainterColors.Border);
                    }
                }
                else
                {
                    // The Border color is resolved to a concrete foreground color and drawn with a
                    // short-lived pen.
                    var color = painter.GetForeground(PainterColors.Border);
                    using (var pen = new Pen(color))
                    {
                        e.Graphics.DrawLine(pen, new Point(0, 0), new Point(0, this.Height));
                    }
                }
            } 
        }

        #endregion

        #region SetPainter

        public void SetPainterAppearance(IAppearance appearance)
        {
            // The new painter is built before the old one is disposed, so an unsupported
            // appearance throws and leaves the current painter in place. An appearance that
            // implements both interfaces gets a ConfigPainter.
            PainterBase tmp = painter;

            if (appearance is IConfigAppearance)
            {
                painter = new ConfigPainter(appearance as IConfigAppearance);
            }
            else if (appearance is IContentAppearance)
            {
                painter = new ContentPainter(appearance as IContentAppearance);
            }
            else
            {
                throw new ArgumentException("Must be IConfigAppearance or IContentAppearance", "appearance");
            }

            if (tmp != null)
            {
                tmp.Dispose();
            }
        }
        #endregion

        #region Public Get Controls Size Method

        /// <summary>
        /// This function return a size struct that indicated the width and height of the displayed text if the control was the same size and used the same font
        /// </summary>
        public static Size GetTextSize(Control control, string value)
        {
            int lines = 0;
            // Overload that discards the line count.
            return GetTextSize(control, value, out lines);
        }

        /// <summary>
        /// This function return a size struct that indicated the width and height of the displayed text if the control was the same size and used the same font
        /// </summary>
        /// <param name="lines">return lines count</param>
        public static Size GetTextSize(Control control, string value, out int lines)
        {
            // Size.Empty is returned if measuring throws, and the failure is only logged.
            Size size = Size.Empty;
            Graphics g = control.CreateGraphics();

            lines = 0;

            try
            {
                StringFormat stringFormat = StringFormat.GenericDefault;
                stringFormat.Trimming = StringTrimming.None;
                stringFormat.Alignment = StringAlignment.Near;
                // FitBlackBox lets glyphs overhang the layout rectangle, and MeasureTrailingSpaces
                // counts trailing spaces in the measured width.
                stringFormat.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces;

                int charactersFitted = 0;
                // The layout width is the control width minus 4 and the height is unbounded, so
                // text wraps at that width. For example, a 104-pixel label wraps at 100 pixels.
                // The lines output receives the number of laid-out lines.
                SizeF sizeF = g.MeasureString(value, control.Font, new SizeF(control.Width - 4, float.PositiveInfinity), stringFormat, out charactersFitted, out lines);
                size = new Size(FloatToInt(sizeF.Width), FloatToInt(sizeF.Height));
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
            finally
            {
                // Disposed in finally, so the Graphics created above is released whether or not
                // measuring succeeds.
                g.Dispose();
            }
            return size;
        }

        /// <summary>
        /// Rounds up, so a measured height of 30.2 becomes 31 and the last pixel row of text is not
        /// clipped.
        /// </summary>
        private static int FloatToInt(float value)
        {
            return (int)Math.Ceiling(value);
        }
        #endregion
    }
}
