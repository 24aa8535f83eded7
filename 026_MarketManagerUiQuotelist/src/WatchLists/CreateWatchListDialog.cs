/*
 * Collects a watch list name. The constructor builds the designer controls, shows or hides the
 * warning label, and starts the OK button disabled. The text-changed handler then enables OK only
 * while the name box holds text, and the host reads or presets the name through WatchListName.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Quotelist.WatchLists
{
    public partial class CreateWatchListDialog : UserControl, IConfigDialogControl
    {
        /// <summary>
        /// ButtonCollection hands out this same instance each time, so later Enabled changes reach
        /// whoever holds the collection.
        /// </summary>
        private ModifiableCustomButtonDefinition okButton;

        public CreateWatchListDialog()
            : this(true)
        {
        }

        public CreateWatchListDialog(bool showWarning)
        {
            InitializeComponent();

            themeLabel2.Visible = showWarning;

            okButton = new ModifiableCustomButtonDefinition(CustomButtonDefinition.Ok);
            okButton.Enabled = false;

            // Runs after InitializeComponent, once the controls and their key texts exist.
            Translator.TranslateTextControls(this.Controls);
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get
            {
                return new CustomButtonDefinition[] {okButton, CustomButtonDefinition.Cancel};
            }
        }

        public string WatchListName
        {
            get
            {
                return NameTextEditor.Text;
            }

            set
            {
                NameTextEditor.Text = value;
            }
        }

        public void ButtonClicked(string buttonId)
        {
        }

        public void CheckChanged(bool isChecked)
        {
        }

        private void themeTextEditor1_TextChanged(object sender, EventArgs e)
        {
            // Any non-empty text enables OK, even a single space.
            this.okButton.Enabled = !string.IsNullOrEmpty(NameTextEditor.Text);
        }
    }
}
