using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinProgressBar;

namespace BRANODOR.SplashScreen
{
    /// <summary>
    /// A progress bar with its text above it, as the loading screen shows one for the workspace
    /// and one for the worksheets: Text, Maximum and Value, one step at a time, back to zero. The
    /// text is drawn above the themed bar, which the main window's theme reaches.
    /// </summary>
    public class LabeledStatusbar : UserControl
    {
        private string text = string.Empty;
        private readonly UltraProgressBar progressBar;

        public LabeledStatusbar()
        {
            this.progressBar = new UltraProgressBar();
            this.SuspendLayout();
            this.progressBar.Dock = DockStyle.Bottom;
            this.progressBar.Height = 16;
            this.progressBar.Step = 1;
            this.Controls.Add(this.progressBar);
            this.BackColor = Color.Transparent;
            this.Size = new Size(300, 40);
            this.ResumeLayout(false);
        }

        [Browsable(true)]
        public override string Text
        {
            get { return this.text; }
            set { this.text = value ?? string.Empty; this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, this.text, this.Font, new Point(0, 2), this.ForeColor);
        }

        public int Maximum
        {
            get { return this.progressBar.Maximum; }
            set { this.progressBar.Maximum = value; }
        }

        public int Value
        {
            get { return this.progressBar.Value; }
            set { this.progressBar.Value = Math.Min(Math.Max(value, this.progressBar.Minimum), this.progressBar.Maximum); }
        }

        /// <summary>
        /// One step further, no further than the maximum.
        /// </summary>
        public void IncrementProgress()
        {
            if (this.progressBar.Value < this.progressBar.Maximum)
            {
                this.progressBar.PerformStep();
            }
            this.progressBar.Refresh();
        }

        public void Reset()
        {
            this.progressBar.Value = this.progressBar.Minimum;
        }
    }
}
