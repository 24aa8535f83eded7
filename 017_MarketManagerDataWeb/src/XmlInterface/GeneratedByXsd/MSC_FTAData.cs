#pragma warning disable 1591

namespace MarketManager.Data.Web.XmlInterface.GeneratedByXsd
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MSC_FTAData : BlockType
    {

        private InstrumentData instrumentdataField;

        private QuoteData quotedataField;

        private FTAMasterdata masterdataField;

        private FTACommentary commentaryField;

        private FTAMetadata metadataField;

        public InstrumentData instrumentdata
        {
            get
            {
                return this.instrumentdataField;
            }
            set
            {
                this.instrumentdataField = value;
            }
        }

        public QuoteData quotedata
        {
            get
            {
                return this.quotedataField;
            }
            set
            {
                this.quotedataField = value;
            }
        }

        public FTAMasterdata masterdata
        {
            get
            {
                return this.masterdataField;
            }
            set
            {
                this.masterdataField = value;
            }
        }

        public FTACommentary commentary
        {
            get
            {
                return this.commentaryField;
            }
            set
            {
                this.commentaryField = value;
            }
        }

        public FTAMetadata metadata
        {
            get
            {
                return this.metadataField;
            }
            set
            {
                this.metadataField = value;
            }
        }
    }

}

#pragma warning restore 1591
