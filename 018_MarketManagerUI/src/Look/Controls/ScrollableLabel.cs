/*
 * Shows wrapping text in a scrollable panel, with the inner label sized to the text as measured at
 * the control's width. When the text is taller than the allowed height, it is measured again
 * narrower to leave room for a vertical scroll bar. The fromTextChange flag marks measurements
 * caused by new text or a new font; those compare against MaxHeight rather than Height, can raise
 * OnTextSizeChanged, and suppress the remeasure from OnSizeChanged. Painting goes through the
 * panel normally, or straight onto this control's window with GDI when buffering is turned off.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.Core;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look.Controls;

using Raldator.Util;

namespace MarketManager.Ui.Look.Controls
{
    public partial class ScrollableLabel : UserControl, IBufferedGraphicsControl
    {
        public ScrollableLabel()
        {
            // Handlers are attached only after InitializeComponent, since the child controls do
            // not exist before it; both forward to this control's DoubleClick so a double-click on
            // the label or the panel reaches subscribers.
            InitializeComponent();
            gdiLabel.DoubleClick += gdiLabel_DoubleClick;
            ultraPanel1.ClientArea.DoubleClick += ClientArea_DoubleClick;
        }

        public override string Text
        {
            get
            {
                return gdiLabel.Text;
            }
            set
            {
                // The flag is cleared again once the text is assigned. The TextChanged handler sets
                // it itself while it measures the new text against MaxHeight.
                fromTextChange = true;
                gdiLabel.Text = value;
                fromTextChange = false;
            }
        }

        /// <summary>
        /// With the default of -1, any height measured for a text or font change counts as too
        /// tall, so the scroll bar allowance is always taken until MaxHeight is set.
        /// </summary>
        private int maxHeight = -1;
        public int MaxHeight
        {
            get
            {
                return maxHeight;
            }
            set
            {
                maxHeight = value;
                CheckSize();
            }
        }

        private bool fromTextChange = false;

        private Color borderColor = Color.Empty;
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                ultraPanel1.Appearance.BorderColor = borderColor;
                // An empty colour turns the panel border off.
                ultraPanel1.BorderStyle = (borderColor != Color.Empty)
                    ? Infragistics.Win.UIElementBorderStyle.Solid
                    : Infragistics.Win.UIElementBorderStyle.None;
            }
        }

        private void ClientArea_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        private void gdiLabel_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                gdiLabel.Font = Font;
                // The view scrolls back to the top and the label returns to the origin before
                // remeasuring, because the new font can change the text's size; the remeasure runs
                // as a text change, so MaxHeight applies and OnTextSizeChanged can fire.
                ultraPanel1.VerticalScrollProperties.Value = 0;
                gdiLabel.Location = new Point(0, 0);
                fromTextChange = true;
                CheckSize();
                fromTextChange = false;
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Color.Empty is ignored, leaving the current colour on this control and its
                // children.
                if (value != Color.Empty)
                {
                    base.BackColor = value;
                    ultraPanel1.Appearance.BackColor = BackColor;
                    gdiLabel.BackColor = BackColor;
                }
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                if (value != Color.Empty)
                {
                    base.ForeColor = value;
                    gdiLabel.ForeColor = ForeColor;
                }
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // While text is being measured, a resize made by an OnTextSizeChanged subscriber would
            // otherwise start a second measurement, this time against Height instead of MaxHeight.
            if (!fromTextChange)
            {
                CheckSize();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With buffering off the panel is hidden, so the label is painted here directly onto
            // this control's window; its own buffering flag is switched off only for this call and
            // set back to true afterwards.
            if (!useBufferedGdiGraphics)
            {
                using (var paintHelper = new GdiGraphicsHelper(this, e, new GdiGraphics(Graphics.FromHwnd(Handle), true, ClientSize)))
                {
                    gdiLabel.UseBufferedGdiGraphics = useBufferedGdiGraphics;
                    gdiLabel.PaintControl(paintHelper.Graphics, new Rectangle(gdiLabel.Bounds.Location, gdiLabel.Size), new Rectangle(0, 0, Width - 1, Height));
                    gdiLabel.UseBufferedGdiGraphics = true;
                }
            }
            else
            {
                base.OnPaint(e);
            }
        }

        private void ultraLabel1_TextChanged(object sender, EventArgs e)
        {
            fromTextChange = true;
            CheckSize();
            fromTextChange = false;
        }

        public delegate void TextSizeHandler(Size size);

        public event TextSizeHandler OnTextSizeChanged;

        /// <summary>
        /// Measures against the current Height, then sets Height to the label's height plus the
        /// same 2-pixel border that CheckSize allows for.
        /// </summary>
        public void OptimizeSize()
        {
            CheckSize();
            Height = gdiLabel.Height + 2;
        }

        private void CheckSize()
        {
            int border = 2;
            // For example, Width 200 gives 198; if the text then measures 120 high against an
            // allowed 100, it is measured again at 181, the 17 pixels leaving room for the panel's
            // vertical scroll bar.
            int width = Width - border;
            try
            {
                Size size;

                using (GdiGraphics gdiGraphics = gdiLabel.GdiGraphics)
                {
                    using (GdiFont gdiFont = gdiLabel.GdiFont)
                    {
                        gdiGraphics.Font = gdiFont;

                        size = GetTextSizeGdi(gdiGraphics, width, gdiLabel);
                        int height = fromTextChange ? maxHeight : Height;
                        if (size.Height + border > height)
                        {
                            width -= 17;
                            size = GetTextSizeGdi(gdiGraphics, width, gdiLabel);
                        }
                        // The graphics object's font is cleared before the using block disposes
                        // that font.
                        gdiGraphics.Font = null;
                    }
                }

                if (gdiLabel.Size != size)
                {
                    gdiLabel.Size = size;
                    // Subscribers hear only about measurements started by a text or font change,
                    // and only when the label size actually changed.
                    if (OnTextSizeChanged != null && fromTextChange)
                    {
                        OnTextSizeChanged(gdiLabel.Size);
                    }
                }

                gdiLabel.Refresh();
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info(e);
            }
        }

        /// <summary>
        /// Gets the dimensions of a string when drawn with GDI+ 
        /// </summary>
        /// <param name="gdiGraphics">Specifies how to draw using GDI+.</param>
        /// <param name="width">Specifies the maximum width possible for the string</param>
        /// <param name="label">Specifies the label for which the string must be drawn.</param>
        private Size GetTextSizeGdi(GdiGraphics gdiGraphics, int width, ThemeGdiLabel label)
        {
            int horizontalPadding = label.Padding.Horizontal;
            // Padding is taken out of the width before measuring and added back to the result,
            // while 5000 only bounds the layout height; with the label's padding of 2 on each
            // side, a width of 198 is measured at 194 and both dimensions grow by 4.
            GdiRectangle rect = new GdiRectangle(0, 0, width - horizontalPadding, 5000);
            Size size = gdiGraphics.MeasureString(label.Text, rect, new TextOptions(Raldator.Gdi.TextAlignment.NearNear, false, false));

            size.Width += horizontalPadding;
            size.Height = size.Height + label.Padding.Vertical;
            
            return size;
        }

        private bool useBufferedGdiGraphics = true;
        public bool UseBufferedGdiGraphics
        {
            get
            {
                return useBufferedGdiGraphics;
            }
            set
            {
                useBufferedGdiGraphics = value;
                // The panel is shown only while buffering is on; otherwise OnPaint draws the label
                // itself.
                ultraPanel1.Visible = useBufferedGdiGraphics;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The handlers are detached whether or not disposing is true.
            gdiLabel.DoubleClick -= gdiLabel_DoubleClick;
            ultraPanel1.ClientArea.DoubleClick -= ClientArea_DoubleClick;

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ultraPanel1 = new MarketManager.Ui.Scrolling.ScrollableUltraPanel();
            this.gdiLabel = new MarketManager.Ui.Look.Controls.ThemeGdiLabel();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraPanel1
            // 
            this.ultraPanel1.AutoScroll = true;
            this.ultraPanel1.ClientArea.Controls.Add(this.gdiLabel);
            this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraPanel1.Location = new System.Drawing.Point(0, 0);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(150, 150);
            this.ultraPanel1.TabIndex = 0;
            // 
            // gdiLabel
            // 
            this.gdiLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gdiLabel.Location = new System.Drawing.Point(0, 0);
            this.gdiLabel.Name = "ultraLabel1";
            this.gdiLabel.Padding = new System.Windows.Forms.Padding(2);
            this.gdiLabel.Size = new System.Drawing.Size(81, 23);
            this.gdiLabel.TabIndex = 0;
            this.gdiLabel.TextChanged += new System.EventHandler(this.ultraLabel1_TextChanged);
            // 
            // ScrollableLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraPanel1);
            this.Name = "ScrollableLabel";
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
