/*
 * A 26x78 user control with an add button stacked above a remove button, each 26x26 with an image
 * from resources. Both buttons share one click handler, which raises AddClicked or RemoveClicked
 * with the control as sender. The host switches each button on or off through AddEnabled and
 * RemoveEnabled.
 */
namespace MarketManager.Ui.SortAddRemoveLists
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win.Misc;

    public class AddRemoveControl : UserControl
    {
        private UltraButton butRemove;
        private UltraButton butAdd;
        private IContainer components = null;

        public AddRemoveControl()
        {
            InitializeComponent();
        }

        public event EventHandler AddClicked;
        public event EventHandler RemoveClicked;

        public bool AddEnabled
        {
            get => butAdd.Enabled;
        	set => butAdd.Enabled = value;
        }

        public bool RemoveEnabled
        {
            get => butRemove.Enabled;
        	set => butRemove.Enabled = value;
        }

        /// <summary>
        /// Chooses the event by comparing sender with each button, so a click from any other sender
        /// raises nothing.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            // The handler is copied to a local before the null check, so the call uses the same
            // delegate that was tested.
            EventHandler eh = null;
            if (sender == butAdd)
            {
                eh = AddClicked;
            }
            else if (sender == butRemove)
            {
                eh = RemoveClicked;
            }
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        internal void SetImages(Image add, Image remove)
        {
            butAdd.Appearance.Image = add;
            butRemove.Appearance.Image = remove;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddRemoveControl));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.butRemove = new UltraButton();
            this.butAdd = new UltraButton();
            this.SuspendLayout();
            // 
            // butRemove
            // 
            this.butRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            appearance2.Image = resources.GetObject("appearance2.Image");
            this.butRemove.Appearance = appearance2;
            this.butRemove.Location = new Point(0, 52);
            this.butRemove.Name = "butRemove";
            this.butRemove.Size = new Size(26, 26);
            this.butRemove.TabIndex = 3;
            this.butRemove.Click += new EventHandler(this.button_Click);
            // 
            // butAdd
            // 
            this.butAdd.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            appearance1.Image = resources.GetObject("appearance1.Image");
            this.butAdd.Appearance = appearance1;
            this.butAdd.Location = new Point(0, 0);
            this.butAdd.Margin = new Padding(0);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new Size(26, 26);
            this.butAdd.TabIndex = 4;
            this.butAdd.Click += new EventHandler(this.button_Click);
            // 
            // AddRemoveControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.butAdd);
            this.Controls.Add(this.butRemove);
            this.Name = "AddRemoveControl";
            this.Size = new Size(26, 78);
            this.ResumeLayout(false);
        }
    }
}
