/*
 * Serializable record of one all-fields window: a Key string, an integer Sortierung and the
 * window's ControlProperties, on top of the content appearance, config appearance and
 * AllFieldsStyle that the generic base class handles. A new element starts with an empty key,
 * Sortierung 0 and a freshly built ControlProperties.
 */
using System.Xml.Serialization;
using MarketManager.Ui.Look;
using MarketManager.Ui.AllFields.Style;
using MarketManager.Ui.AllFields.Look;

namespace MarketManager.Ui.AllFields.Serialize
{
    public class AllFieldsElement : SerializablePropertiesWithStyle<AllFieldsContentAppearance, AllFieldsConfigAppearance, AllFieldsStyle>, IControlProperties
    {
        private string key = "";
        private int sortierung = 0;
        private ControlProperties controlProperties = new ControlProperties();

        public AllFieldsElement()
        {

        }

        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                this.key = value;
            }
        }

        /// <summary>
        /// Stored as a plain int with no range check here, so any value a caller sets is kept as
        /// is.
        /// </summary>
        public int Sortierung
        {
            get
            {
                return this.sortierung;
            }
            set
            {
                this.sortierung = value;
            }
        }

        /// <summary>
        /// The window's scroll position and container settings, saved with the element.
        /// </summary>
        public ControlProperties ControlProperties
        {
            get
            {
                return this.controlProperties;
            }
            set
            {
                this.controlProperties = value;
            }
        }
    }
}
