using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRANODOR.SplashScreen
{
    /// <summary>
    /// A progress bar with its text above it, as the loading screen shows one for the workspace
    /// and one for the worksheets: Text, Maximum and Value, one step at a time, back to zero.
    /// </summary>
    public class LabeledStatusbar : UserControl
    {
        private readonly Label label;
        private readonly ProgressBar progressBar;

        public LabeledStatusbar()
        {
            this.label = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            this.label.Dock = DockStyle.Top;
            this.label.BackColor = Color.Transparent;
            this.label.Height = 18;
            this.progressBar.Dock = DockStyle.Top;
            this.progressBar.Height = 16;
            this.progressBar.Step = 1;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label);
            this.BackColor = Color.Transparent;
            this.Size = new Size(300, 40);
            this.ResumeLayout(false);
        }

        [Browsable(true)]
        public override string Text
        {
            get { return this.label.Text; }
            set { this.label.Text = value; }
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
