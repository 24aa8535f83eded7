#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GARVELIA_ResearchFinderMetadata : BlockType
    {

        private FinderMetaList documentTypeField;

        private FinderMetaList categoryField;

        private FinderMetaList sectorField;

        private FinderMetaList ratingField;

        private FinderMetaList countryField;

        private FinderMetaList documentLanguageField;

        public FinderMetaList documentType
        {
            get
            {
                return this.documentTypeField;
            }
            set
            {
                this.documentTypeField = value;
            }
        }

        public FinderMetaList category
        {
            get
            {
                return this.categoryField;
            }
            set
            {
                this.categoryField = value;
            }
        }

        public FinderMetaList sector
        {
            get
            {
                return this.sectorField;
            }
            set
            {
                this.sectorField = value;
            }
        }

        public FinderMetaList rating
        {
            get
            {
                return this.ratingField;
            }
            set
            {
                this.ratingField = value;
            }
        }

        public FinderMetaList country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }

        public FinderMetaList documentLanguage
        {
            get
            {
                return this.documentLanguageField;
            }
            set
            {
                this.documentLanguageField = value;
            }
        }
    }

}

#pragma warning restore 1591
