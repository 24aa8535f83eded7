#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_RatingHistoryMetadata : BlockType
    {

        private FinderMetaList[] itemsField;

        private ItemsChoiceType[] itemsElementNameField;

        [System.Xml.Serialization.XmlElementAttribute("morningstars", typeof(FinderMetaList))]
        [System.Xml.Serialization.XmlElementAttribute("ratingFeri", typeof(FinderMetaList))]
        [System.Xml.Serialization.XmlElementAttribute("ratingFitchLongTerm", typeof(FinderMetaList))]
        [System.Xml.Serialization.XmlElementAttribute("ratingFitchShortTerm", typeof(FinderMetaList))]
        [System.Xml.Serialization.XmlElementAttribute("ratingMoodysLongTerm", typeof(FinderMetaList))]
        [System.Xml.Serialization.XmlElementAttribute("ratingMoodysShortTerm", typeof(FinderMetaList))]
        [System.Xml.Serialization.XmlElementAttribute("ratingSnPLongTerm", typeof(FinderMetaList))]
        [System.Xml.Serialization.XmlElementAttribute("ratingSnPShortTerm", typeof(FinderMetaList))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public FinderMetaList[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }
    }

}

#pragma warning restore 1591
