/*
 * Keeps a single color in sync across a hue/saturation picker, a lightness bar, and RGB and HSL
 * numeric editors, and shows it as a bordered swatch. Any input, whether from an editor, a picker
 * or the Color property, goes through SetColor, which stores the color and pushes it back into
 * every input. While it does that, a flag mutes the input handlers so the updates do not loop
 * back. ColorChanged is raised by the timer after edits pause, not on every step. Double-clicking
 * the swatch raises ColorDoubleClicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Util;
using Infragistics.Win;

namespace MarketManager.Ui.Look.Controls
{
    public partial class ColorEditor : UserControl
    {
        private Color color;
        /// <summary>
        /// True only while SetColor writes into the pickers and editors; every input handler checks
        /// it so those writes do not call SetColor again.
        /// </summary>
        private bool eventHandlersDisabled = false;
        private LightnessControl lightnessControl;
        private HueAndSaturationControl hueAndSaturationControl;
        private Label labelR;
        private System.Windows.Forms.Timer timer;
        private Label labelG;
        private Label labelB;
        private Label labelH;
        private Label labelS;
        private Label labelL;
        /// <summary>
        /// Outline color OnPaint draws around the swatch.
        /// </summary>
        private Color borderColor = Color.Black;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valueR;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valueG;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valueB;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valueH;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valueS;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor valueL;

        public ColorEditor()
        {
            //
            // Required for Win Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Raised from timer_Tick rather than from SetColor, so a quick run of edits produces one
        /// event carrying the final color.
        /// </summary>
        public event EventDelegate<ColorEditor, Color> ColorChanged;
        private void OnColorChanged()
        {
            if (ColorChanged != null)
            {
                ColorChanged(this, Color);
            }
        }

        public event EventDelegate<ColorEditor, Color> ColorDoubleClicked;
        private void OnColorDoubleClicked()
        {
            if (ColorDoubleClicked != null)
            {
                ColorDoubleClicked(this, Color);
            }
        }

        /// <summary>
        /// Passes the new back color to both pickers so they match the editor.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            hueAndSaturationControl.BackColor = BackColor;
            lightnessControl.BackColor = BackColor;
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            hueAndSaturationControl.ForeColor = ForeColor;
            lightnessControl.ForeColor = ForeColor;
            base.OnForeColorChanged(e);
        }

        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        [
        System.ComponentModel.Browsable(false),
        System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)
        ]
        public Color Color
        {
            set
            {
                SetColor(value);
            }
            get
            {
                return color;
            }
        }

        /// <summary>
        /// Swatch area below the hue/saturation picker, to the left of the R and H editors; shared
        /// by OnPaint and the double-click hit test.
        /// </summary>
        private Rectangle ColorRectangle
        {
            get
            {
                return new Rectangle(5, 164, 40, 51);
            }
        }

        private void SetColor(Color value)
        {
            // An equal color returns at once, so the timer is not restarted and nothing is
            // redrawn.
            if (value != Color)
            {
                // Stopping and then starting the timer restarts its interval, so ColorChanged
                // waits until no change has arrived for one full tick.
                timer.Stop();

                color = value;

                eventHandlersDisabled = true;

                // Hue is truncated, not rounded: a hue of 120.7 becomes 120.
                int hue = (int)(value.GetHue());
                hueAndSaturationControl.Hue = hue;
                hueAndSaturationControl.Saturation = value.GetSaturation();

                lightnessControl.Hue = hue;
                // The lightness bar always gets full saturation, whatever the color's own
                // saturation is.
                lightnessControl.Saturation = 1.0f;
                lightnessControl.Lightness = value.GetBrightness();

                valueR.Value = value.R;
                valueG.Value = value.G;
                valueB.Value = value.B;

                valueH.Value = hue;
                // Fractions become whole percents with rounding: a saturation of 0.456 shows as
                // 46.
                valueS.Value = (int)Math.Round(value.GetSaturation() * 100.0f);
                valueL.Value = (int)Math.Round(value.GetBrightness() * 100.0f);

                eventHandlersDisabled = false;

                Invalidate(ColorRectangle);

                timer.Start();
            }
        }

        private void valueRGB_ValueChanged(object sender, EventArgs e)
        {
            if (!eventHandlersDisabled)
            {
                // A change to any one of R, G or B builds the color from all three editors'
                // current values.
                SetColor(Color.FromArgb((int)valueR.Value, (int)valueG.Value, (int)valueB.Value));
            }
        }

        private void valueHSL_ValueChanged(object sender, EventArgs e)
        {
            if (!eventHandlersDisabled)
            {
                // Percents turn back into fractions: S = 50 and L = 25 give 0.5 and 0.25.
                SetColor(HSLColor.FromHSL((int)valueH.Value, (int)valueS.Value / 100.0f, (int)valueL.Value / 100.0f));
            }
        }

        /// <summary>
        /// Shared by the three picker handlers, which rebuild the color from both pickers' current
        /// hue, saturation and lightness.
        /// </summary>
        private void VisualInputChanged()
        {
            if (!eventHandlersDisabled)
            {
                SetColor(HSLColor.FromHSL(hueAndSaturationControl.Hue, hueAndSaturationControl.Saturation, lightnessControl.Lightness));
            }
        }

        private void hueAndSaturationControl_HueChanged(HueAndSaturationControl sender, int hue)
        {
            VisualInputChanged();
        }

        private void hueAndSaturationControl_SaturationChanged(HueAndSaturationControl sender, float saturation)
        {
            VisualInputChanged();
        }

        private void lightnessControl_LightnessChanged(LightnessControl sender, float lightness)
        {
            VisualInputChanged();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the event fires once per pause, not again on every interval.
            timer.Stop();
            OnColorChanged();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rect = ColorRectangle;
            using (Brush brush = new System.Drawing.SolidBrush(Color))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
            using (Pen pen = new System.Drawing.Pen(borderColor))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Only a left-button double-click inside the swatch counts; clicks anywhere else on
            // the control are ignored.
            if (e.Button == MouseButtons.Left)
            {
                if (ColorRectangle.Contains(e.Location))
                {
                    OnColorDoubleClicked();
                }
            }
        }
    }
}
