/*
 * Defines, in code, a two-table DataSet for the headings XML, with HeadingCaption rows for the
 * captions and SingleHeading rows for their columns. Every visible column is mapped as an XML
 * attribute through AddAttributes. A hidden, auto-numbered HeadingCaption_Id joins each column to
 * its caption, and a nested relation keeps the column elements inside their caption element on
 * read and write. Typed row classes expose each attribute through a getter that casts directly and
 * an IsXNull check to call first. The Add...Row methods fill every column in one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace MarketManager.Core.Xml.Schemes
{
    /// <summary>
    /// Typed DataSet of the quote-list headings (Headings.xml, UserHeadings.xml): each
    /// HeadingCaption (a named set of columns) holds its SingleHeading elements, one per column,
    /// e.g. &lt;HeadingCaption Name="Kurse" VisibleName="Kurse" Visible="true" Overridable="true"
    /// EditableBy="QuoteList"&gt;&lt;SingleHeading GALSATOFieldNumber="49" Text="Last" Width="80"/&gt;.
    /// Every value is an attribute.
    /// </summary>
    public class Headings : DataSet
    {
        /// <summary>
        /// Both tables are built here, before the constructor adds them to the set.
        /// </summary>
        private HeadingCaptionDataTable tableHeadingCaption = new HeadingCaptionDataTable();
        private SingleHeadingDataTable tableSingleHeading = new SingleHeadingDataTable();

        public Headings()
        {
            DataSetName = "Headings";
            Tables.Add(tableHeadingCaption);
            Tables.Add(tableSingleHeading);
            // The relation joins on HeadingCaption_Id; Nested places SingleHeading elements inside
            // their HeadingCaption element.
            Relations.Add("HeadingCaption_SingleHeading", tableHeadingCaption.Columns["HeadingCaption_Id"], tableSingleHeading.Columns["HeadingCaption_Id"]).Nested = true;
        }

        public HeadingCaptionDataTable HeadingCaption { get { return tableHeadingCaption; } }

        public SingleHeadingDataTable SingleHeading { get { return tableSingleHeading; } }

        /// <summary>
        /// Takes names and types in pairs and adds each pair as an attribute column. Example:
        /// ("Name", typeof(string), "Visible", typeof(bool)) adds two columns. An odd count makes
        /// the last pair read past the array and throw IndexOutOfRangeException, and a wrong order
        /// fails the casts.
        /// </summary>
        private static void AddAttributes(DataTable table, params object[] nameAndType)
        {
            for (int i = 0; i < nameAndType.Length; i += 2)
            {
                table.Columns.Add((string)nameAndType[i], (Type)nameAndType[i + 1]).ColumnMapping = MappingType.Attribute;
            }
        }

        public class HeadingCaptionDataTable : DataTable, IEnumerable<HeadingCaptionRow>
        {
            /// <summary>
            /// The name passed to the base constructor is the XML element name for this table's
            /// rows.
            /// </summary>
            internal HeadingCaptionDataTable() : base("HeadingCaption")
            {
                AddAttributes(this, "Name", typeof(string), "VisibleName", typeof(string), "Visible", typeof(bool), "Overridable", typeof(bool), "EditableBy", typeof(string));
                // The key is Hidden, so it is not written to the XML. It is numbered automatically
                // and serves as the parent side of the relation.
                DataColumn key = Columns.Add("HeadingCaption_Id", typeof(int));
                key.ColumnMapping = MappingType.Hidden;
                key.AutoIncrement = true;
                PrimaryKey = new DataColumn[] { key };
            }

            public HeadingCaptionRow AddHeadingCaptionRow(string name, string visibleName, bool visible, bool overridable, string editableBy)
            {
                // Null string arguments are stored as DBNull; the bool arguments always get a
                // value.
                HeadingCaptionRow row = (HeadingCaptionRow)NewRow();
                row["Name"] = (object)name ?? DBNull.Value;
                row["VisibleName"] = (object)visibleName ?? DBNull.Value;
                row["Visible"] = (object)visible ?? DBNull.Value;
                row["Overridable"] = (object)overridable ?? DBNull.Value;
                row["EditableBy"] = (object)editableBy ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Removes the caption from the table; the relation's foreign-key constraint governs
            /// what happens to its SingleHeading rows.
            /// </summary>
            public void RemoveHeadingCaptionRow(HeadingCaptionRow row) { Rows.Remove(row); }

            /// <summary>
            /// The Cast works because NewRowFromBuilder makes every row of this table a
            /// HeadingCaptionRow.
            /// </summary>
            public IEnumerator<HeadingCaptionRow> GetEnumerator() { return Rows.Cast<HeadingCaptionRow>().GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
            protected override Type GetRowType() { return typeof(HeadingCaptionRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new HeadingCaptionRow(builder); }
        }

        public class HeadingCaptionRow : DataRow
        {
            internal HeadingCaptionRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// The getters cast the stored value directly, so reading a column that holds DBNull
            /// throws InvalidCastException; call the matching IsXNull method first. Only Name and
            /// VisibleName can be set through a property.
            /// </summary>
            public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
            public bool IsNameNull() { return IsNull("Name"); }
            public string VisibleName { get { return (string)this["VisibleName"]; } set { this["VisibleName"] = value; } }
            public bool IsVisibleNameNull() { return IsNull("VisibleName"); }
            /// <summary>
            /// Visible, Overridable and EditableBy have no setters; they come from
            /// AddHeadingCaptionRow or from the XML.
            /// </summary>
            public bool Visible { get { return (bool)this["Visible"]; } }
            public bool IsVisibleNull() { return IsNull("Visible"); }
            public bool Overridable { get { return (bool)this["Overridable"]; } }
            public bool IsOverridableNull() { return IsNull("Overridable"); }
            public string EditableBy { get { return (string)this["EditableBy"]; } }
            public bool IsEditableByNull() { return IsNull("EditableBy"); }

            /// <summary>
            /// The array cast holds because the SingleHeading table's GetRowType makes GetChildRows
            /// build a SingleHeadingRow array. A caption without columns gives an empty array.
            /// </summary>
            public SingleHeadingRow[] GetSingleHeadingRows() { return (SingleHeadingRow[])GetChildRows("HeadingCaption_SingleHeading"); }
        }

        public class SingleHeadingDataTable : DataTable
        {
            internal SingleHeadingDataTable() : base("SingleHeading")
            {
                // Values arrive as attribute text and are converted to these types on load.
                // GALSATOFieldNumber and AllowSorting stay strings, while Width and the other int
                // columns become numbers.
                AddAttributes(this, "GALSATOFieldNumber", typeof(string), "Text", typeof(string), "Width", typeof(int), "Alignment", typeof(int), "SortDirection", typeof(int), "VisibleIndex", typeof(int), "CellViewer", typeof(string), "CellViewerParameter", typeof(string), "CellEditor", typeof(string), "Format", typeof(string), "AllowSorting", typeof(string), "Visible", typeof(bool), "PermissionableFunction", typeof(string), "ColumnType", typeof(int), "BackColor", typeof(string), "ForeColor", typeof(string), "Font", typeof(string), "FontHeightDifference", typeof(int), "LockState", typeof(int), "IsExplicitWidth", typeof(bool), "ExplicitWidth", typeof(int));
                // Filled through SetParentRow in AddSingleHeadingRow, or by ReadXml from the
                // enclosing caption. It is not written to the XML.
                Columns.Add("HeadingCaption_Id", typeof(int)).ColumnMapping = MappingType.Hidden;
            }

            /// <summary>
            /// Sets every column by name, so the argument order need not follow the column order.
            /// Only the string arguments can end up as DBNull.
            /// </summary>
            public SingleHeadingRow AddSingleHeadingRow(string gALSATOFieldNumber, string text, int width, int alignment, int sortDirection, int visibleIndex, string cellViewer, string cellViewerParameter, string cellEditor, string format, string allowSorting, bool visible, string permissionableFunction, int columnType, string backColor, string foreColor, string font, int fontHeightDifference, int lockState, bool isExplicitWidth, int explicitWidth, HeadingCaptionRow parentHeadingCaptionRow)
            {
                SingleHeadingRow row = (SingleHeadingRow)NewRow();
                row["GALSATOFieldNumber"] = (object)gALSATOFieldNumber ?? DBNull.Value;
                row["Text"] = (object)text ?? DBNull.Value;
                row["Width"] = (object)width ?? DBNull.Value;
                row["Alignment"] = (object)alignment ?? DBNull.Value;
                row["SortDirection"] = (object)sortDirection ?? DBNull.Value;
                row["VisibleIndex"] = (object)visibleIndex ?? DBNull.Value;
                row["CellViewer"] = (object)cellViewer ?? DBNull.Value;
                row["CellViewerParameter"] = (object)cellViewerParameter ?? DBNull.Value;
                row["CellEditor"] = (object)cellEditor ?? DBNull.Value;
                row["Format"] = (object)format ?? DBNull.Value;
                row["AllowSorting"] = (object)allowSorting ?? DBNull.Value;
                row["Visible"] = (object)visible ?? DBNull.Value;
                row["PermissionableFunction"] = (object)permissionableFunction ?? DBNull.Value;
                row["ColumnType"] = (object)columnType ?? DBNull.Value;
                row["BackColor"] = (object)backColor ?? DBNull.Value;
                row["ForeColor"] = (object)foreColor ?? DBNull.Value;
                row["Font"] = (object)font ?? DBNull.Value;
                row["FontHeightDifference"] = (object)fontHeightDifference ?? DBNull.Value;
                row["LockState"] = (object)lockState ?? DBNull.Value;
                row["IsExplicitWidth"] = (object)isExplicitWidth ?? DBNull.Value;
                row["ExplicitWidth"] = (object)explicitWidth ?? DBNull.Value;
                // SetParentRow copies the caption's HeadingCaption_Id into this row before it is
                // added. GetSingleHeadingRows and the nested XML use that id to find the row.
                row.SetParentRow(parentHeadingCaptionRow);
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(SingleHeadingRow); }
            /// <summary>
            /// Makes NewRow and ReadXml create SingleHeadingRow objects, which the cast in
            /// AddSingleHeadingRow depends on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SingleHeadingRow(builder); }
        }

        public class SingleHeadingRow : DataRow
        {
            internal SingleHeadingRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// As with captions, each getter casts directly and throws InvalidCastException on
            /// DBNull. Check the matching IsXNull method before reading an attribute that may be
            /// missing from the XML.
            /// </summary>
            public string GALSATOFieldNumber { get { return (string)this["GALSATOFieldNumber"]; } }
            public bool IsGALSATOFieldNumberNull() { return IsNull("GALSATOFieldNumber"); }
            public string Text { get { return (string)this["Text"]; } }
            public bool IsTextNull() { return IsNull("Text"); }
            public int Width { get { return (int)this["Width"]; } }
            public bool IsWidthNull() { return IsNull("Width"); }
            public int Alignment { get { return (int)this["Alignment"]; } }
            public bool IsAlignmentNull() { return IsNull("Alignment"); }
            public int SortDirection { get { return (int)this["SortDirection"]; } }
            public bool IsSortDirectionNull() { return IsNull("SortDirection"); }
            public int VisibleIndex { get { return (int)this["VisibleIndex"]; } }
            public bool IsVisibleIndexNull() { return IsNull("VisibleIndex"); }
            public string CellViewer { get { return (string)this["CellViewer"]; } }
            public bool IsCellViewerNull() { return IsNull("CellViewer"); }
            public string CellViewerParameter { get { return (string)this["CellViewerParameter"]; } }
            public bool IsCellViewerParameterNull() { return IsNull("CellViewerParameter"); }
            public string CellEditor { get { return (string)this["CellEditor"]; } }
            public bool IsCellEditorNull() { return IsNull("CellEditor"); }
            public string Format { get { return (string)this["Format"]; } }
            public bool IsFormatNull() { return IsNull("Format"); }
            public string AllowSorting { get { return (string)this["AllowSorting"]; } }
            public bool IsAllowSortingNull() { return IsNull("AllowSorting"); }
            /// <summary>
            /// This Visible is the column's own flag, separate from the Visible of its caption.
            /// </summary>
            public bool Visible { get { return (bool)this["Visible"]; } }
            public bool IsVisibleNull() { return IsNull("Visible"); }
            public string PermissionableFunction { get { return (string)this["PermissionableFunction"]; } }
            public bool IsPermissionableFunctionNull() { return IsNull("PermissionableFunction"); }
            public int ColumnType { get { return (int)this["ColumnType"]; } }
            public bool IsColumnTypeNull() { return IsNull("ColumnType"); }
            public string BackColor { get { return (string)this["BackColor"]; } }
            public bool IsBackColorNull() { return IsNull("BackColor"); }
            public string ForeColor { get { return (string)this["ForeColor"]; } }
            public bool IsForeColorNull() { return IsNull("ForeColor"); }
            public string Font { get { return (string)this["Font"]; } }
            public bool IsFontNull() { return IsNull("Font"); }
            public int FontHeightDifference { get { return (int)this["FontHeightDifference"]; } }
            public bool IsFontHeightDifferenceNull() { return IsNull("FontHeightDifference"); }
            public int LockState { get { return (int)this["LockState"]; } }
            public bool IsLockStateNull() { return IsNull("LockState"); }
            /// <summary>
            /// IsIsExplicitWidthNull checks the IsExplicitWidth column, while IsExplicitWidthNull
            /// below checks ExplicitWidth.
            /// </summary>
            public bool IsExplicitWidth { get { return (bool)this["IsExplicitWidth"]; } }
            public bool IsIsExplicitWidthNull() { return IsNull("IsExplicitWidth"); }
            public int ExplicitWidth { get { return (int)this["ExplicitWidth"]; } }
            public bool IsExplicitWidthNull() { return IsNull("ExplicitWidth"); }
        }
    }
}
