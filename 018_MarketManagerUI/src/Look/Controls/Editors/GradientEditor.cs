/*
 * Combines a color picker, a gradient type list and an angle box into one Gradient value. Each
 * user edit goes through InputChanged, which builds a Gradient from the three controls and hands
 * it to SetGradient; the Gradient property setter takes the same path from outside. SetGradient
 * writes the value back into the controls with handlers muted and restarts a 250 ms timer, so
 * GradientChanged fires once after edits stop rather than on every change.
 */
namespace MarketManager.Ui.Look.Controls.Editors
{
    using MarketManager.Ui.Look;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Drawing2D;
    using Raldator.Util;

    public partial class GradientEditor : UserControl
    {
        /// <summary>
        /// Set while SetGradient writes into the controls, so their change events do not call
        /// InputChanged again.
        /// </summary>
        private bool eventHandlersDisabled = false;
        private Gradient gradient = Gradient.Empty;

        public GradientEditor()
        {
            this.InitializeComponent();
            // The insertion order fixes the indices that SetGradient selects: None is 0, Linear is
            // 1 and Radial is 2.
            this.comboGradientType.Items.Add(GradientType.None);
            this.comboGradientType.Items.Add(GradientType.Linear);
            this.comboGradientType.Items.Add(GradientType.Radial);
        }

        private void colorEditor_ColorChanged(ColorEditor sender, Color args)
        {
            if (!this.eventHandlersDisabled)
            {
                this.InputChanged();
            }
        }

        private void comboGradientType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.eventHandlersDisabled)
            {
                this.InputChanged();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Gradient Gradient
        {
            get => 
                this.gradient;
            set => 
                this.SetGradient(value);
        }

        public event EventDelegate<GradientEditor, Gradient> GradientChanged;

        private void InputChanged()
        {
            GradientType type = GradientType.None;
            // With nothing selected or None chosen, the result is Gradient.Empty and color and
            // angle are ignored; the angle, 0 to 359 from the designer, is truncated to int.
            if (this.comboGradientType.SelectedIndex > -1)
            {
                type = (GradientType) this.comboGradientType.SelectedItem;
            }
            Gradient gradient = Gradient.Empty;
            if (type != GradientType.None)
            {
                gradient = new Gradient(this.colorEditor.Color, type, (int) this.valueAngle.Value);
            }
            this.SetGradient(gradient);
        }

        private void OnGradientChanged()
        {
            if (this.GradientChanged != null)
            {
                this.GradientChanged.Invoke(this, this.Gradient);
            }
        }

        private void SetGradient(Gradient value)
        {
            // When the value equals the current one, nothing happens, so the timer is not
            // restarted and no event is raised.
            if (value != this.gradient)
            {
                this.timer.Stop();
                this.gradient = value;
                this.eventHandlersDisabled = true;
                if (value.Type == GradientType.None)
                {
                    this.colorEditor.Color = Color.Empty;
                    this.comboGradientType.SelectedIndex = 0;
                    this.valueAngle.Value = 0M;
                }
                else
                {
                    this.colorEditor.Color = value.Color;
                    switch (value.Type)
                    {
                        case GradientType.Linear:
                            this.comboGradientType.SelectedIndex = 1;
                            break;

                        case GradientType.Radial:
                            this.comboGradientType.SelectedIndex = 2;
                            break;
                    }
                    this.valueAngle.Value = value.Angle;
                }
                this.eventHandlersDisabled = false;
                // Each accepted change restarts the wait, so several edits within 250 ms raise a
                // single GradientChanged.
                this.timer.Start();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so the event fires once for each burst of changes.
            this.timer.Stop();
            this.OnGradientChanged();
        }

        private void valueAngle_ValueChanged(object sender, EventArgs e)
        {
            if (!this.eventHandlersDisabled)
            {
                this.InputChanged();
            }
        }
    }
}
