using System;
using System.Windows.Forms;

using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls
{
    /// <summary>
    /// The box of a criterion that may stand more than once (a second range of one field): its
    /// add button puts a copy of the criterion after it into the chain of duplicates, its remove
    /// button (on copies only) takes this copy out of the chain; the group box that holds it
    /// builds or drops the boxes.
    /// </summary>
    internal class RtsMultiplyableGroupBox : RtsParameterBox
    {
        private readonly System.Windows.Forms.Button addButton = new System.Windows.Forms.Button();
        private readonly System.Windows.Forms.Button removeButton = new System.Windows.Forms.Button();
        private bool showAddRemoveButtons;

        public event EventHandler<ParameterAddedEventArgs> AddButtonClicked;

        public event EventHandler RemoveButtonClicked;

        public RtsMultiplyableGroupBox(SearchParameterBase parameter, SearchConfigAppearance configAppearance)
            : base(parameter, configAppearance)
        {
            this.addButton.Text = "+";
            this.removeButton.Text = "-";
            foreach (System.Windows.Forms.Button button in new System.Windows.Forms.Button[] { this.removeButton, this.addButton })
            {
                button.Size = new System.Drawing.Size(18, 16);
                button.FlatStyle = FlatStyle.Flat;
                button.Dock = DockStyle.Top;
                button.Visible = false;
                this.Panel1.Controls.Add(button);
            }
            // The check editor stays on top (docked first).
            this.Panel1.Controls.SetChildIndex(this.UltraCheckEditor, this.Panel1.Controls.Count - 1);
            this.addButton.Click += new EventHandler(this.addButton_Click);
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
        }

        public bool ShowAddRemoveButtons
        {
            get { return this.showAddRemoveButtons; }
            set
            {
                this.showAddRemoveButtons = value;
                this.addButton.Visible = value;
                this.removeButton.Visible = value && this.Parameter.DuplicateCount > 0;
            }
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            SearchParameterBase next = this.Parameter.Duplicate;
            this.Parameter.DuplicateParameter();
            this.Parameter.Duplicate.Duplicate = next;
            if (next != null)
            {
                next.Parent = this.Parameter.Duplicate;
            }
            if (this.AddButtonClicked != null)
            {
                this.AddButtonClicked(this, new ParameterAddedEventArgs(this.Parameter.Duplicate));
            }
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (this.Parameter.Parent != null)
            {
                this.Parameter.Parent.Duplicate = this.Parameter.Duplicate;
                if (this.Parameter.Duplicate != null)
                {
                    this.Parameter.Duplicate.Parent = this.Parameter.Parent;
                }
            }
            if (this.RemoveButtonClicked != null)
            {
                this.RemoveButtonClicked(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.addButton.Click -= new EventHandler(this.addButton_Click);
                this.removeButton.Click -= new EventHandler(this.removeButton_Click);
            }
            base.Dispose(disposing);
        }
    }
}
