/*
 * Shows a 5-column, 4-row grid of recently used colors, lets the user select one by clicking, and
 * persists the list in the application settings. The constructor loads the twenty slots from a '|'
 * separated string of ARGB integers. It falls back to a fixed default palette when there are no
 * settings, the string is empty or parsing fails. Insert puts a new color at the front, shifts
 * older ones back, drops the last and writes the list straight back to settings. GetRectangle,
 * TryGetIndex and OnPaint share the grid geometry: 20-pixel cells on a 25-pixel pitch with a
 * 5-pixel margin.
 */
namespace MarketManager.Ui.Look.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    using Raldator.Util;

    using MarketManager.Core;

    public class RecentColorsControl : UserControl
    {
        private const string traceClassId = "RecentColorsControl";

        /// <summary>
        /// Key under which the list is stored; red then yellow would be stored as "-65536|-256".
        /// </summary>
        private const string settingsKey = "RECENT_COLORS";
        private const char separator = '|';

        private const int rowCount = 4;
        private const int columnCount = 5;
        private const int margin = 5;
        private const int size = 20;

        /// <summary>
        /// Holds twenty slots stored row by row, with index = column + row * 5. Unfilled slots keep
        /// default(Color), which is Color.Empty.
        /// </summary>
        private Color[] colors = new Color[columnCount * rowCount];
        private Color borderColor = Color.Black;
        private Color selectionBackColor = Color.White;
        private Color selectionForeColor = Color.Black;
        private int selectedIndex = -1;

        private IContainer components = null;

        /// <summary>
        /// The colors are loaded only here; later changes to the stored setting are not reread by
        /// an existing control.
        /// </summary>
        public RecentColorsControl()
        {
            // Hint: Always call InitializeComponent() first to ensure designer support.
            InitializeComponent();

            // Hint: We can't call 'this.Font' before 'InitializeComponent()'.

            this.ReadSettings();
        }

        public event EventDelegate<RecentColorsControl, Color?> SelectedColorChanged;

        private void OnSelectedColorChanged()
        {
            if (this.SelectedColorChanged != null)
            {
                this.SelectedColorChanged(this, this.SelectedColor);
            }
        }

        public event EventDelegate<RecentColorsControl, Color> ColorDoubleClicked;

        private void OnColorDoubleClicked(Color color)
        {
            if (this.ColorDoubleClicked != null)
            {
                this.ColorDoubleClicked(this, color);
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

        private int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }

            set
            {
                // No scrolling is involved; the setter only repaints and raises
                // SelectedColorChanged when the index actually changes.
                if (value != this.selectedIndex)
                {
                    this.selectedIndex = value;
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

            // Matches by ARGB value. When the same color sits in several slots, the first one is
            // selected; null or an unknown color clears the selection.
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
        /// Fills exactly twenty slots row by row: primaries, intermediate hues, darker versions,
        /// then a gray ramp from white to black. The trailing loop pads any further slots with
        /// black.
        /// </summary>
        private void SetDefaultColors()
        {
            int i = 0;

            this.colors[i++] = Color.FromArgb(255, 0, 0);
            this.colors[i++] = Color.FromArgb(255, 255, 0);
            this.colors[i++] = Color.FromArgb(0, 255, 0);
            this.colors[i++] = Color.FromArgb(0, 255, 255);
            this.colors[i++] = Color.FromArgb(0, 0, 255);

            this.colors[i++] = Color.FromArgb(255, 128, 0);
            this.colors[i++] = Color.FromArgb(128, 255, 0);
            this.colors[i++] = Color.FromArgb(255, 0, 255);
            this.colors[i++] = Color.FromArgb(0, 128, 255);
            this.colors[i++] = Color.FromArgb(0, 255, 128);

            this.colors[i++] = Color.FromArgb(128, 0, 0);
            this.colors[i++] = Color.FromArgb(128, 128, 0);
            this.colors[i++] = Color.FromArgb(0, 128, 0);
            this.colors[i++] = Color.FromArgb(0, 128, 128);
            this.colors[i++] = Color.FromArgb(0, 0, 128);

            this.colors[i++] = Color.FromArgb(255, 255, 255);
            this.colors[i++] = Color.FromArgb(192, 192, 192);
            this.colors[i++] = Color.FromArgb(96, 96, 96);
            this.colors[i++] = Color.FromArgb(32, 32, 32);
            this.colors[i++] = Color.FromArgb(0, 0, 0);

            while (i < this.colors.Length)
            {
                this.colors[i++] = Color.Black;
            }
        }

        /// <summary>
        /// A successful parse returns early and skips the defaults. If fewer than twenty values are
        /// stored, the remaining slots keep their previous content, and values beyond twenty are
        /// ignored. Any parse error, even after some slots were written, is logged, and the full
        /// default palette then overwrites every slot.
        /// </summary>
        private void ReadSettings()
        {
            Settings settings = AppUtils.Settings;
            if (settings != null)
            {
                string text = settings.GetString(RecentColorsControl.settingsKey, null);
                if (!string.IsNullOrEmpty(text))
                {
                    try
                    {
                        int index = 0;
                        foreach (Color color in
                            text.Split(RecentColorsControl.separator)
                            .Select(s => Color.FromArgb(int.Parse(s, CultureInfo.InvariantCulture)))
                            .Where(c => c != Color.Empty))
                        {
                            this.colors[index] = color;
                            if (++index >= this.colors.Length)
                            {
                                break;
                            }
                        }

                        return;
                    }
                    catch (Exception exception)
                    {
                        AppUtils.Logger.Error(string.Format("Lesen der zuletzt verwendeten Farben fehlgeschlagen. Exception: {0}", exception));
                    }
                }
            }

            this.SetDefaultColors();
        }

        private void WriteSettings()
        {
            Settings settings = AppUtils.Settings;
            if (settings != null)
            {
                // Stores every slot that is not Color.Empty in array order, using the invariant
                // culture to match ReadSettings. Nothing is written when there is no settings
                // object.
                settings[RecentColorsControl.settingsKey] = string.Join(RecentColorsControl.separator.ToString(), this.colors.Where(c => c != Color.Empty).Select(c => c.ToArgb().ToString(CultureInfo.InvariantCulture)).ToArray());
            }
        }

        /// <summary>
        /// Cell (2, 1) starts at (5 + 2 * 25, 5 + 1 * 25) = (55, 30) and is 20 pixels square.
        /// </summary>
        private Rectangle GetRectangle(int x, int y)
        {
            return new Rectangle(RecentColorsControl.margin + (x * (RecentColorsControl.size + RecentColorsControl.margin)), RecentColorsControl.margin + y * (RecentColorsControl.size + RecentColorsControl.margin), RecentColorsControl.size, RecentColorsControl.size);
        }

        /// <summary>
        /// Index 7 maps to column 2, row 1.
        /// </summary>
        private Rectangle GetRectangle(int index)
        {
            int i = index % RecentColorsControl.columnCount;
            int ii = index / RecentColorsControl.columnCount;

            return this.GetRectangle(i, ii);
        }

        /// <summary>
        /// Finds the cell by dividing by the 25-pixel pitch, then uses Contains to reject points in
        /// the gaps. X = 52 gives column 2, but that cell starts at 55, so there is no hit.
        /// </summary>
        private bool TryGetIndex(Point location, out int index)
        {
            index = -1;

            int i = location.X / (size + margin);
            int ii = location.Y / (size + margin);

            if (i < RecentColorsControl.columnCount && ii < RecentColorsControl.rowCount && this.GetRectangle(i, ii).Contains(location))
            {
                index = i + (ii * RecentColorsControl.columnCount);
            }

            return index > -1;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Nothing to do here.
            // Preventing call to base to avoid flickering.
        }

        /// <summary>
        /// Loops over columns, then rows, but computes the row-major slot index, so drawing order
        /// does not matter. The highlight is drawn first and the swatch over it, leaving a frame of
        /// the selection color.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush backBrush = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(backBrush, this.ClientRectangle);
            }

            using (var pen = new Pen(this.borderColor))
            {
                int index;
                Color color;
                Rectangle rec;

                for (int x = 0; x < RecentColorsControl.columnCount; ++x)
                {
                    for (int y = 0; y < RecentColorsControl.rowCount; ++y)
                    {
                        index = x + (y * RecentColorsControl.columnCount);
                        color = this.colors[index];

                        rec = this.GetRectangle(x, y);

                        if (index == this.selectedIndex)
                        {
                            using (Brush backBrush = new SolidBrush(this.selectionBackColor))
                            {
                                var frameRec = rec;
                                // Grows by 2 pixels on each side plus one more on the right and
                                // bottom, to cover the border that DrawRectangle paints past the
                                // swatch.
                                frameRec.Inflate(2, 2);
                                frameRec.Width += 1;
                                frameRec.Height += 1;
                                e.Graphics.FillRectangle(backBrush, frameRec);
                            }
                        }

                        using (Brush brush = new SolidBrush(color))
                        {
                            e.Graphics.FillRectangle(brush, rec);
                        }

                        e.Graphics.DrawRectangle(pen, rec);
                    }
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
                    this.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Hit tests the double-click position itself, so the event fires for any cell, whether or
        /// not it is selected.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                int index;
                if (this.TryGetIndex(e.Location, out index))
                {
                    this.OnColorDoubleClicked(this.colors[index]);
                }
            }
        }

        /// <summary>
        /// Adds only colors whose ARGB value is not already in the list; a color already present
        /// keeps its place. Inserting blue into [red, green, ...] gives [blue, red, green, ...] and
        /// drops the last slot. The selected index is not adjusted, so it then points at whatever
        /// color moved into that slot.
        /// </summary>
        public void Insert(Color color)
        {
            int argb = color.ToArgb();
            if (this.colors.FirstOrDefault(c => c.ToArgb() == argb) == Color.Empty)
            {
                for (int index = this.colors.Length - 2; index >= 0; --index)
                {
                    this.colors[index + 1] = this.colors[index];
                }

                this.colors[0] = color;
                this.WriteSettings();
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
        /// Fixes the size at 130 by 109: five 25-pixel columns plus the 5-pixel margin give exactly
        /// 130.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RecentColorsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.DoubleBuffered = true;
            this.MaximumSize = new System.Drawing.Size(130, 109);
            this.MinimumSize = new System.Drawing.Size(130, 109);
            this.Name = "RecentColorsControl";
            this.Size = new System.Drawing.Size(130, 109);
            this.ResumeLayout(false);
        }
    }
}
