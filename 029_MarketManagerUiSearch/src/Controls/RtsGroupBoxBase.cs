using System;
using System.Drawing;
using System.Windows.Forms;

using MarketManager.Ui.Search.Controls.ParameterControls;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls
{
    /// <summary>
    /// The search's group box over the look's split container (018's RtsGroupBoxBase): the check
    /// editor in the narrow first panel, the expandable group box filling the second; the boxes
    /// and controls of its criteria sit in the group box's panel, stacked from the top. Checked
    /// follows the check editor. With AutoSize the box takes the height of what it shows.
    /// </summary>
    internal abstract class RtsGroupBoxBase : MarketManager.Ui.Look.Controls.RtsGroupBoxBase
    {
        private const int HeaderHeight = 18;

        protected SearchConfigAppearance configAppearance;

        private bool autoSize;

        public event EventHandler CheckedChanged;

        protected RtsGroupBoxBase(int controlsBeforeMoreLable, SearchConfigAppearance configAppearance, bool isHeaderGroupBox)
        {
            this.configAppearance = configAppearance;
            this.isHeaderGroupBox = isHeaderGroupBox;

            this.Orientation = Orientation.Vertical;
            this.FixedPanel = FixedPanel.Panel1;
            this.IsSplitterFixed = true;
            this.SplitterWidth = 1;
            this.Panel1MinSize = 0;
            this.Panel2MinSize = 0;
            this.Height = HeaderHeight + 3;
            // Groups stack in the criteria panel as its head controls do (docked at the top, the panel's height their sum).
            this.Dock = DockStyle.Top;

            this.checkBox.Dock = DockStyle.Top;
            this.checkBox.Height = HeaderHeight;
            this.Panel1.Controls.Add(this.checkBox);
            this.innerGroupBox.Dock = DockStyle.Fill;
            this.Panel2.Controls.Add(this.innerGroupBox);
            this.SplitterDistance = HeaderHeight;

            this.checkBox.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
            this.innerGroupBox.Panel.ControlAdded += new ControlEventHandler(this.Panel_ControlAdded);
            this.innerGroupBox.Panel.ControlRemoved += new ControlEventHandler(this.Panel_ControlRemoved);
            this.innerGroupBox.Paint += new PaintEventHandler(this.InnerGroupBox_Paint);
            this.innerGroupBox.ExpandedStateChanged += delegate { if (this.AutoSize) this.FitSize(); };
        }

        public virtual SearchConfigAppearance SearchConfigAppearance
        {
            get { return this.configAppearance; }
            set { this.configAppearance = value; }
        }

        public bool Checked
        {
            get { return this.checkBox.Checked; }
            set { this.checkBox.Checked = value; }
        }

        public override bool AutoSize
        {
            get { return this.autoSize; }
            set
            {
                this.autoSize = value;
                if (value)
                {
                    this.FitSize();
                }
            }
        }

        protected virtual void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            this.InnerGroupBox.Invalidate();
            if (this.CheckedChanged != null)
            {
                this.CheckedChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void Panel_ControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.Dock = DockStyle.Top;
            e.Control.SizeChanged += new EventHandler(this.Child_SizeChanged);
            e.Control.VisibleChanged += new EventHandler(this.Child_SizeChanged);
        }

        protected virtual void Panel_ControlRemoved(object sender, ControlEventArgs e)
        {
            e.Control.SizeChanged -= new EventHandler(this.Child_SizeChanged);
            e.Control.VisibleChanged -= new EventHandler(this.Child_SizeChanged);
        }

        protected virtual void InnerGroupBox_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Moves a child within the group box's panel (docked from the top: the highest index
        /// shows first).
        /// </summary>
        public virtual void SetChildIndex(Control child, int index)
        {
            this.InnerGroupBox.Panel.Controls.SetChildIndex(child, index);
        }

        /// <summary>
        /// Shown while one of its criteria is visible.
        /// </summary>
        public virtual void RefreshVisibility()
        {
            bool visible = false;
            foreach (Control control in this.InnerGroupBox.Panel.Controls)
            {
                IParameterControl parameterControl = control as IParameterControl;
                if (parameterControl != null && parameterControl.Parameter != null && parameterControl.Parameter.Visible)
                {
                    visible = true;
                    break;
                }
            }
            this.Visible = visible;
        }

        /// <summary>
        /// The height of the header and, while expanded, of the children it shows.
        /// </summary>
        protected virtual void FitSize()
        {
            int height = HeaderHeight + 3;
            if (this.InnerGroupBox.Expanded)
            {
                foreach (Control control in this.InnerGroupBox.Panel.Controls)
                {
                    if (control.Visible)
                    {
                        height += control.Height;
                    }
                }
            }
            this.Height = height;
        }

        private void Child_SizeChanged(object sender, EventArgs e)
        {
            if (this.AutoSize)
            {
                this.FitSize();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.checkBox.CheckedChanged -= new EventHandler(this.checkBox_CheckedChanged);
                this.innerGroupBox.Panel.ControlAdded -= new ControlEventHandler(this.Panel_ControlAdded);
                this.innerGroupBox.Panel.ControlRemoved -= new ControlEventHandler(this.Panel_ControlRemoved);
                this.innerGroupBox.Paint -= new PaintEventHandler(this.InnerGroupBox_Paint);
            }
            base.Dispose(disposing);
        }
    }
}
