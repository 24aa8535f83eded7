/*
 * Builds the search panel in code: a text box, a drop-down of column names and a case check box,
 * stacked top-down. The host dialog reads ButtonCollection for its buttons and calls ButtonClicked
 * with the id of the pressed button. ButtonClicked resolves the chosen column name to its field
 * ids and raises OnSearchStarted with the text and the case flag. Closing is left to CloseForm.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Quotelist.Search
{
    /// <summary>
    /// fieldIds is never null; it is empty when no column is chosen or when the name is unknown.
    /// </summary>
    public delegate void SearchStartedHandler(string buttonId, List<string> fieldIds, string text, bool caseSensitive);

    /// <summary>
    /// Asks for the text to find in a quote list, the column (or columns) to search and the case
    /// flag; the buttons FIND, FIND NEXT and CANCEL are handed on through OnSearchStarted.
    /// </summary>
    public class SearchDialog : UserControl, IConfigDialogControl
    {
        /// <summary>
        /// Maps the display name of each choice to the field ids it searches; one name may stand
        /// for several columns.
        /// </summary>
        private readonly Dictionary<string, List<string>> fieldIds;
        private readonly ComboBox columnCombo = new ComboBox();
        private readonly TextBox searchTextBox = new TextBox();
        private readonly CheckBox caseSensitiveCheckBox = new CheckBox();

        public event SearchStartedHandler OnSearchStarted;

        public SearchDialog(Dictionary<string, List<string>> fieldIds, string searchText, bool caseSensitive)
        {
            this.fieldIds = fieldIds;
            this.columnCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.columnCombo.Items.AddRange(fieldIds.Keys.ToArray());
            if (this.columnCombo.Items.Count > 0)
                this.columnCombo.SelectedIndex = this.columnCombo.Items.Count - 1;
            this.searchTextBox.Text = searchText;
            this.caseSensitiveCheckBox.Text = AppUtils.Translations["QUOTELIST.SearchDialog_Gross-/Kleinschreibung"];
            this.caseSensitiveCheckBox.Checked = caseSensitive;
            this.caseSensitiveCheckBox.AutoSize = true;
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            layout.Controls.AddRange(new Control[] { this.searchTextBox, this.columnCombo, this.caseSensitiveCheckBox });
            this.Controls.Add(layout);
            this.Size = new System.Drawing.Size(260, 100);
        }

        public void ButtonClicked(string buttonId)
        {
            // Without subscribers a click does nothing, CANCEL included.
            if (OnSearchStarted == null)
                return;
            List<string> selected;
            string key = this.columnCombo.SelectedItem as string;
            if (key == null || !this.fieldIds.TryGetValue(key, out selected))
                selected = new List<string>();
            OnSearchStarted(buttonId, selected, this.searchTextBox.Text, this.caseSensitiveCheckBox.Checked);
        }

        public void CheckChanged(bool isChecked)
        {
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get
            {
                // Returns a new array on every read. FIND is the accept default, and CANCEL is the
                // cancel default with DialogResult.Cancel.
                return new[]
                {
                    new CustomButtonDefinition("FIND", AppUtils.Translations["QUOTELIST.SearchDialog_Suchen"], DialogResult.None, DefaultAction.Accept),
                    new CustomButtonDefinition("FIND NEXT", AppUtils.Translations["QUOTELIST.SearchDialog_Weitersuchen"]),
                    new CustomButtonDefinition("CANCEL", AppUtils.Translations["UNIVERSAL.Abbrechen"], DialogResult.Cancel, DefaultAction.Cancel)
                };
            }
        }

        /// <summary>Closes the dialog that shows this control.</summary>
        public void CloseForm()
        {
            Form form = this.FindForm();
            // FindForm is null while the control sits in no form, and then nothing happens.
            if (form != null)
                form.Close();
        }
    }
}
