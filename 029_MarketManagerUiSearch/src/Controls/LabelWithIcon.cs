/*
 * Shows a MetaDataLabel for one SearchMetadataEntry with the Arrow17 icon on its right, and keeps
 * that entry available to callers through Value.
 */
using System.Windows.Forms;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Ui.Search.Controls
{
    //----------------------------------------------------------------------
    // Provides a MetaData labels with an icon on the right border
    //----------------------------------------------------------------------
    internal class LabelWithIcon : ControlWithIcon<MetaDataLabel>
    {
        private SearchMetadataEntry value;
        //-------------------------------------------------------------------
        public LabelWithIcon(SearchMetadataEntry metaDataEntry, SearchConfigAppearance searchConfigAppearance)
            : base(ImageId.Arrow17, searchConfigAppearance)
        {
            Control = new MetaDataLabel(metaDataEntry, searchConfigAppearance);
            // Shifts the label 21 px to the right and narrows it by the same amount, which leaves
            // its right edge where the base sizing put it. The control is then fixed at 21 px
            // high.
            Control.Left += 21;
            Control.Width -= 21;
            value = metaDataEntry;
            this.Height = 21;
        }

        //-------------------------------------------------------------------
        public void ApplyAppearance(SearchConfigAppearance configAppearance)
        {
            Control.ApplyAppearance(configAppearance);
        }

        public SearchMetadataEntry Value
        {
            // Setting Value replaces only the stored entry, so the label built in the constructor
            // keeps showing the original one.
            set { this.value = value; }
            get { return value; }
        }
    }
}
