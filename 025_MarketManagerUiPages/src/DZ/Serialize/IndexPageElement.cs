/*
 * Holds one index page element as an XML-serializable record of an identification, a title, a list
 * of columns and a page style. The constructor fills every field with a non-null default, and the
 * empty deserialization hook satisfies the interface.
 */
#region using
using System.Collections.Generic;
using System.Xml.Serialization;
using MarketManager.Ui.Pages.DZ.Style;
using MarketManager.Ui.Style;
#endregion using

namespace MarketManager.Ui.Pages.DZ.Serialize
{
    /// <summary>
    /// These attributes register the listed types with XmlSerializer, so objects of those types
    /// found in the object graph can be written and read back.
    /// </summary>
    [System.Serializable]
    [XmlInclude(typeof(Column))]
    [XmlInclude(typeof(Row))]
    [XmlInclude(typeof(IndexPageStyle))]
    [XmlInclude(typeof(MarketManager.Ui.Style.XmlFont))]
    [XmlInclude(typeof(MarketManager.Ui.Pages.DZ.Style.XmlColor))]

    public class IndexPageElement : ISerializableProperties
    {
        private string identification;
        private string title;
        private List<Column> columnList;
        private IndexPageStyle style;

        public string Identification { get => identification; set => identification = value; }
        public string Title { get => title; set => title = value; }
        public List<Column> ColumnList { get => columnList; set => columnList = value; }
        public IndexPageStyle Style { get => style; set => style = value; }

        /// <summary>
        /// XmlSerializer runs this constructor before setting properties, so any member missing
        /// from the XML keeps these non-null defaults.
        /// </summary>
        public IndexPageElement()
        {
            columnList = new List<Column>();
            title = "";
            identification = "";
            style = new IndexPageStyle();
        }

        /// <summary>
        /// This method is invoked after deserializing.
        /// </summary>
        public void OnDeserializationCompleted()
        {
        }
    }

}
