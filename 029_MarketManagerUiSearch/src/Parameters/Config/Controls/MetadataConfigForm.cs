/*
 * Edits the sort order of a select parameter's metadata. Initialize hands a ConfigControl all
 * entries and a copy of the current sort list, and only the OK button copies that list back into
 * the metadata's sort. Cancel, or OK before Initialize, leaves the metadata untouched.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Search.Controls.ParameterControls;

namespace MarketManager.Ui.Search.Parameters.Config.Controls
{
    /// <summary>
    /// The sort configuration of a multi-select criterion (its box's sort icon): the entries of
    /// its metadata in a ConfigControl, those chosen shown first in the chosen order; OK writes
    /// the choice into the metadata's sort list, which reorders the entries.
    /// </summary>
    internal class MetadataConfigForm : UserControl, IConfigDialogControl
    {
        private const string ButtonOkId = "MetadataConfigForm_OK_Button";
        private const string ButtonCancelId = "MetadataConfigForm_Cancel_Button";

        private readonly ConfigControl configControl = new ConfigControl("RTS.UL_AVAIABLE_PARAMETERS", "RTS.UL_SELECTED_PARAMETERS");
        private ISearchParameterSelect parameter;
        /// <summary>
        /// A working copy, so edits made in the control reach the metadata only on OK.
        /// </summary>
        private List<string> userEdit;

        public MetadataConfigForm()
        {
            this.configControl.Dock = DockStyle.Fill;
            this.configControl.BackColor = SystemColors.Control;
            this.Controls.Add(this.configControl);
            this.Size = new Size(500, 350);
        }

        internal void Initialize(ISearchParameterSelect parameter)
        {
            this.parameter = parameter;
            this.userEdit = new List<string>(parameter.Metadata.Sort);
            // The raw entries are offered when present; otherwise the metadata itself serves as
            // the list of entries.
            this.configControl.Initialize(new ConfigControl.DataAdapter(parameter.Metadata.RawData ?? (IEnumerable<MarketManager.Data.Web.XmlInterface.SearchMetadataEntry>)parameter.Metadata), this.userEdit);
        }

        public void ButtonClicked(string buttonId)
        {
            if (buttonId == ButtonOkId && this.parameter != null)
            {
                // Fill receives the edited list, so the sort takes the chosen ids in the chosen
                // order.
                this.parameter.Metadata.Sort.Fill(this.userEdit);
            }
        }

        public void CheckChanged(bool isChecked)
        {
        }

        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get
            {
                // ButtonClicked ignores the Cancel id, so Cancel drops the edit.
                return new List<CustomButtonDefinition>
                {
                    new CustomButtonDefinition(ButtonOkId, Translator.Translation("UNIVERSAL.OK"), DialogResult.OK),
                    new CustomButtonDefinition(ButtonCancelId, Translator.Translation("UNIVERSAL.Abbrechen"), DialogResult.Cancel)
                };
            }
        }
    }
}
