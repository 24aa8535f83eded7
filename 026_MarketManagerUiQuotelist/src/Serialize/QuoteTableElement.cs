/*
 * Captures the state of a quote panel's grid in a form the XML serializer can write and read back.
 * The constructor that takes a QuotePanel reads the grid's columns into column properties. It then
 * makes two passes over the header rows: one collects key-title texts and the other collects the
 * values of user-editable cells. The other properties hold the header and footer elements, the row
 * lists, export settings and display flags, and the serializer fills them through their setters.
 * Clear empties the column, comment and row lists that are present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Look;
using MarketManager.Ui.Quotelist.Style;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Serialize
{
    /// <summary>
    /// Listenelement das Styledaten für Grid,Kopf und Fußzeile enthält.
    /// </summary> 
    [XmlInclude(typeof (ControlProperties))]
    [XmlInclude(typeof (QuotelistColumnProperty))]
    [XmlInclude(typeof (RowElement))]
    public class QuoteTableElement : SerializablePropertiesWithStyle<QuoteListContentAppearance, EmptyConfigAppearance, QuoteWindowStyle>
    {
        /// <summary>
        /// Holds one QuotelistColumnProperty per grid column, in the order the grid enumerates its
        /// columns.
        /// </summary>
        private ArrayList columns;
        /// <summary>
        /// Holds the text of each header cell whose column FieldName equals QuotePanel.keyTitle; a
        /// null cell value is stored as an empty string.
        /// </summary>
        private ArrayList keys;
        /// <summary>
        /// Holds one ArrayList per header ValueRow, each listing the text of that row's cells in
        /// user-editable columns.
        /// </summary>
        private ArrayList comments;
        private string m_webContentName;
        private string version = "";

        /// <summary>
        /// Used by XmlSerializer; the ArrayList fields stay null here until setters assign them.
        /// </summary>
        public QuoteTableElement() { }

        public QuoteTableElement(QuotePanel sourcePanel)
        {
            columns = new ArrayList();
            keys = new ArrayList();
            comments = new ArrayList();

            // A failure while reading columns is logged at Info level, and construction goes on
            // with the columns added before the exception.
            try
            {
                foreach (QuoteListColumn col in sourcePanel.QUOTE_GRID.Columns)
                {
                    QuotelistColumnProperty columnProp = col.GetColumnProperty();                    
                    columns.Add(columnProp);
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }

            // KeyTitel mitspeichern
            try
            {
                // Each matching cell adds one entry, so keys has as many entries as there are
                // keyTitle cells across all header ValueRows.
                foreach (Row row in sourcePanel.QUOTE_GRID.HeaderRows)
                {
                    if (row is ValueRow)
                    {
                        foreach (Cell cell in (row as ValueRow).Cells)
                        {
                            if (cell.ParentColumn.FieldName.Equals(QuotePanel.keyTitle))
                            {
                                string strvalue = "";
                                if (cell.Value != null)
                                {
                                    strvalue = cell.Value.ToString();
                                }

                                keys.Add(strvalue);
                            }
                        }
                    }
                }

                // Builds the per-row lists; for example, two header ValueRows over three editable
                // columns give comments two lists of three strings each.
                foreach (Row row in sourcePanel.QUOTE_GRID.HeaderRows)
                {
                    if (row is ValueRow)
                    {
                        // A list is added for every ValueRow even when no column is editable, so
                        // the positions in comments follow the order of the ValueRows.
                        ArrayList curlist = new ArrayList();

                        foreach (Cell cell in (row as ValueRow).Cells)
                        {
                            // A column qualifies only if its Tag is FieldMetaData with
                            // EditableByUser set; cells in any other column are skipped.
                            if (cell.ParentColumn.Tag is MarketManager.Data.Fields.FieldMetaData &&
                                (cell.ParentColumn.Tag as FieldMetaData).EditableByUser)
                            {
                                string strvalue = "";
                                if (cell.Value != null)
                                {
                                    strvalue = cell.Value.ToString();
                                }

                                curlist.Add(strvalue);
                            }
                        }

                        comments.Add(curlist);
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }

        }


        public ArrayList Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        public ArrayList Keys
        {
            get { return keys; }
            set { keys = value; }
        }

        public ArrayList Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        public string WebContentName
        {
            get { return m_webContentName; }
            set { m_webContentName = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        private string id = "";

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        private List<RowElement> rowList;
        /// <summary>
        /// Starts as an empty list, while rowList stays null until it is assigned.
        /// </summary>
        private List<RowElement> initialRowListBeforeSort = new List<RowElement>();

        public List<RowElement> InitialRowListBeforeSort
        {
            get { return initialRowListBeforeSort; }
            set { initialRowListBeforeSort = value; }
        }

        public List<RowElement> RowList
        {
            get { return rowList; }
            set { rowList = value; }
        }

        private List<QuotelistColumnProperty> columnList;

        public List<QuotelistColumnProperty> ColumnList
        {
            get { return columnList; }
            set { columnList = value; }
        }

        private HeaderAndFooterElement headerElement;

        public HeaderAndFooterElement HeaderElement
        {
            get { return headerElement; }
            set { headerElement = value; }
        }

        private HeaderAndFooterElement footerElement;

        public HeaderAndFooterElement FooterElement
        {
            get { return footerElement; }
            set { footerElement = value; }
        }

        private ExportSettings exportSettings;
        public ExportSettings ExportSettings
        {
            get { return exportSettings; }
            set { exportSettings = value; }
        }

        /// <summary>
        /// Display flags and their defaults: grid visible, column header fixed, header box not
        /// fixed, alternating row colors on, row height optimization off.
        /// </summary>
        private bool gridVisible = true;
        public bool GridVisible
        {
            get { return gridVisible; }
            set { gridVisible = value; }
        }

        private bool columnHeaderFix = true;
        public bool ColumnHeaderFix
        {
            get { return columnHeaderFix; }
            set { columnHeaderFix = value; }
        }

        private bool headerBoxFix = false;
        public bool HeaderBoxFix
        {
            get { return headerBoxFix; }
            set { headerBoxFix = value; }
        }

        private bool alternateRowsColored = true;
        public bool AlternateRowsColored
        {
            get { return alternateRowsColored; }
            set { alternateRowsColored = value; }
        }

        private bool optimizeRowHeight = false;
        public bool OptimizeRowHeight
        {
            get { return optimizeRowHeight; }
            set { optimizeRowHeight = value; }
        }

        /// <summary>
        /// Defaults to 30; this class only stores the value.
        /// </summary>
        private int sortTimerInterval = 30;
        public int SortTimerInterval
        {
            get { return sortTimerInterval; }
            set { sortTimerInterval = value; }
        }

        /// <summary>
        /// Löscht alle Informationen
        /// </summary>
        public void Clear()
        {
            // Each list is null-checked because the parameterless constructor leaves the lists
            // unset; keys, the header and footer elements and the scalar settings are not touched.
            if (columnList != null)
            {
                columnList.Clear();
            }
            if (columns != null)
            {
                columns.Clear();
            }
            if (comments != null)
            {
                comments.Clear();
            }
            if (rowList != null)
            {
                rowList.Clear();
            }
            if (initialRowListBeforeSort != null)
            {
                initialRowListBeforeSort.Clear();
            }
        }

    }
}
