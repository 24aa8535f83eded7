/*
 * Keeps the entries list and the drop-down's items index for index. Slot 0 is a null entry shown
 * as an empty item, meaning "no value", and the metadata's entries follow in order. ApplyMetadata
 * rebuilds both lists and reselects the parameter's key, and GetSearchParameterValue maps the
 * selected index back to a key. Selection changes reach OnChangeInternal while the events are
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MarketManager.Data.Metadata;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    /// <summary>
    /// The control of a single-select criterion: a drop-down list of its metadata's entries
    /// (names shown, keys searched) under an empty first choice that leaves the criterion empty.
    /// </summary>
    internal class RtsDropdown : RtsMetaDataParameterControlBase
    {
        internal readonly ComboBox dropdown = new ComboBox();

        /// <summary>
        /// Entry i belongs to drop-down item i; ApplyMetadata always changes the two together.
        /// </summary>
        private readonly List<SearchMetadataEntry> entries = new List<SearchMetadataEntry>();

        public RtsDropdown(SearchParameterSingleSelect parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance)
            : base(parentParameter, owner, searchConfigAppearance)
        {
            this.dropdown.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dropdown.SetBounds(2, 3, 180, 21);
            this.dropdown.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.Controls.Add(this.dropdown);
            this.Height = 28;
            // A plain combo box takes no look's appearance (AppearanceUtil refuses its type): its colours are the look's input colours.
            this.dropdown.BackColor = this.configAppearance.InputBackground;
            this.dropdown.ForeColor = this.configAppearance.InputForeground;
            // Called here so the list holds its empty slot and shows the parameter's value from
            // the start.
            this.ApplyMetadata(parentParameter.Metadata, SearchParameterMetadata.SearchMetadataChangedType.None);
        }

        internal new SearchParameterSingleSelect Parameter
        {
            get { return (SearchParameterSingleSelect)base.Parameter; }
        }

        private void dropdown_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnChangeInternal();
        }

        protected override void ApplyParameterValues()
        {
            SearchParameterValueSingleSelect value = this.Parameter.Value;
            // Example: metadata A, B and a value with B's key give entries null, A, B and index 2;
            // a missing value, or a key no longer in the metadata, gives -1 and so the empty slot.
            // The null check skips slot 0.
            int index = value == null ? -1 : this.entries.FindIndex(entry => entry != null && entry.Key == value.Key);
            this.dropdown.SelectedIndex = index < 0 ? 0 : index;
        }

        protected override void SetValuesToParameter()
        {
            this.Parameter.Value = (SearchParameterValueSingleSelect)this.GetSearchParameterValue();
        }

        protected override void AttachInputControlChangeEvents()
        {
            this.dropdown.SelectedIndexChanged += new EventHandler(this.dropdown_SelectedIndexChanged);
        }

        protected override void DetachInputControlChangeEvents()
        {
            this.dropdown.SelectedIndexChanged -= new EventHandler(this.dropdown_SelectedIndexChanged);
        }

        protected override SearchParameterValue GetSearchParameterValue()
        {
            int index = this.dropdown.SelectedIndex;
            // Index 0, -1 or an index past the list all give a value with a null key.
            SearchMetadataEntry entry = index < 0 || index >= this.entries.Count ? null : this.entries[index];
            return new SearchParameterValueSingleSelect(entry == null ? null : entry.Key);
        }

        protected override void ApplyMetadata(SearchParameterMetadata metaData, SearchParameterMetadata.SearchMetadataChangedType changeType)
        {
            this.entries.Clear();
            // This placeholder lines the indices up with the empty first item.
            this.entries.Add(null);
            if (metaData != null)
            {
                this.entries.AddRange(metaData);
            }
            this.dropdown.Items.Clear();
            foreach (SearchMetadataEntry entry in this.entries)
            {
                this.dropdown.Items.Add(entry == null ? string.Empty : entry.Name);
            }
            // Reselects after the rebuild: a value whose key is still in the new metadata stays
            // chosen, and one whose key is gone falls back to empty.
            this.ApplyParameterValues();
        }

        protected override void MatchValueWithMetaData()
        {
            this.ApplyParameterValues();
        }
    }
}
