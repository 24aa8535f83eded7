/*
 * Shows a fixed-height, scrollable list of the .NET named colors, five rows at a time, each row a
 * swatch plus the color's name, and lets the user pick one by clicking. The sorted color table is
 * built once in the static constructor. Each instance copies it into its own colors array,
 * optionally appends Transparent, and resets the scroll bar and selection. Painting, hit testing
 * and EnsureVisible all convert between a visible row (0 to 4) and an array index by adding
 * ScrollValue. Selection changes go through SelectedIndex, which scrolls the row into view,
 * repaints and raises SelectedColorChanged; a left double-click raises ColorDoubleClicked with the
 * selected color.
 */
namespace MarketManager.Ui.Look.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Raldator.Util;

    public class KnownColorsControl : UserControl
    {
        /// <summary>
        /// Pixel gap around swatches and between rows; with colorHeight it gives a row pitch of 21
        /// pixels.
        /// </summary>
        private const int margin = 5;
        private const int colorHeight = 16;
        /// <summary>
        /// Number of rows painted at once; OnPaint always draws exactly this many, so the colors
        /// array must hold at least this many entries.
        /// </summary>
        private const int colorsVisible = 5;
        /// <summary>
        /// Side length of one checker square in the transparent pattern; the full texture tile is
        /// twice this size.
        /// </summary>
        private const int transparentTextureSize = 5;
        /// <summary>
        /// Shared by all instances and filled once by the static constructor.
        /// </summary>
        private static Color[] allColors;
        private static TextureBrush transparentBrush;
        /// <summary>
        /// Per-instance list actually shown: allColors, plus Transparent at the end when
        /// ShowTransparent is set. InitializeColors rebuilds it.
        /// </summary>
        private Color[] colors;
        private Infragistics.Win.UltraWinScrollBar.UltraScrollBar scrollBar;

        /// <summary>
        /// Orders by IsGray first, where false sorts before true, so chromatic colors come first
        /// and the grays form a block at the end. Within each block colors sort by hue (0 to 360)
        /// and then by brightness. System colors and any color with alpha below 255 are dropped, so
        /// Transparent appears only through ShowTransparent.
        /// </summary>
        static KnownColorsControl()
        {
            // Cache list of all known colors, sorted by:
            //  - Color
            //  - Hue
            //  - Brightness
            allColors = ((KnownColor[])Enum.GetValues(typeof(KnownColor)))
                .Select(kc => Color.FromKnownColor(kc))

                // Exclude system colors and transparent colors.
                .Where(c => !c.IsSystemColor && c.A == 255)

                // Group colors by gray-scale.
                .OrderBy(c => IsGray(c))

                // Sort colors within group by color hue.
                .ThenBy(c => c.GetHue())

                // Sort colors inside each group by brightness.
                .ThenBy(c => c.GetBrightness())
                .ToArray();
        }

        private Color borderColor = Color.Black;
        private Color selectionBackColor = Color.White;
        private Color selectionForeColor = Color.Black;
        private bool showTransparent = false;
        /// <summary>
        /// Index into colors, or -1 for no selection.
        /// </summary>
        private int selectedIndex = -1;

        private IContainer components = null;

        /// <summary>
        /// InitializeColors must run after InitializeComponent because it configures scrollBar,
        /// which InitializeComponent creates.
        /// </summary>
        public KnownColorsControl()
        {
            // Hint: Always call InitializeComponent() first to ensure designer support.
            InitializeComponent();

            // Hint: We can't call 'this.Font' before 'InitializeComponent()'.

            InitializeColors();
        }

        public event EventDelegate<KnownColorsControl, Color?> SelectedColorChanged;

        /// <summary>
        /// Sends the current SelectedColor, which is null when nothing is selected.
        /// </summary>
        private void OnSelectedColorChanged()
        {
            if (this.SelectedColorChanged != null)
            {
                this.SelectedColorChanged(this, this.SelectedColor);
            }
        }

        public event EventDelegate<KnownColorsControl, Color> ColorDoubleClicked;

        /// <summary>
        /// Handlers receive only the color, not its index.
        /// </summary>
        private void OnColorDoubleClicked(Color color)
        {
            if (this.ColorDoubleClicked != null)
            {
                this.ColorDoubleClicked(this, color);
            }
        }

        /// <summary>
        /// Lazily builds a 10 by 10 checkerboard tile, white with light gray squares in the
        /// top-left and bottom-right quarters, and caches it in a static field so all instances
        /// share one brush. Callers must reset its transform before use, as PaintColor does.
        /// </summary>
        private static TextureBrush TransparentBrush
        {
            get
            {
                if (KnownColorsControl.transparentBrush == null)
                {
                    int transparentTextureSize = KnownColorsControl.transparentTextureSize;
                    int size = 2 * transparentTextureSize;
                    var bitmap = new Bitmap(size, size);
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        using (Brush backBrush = new SolidBrush(Color.White))
                        {
                            graphics.FillRectangle(backBrush, new Rectangle(0, 0, size, size));
                        }

                        using (Brush foreBrush = new SolidBrush(Color.FromArgb(223, 223, 223)))
                        {
                            graphics.FillRectangle(foreBrush, new Rectangle(0, 0, transparentTextureSize, transparentTextureSize));
                            graphics.FillRectangle(foreBrush, new Rectangle(transparentTextureSize, transparentTextureSize, transparentTextureSize, transparentTextureSize));
                        }
                    }

                    KnownColorsControl.transparentBrush = new TextureBrush(bitmap);
                }

                return KnownColorsControl.transparentBrush;
            }
        }

        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }

            set
            {
                this.borderColor = value;
                this.Invalidate();
            }
        }

        public Color SelectionBackColor
        {
            get
            {
                return this.selectionBackColor;
            }

            set
            {
                this.selectionBackColor = value;
                this.Invalidate();
            }
        }

        public Color SelectionForeColor
        {
            get
            {
                return this.selectionForeColor;
            }

            set
            {
                this.selectionForeColor = value;
                this.Invalidate();
            }
        }

        public bool ShowTransparent
        {
            get
            {
                return this.showTransparent;
            }

            // Changing this rebuilds the list, which resets scrolling and clears the selection,
            // raising SelectedColorChanged if something was selected. Setting the same value does
            // nothing.
            set
            {
                if (value != this.showTransparent)
                {
                    this.showTransparent = value;
                    this.InitializeColors();
                }
            }
        }

        /// <summary>
        /// Index of the topmost visible color. The raw scroll bar value can reach colors.Length -
        /// 1, so it is clamped to keep a full page of five rows filled: with 140 colors the top
        /// index never exceeds 135.
        /// </summary>
        private int ScrollValue
        {
            get
            {
                return Math.Min(this.scrollBar.Value, Math.Max(0, this.colors.Length - KnownColorsControl.colorsVisible));
            }
        }

        private int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }

            // Acts only on a real change: it scrolls the new index into view, repaints and raises
            // SelectedColorChanged. Setting -1 clears the selection without scrolling.
            set
            {
                if (value != this.selectedIndex)
                {
                    this.selectedIndex = value;
                    this.EnsureVisible(this.selectedIndex);
                    this.Invalidate();
                    this.OnSelectedColorChanged();
                }
            }
        }

        public Color? SelectedColor
        {
            get
            {
                if (this.selectedIndex >= 0)
                {
                    return this.colors[this.selectedIndex];
                }

                return null;
            }

            // Matches by ARGB value rather than Color equality, so an unnamed Color.FromArgb(255,
            // 0, 0) selects the Red entry. Null, or a color not in the list, clears the selection.
            set
            {
                if (value != null)
                {
                    int argb = ((Color)value).ToArgb();
                    for (int i = 0; i < this.colors.Length; ++i)
                    {
                        if (this.colors[i].ToArgb() == argb)
                        {
                            this.SelectedIndex = i;
                            return;
                        }
                    }
                }

                this.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// True for pure grays, including black and white, where all three channels are equal.
        /// </summary>
        private static bool IsGray(Color color)
        {
            return color.R == color.G && color.G == color.B;
        }

        private void InitializeScrollBar()
        {
            this.scrollBar.Minimum = 0;
            // Maximum is the last array index; ScrollValue clamps the effective value so the last
            // page is never partly empty.
            this.scrollBar.Maximum = this.colors.Length - 1;
            this.scrollBar.LargeChange = KnownColorsControl.colorsVisible;
            this.scrollBar.SmallChange = 1;
            this.scrollBar.Value = 0;
        }

        private void InitializeColors()
        {
            var colorList = new List<Color>(KnownColorsControl.allColors);
            if (this.showTransparent)
            {
                colorList.Add(Color.Transparent);
            }

            this.colors = colorList.ToArray();
            this.InitializeScrollBar();
            // Resetting the selection here also raises SelectedColorChanged when a selection
            // existed.
            this.SelectedIndex = -1;
            this.Invalidate();
        }

        /// <summary>
        /// Maps a point to a visible row 0 to 4, not to an array index; callers add ScrollValue.
        /// Points over the scroll bar or below the fifth row return false. The divisor 21 equals
        /// colorHeight plus margin, so Y = 47 gives row 2.
        /// </summary>
        private bool TryGetIndex(Point location, out int index)
        {
            index = -1;

            if (location.X < this.scrollBar.Left)
            {
                index = location.Y / 21;                
                if (index >= KnownColorsControl.colorsVisible)
                {
                    index = -1;
                }
            }

            return index > -1;
        }

        /// <summary>
        /// Transparent is drawn as the checkerboard. The shared brush's transform is reset, then
        /// shifted by the rectangle position modulo the square size plus one, so the pattern lines
        /// up with the swatch; X = 5 gives an offset of 1. Other colors use a solid brush.
        /// </summary>
        private void PaintColor(Graphics graphics, Rectangle rectangle, Color color)
        {
            if (color == Color.Transparent)
            {
                TextureBrush brush = KnownColorsControl.TransparentBrush;
                int size = KnownColorsControl.transparentTextureSize;
                int offsetX = (rectangle.X % size) + 1;
                int offsetY = (rectangle.Y % size) + 1;
                brush.ResetTransform();
                brush.TranslateTransform(offsetX, offsetY);
                graphics.FillRectangle(brush, rectangle);
            }
            else
            {
                using (Brush brush = new SolidBrush(color))
                {
                    graphics.FillRectangle(brush, rectangle);
                }
            }
        }

        /// <summary>
        /// Draws visible row index as a 16 by 16 swatch at the left margin, at y = 5 + index * 21
        /// (row 2 at y = 47), followed by the color name in the space ending margin pixels left of
        /// the scroll bar.
        /// </summary>
        private void PaintColor(Graphics graphics, int index)
        {
            int realIndex = index + this.ScrollValue;
            Color color = this.colors[realIndex];
            int stepHeight = KnownColorsControl.colorHeight + KnownColorsControl.margin;
            Rectangle rec = this.ClientRectangle;
            int x = rec.X + KnownColorsControl.margin;
            int y = rec.Y + KnownColorsControl.margin + (index * stepHeight);

            var texRec = new Rectangle(x, y, KnownColorsControl.colorHeight, KnownColorsControl.colorHeight);

            x = texRec.Right + KnownColorsControl.margin;
            int width = this.scrollBar.Left - texRec.Right - (2 * KnownColorsControl.margin);
            var txtRec = new Rectangle(x, y, width, KnownColorsControl.colorHeight);

            Color foreColor = this.ForeColor;
            if (this.selectedIndex == realIndex)
            {
                using (Brush backBrush = new SolidBrush(this.selectionBackColor))
                {
                    // The highlight spans swatch and text. It grows by 2 pixels on each side plus
                    // one more on the right and bottom, because DrawRectangle paints one pixel
                    // past the swatch's width and height.
                    var selRec = new Rectangle(texRec.X, texRec.Y, txtRec.Right - texRec.X, texRec.Height);
                    selRec.Inflate(2, 2);
                    selRec.Width += 1;
                    selRec.Height += 1;
                    graphics.FillRectangle(backBrush, selRec);
                }

                foreColor = this.selectionForeColor;
            }

            this.PaintColor(graphics, texRec, color);

            using (var pen = new Pen(this.borderColor))
            {
                graphics.DrawRectangle(pen, texRec);
            }

            using (Brush brush = new SolidBrush(foreColor))
            {
                // Centers the text in the 16-pixel row: a font height of 13.6 gives floor(1.2) = 1
                // pixel of offset. A taller font gives a negative value and no shift.
                int verticalOffset = (int)Math.Floor((txtRec.Height - this.Font.GetHeight(graphics)) / 2f);
                if (verticalOffset > 0)
                {
                    txtRec.Y += verticalOffset;
                    txtRec.Height -= verticalOffset;
                }

                graphics.DrawString(color.Name, this.Font, brush, txtRec, StringFormat.GenericTypographic);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Nothing to do here.
            // Preventing call to base to avoid flickering.
        }

        /// <summary>
        /// The background is filled here because OnPaintBackground does nothing; together with
        /// DoubleBuffered, this paints everything in one pass.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rec;

            rec = this.ClientRectangle;
            using (Brush backBrush = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(backBrush, rec);
            }

            for (int i = 0; i < KnownColorsControl.colorsVisible; ++i)
            {
                this.PaintColor(e.Graphics, i);
            }

            using (var pen = new Pen(this.borderColor))
            {
                // Shrinks by one so the right and bottom lines of the outer border land inside the
                // client area.
                rec.Width -= 1;
                rec.Height -= 1;
                e.Graphics.DrawRectangle(pen, rec);
            }
        }

        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        private void scrollBar_ValueChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Scrolls only when index lies outside the visible window from scrollValue to scrollValue
        /// + 4, and then puts it at the top. The value is clamped to Maximum here and further
        /// clamped to the last full page by ScrollValue. Example: top at 10 and index 20 gives 10
        /// &lt;= 15, so the value becomes 20.
        /// </summary>
        private void EnsureVisible(int index)
        {
            if (index > -1)
            {
                int scrollValue = this.ScrollValue;
                if (scrollValue <= (index - KnownColorsControl.colorsVisible) || scrollValue > index)
                {
                    if (index > this.scrollBar.Maximum)
                    {
                        index = this.scrollBar.Maximum;
                    }

                    this.scrollBar.Value = index;
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                int index;
                if (this.TryGetIndex(e.Location, out index))
                {
                    // Converts the clicked visible row into an array index.
                    this.SelectedIndex = this.ScrollValue + index;
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            // Uses the current selection rather than hit testing the double-click position, so the
            // event fires only while some color is selected.
            Color? color = this.SelectedColor;
            if (color != null && (e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                this.OnColorDoubleClicked((Color)color);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixes the control at 121 by 111 pixels. The scroll bar is anchored to the right, and its
        /// Left edge bounds both the text area and hit testing.
        /// </summary>
        private void InitializeComponent()
        {
            this.scrollBar = new Infragistics.Win.UltraWinScrollBar.UltraScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.scrollBar)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollBar
            // 
            this.scrollBar.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right)));
            this.scrollBar.Location = new System.Drawing.Point(104, 1);
            this.scrollBar.Name = "scrollBar";
            this.scrollBar.TabStop = true;
            this.scrollBar.NonAutoSize = new System.Drawing.Size(16, 109);
            this.scrollBar.ScrollBarInfo.Enabled = true;
            this.scrollBar.ScrollBarInfo.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.scrollBar.ScrollBarInfo.SetFocusOnClick = true;
            this.scrollBar.Size = new System.Drawing.Size(16, 109);
            this.scrollBar.TabIndex = 0;
            this.scrollBar.Scroll += new ScrollEventHandler(this.scrollBar_Scroll);
            this.scrollBar.ValueChanged += new EventHandler(this.scrollBar_ValueChanged);
            // 
            // KnownColorsControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.scrollBar);
            this.DoubleBuffered = true;
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.MaximumSize = new Size(121, 111);
            this.MinimumSize = new Size(121, 111);
            this.Name = "KnownColorsControl";
            this.Size = new Size(121, 111);
            ((System.ComponentModel.ISupportInitialize)(this.scrollBar)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
